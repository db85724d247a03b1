/*
 * Result carrying an Id, a ComplexInvoice, an InvoiceItem, an InvoiceDto, a BillTo ClientDto and
 * an ApptToInvoiceDto. It also holds lists of items, search rows, payments and DTOs, a paged
 * InvoiceItem list, and Paid as a decimal, so sums keep exact base-ten fractions such as 0.10.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class InvoiceEventResult : EventResult<InvoiceEventResult>
    {
        public string Id { get; set; }
        public ComplexInvoice Invoice { get; set; }
        public List<InvoiceItem> InvoiceItems { get; set; }
        public List<InvoiceSearchItem> InvoiceSearchItems { get; set; }
        public InvoiceItem InvoiceItem { get; set; }
        public InvoiceDto InvoiceDto { get; set; }
        public List<PaymentDto> Payments { get; set; }
        public decimal Paid { get; set; }
        public ClientDto BillTo { get; set; }
        public ApptToInvoiceDto InvoiceInfo { get; set; }
        public PagedItemListModel<InvoiceItem> Page { get; set; }
        public List<InvoiceDto> Dtos { get; set; }
    }
}
