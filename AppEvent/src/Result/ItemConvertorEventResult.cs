/*
 * Result carrying a list of ItemConvertorDto records in Dtos, null until set; the class names
 * itself as its EventResult type argument.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class ItemConvertorEventResult : EventResult<ItemConvertorEventResult> {
      #region Constructor
      public ItemConvertorEventResult() { }
      public ItemConvertorEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<ItemConvertorDto> Dtos { get; set; }
      #endregion Properties
   }
}
