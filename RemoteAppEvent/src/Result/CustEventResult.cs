/*
 * Result for CustEvent names. It holds a single ClientDto, lists of ClientDto and ClientItem
 * values, string lists in Refers, Labels and Sources, and untyped rows in ClientObjects and
 * ConsumeObjects. It also carries a PagedItemListModel of strings, CustId, counts (Count,
 * ApptCount, InvoiceCount, SaleCount) and a LastVisit ApptDto.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class CustEventResult : EventResult<CustEventResult>
    {
        public ClientDto Client { get; set; }
        public List<ClientDto> Clients { get; set; }

        public List<ClientItem> ClientItems { get; set; }
        public string ClientCaseFileId { get; set; }
        public int Count { get; set; }
        public List<String> Refers { get; set; }
        public List<String> Labels { get; set; }
        public List<String> Sources { get; set; }
        public List<object[]> ClientObjects { get; set; }
        public List<object[]> ConsumeObjects { get; set; }
        public PagedItemListModel<String> PageData { get; set; }
        public string CustId { get; set; }
        public int ApptCount { get; set; }
        public int InvoiceCount { get; set; }
        public ApptDto LastVisit { get; set; }
        public int SaleCount { get; set; }

    }
}
