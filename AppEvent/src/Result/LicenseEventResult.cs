/*
 * Result carrying a single string, LicenseStr, which stays null until set; everything else comes
 * from the EventResult base.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class LicenseEventResult : EventResult<LicenseEventResult> {
      #region Constructor
      public LicenseEventResult() { }
      public LicenseEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public string LicenseStr { get; set; }
      #endregion Properties
   }
}
