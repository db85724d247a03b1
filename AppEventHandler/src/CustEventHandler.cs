/*
 * Answers customer events: it matches the event's name against the CustEvent name constants and
 * fills a CustEventResult from the client, dynamic property, store credit, referrer and invoice
 * services. The blocks are separate ifs, not else-ifs, so every test runs; a name that matches
 * none returns the result with nothing set. The services are injected through public properties
 * and must be assigned before execute is called. RefName resolves a stored referrer Id to a
 * display name for the phone-number check.
 */
using System.Linq;
using AppEventHandler.Base;
using Service;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Common;

using System;
using System.Collections.Generic;
namespace AppEventHandler.Handler
{
    public class CustEventHandler : IGenericEventHandler<AppEvent.Event.IGenericEvent>
    {
        public IClientService clientService{
            get;
            set;
        }

        public IDyPropertyService propertyService
        {
            get;
            set;
        }

        public InStoreCreditService creditService { get; set; }

        public CustRefService custRefService { get; set; }

        public Dao.IInvoiceDao invoiceDao { get; set; }

        #region IGenericEventHandler Members

        public EventResult execute(AppEvent.Event.IGenericEvent Event)
        {
            // The as-cast gives null for a non-CustEvent, and any branch that then reads realEvent
            // throws.
            CustEvent realEvent = Event as CustEvent;
            CustEventResult result = new CustEventResult(EventResult.Result);

            // A customer's transactions are the invoices billed to them, newest first.
            if (Event.getName().Equals(CustEvent.FindTranItemsByCustId))
            {
                result.TranItems = invoiceDao.FindByClientId(realEvent.CustId).OrderByDescending(i => i.BillingDate)
                    .Select(i => new TranItem { Id = i.Id, CustId = realEvent.CustId, CreatedAt = i.BillingDate, Info = "#" + i.InvoiceNo + "  " + i.BillingDate.ToString("g") })
                    .ToList();
            }

            if (Event.getName().Equals(CustEvent.GetNewDto))
            {
                result.Client = new ClientDto(); 
                 
                // Properties are looked up under whatever Id a fresh ClientDto carries, before the
                // client is ever saved.
                result.Client.DyPropertys = propertyService.GetEntriesByInstanceId("CLIENT", result.Client.Id);
            }

            if (Event.getName().Equals(CustEvent.Find))
            {
                
                
                result.ClientItems = clientService.Search(
                    realEvent.CustName, realEvent.FileNo, realEvent.Tel, realEvent.CustStatus
                    );

            }

            if (Event.getName().Equals(CustEvent.FindById))
            {
                // A null or empty CustId leaves Client unset rather than querying.
                if (!string.IsNullOrEmpty(realEvent.CustId))
                {
                    result.Client = clientService.FindPatientById(realEvent.CustId);
                    if (result.Client != null)
                    {
                        // Credit is attached only when the customer was found.
                        result.Client.InStoreCredit = creditService.GetCredit(result.Client.Id);
                    }

                }
            }

            if (Event.getName().Equals(CustEvent.FindAll))
            {
                result.Clients = clientService.GetAllPatients();
            }

            if (Event.getName().Equals(CustEvent.FindAllForExport))
            {
                result.Clients = clientService.GetAllPatients();
                // Export also returns the CLIENT field definitions and every stored entry, so
                // custom properties travel with the client rows.
                result.DyFields = propertyService.GetModelFields("CLIENT");
                result.Entries = propertyService.GetAllEntries("CLIENT");
            }

            if (Event.getName().Equals(CustEvent.Create))
            {
                // A negative MaxCustomers means no limit; with MaxCustomers 50 the create fails
                // once 50 records exist and is allowed at 49.
                if (realEvent.MaxCustomers >= 0)
                {
                    int count = clientService.GetRecordsCount();
                    if (count >= realEvent.MaxCustomers)
                    {
                        throw new Exception(string.Format(AppResource.SchedulerResource.Err_Msg_ReachCustLimit, realEvent.MaxCustomers));
                    }
                }
                result.setData(clientService.AddNewPaitent(realEvent.Cust, realEvent.Op));
                
            }



            if (Event.getName().Equals(CustEvent.Update))
            {
                clientService.UpdatePatient(realEvent.Cust, realEvent.Op);
            }

            if (Event.getName().Equals(CustEvent.Delete))
            {
                clientService.RemovePatientById(realEvent.CustId);
            }

            // Customers already holding the cell phone number. The screen reads the first row by
            // position: 1 the name, 3 the referrer's name, 5 to 7 a doctor's name, department and
            // hospital, which this version does not keep.
            if (Event.getName().Equals(CustEvent.CheckCustInfo))
            {
                result.ClientObjects = new List<object[]>();
                foreach (ClientItem c in clientService.Search(null, null, realEvent.Cellphone, ClientStatus.All))
                {
                    // Search results are kept only on an exact match with the requested number.
                    if (realEvent.Cellphone.Equals(c.CellPhone))
                    {
                        // Each match needs a second lookup by Id to read ReferredBy; slot 0 holds
                        // the Id.
                        result.ClientObjects.Add(new object[] { c.Id, c.Name, null, RefName(clientService.FindPatientById(c.Id).ReferredBy), null, null, null, null });
                    }
                }
            }

            if (Event.getName().Equals(CustEvent.FindLabels)) {
                result.Refers = clientService.getReferList();
                result.Labels = clientService.getLabelList();
            }
            return result;
        }

        /// <summary>
        /// ReferredBy holds a referrer's Id, or a customer's picked as referrer in the customer
        /// editor; anything else is shown as stored.
        /// </summary>
        private string RefName(string referredBy)
        {
            // Null or empty is returned unchanged without any lookup.
            if (string.IsNullOrEmpty(referredBy)) return referredBy;
            // All referrers are loaded and scanned in order for a matching Id.
            CustRefDto referrer = custRefService.FindAll().FirstOrDefault(r => r.Id == referredBy);
            if (referrer != null) return referrer.Name;
            // Falls back to treating the value as a customer Id.
            ClientDto client = clientService.FindPatientById(referredBy);
            return client != null ? client.Name : referredBy;
        }

        #endregion
    }
}
