/*
 * Keeps one notification config document in the LiteDB collection "NotifyCfg", inside the file at
 * AppUtil.DBSecFilePath. Each call opens and disposes its own database handle.
 */
using System;
using System.Linq;
using Dao;
using Dao.Generic;
using Dto;
using Common;
using Common.Util;
using AppResource;
using LiteDB;

namespace Service
{
    public class AppNotifyService
    {       
        public void NotifyApptToCust(ClientDto cust, ApptDto appt, NotifyType notifyType, NotifyEventType notifyEvent) 
        {
            if (notifyEvent.Equals(NotifyEventType.CREATE))
            { 
            
            }
            if (notifyType.Equals(NotifyType.EMAIL))
            { 
                
            }
        }

        public void SendNotifyEmail(String destEmail)
        {
            
        }

        public NotifyCfg getNotifyCfg() 
        {
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                var col = db.GetCollection<NotifyCfg>("NotifyCfg");
                var list = col.FindAll();
                // Returns the first stored config, or null when the collection is empty.
                return list.Count() > 0 ? list.First() : null;
            }
        }

        public void updateNotifyCfg(NotifyCfg notifyCfg) {
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                var col = db.GetCollection<NotifyCfg>("NotifyCfg");
                var list = col.FindAll();
                // Deleting every existing document before the insert leaves the collection holding
                // just the given config.
                foreach(NotifyCfg m in list)
                    col.Delete(m.Id);
                col.Insert(notifyCfg);
            }
        }
    }
}
