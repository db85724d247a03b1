/*
 * Result that gathers many lookups into one type. Besides Id, SaleRecordId, an Exist flag and
 * Evnts as name-to-value maps, it holds columns and titles. It also holds single ApptDto,
 * ClientDto, ResourceInfoDto, InvoiceDto and SaleRecordDto values, alongside ApptComplex,
 * ComplexInvoice, SaleComplex, InvoiceComplex and PaymentComplex items.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class ReaderEventResult : EventResult<ReaderEventResult>
    {
        public String  Id { get; set; }
        public string SaleRecordId { get; set; }
        public bool Exist { get; set; }
        public List<Dictionary<String, Object>> Evnts { get; set; }
        public List<ResourceInfoDto> Columns { get; set; }
        public List<string> Titles { get; set; }
        public ApptComplex ApptComplexItem { get; set; }
        public ApptDto Appt { get; set; }
        public ClientDto Client { get; set; }
        public ComplexInvoice Invoice { get; set; }
        public ResourceInfoDto ResourceInfo { get; set; }
        public InvoiceDto InvoiceDto { get; set; }
        public SaleRecordDto Sale { get; set; }
        public SaleComplex SaleComplexItem { get; set; }
        public InvoiceComplex InvoiceComplexItem { get; set; }
        public PaymentComplex PaymentComplexItem { get; set; }
    }
}
