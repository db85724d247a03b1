/*
 * Declares file storage where a MyFileDto record and its byte body are handled apart: create takes
 * both, while body read, save and delete work by file id, next to record listing by owner, update,
 * lookup and deletion.
 */
using System.Collections.Generic;

using Service;
using Dao;
using Dao.Generic;
using Dto;

namespace Service
{
    public interface IMyFileService
    {
        byte[] getFileBodyByFileId(string id);

        void createFile(MyFileDto file, byte[] bodyData);

        void saveFileBody(string fileId, byte[] bodyData);

        void deleteFileById(string id);

        void deleteFileBodyByFileId(string id);
        IList<MyFileDto> ListByOwner(string ownerId);
        void updateMyFile(MyFileDto data);
        MyFileDto getFileById(string fileId);
    }
}
