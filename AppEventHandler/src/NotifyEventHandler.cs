/*
 * Hands email notices about a new or cancelled appointment to the notify service. Both events read
 * the notify config first and return a fault result when email is off or no config exists.
 * Otherwise they load the appointment, its client and its resource, and send to whichever of the
 * two has an id equal to DestId. Any NotifyType other than EMAIL does nothing and returns the
 * plain result.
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
    public class NotifyEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public NotifyService notifyService { get; set; }
        public IApptService apptService { get; set; }
        public IClientService clientService { get; set; }
        public IResourceService resourceService { get; set; }


        public EventResult execute(IGenericEvent Event)
        {
            // Expects a NotifyEvent; for another type e is null and the matching branch throws.
            NotifyEvent e = Event as NotifyEvent;
            NotifyEventResult result = new NotifyEventResult(EventResult.Result);

            if (Event.getName().Equals(NotifyEvent.ApptNew))
            {
                if(e.NotifyType.Equals(NotifyType.EMAIL))
                {
                    NotifyCfg cfg = notifyService.getNotifyCfg();
                    // When email is disabled, or nothing is saved yet, this returns a fault early,
                    // before any appointment lookup or send.
                    if (cfg == null || !cfg.EmailCfg.IsEnabled)
                    {
                        // The fault result is returned in place of result, with the not-enabled
                        // message as its Msg.
                        EventResult r = result.FaultResult();
                        r.Msg = SchedulerResource.Err_EmailNotifyNotEnabled;
                        return r;
                    }

                    // The appointment must exist: its ClientId and ResourceId drive the next two
                    // lookups, and a null appt would throw there.
                    ApptDto appt = apptService.getApptById(e.ApptId);
                    ClientDto client = clientService.FindPatientById(appt.ClientId);
                    ResourceInfoDto resource = resourceService.findResourceById(appt.ResourceId);

                    //--发送客户邮箱--//
                    if (client.Id.Equals(e.DestId) )
                    {
                        notifyService.NotifyCustAppt(NotifyEventType.NEW_APPT, appt, client, resource);
                        result.Msg = string.Format(SchedulerResource.Msg_MessageInQueue, client.NameAndNo);
                    }
                    
                    //--发送service-provider的email--//
                    if (resource.Id.Equals(e.DestId))
                    {
                        notifyService.NotifyResourceAppt(NotifyEventType.NEW_APPT, appt, client, resource);
                        result.Msg = string.Format(SchedulerResource.Msg_MessageInQueue, resource.Display);
                    }
                    

                }
            }

            // Mirrors ApptNew step for step; only CANCEL_APPT is passed in place of NEW_APPT.
            if (Event.getName().Equals(NotifyEvent.ApptCancel))
            {
                if (e.NotifyType.Equals(NotifyType.EMAIL))
                {
                    NotifyCfg cfg = notifyService.getNotifyCfg();
                    if (cfg == null || !cfg.EmailCfg.IsEnabled)
                    {
                        EventResult r = result.FaultResult();
                        r.Msg = SchedulerResource.Err_EmailNotifyNotEnabled;
                        return r;
                    }

                    ApptDto appt = apptService.getApptById(e.ApptId);
                    // For a cancel the client is looked up by the appointment's ClientId,
                    // so the client branch runs only when DestId equals that id.
                    ClientDto client = clientService.FindPatientById(appt.ClientId);
                    ResourceInfoDto resource = resourceService.findResourceById(appt.ResourceId);

                    //--发送客户邮箱--// 
                    if (client.Id.Equals(e.DestId))
                    {
                        notifyService.NotifyCustAppt(NotifyEventType.CANCEL_APPT, appt, client, resource);
                        result.Msg = string.Format(SchedulerResource.Msg_MessageInQueue, client.NameAndNo);
                    }

                    //--发送service-provider的email--//  
                    if (resource.Id.Equals(e.DestId))
                    {
                        notifyService.NotifyResourceAppt(NotifyEventType.CANCEL_APPT, appt, client, resource);
                        result.Msg = string.Format(SchedulerResource.Msg_MessageInQueue, resource.Display);
                    }

                }
            }

            return result;
        }

    }
}
