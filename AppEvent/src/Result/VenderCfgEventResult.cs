/*
 * Result carrying VenderCfgDto data, one record in Item or a List in Items; both are null until
 * set, so readers must check before use.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class VenderCfgEventResult : EventResult<VenderCfgEventResult> {
      #region Constructor
      public VenderCfgEventResult() { }
      public VenderCfgEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public VenderCfgDto Item { get; set; }
      public List<VenderCfgDto> Items { get; set; }
      #endregion Properties
   }
}
