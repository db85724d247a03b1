/*
 * Handles message events through the message service: loading asks ListAllMsgByDest for the
 * AccountId's messages and puts them in result.Msgs, and deleting removes one message by MsgId.
 * The result is returned either way, with Msgs unset after a delete.
 */
using System;
using Common;
using AppResource;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Service;

namespace AppEventHandler.Handler
{
    public class MsgEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public MsgService msgService { get; set; }


        public EventResult execute(IGenericEvent Event)
        {
            MsgEvent e = Event as MsgEvent;
            MsgEventResult result = new MsgEventResult(AppEvent.Event.EventResult.Result);
            if (Event.getName().Equals(MsgEvent.LoadAllByAccountId))
            {
                result.Msgs = msgService.ListAllMsgByDest(e.AccountId);
            }
            if (Event.getName().Equals(MsgEvent.DeleteMsgById))
            {
                msgService.DeleteById(e.MsgId);
            }
            return result;
        }

    }
}
