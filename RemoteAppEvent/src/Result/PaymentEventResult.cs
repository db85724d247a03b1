/*
 * Result carrying an Id, single and listed PaymentDto and PaymentItem values, a paged PaymentItem
 * list, and method names as strings plus one PaymentMethodDto. PaymentSum is a decimal, so sums
 * keep exact base-ten fractions.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class PaymentEventResult : EventResult<PaymentEventResult>
    {
        public string Id { get; set; }
        public List<PaymentDto> Payments { get; set; }
        public List<PaymentItem> PaymentItems { get; set; }
        public PaymentItem Item { get; set; }
        public PaymentDto Payment { get; set; }
        public decimal PaymentSum { get; set; }
        public List<string> PaymentMethods { get; set; }
        public PaymentMethodDto PaymentMethod { get; set; }
        public PagedItemListModel<PaymentItem> Page { get; set; }
    }
}
