/*
 * Result carrying one TaxItemDto in TaxItem and a list of them in TaxItems.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class TaxItemEventResult : EventResult<TaxItemEventResult>
    {
        public List<TaxItemDto> TaxItems { get; set; }

        public TaxItemDto TaxItem { get; set; }
    }
}
