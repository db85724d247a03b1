/*
 * Turns appointment changes into email messages, stores each one in a local LiteDB outbox, then
 * sends everything pending in that outbox over SMTP. The Notify and AutoNotify methods pick
 * recipients and call SendApptNotify, which builds the message body and an iCalendar invite before
 * calling addMessageToOutBox. That method saves the message and immediately runs ProcessMsgOutBox,
 * which hands each stored email to SendEmail. A message leaves the outbox only after SMTP accepts
 * it, so failed messages are retried on the next outbox run.
 */
using Common.Util;
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dto;
using Dao;
using NHibernate;
using NHibernate.Criterion;
using AppResource;
using DDay.iCal;
using DDay.iCal.Serialization.iCalendar;
using System.Net.Mail;
using System.Net;
using LiteDB;

namespace Service
{
   public class NotifyService:BaseService
    {
       private MsgService msgService = new MsgService();
       /// <summary>
       /// Reads notification settings from the secured LiteDB file and returns the first stored
       /// record, or null when the collection is empty.
       /// </summary>
       public NotifyCfg getNotifyCfg()
       {
           using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
           {
               var cols = db.GetCollection<NotifyCfg>("NotifyCfg");
               var result = cols.FindAll();
               return result.Count() > 0 ? result.First() : null;
           }
           
       }
 
       /// <summary>
       /// Notify resource with appointment change.
       /// </summary>
       /// <param name="evnt"></param>
       /// <param name="appt"></param>
       /// <param name="client"></param>
       /// <param name="resource"></param>
       public void NotifyResourceAppt(NotifyEventType evnt, ApptDto appt, ClientDto client, ResourceInfoDto resource)
       {
           this.SendApptNotify(getNotifyCfg(), NotifyType.Email, evnt, resource.Id, resource.Display, resource.Email, appt, client, resource);
       }
       /// <summary>
       /// Notify customer for appointment change.
       /// </summary>
       /// <param name="evnt"></param>
       /// <param name="appt"></param>
       /// <param name="client"></param>
       /// <param name="resource"></param>
       public void NotifyCustAppt(NotifyEventType evnt, ApptDto appt, ClientDto client, ResourceInfoDto resource)
       {
           this.SendApptNotify(getNotifyCfg(), NotifyType.Email, evnt, client.Id, client.NameAndNo, client.Email, appt, client, resource);           
       }
       
       /// <summary>
       /// Automatic notification that request by client side.
       /// </summary>
       /// <param name="evnt"></param>
       /// <param name="appt"></param>
       /// <param name="client"></param>
       /// <param name="resource"></param>
       public void AutoNotifyAppt(NotifyEventType evnt, ApptDto appt, ClientDto client, ResourceInfoDto resource)
       {     
           // With no stored configuration, automatic notifications are skipped silently rather
           // than failing.
           var cfg = this.getNotifyCfg();
           if (cfg == null)
               return;
           
           // Notify resource with appointment change.
           if (cfg.Resource.HasAutoNotify(evnt))
           {               
               // A recipient with no email address is skipped, so either side can be notified
               // without the other.
               if (!String.IsNullOrEmpty(resource.Email))
               {
                   this.SendApptNotify(cfg, NotifyType.Email, evnt, resource.Id, resource.Display, resource.Email, appt, client, resource);
               }      
           }   
           
           // Notify customer for appointment change.
           if (cfg.Cust.HasAutoNotify(evnt))
           { 
               if (!String.IsNullOrEmpty(client.Email))
               {
                   this.SendApptNotify(cfg, NotifyType.Email, evnt, client.Id, client.FullName, client.Email, appt, client, resource);
               }
           }    
       }

       /// <summary>
       /// Notify appointment change.
       /// </summary>
       /// <param name="newAppt">Appoinment instance.</param>
       /// <param name="resource">Resource instance.</param>
       /// <param name="client">Client instance.</param>
       public void SendApptNotify(NotifyCfg cfg, NotifyType type, NotifyEventType evnt, String destId, String destName, String destAddr, ApptDto newAppt, ClientDto client, ResourceInfoDto resource)
       {           
           var notifyCfg = cfg;
           var msgTmpl = new GeneralMsgTmpl();
           msgTmpl.Title = "title message";
           // Default body for non-client recipients is the appointment's own description, under a
           // fixed title.
           msgTmpl.Tmpl = newAppt.Desc();
           // Only notifications to the client use the template.
           if (client.Id.Equals(destId))
           {
               msgTmpl = notifyCfg.EmailCfg.getMsgTmpl(evnt);
               if (msgTmpl == null)
               {
                   throw new Exception(String.Format(SchedulerResource.Err_EmailTmplEmpty, evnt));
               }
           }
           
           var content = msgTmpl.Tmpl;
           var basicMsg = new BasicMessage();
           basicMsg.DestId = destId;
           basicMsg.DomainId = newAppt.Id;
           basicMsg.From = notifyCfg.EmailCfg.SenderEmail;
           basicMsg.FromName = notifyCfg.EmailCfg.SenderName;
           basicMsg.ReplyTo = notifyCfg.EmailCfg.ReplyEmail;
           basicMsg.To = destAddr;
           basicMsg.ToName = destName;
           basicMsg.Title = msgTmpl.Title;
           basicMsg.Content = content;
           basicMsg.MsgType = type;

           // iCal invite.
           if (type.Equals(NotifyType.Email))
           { 
               // CANCEL tells calendar clients to remove the event, and REQUEST adds or updates
               // it, depending on the appointment status.
               var coll = (newAppt.Status.Equals(ApptStatus.CANCELLED)) ? 
               new iCalendar { Method = "CANCEL", Version = "2.0" } : new iCalendar { Method = "REQUEST", Version = "2.0" };
               coll.AddTimeZone(TimeZoneInfo.Local);

               var evt = coll.Create<Event>();
               evt.Summary = msgTmpl.Title;
               // The start is copied field by field, down to whole seconds, as a local time tied
               // to the time zone added above.
               evt.Start = new iCalDateTime(newAppt.StartTime.Year, newAppt.StartTime.Month, newAppt.StartTime.Day,
                                                  newAppt.StartTime.Hour, newAppt.StartTime.Minute, newAppt.StartTime.Second);
               
               // For example, a start of 10:00 and an end of 11:30 gives a 90-minute duration.
               evt.Duration = TimeSpan.FromMinutes((newAppt.EndTime - newAppt.StartTime).TotalMinutes);
               evt.Description = msgTmpl.Tmpl;
               evt.Location = cfg.EmailCfg.SenderName;
               evt.IsAllDay = false;
               evt.Organizer = new Organizer(cfg.EmailCfg.SenderEmail);
               // Reusing the appointment id as the UID lets calendar clients match later REQUEST
               // or CANCEL messages to the same event.
               evt.UID = newAppt.Id;
           
               var alarm = new Alarm();
               alarm.Action = AlarmAction.Display;
               alarm.Summary = msgTmpl.Title;
               // A negative one-day trigger shows the reminder 24 hours before the start.
               alarm.Trigger = new Trigger(TimeSpan.FromDays(-1));
               alarm.Repeat = 1;
               evt.Alarms.Add(alarm);
               
               var serializer = new iCalendarSerializer(coll);
               var iCalString = serializer.SerializeToString(coll);
               basicMsg.ICal = iCalString;      
           }
           
           addMessageToOutBox(basicMsg);
       }
       /// <summary>
       /// Add message into the local outbox database and process the outbox.
       /// </summary>
       public void addMessageToOutBox(BasicMessage msg)
       {       
           using (var db = new LiteDatabase(AppUtil.MsgOutFilePath))
           {
               // The database is disposed before processing, because sending later reopens the
               // same outbox file to delete sent messages.
               msg.TimeStamp = DateTime.Now;
               var cols = db.GetCollection<BasicMessage>("BasicMessages");               
               cols.Insert(msg);
           }
           // Processing covers every pending message, so earlier unsent messages are retried along
           // with this one.
           this.ProcessMsgOutBox();
       }

       public void RemoveMsgFromOutBox(String id)
       {
           using(var db = new LiteDatabase(AppUtil.MsgOutFilePath))
           {
               var cols = db.GetCollection<BasicMessage>("BasicMessages");
               // Deletes every stored message whose Id matches, and does nothing if there is none.
               cols.DeleteMany(x => x.Id == id);            
           }
       }

       public void ProcessMsgOutBox()
       {
           // Messages are copied into a list so the database is closed before sending, because
           // SendEmail reopens the file via RemoveMsgFromOutBox.
           List<BasicMessage> collect = new List<BasicMessage>();
           using (var db = new LiteDatabase(AppUtil.MsgOutFilePath))
           {
               var cols = db.GetCollection<BasicMessage>("BasicMessages");
               var msgIn = cols.FindAll();
               foreach (var msg in msgIn)
               {
                   collect.Add(msg);
               }
           }
           var cfg = this.getNotifyCfg();
           foreach (var msg in collect)
           {                             
               // Only email messages are handled here, so other message types stay in the outbox
               // untouched.
               if (msg.MsgType.Equals(NotifyType.Email))
               {
                   // An exception from SendEmail stops the loop, which leaves this message and any
                   // later ones in the outbox for the next run.
                   this.SendEmail(msg, cfg);
               }                             
           }           
       }

       /// <summary>
       /// Method to send email with message.
       /// </summary>
       /// <param name="m">Message entity</param>
       private void SendEmail(BasicMessage m, NotifyCfg cfg)
       {
           try
           {
               using (MailMessage mailMessage = new MailMessage())
               {
                   mailMessage.To.Add(new MailAddress(m.To));
                   mailMessage.From = new MailAddress(m.From, m.FromName, Encoding.UTF8);
                   if (!String.IsNullOrEmpty(m.ReplyTo))
                       mailMessage.ReplyToList.Add(new MailAddress(m.ReplyTo));
                   mailMessage.Subject = m.Title;
                   mailMessage.SubjectEncoding = Encoding.UTF8;
                   mailMessage.Body = m.Content;
                   mailMessage.BodyEncoding = Encoding.UTF8;
                   // The configuration, not the message, decides whether the body is sent as HTML.
                   mailMessage.IsBodyHtml = cfg.EmailCfg.UseHtml;
                   mailMessage.Priority = MailPriority.High;

                   // The invite is attached only when SendApptNotify produced one, as a base64
                   // text/calendar part.
                   if (!String.IsNullOrEmpty(m.ICal))
                   {
                       Attachment att = Attachment.CreateAttachmentFromString(m.ICal, new System.Net.Mime.ContentType("text/calendar"));
                       att.TransferEncoding = System.Net.Mime.TransferEncoding.Base64;
                       mailMessage.Attachments.Add(att);
                   }
                   using (SmtpClient smtpClient = new SmtpClient(cfg.EmailCfg.SmtpServer))
                   {
                       smtpClient.UseDefaultCredentials = false;
                       smtpClient.Credentials = new NetworkCredential(cfg.EmailCfg.SmtpAccount, cfg.EmailCfg.SmtpPass);
                       smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                       // The port is stored as text; a non-numeric value throws here and is
                       // handled by the catch block like a send failure.
                       smtpClient.Port = int.Parse(cfg.EmailCfg.SmtpPort);
                       smtpClient.EnableSsl = cfg.EmailCfg.UseSSL;
                       smtpClient.Send(mailMessage);
                   }
               }
               // Only messages linked to an appointment are written to the appointment log.
               if (!String.IsNullOrEmpty(m.DomainId))
               {
                   logger.Info(String.Format(SchedulerResource.Log_Appt_EmailNotify, m.ToName), m.DomainId, "System");
               }

           }
           catch (Exception e)
           {
               logger.Error(e.Message, "System");
               msgService.Error(null, null, "System",
                                SchedulerResource.Err_SendEmailFail + ": " + e.Message);
               throw new Exception(e.Message, e);
           }

           // Removal happens only after a successful send.
           this.RemoveMsgFromOutBox(m.Id);
       }
    }
}
