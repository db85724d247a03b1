/*
 * Reply to an access event; on a valid Login the handler fills LoginOK, VerMismatch and Account.
 */
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class AccessEventResult : EventResult<AccessEventResult> {
      #region Constructor
      public AccessEventResult() { }
      public AccessEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public string Token { get; set; }
      public AccountDto Account { get; set; }
      public string SingalRServer { get; set; }
      public string SyncGroupId { get; set; }
      public bool LoginOK { get; set; }
      /// <summary>
      /// True when the client sent a version older than the backend's product version; an empty
      /// version gives false.
      /// </summary>
      public bool VerMismatch { get; set; }
      #endregion Properties
   }
}
