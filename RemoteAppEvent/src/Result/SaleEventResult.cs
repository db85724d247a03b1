/*
 * Result holding one SaleRecordDto, two separate SaleRecordDto lists (SaleRecords and Dtos), and a
 * paged list of SaleRecordItem rows in PageData.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class SaleEventResult : EventResult<SaleEventResult>
    {
        public SaleRecordDto SaleRecord { get; set; }
        public List<SaleRecordDto> SaleRecords { get; set; }
        public List<SaleRecordDto> Dtos { get; set; }
        public PagedItemListModel<SaleRecordItem> PageData {get; set;}
    }
}
