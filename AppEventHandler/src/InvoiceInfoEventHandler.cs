using System;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// The invoice of an appointment, as the calendar shows it: from the appointment's item (its
    /// invoice, the invoice total and what has been paid, as the reader's appointment complex
    /// gives them) and its sale record. An unknown appointment is a fault.
    /// </summary>
    public class InvoiceInfoEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IApptService apptService { get; set; }
        public ISaleRecordService saleRecordService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            InvoiceInfoEvent e = Event as InvoiceInfoEvent;
            InvoiceInfoEventResult result = new InvoiceInfoEventResult(EventResult.Result);

            if (Event.getName().Equals(InvoiceInfoEvent.GetInfo))
            {
                result.InvoiceInfo = apptService.getApptInvoiceInfo(e.ApptId);
                if (result.InvoiceInfo == null)
                {
                    throw new Exception("No appointment of id [" + e.ApptId + "]");
                }
                SaleRecordDto sale = saleRecordService.getSaleItemByOrderItemId(e.ApptId);
                result.InvoiceInfo.SaleRecordId = sale == null ? null : sale.Id;
            }

            return result;
        }
    }
}
