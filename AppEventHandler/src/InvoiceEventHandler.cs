/*
 * Answers invoice requests by event name, using the injected invoice, payment, client, sale
 * record, appointment, main, file and invoice-manage services. Most lookups put the invoice DTO
 * into result.Invoice.Invoice and then call LoadInvoiceInfo, which fills the invoice's parties,
 * sale records, paid sum and vendor in parallel. The create events build the invoice from sale
 * record ids and read it back the same way. The name checks are separate ifs, so every branch
 * whose constant matches runs in file order against one shared result.
 */
using System;
using System.Collections.Generic;
using Common;
using AppResource;
using System.Threading;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Service;

namespace AppEventHandler.Handler
{
    public class InvoiceEventHandler : IGenericEventHandler<IGenericEvent>
    {
        /// <summary>
        /// The service properties are set from outside and used without null checks, so each one a
        /// matching branch calls must be assigned before execute runs.
        /// </summary>
        public IInvoiceService invoiceService { get; set; }
        public IClientService clientService { get; set; }

        public ISaleRecordService saleRecordService { get; set; }
        public IApptService apptService { get; set; }
        public IPaymentService paymentService { get; set; }
        public IAppMainService mainService { get; set; }
        public IMyFileService myfileService { get; set; }
        public IInvoiceManageService invoiceManageService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            // Expects an InvoiceEvent; otherwise e is null and any branch reading it throws.
            InvoiceEvent e = Event as InvoiceEvent;
            InvoiceEventResult result = new InvoiceEventResult(AppEvent.Event.EventResult.Result);
            // Created up front so every branch can write into result.Invoice without a null check;
            // LoadInvoiceInfo skips its work while the inner Invoice stays null.
            result.Invoice = new ComplexInvoice();

            if (Event.getName().Equals(InvoiceEvent.Find))
            {
                // InvoiceId takes precedence over RefId, RefId over InvoiceNo (the refund screen's).
                // If all are empty no invoice is loaded, and LoadInvoiceInfo then does nothing.
                if (!string.IsNullOrEmpty(e.InvoiceId))
                {
                    result.Invoice.Invoice = invoiceService.findByInvoiceId(e.InvoiceId);
                }
                else if (!string.IsNullOrEmpty(e.RefId))
                {
                    result.Invoice.Invoice = invoiceService.findByRefId(e.RefId);
                }
                else if (e.InvoiceNo > 0)
                {
                    result.Invoice.Invoice = invoiceService.findByInvoiceNo(e.InvoiceNo);
                }

                LoadInvoiceInfo(result);

                // Depends on Vender being loaded. If the invoice was not found, or the vendor load
                // passed the 8 second wait, Vender is null and no logo is loaded.
                if (e.NeedLogo && result.Invoice.Vender != null)
                {
                    result.LogoFile = myfileService.getFileById(result.Invoice.Vender.LogoId);
                    result.LogoFileBody = myfileService.getFileBodyByFileId(result.Invoice.Vender.LogoId);
                }
            }

            if (Event.getName().Equals(InvoiceEvent.FindForPayment))
            {
                // With no InvoiceId nothing is looked up and LoadInvoiceInfo returns at once,
                // leaving Invoice.Invoice and Payments null.
                if (!string.IsNullOrEmpty(e.InvoiceId))
                {
                    result.Invoice.Invoice = invoiceService.findByInvoiceId(e.InvoiceId);
                    result.Payments = paymentService.findByInvoiceId(e.InvoiceId);
                }

                LoadInvoiceInfo(result);
            }

            if (Event.getName().Equals(InvoiceEvent.FindPaymentInfo))
            {
                if (!string.IsNullOrEmpty(e.InvoiceId))
                {
                    // A missing invoice leaves the payment info unset.
                    InvoiceDto invoice = invoiceService.findByInvoiceId(e.InvoiceId);
                    if (invoice != null)
                    {
                        // InvoiceTotal comes from the invoice and Paid from the payment sum, both
                        // for the same InvoiceId; BillTo is the client found by the invoice's
                        // BillTo id.
                        result.InvoiceTotal = invoice.Total;

                        result.Payments = paymentService.findByInvoiceId(e.InvoiceId);
                        result.Paid = paymentService.getInvoicePaymentSum(e.InvoiceId);
                        result.BillTo = clientService.FindPatientById(invoice.BillTo);
                    }


                    
                }
            }

            //--找invoice--//
            if (Event.getName().Equals(InvoiceEvent.FindByInvoiceNo))
            {
                // Fills InvoiceDto alone, not Invoice.Invoice, so no related data is loaded for
                // this event.
                result.InvoiceDto = invoiceService.findByInvoiceNo(e.InvoiceNo);
            }
            //--依订单id查发票--//
            if (Event.getName().Equals(InvoiceEvent.FindByAppt))
            {
                
                // The appointment id is passed as the order id; when no invoice matches, the
                // details are not loaded.
                result.Invoice.Invoice = invoiceService.findByOrderId(e.ApptId);
                if (result.Invoice.Invoice != null)
                {
                    LoadInvoiceInfo(result);
                }
            }

            if (Event.getName().Equals(InvoiceEvent.Create))
            {
                List<string> saleRecordIds = new List<string>();
                
                // Sale records are created first, then their Ids are read from the same objects in
                // list order; with null SaleRecords the invoice is created from an empty id list.
                if (e.SaleRecords != null)
                {
                    saleRecordService.createSaleRecord(e.SaleRecords, e.Op);
                    foreach (SaleRecordDto sr in e.SaleRecords)
                    {
                        saleRecordIds.Add(sr.Id);
                    }
                }
                
                result.Id = invoiceService.createInvoice(saleRecordIds, e.ShipTo, e.BillTo, e.Op);
            }

            //--求所有invoice--//
            if (Event.getName().Equals(InvoiceEvent.GetAllInvoiceItem))
            {
                // The three report events share InvoiceItems and differ only in which service
                // filter is applied over StartDate to EndDate.
                result.InvoiceItems = invoiceManageService.getAllInvoiceItem(e.StartDate,e.EndDate);
                
            }
            //--求所有Paid invoice--//
            if (Event.getName().Equals(InvoiceEvent.GetPaidItem))
            {
                result.InvoiceItems = invoiceManageService.getPaidItem(e.StartDate, e.EndDate);

            }
            //--求所有有余额的invoice--//
            if (Event.getName().Equals(InvoiceEvent.GetItemWithBalance))
            {
                result.InvoiceItems = invoiceManageService.getItemWithBalance(e.StartDate, e.EndDate);

            }
            //--依invoice求其所有信息--//
            if (Event.getName().Equals(InvoiceEvent.GetItemByInvoiceId))
            {
                result.InvoiceItem = invoiceManageService.getItemByInvoiceId(e.InvoiceId);
            }


            //--依invoice求其所有信息--//
            if (Event.getName().Equals(InvoiceEvent.GetInvoiceInfo))
            {
                result.Invoice.Invoice = invoiceService.findByInvoiceId(e.InvoiceId);

                LoadInvoiceInfo(result);
                
            }

            if (Event.getName().Equals(InvoiceEvent.CreateInvoceFromSaleRecords))
            {
                // createInvoice returns the new id, which is used to read the invoice back so
                // LoadInvoiceInfo fills it like a found one.
                string invId = invoiceService.createInvoice(e.SaleRecordIds, e.ShipTo, e.BillTo,e.Op);
                result.Invoice.Invoice = invoiceService.findByInvoiceId(invId);
                LoadInvoiceInfo(result);

            }

            if (Event.getName().Equals(InvoiceEvent.DeleteById))
            {

                // Read before deleting so the success message can show the invoice number; a
                // missing invoice gives the not-found message and nothing is deleted.
                InvoiceDto inv = invoiceService.findByInvoiceId(e.InvoiceId);
                if (inv != null)
                {
                    invoiceService.deleteInvoice(e.InvoiceId, e.Comment, e.Op);
                    result.Msg = String.Format(SchedulerResource.Msg_DeleteInvoiceSuccess, inv.InvoiceNo.ToString());
                }
                else
                {
                    result.Msg = SchedulerResource.C_ItemNotFound;
                }
            }

            if (Event.getName().Equals(InvoiceEvent.CreateInvoceFromOrderIds))
            {
                List<string> saleRecordIds = new List<string>();
                // Builds one sale record id per order id, in order: an existing sale record for
                // the order item is reused, otherwise the appointment is closed and the string
                // CloseAppt returns is used as the id. A null OrderIds throws here.
                foreach (string orderId in e.OrderIds)
                {
                    SaleRecordDto sr = saleRecordService.getSaleItemByOrderItemId(orderId);
                    if (sr == null)
                    {
                        saleRecordIds.Add(apptService.CloseAppt(orderId, e.Op));
                    }
                    else
                    {
                        saleRecordIds.Add(sr.Id);
                    }

                }

                string invId = invoiceService.createInvoice(saleRecordIds, e.ShipTo, e.BillTo, e.Op);
                result.Invoice.Invoice = invoiceService.findByInvoiceId(invId);
                LoadInvoiceInfo(result);

            }

            return result;
        }


        /// <summary>
        /// Fills ship-to, bill-to, sale records, paid sum and vendor in five parallel tasks, then
        /// polls every 30 ms until all flags are set, a task fails or 8000 ms pass. After a timeout
        /// the caller gets a partly filled invoice, and tasks still running may write into result
        /// after return. The exception of a failed task is thrown to the caller.
        /// </summary>
        private void LoadInvoiceInfo(InvoiceEventResult result)
        {
            if (result.Invoice.Invoice != null)
            {
                bool shipToLoaded = false;
                bool billToLoaded = false;
                bool srLoaded = false;
                bool paidLoaded = false;
                bool venderLoaded = false;

                // The five flags are locals captured by the lambdas: each task sets its own flag
                // only after its assignment returns, and the loop below reads them on the calling
                // thread.
                var shipToTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    result.Invoice.ShipTo = clientService.FindPatientById(result.Invoice.Invoice.ShipTo);
                    shipToLoaded = true;
                });

                var billToTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    result.Invoice.BillTo = clientService.FindPatientById(result.Invoice.Invoice.BillTo);
                    billToLoaded = true;
                });

                var srTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    result.Invoice.SaleRecords = saleRecordService.getSaleItemsByInvoiceId(result.Invoice.Invoice.Id);
                    srLoaded = true;
                });

                var paidTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    result.Invoice.Paid = paymentService.getInvoicePaymentSum(result.Invoice.Invoice.Id);
                    paidLoaded = true;
                });

                var venderTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    result.Invoice.Vender = mainService.getVenderCfg();
                    venderLoaded = true;
                });

                var tasks = new[] { shipToTask, billToTask, srTask, paidTask, venderTask };
                DateTime start = DateTime.Now;
                while (true)
                {
                    // Each pass checks all-done first, then faulted tasks, then the time limit.
                    // With every task taking 40 ms the loop sleeps twice, at about 0 and 30 ms,
                    // and breaks on the third pass.
                    if (shipToLoaded && billToLoaded && srLoaded && paidLoaded && venderLoaded) break;
                    // A failed load is thrown, so the caller gets its fault, not a part-filled invoice.
                    foreach (var t in tasks) if (t.IsFaulted) throw t.Exception.InnerException;
                    // Elapsed time is wall-clock time since start, read once per pass, so the real
                    // wait can pass 8000 ms by up to one 30 ms sleep plus a pass.
                    if ((DateTime.Now - start).TotalMilliseconds > 8000) break;
                    System.Threading.Thread.Sleep(30);
                }
            }
        }
    }
}
