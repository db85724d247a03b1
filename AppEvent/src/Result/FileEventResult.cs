/*
 * Holds the reply to a file request: one file descriptor with its body bytes, a list of files, and
 * a Count. Members left unset stay null or 0.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class FileEventResult : EventResult<FileEventResult> {
      #region Constructor
      public int Count;
      public FileEventResult() { }
      public MyFileDto FileDto { get; set; }
      /// <summary>
      /// The raw file content, carried apart from the FileDto that describes it.
      /// </summary>
      public byte[] BodyData { get; set; }
      public FileEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<MyFileDto> Files { get; set; }
      #endregion Properties
   }
}
