/*
 * Serves file requests by event name: it reads, creates, updates and deletes stored files through
 * the injected file service, lists them by owner, and rotates stored images in place. Each name
 * check is a separate if, not else-if, so every branch whose constant matches runs in file order,
 * and the same result object is returned whether or not any branch ran.
 */
using System;
using Common;
using AppResource;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Service;
using System.Windows.Media.Imaging;
using AppEventHandler.Util;
using System.IO;

namespace AppEventHandler.Handler
{
    public class FileEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IMyFileService myfileService { get; set; }


        public EventResult execute(IGenericEvent Event)
        {
            // Expects a FileEvent; for any other event type e is null and a matching branch throws
            // NullReferenceException.
            FileEvent e = Event as FileEvent;
            FileEventResult result = new FileEventResult(EventResult.Result);

            //--获取file--//
            if (Event.getName().Equals(FileEvent.GetById))
            {
                // Loads metadata and body with two service calls, so the result carries both for
                // the same FileId.
                result.FileDto = myfileService.getFileById(e.FileId);
                result.BodyData = myfileService.getFileBodyByFileId(e.FileId);
            }

            //---删除file--//
            if (Event.getName().Equals(FileEvent.DeleteById))
            {
                myfileService.deleteFileById(e.FileId);
            }

            //---创建文件--//
            if (Event.getName().Equals(FileEvent.CreateFile))
            {
                myfileService.createFile(e.MyFile ,e.FileBody);
            }

            //---依文件id旋转图片--//
            if (Event.getName().Equals(FileEvent.RotateFile))
            {
                byte[] bd = myfileService.getFileBodyByFileId(e.FileId);
                // Rotation round-trip: the stored bytes are decoded through a MemoryStream, turned
                // right by ImgUtil, encoded back to bytes and saved over the same file id's body.
                BitmapImage image = ImgUtil.RotateRight(new MemoryStream(bd));
                myfileService.saveFileBody(e.FileId, ImgUtil.ImageToByte(image));

                image = null;
            }

            //---依id查文件body--//
            if (Event.getName().Equals(FileEvent.GetFileBodyByFileId))
            {
                result.BodyData = myfileService.getFileBodyByFileId(e.FileId);
            }

            if (Event.getName().Equals(FileEvent.ListByOwner))
            {
                result.Files = myfileService.ListByOwner(e.OwnerId);
            }
            //--更新文件--//
            if (Event.getName().Equals(FileEvent.UpdateMyFile))
            {
                myfileService.updateMyFile(e.MyFile);
            }

            return result;

        }

    }
}
