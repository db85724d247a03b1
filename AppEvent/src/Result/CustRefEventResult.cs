/*
 * Result carrying an IList of CustRefDto records and a concrete List of ClientDto; both stay null
 * until a handler sets them.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class CustRefEventResult : EventResult<CustRefEventResult> {
      #region Constructor
      public CustRefEventResult() { }
      public CustRefEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<CustRefDto> CustRefs { get; set; }
      public List<ClientDto> Clients { get; set; }
      #endregion Properties
   }
}
