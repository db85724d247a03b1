/*
 * Result carrying one ResourceInfoDto or a list of them, resource items, titles and a
 * string-to-string dictionary; none are initialized, so a reader must allow null for any field the
 * handler did not set.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class ColumnEventResult : EventResult<ColumnEventResult> {
      #region Constructor
      public ColumnEventResult() { }
      public ColumnEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public ResourceInfoDto Dto { get; set; }
      public IList<ResourceInfoDto> Dtos { get; set; }
      public IList<ResourceItem> Items { get; set; }
      public IList<string> Titles { get; set; }
      public Dictionary<string, string> ResourceDic { get; set; }
      #endregion Properties
   }
}
