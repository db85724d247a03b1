/*
 * Returns system log entries through the log service: those tied to one RefId, or with GetAll the
 * whole log via the parameterless getLogs. Only GetByRefId also sets NotifyLogs.
 */
using System;
using Common;
using AppResource;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Service;
using AppEventHandler.Util;

namespace AppEventHandler.Handler
{
    public class SysLogEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public ILogService logService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            // Expects a SysLogEvent; for another type e is null and GetByRefId throws.
            SysLogEvent e = Event as SysLogEvent;
            SysLogEventResult result = new SysLogEventResult(EventResult.Result);

            if (Event.getName().Equals(SysLogEvent.GetByRefId))
            {
                result.Logs = logService.getLogs(e.RefId);
                // Sent notices leave the outbox and are kept nowhere, so their list is empty.
                result.NotifyLogs = new System.Collections.Generic.List<MsgItem>();
            }

            
            if (Event.getName().Equals(SysLogEvent.GetAll))
            {
                result.Logs = logService.getLogs();
            }

            return result;
        }

    }
}
