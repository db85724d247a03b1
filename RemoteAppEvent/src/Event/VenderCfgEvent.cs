/*
 * Carries vender configuration operations: merge an item, get the master and get an item by id.
 * The inputs are a VenderCfgDto and an item id. getSyncEvents lists none of the three names.
 */
using RemoteAppEvent.Result;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class VenderCfgEvent : BaseEvent<VenderCfgEvent>
    {
        public static string MergeItem = "VenderCfgEvent.MergeItem";
        public static string GetMaster = "VenderCfgEvent.GetMaster";
        public static string GetItemById = "VenderCfgEvent.GetItemById";
        public VenderCfgDto Item { get; set; }
        public string ItemId { get; set; }

        public VenderCfgEvent(string eventName) : base(eventName)
        {

        }

        public VenderCfgEvent() : base()
        {

        }
        public override IEventResult FaultResult()
        {
            // Only _name is set, to VenderCfgEventResult.Fault; the success result below has
            // nothing set.
            return new VenderCfgEventResult() { _name = VenderCfgEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new VenderCfgEventResult();
        }

        public override string[] getSyncEvents()
        {
            //possibly no need local save
            return new string[] { };
        }
    }
}
