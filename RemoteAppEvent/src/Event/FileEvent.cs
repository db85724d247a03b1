/*
 * Request event for fetching, deleting, uploading and updating files. It carries ItemId, FileId,
 * FileName, ItemType, a MyFileDto and raw FileBody and ThumbNail bytes. Its results are
 * FileEventResult objects, with the fault one marked only by _name, and the empty sync list makes
 * isAsync true for each name.
 */
using Common;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class FileEvent : BaseEvent<FileEvent>
    {
        public static String GetById = "FileEvent.GetById";
        public static String DeleteById = "FileEvent.DeleteById";
        public static String DeleteLogoByItemId = "FileEvent.DeleteLogoByItemId";
        public static String UploadLogoForItem = "FileEvent.UploadLogoForItem";
        public static String GetFileBodyByFileId = "FileEvent.GetFileBodyByFileId";
        public static String UpdateMyFile = "FileEvent.UpdateMyFile";

        public string ItemId { get; set; }
        public string FileId { get; set; }
        public string FileName { get; set; }
        public MyFileDto MyFile { get; set; }
        public string ItemType { get; set; }
        /// <summary>
        /// Json.NET writes byte arrays as base64 strings, which grow by about a third; for example,
        /// a 3 MB body becomes about 4 MB of text.
        /// </summary>
        public byte[] FileBody { get; set; }
        public byte[] ThumbNail { get; set; }

        public FileEvent(string eventName) : base(eventName) { }

        public FileEvent() : base(){ }

        public override IEventResult FaultResult()
        {
            return new RemoteAppEvent.Result.FileEventResult() { _name = EventResult<RemoteAppEvent.Result.FileEventResult>.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new RemoteAppEvent.Result.FileEventResult();
        }

        public override String[] getSyncEvents()
        {
            return new String[] { };
        }
    }
}
