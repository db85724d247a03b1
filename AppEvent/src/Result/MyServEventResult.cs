/*
 * Holds the reply to a service request: a list of services, a single service and a list of master
 * services. Each stays null unless set.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class MyServEventResult : EventResult<MyServEventResult> {
      #region Constructor
      public MyServEventResult() { }
      public MyServEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<ServiceDto> Services { get; set; }
      public ServiceDto Service { get; set; }
      /// <summary>
      /// Kept as a list separate from Services, so both can travel in one reply.
      /// </summary>
      public IList<ServiceDto> MasterServices { get; set; }
      #endregion Properties
   }
}
