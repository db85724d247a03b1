/*
 * Holds the reply to an invoice request: an id, a ComplexInvoice, invoice items and DTO, payments,
 * totals, the billed client, a logo file with its bytes, and appointment-to-invoice info. Members
 * a handler does not fill stay null, or 0 for the decimals.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class InvoiceEventResult : EventResult<InvoiceEventResult> {
      #region Constructor
      public InvoiceEventResult() { }
      public string Id { get; set; }
      public ComplexInvoice Invoice { get; set; }
      public InvoiceEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<InvoiceItem> InvoiceItems { get; set; }
      public InvoiceItem InvoiceItem { get; set; }
      public InvoiceDto InvoiceDto { get; set; }
      public List<PaymentDto> Payments { get; set; }
      /// <summary>
      /// Both decimals default to 0m, so an unset total or paid amount reads as zero.
      /// </summary>
      public decimal InvoiceTotal { get; set; }
      public decimal Paid { get; set; }
      public ClientDto BillTo { get; set; }
      public MyFileDto LogoFile { get; set; }
      /// <summary>
      /// The logo's raw bytes, carried beside LogoFile, which describes the file.
      /// </summary>
      public byte[] LogoFileBody { get; set; }
      public ApptToInvoiceDto InvoiceInfo { get; set; }
      #endregion Properties
   }
}
