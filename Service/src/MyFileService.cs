/*
 * Keeps each file as two records joined by file id: a MyFile metadata row through fileDao and a
 * FileBody row with the bytes through bodyDao. Creating a file saves the metadata first and uses
 * the id returned by Save as the key for the body. Deleting a file removes the metadata, then the
 * body. Writing a body updates the existing row for that file id, or inserts one if there is none.
 */
using Common.Util;
using Dao;
using Dto;
using System;
using System.Collections.Generic;

namespace Service
{
    public class MyFileService : IMyFileService
    {
        public IMyFileDao fileDao { get; set; }
        public IFileBodyDao bodyDao { get; set; }

        /// <summary>
        /// Returns null when no body row exists for the file id.
        /// </summary>
        public byte[] getFileBodyByFileId(string id)
        {
            FileBody body = bodyDao.findByFileId(id);
            if (body == null) return null;
            return body.BodyData;
        }

        public void createFile(MyFileDto file, byte[] bodyData)
        {
            string fileId = fileDao.Save(file.TranslateTo<MyFile>());
            saveFileBody(fileId, bodyData);
        }

        /// <summary>
        /// Updates the body found for the file id, or creates one if there is none, so calling it
        /// again replaces the contents instead of adding a second body.
        /// </summary>
        public void saveFileBody(string fileId, byte[] bodyData)
        {
            bool isNew = false;
            FileBody body = bodyDao.findByFileId(fileId);
            if (body == null)
            {
                body = new FileBody();
                body.FileId = fileId;
                isNew = true;
            }
            body.BodyData = bodyData;
            if (isNew) bodyDao.Save(body);
            else bodyDao.Update(body);
        }

        /// <summary>
        /// A null, empty or unknown id does nothing. The body is deleted only after its metadata is
        /// found, so a body with no metadata row is left alone here; deleteFileBodyByFileId removes
        /// such a body directly.
        /// </summary>
        public void deleteFileById(string id)
        {
            if (String.IsNullOrEmpty(id)) return;
            MyFile mf = fileDao.Get(id);
            if (mf != null)
            {
                fileDao.Delete(mf);
                deleteFileBodyByFileId(id);
            }

        }

        public void deleteFileBodyByFileId(string id)
        {
            FileBody fb = bodyDao.findByFileId(id);
            if (fb != null) bodyDao.Delete(fb);
        }

        /// <summary>
        /// Each metadata row is translated to a DTO; bodies are not loaded.
        /// </summary>
        public IList<MyFileDto> ListByOwner(string ownerId)
        {
            IList<MyFile> list = fileDao.ListByOwner(ownerId);
            List<MyFileDto> fileList = new List<MyFileDto>();
            foreach (MyFile f in list) fileList.Add(f.TranslateTo<MyFileDto>());
            return fileList;
        }

        /// <summary>
        /// An unknown id is ignored; otherwise the DTO's fields are copied onto the loaded entity
        /// and saved.
        /// </summary>
        public void updateMyFile(MyFileDto data)
        {
            MyFile file = fileDao.Get(data.Id);
            if (file != null)
            {
                file.PopulateWith(data);
                fileDao.Update(file);
            }
        }
        
        public MyFileDto getFileById(string fileId)
        {
            if (String.IsNullOrEmpty(fileId)) return null;
            MyFile file = fileDao.Get(fileId);
            if (file == null) return null;
            return file.TranslateTo<MyFileDto>();
        }
    }
}
