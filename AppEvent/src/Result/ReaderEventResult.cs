/*
 * Result carrying appointment, client and invoice data together: an ApptComplex, an ApptDto, a
 * ClientDto, a ComplexInvoice and an InvoiceDto, each null until a handler sets it.
 */
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class ReaderEventResult : EventResult<ReaderEventResult> {
      #region Constructor
      public ReaderEventResult() { }
      public ReaderEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public ApptComplex ApptComplexItem { get; set; }
      public ApptDto Appt { get; set; }
      public ClientDto Client { get; set; }
      public ComplexInvoice Invoice { get; set; }
      public InvoiceDto InvoiceDto { get; set; }
      #endregion Properties
   }
}
