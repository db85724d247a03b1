/*
 * Carries a file request: getting, deleting, creating, listing, rotating or updating a file, with
 * MyFile, FileBody, OwnerId, FileId and criteria as its inputs. Success and failure come back as
 * FileEventResult, and getSyncEvents returns only UpdateFileBody.
 */
using System;
using AppEvent.Result;
using Common;
using Dto;

namespace AppEvent.Event
{
    [Serializable]
    public class FileEvent : BaseEvent<FileEvent>
    {
        public static String GetById = "FileEvent.GetById";
        public static String DeleteById = "FileEvent.DeleteById";
        public static String UpdateFileBody = "FileEvent.UpdateFileBody";
        public static String CreateFile = "FileEvent.CreateFile";
        public static String GetFileBodyByFileId = "FileEvent.GetFileBodyByFileId";
        public static String ListByOwner = "FileEvent.ListByOwner";
        public static String GetFileListByOwner = "FileEvent.GetFileListByOwner";
        public static String UpdateMyFile = "FileEvent.UpdateMyFile";
        public static String RotateFile = "FileEvent.RotateFile";

        public MyFileDto MyFile { get; set; }
        /// <summary>
        /// Holds the raw file bytes, which travel inside the event whenever it is serialized.
        /// </summary>
        public byte[] FileBody { get; set; }
        public string OwnerId { get; set; }

        public string FileId;
        public PageCriteria criteria;

        public FileEvent()
        {
        }

        public FileEvent(String eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new FileEventResult(FileEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new FileEventResult(FileEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            // CreateFile, DeleteById and RotateFile are not in this list; only the body update is.
            return new[] {UpdateFileBody};
        }
    }
}
