/*
 * Carries tax-item operations (get all, create, update and delete) with a TaxItemDto and an item
 * id as inputs. getSyncEvents lists none of the four names.
 */
using RemoteAppEvent.Result;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class TaxItemEvent : BaseEvent<TaxItemEvent>
    {
        public static string GetAll = "TaxItemEvent.GetAll";
        public static string Create = "TaxItemEvent.Create";
        public static string Update = "TaxItemEvent.Update";
        public static string Delete = "TaxItemEvent.Delete";
        public TaxItemDto TaxItem { get; set; }
        public string ItemId { get; set; }

        public TaxItemEvent(string eventName) : base(eventName)
        {

        }

        public TaxItemEvent() : base()
        {

        }
        public override IEventResult FaultResult()
        {
            // Only _name is set, to TaxItemEventResult.Fault; SuccessResult returns the same type
            // with nothing set.
            return new TaxItemEventResult() { _name = TaxItemEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new TaxItemEventResult();
        }

        public override string[] getSyncEvents()
        {
            //possibly no need local save
            return new string[] { };
        }
    }
}
