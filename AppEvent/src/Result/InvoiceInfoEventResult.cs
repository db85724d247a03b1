/*
 * Result carrying one ApptToInvoiceDto as InvoiceInfo, null until a handler sets it; the named
 * constructor hands the event name to the base.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class InvoiceInfoEventResult : EventResult<InvoiceInfoEventResult> {
      #region Constructor
      public InvoiceInfoEventResult() { }
      public InvoiceInfoEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public ApptToInvoiceDto InvoiceInfo { get; set; }
      #endregion Properties
   }
}
