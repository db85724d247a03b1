/*
 * Result for FileEvent names: one MyFileDto, raw bytes in BodyData that Json.NET writes as base64,
 * a file list and a Count.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class FileEventResult : EventResult<FileEventResult>
    {
        public MyFileDto FileDto { get; set; }
        public byte[] BodyData { get; set; }
        public int Count { get; set; }
        public IList<MyFileDto> Files { get; set; }
    }
}
