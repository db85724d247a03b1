/*
 * Result carrying one list of DyFieldDto records; it stays null unless set, and the named
 * constructor passes its name on.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class DyFieldEventResult : EventResult<DyFieldEventResult> {
      #region Constructor
      public DyFieldEventResult() { }
      public DyFieldEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<DyFieldDto> DyFields { get; set; }
      #endregion Properties
   }
}
