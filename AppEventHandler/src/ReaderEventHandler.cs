using System;
using System.Collections.Generic;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Reads that join several services for one screen: an appointment with its customer, staff
    /// and invoice figures, and an invoice with its customers, sale records, paid sum and store.
    /// </summary>
    public class ReaderEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IApptService apptService { get; set; }
        public IClientService clientService { get; set; }
        public IResourceService resourceService { get; set; }
        public IInvoiceService invoiceService { get; set; }
        public ISaleRecordService saleRecordService { get; set; }
        public IPaymentService paymentService { get; set; }
        public IAppMainService mainService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            ReaderEvent e = Event as ReaderEvent;
            ReaderEventResult result = new ReaderEventResult(EventResult.Result);

            // A missing appointment leaves ApptComplexItem null.
            if (Event.getName().Equals(ReaderEvent.GetApptComplex))
            {
                ApptDto appt = apptService.getApptById(e.Id);
                if (appt != null)
                {
                    result.ApptComplexItem = LoadApptComplex(appt);
                }
            }

            if (Event.getName().Equals(ReaderEvent.FindApptDto))
            {
                result.Appt = apptService.getApptById(e.ApptId);
            }

            if (Event.getName().Equals(ReaderEvent.FindClientDto))
            {
                result.Client = clientService.FindPatientById(e.CustId);
            }

            // Invoice is never null; its Invoice is null when none is found.
            if (Event.getName().Equals(ReaderEvent.FindInvoiceByAppt))
            {
                result.Invoice = LoadInvoice(invoiceService.findByOrderId(e.ApptId));
            }

            if (Event.getName().Equals(ReaderEvent.FindInvoiceComplex))
            {
                result.Invoice = LoadInvoice(invoiceService.findByInvoiceId(e.InvoiceId));
            }

            if (Event.getName().Equals(ReaderEvent.FindInvoiceDto))
            {
                result.InvoiceDto = invoiceService.findByInvoiceId(e.InvoiceId);
            }

            return result;
        }

        /// <summary>
        /// The secondary staff come from the comma-joined SecResourceId; the invoice figures from
        /// the appointment's row, with a null InvoiceId while it has no invoice.
        /// </summary>
        private ApptComplex LoadApptComplex(ApptDto appt)
        {
            ApptComplex complex = new ApptComplex();
            complex.Appt = appt;
            complex.Client = clientService.FindPatientById(appt.ClientId);
            complex.PriResource = resourceService.findResourceById(appt.ResourceId);
            complex.SecResource = new List<ResourceInfoDto>();
            if (!String.IsNullOrEmpty(appt.SecResourceId))
            {
                foreach (string id in appt.SecResourceId.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    ResourceInfoDto r = resourceService.findResourceById(id.Trim());
                    if (r != null)
                    {
                        complex.SecResource.Add(r);
                    }
                }
            }
            complex.InvoiceInfo = apptService.getApptInvoiceInfo(appt.Id);
            return complex;
        }

        /// <summary>
        /// The same parts InvoiceEvent.Find returns, read one after the other.
        /// </summary>
        private ComplexInvoice LoadInvoice(InvoiceDto invoice)
        {
            ComplexInvoice complex = new ComplexInvoice();
            complex.Invoice = invoice;
            if (invoice != null)
            {
                complex.ShipTo = clientService.FindPatientById(invoice.ShipTo);
                complex.BillTo = clientService.FindPatientById(invoice.BillTo);
                complex.SaleRecords = saleRecordService.getSaleItemsByInvoiceId(invoice.Id);
                complex.Paid = paymentService.getInvoicePaymentSum(invoice.Id);
                complex.Vender = mainService.getVenderCfg();
            }
            return complex;
        }
    }
}
