/*
 * Reply to settings events; Load fills all three settings, while the update events return it with
 * them left null.
 */
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class AppCfgEventResult : EventResult<AppCfgEventResult> {
      #region Constructor
      public AppCfgEventResult() { }
      public AppCfgEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public AppCfgDto Cfg { get; set; }
      public OtherCfg OtherCfg { get; set; }
      public NotifyCfg NotifyCfg { get; set; }
      #endregion Properties
   }
}
