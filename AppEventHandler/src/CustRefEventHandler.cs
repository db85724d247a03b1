/*
 * Serves referrer events from CustRefService and IClientService, and returns one
 * CustRefEventResult that only the read branches fill. The link between a customer and a referrer
 * lives on the customer alone, so adding or removing a customer rewrites that customer through
 * UpdatePatient and leaves the referrer itself untouched.
 */
using System.Linq;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Referrers, kept whole by CustRefService; a customer names its referrer by the referrer's
    /// Id in ReferredBy.
    /// </summary>
    public class CustRefEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IClientService clientService { get; set; }
        public CustRefService custRefService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            CustRefEvent e = Event as CustRefEvent;
            CustRefEventResult result = new CustRefEventResult(EventResult.Result);

            if (Event.getName().Equals(CustRefEvent.GetAll))
            {
                result.CustRefs = custRefService.FindAll();
            }

            if (Event.getName().Equals(CustRefEvent.GetReferedCustsByRefId))
            {
                // Filters every customer in memory. Equals is called on RefId, so a customer with
                // a null ReferredBy simply does not match. For example, RefId R1 keeps only the
                // customers whose ReferredBy is exactly R1.
                result.Clients = clientService.GetAllPatients().Where(c => e.RefId.Equals(c.ReferredBy)).ToList();
            }

            if (Event.getName().Equals(CustRefEvent.AddCustToRef))
            {
                ClientDto cust = clientService.FindPatientById(e.CustId);
                // Replaces any earlier referrer, since a customer holds only one.
                cust.ReferredBy = e.RefId;
                clientService.UpdatePatient(cust, e.Op);
            }

            if (Event.getName().Equals(CustRefEvent.RemoveCustFromRef))
            {
                ClientDto cust = clientService.FindPatientById(e.CustId);
                // Clears only a link to this referrer, so a customer now referred elsewhere is
                // neither changed nor rewritten.
                if (e.RefId.Equals(cust.ReferredBy))
                {
                    cust.ReferredBy = null;
                    clientService.UpdatePatient(cust, e.Op);
                }
            }

            if (Event.getName().Equals(CustRefEvent.MergeRefItem))
            {
                custRefService.Save(e.Item, e.Op);
            }

            if (Event.getName().Equals(CustRefEvent.DeleteRefById))
            {
                // Customers' ReferredBy values are not changed by this branch.
                custRefService.DeleteById(e.RefId);
            }

            return result;
        }
    }
}
