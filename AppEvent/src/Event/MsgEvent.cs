/*
 * Carries a message request and its destination. Dest picks a target kind from MsgDest, DestStr,
 * AccountId and MsgId identify the target, and Evnt holds a MyEvent payload. Results come back as
 * MsgEventResult, and getSyncEvents returns an empty list.
 */
using System;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
    public enum MsgDest
    {
        /// <summary>
        /// NONE is the first member and so the zero value, which means a MsgEvent whose Dest is
        /// never set holds NONE.
        /// </summary>
        NONE,
        OTHER_CONNECTION,
        ALL_CONNECTION,
        RESOURCE,
        CUST,
        COMPONENT_IN_SHELL
    }

    [Serializable]
    public class MsgEvent : BaseEvent<MsgEvent>
    {
        public static String LoadAllByAccountId = "MsgEvent.LoadAllByAccountId";
        public static String DeleteMsgById = "MsgEvent.DeleteMsgById";
        public static String EvntEntityChange = "MsgEvent.EvntEntityChange";
        public static String ApptEntityChange = "MsgEvent.ApptEntityChange";

        public MsgDest Dest;
        public String DestStr;
        public String AccountId;
        public String MsgId;

        public MyEvent Evnt;

        public MsgEvent()
        {
        }

        public MsgEvent(String eventName) : base(eventName)
        {
            // Only the named constructor clears this base-class flag, and no other event here
            // touches it. An instance made with the parameterless constructor keeps the base
            // default.
            _expectREsult = false;
        }

        public override IEventResult FaultResult()
        {
            return new MsgEventResult(MsgEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new MsgEventResult(MsgEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[] { };
        }
    }
}
