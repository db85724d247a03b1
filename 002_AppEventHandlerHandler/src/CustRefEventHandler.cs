using System.Linq;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Referrers. This version keeps a referrer as the name in its customers' ReferredBy, so a
    /// referrer's Id is that name, and it exists while one customer names it.
    /// </summary>
    public class CustRefEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IClientService clientService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            CustRefEvent e = Event as CustRefEvent;
            CustRefEventResult result = new CustRefEventResult(EventResult.Result);

            if (Event.getName().Equals(CustRefEvent.GetAll))
            {
                result.CustRefs = clientService.getReferList().Select(name => new CustRefDto { Id = name, Name = name }).ToList();
            }

            if (Event.getName().Equals(CustRefEvent.GetReferedCustsByRefId))
            {
                result.Clients = clientService.GetAllPatients().Where(c => e.RefId.Equals(c.ReferredBy)).ToList();
            }

            if (Event.getName().Equals(CustRefEvent.AddCustToRef))
            {
                ClientDto cust = clientService.FindPatientById(e.CustId);
                cust.ReferredBy = e.RefId;
                clientService.UpdatePatient(cust, e.Op);
            }

            if (Event.getName().Equals(CustRefEvent.RemoveCustFromRef))
            {
                ClientDto cust = clientService.FindPatientById(e.CustId);
                if (e.RefId.Equals(cust.ReferredBy))
                {
                    cust.ReferredBy = null;
                    clientService.UpdatePatient(cust, e.Op);
                }
            }

            // Renames the referrer on each of its customers. A new referrer has no customer to
            // be kept on, so nothing is stored for it.
            if (Event.getName().Equals(CustRefEvent.MergeRefItem))
            {
                foreach (ClientDto cust in clientService.GetAllPatients().Where(c => e.Item.Id.Equals(c.ReferredBy)))
                {
                    ClientDto stored = clientService.FindPatientById(cust.Id);
                    stored.ReferredBy = e.Item.Name;
                    clientService.UpdatePatient(stored, e.Op);
                }
            }

            return result;
        }
    }
}
