/*
 * Stores and reads application messages in a local LiteDB file at AppUtil.AppMsgFilePath, in a
 * collection named "AppMessage". Send builds and inserts one record, and Info, Error, Warn and
 * Critical each pass their own level to it. The list methods read records back by destination,
 * newest first, and DeleteById removes records by Id. Each method opens and disposes its own
 * database connection, so no state is held between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Dto;
using Common.Util;
using LiteDB;

namespace Service
{
    public class MsgService
    {
        /// <summary>
        /// Stamps the message with the local time, marks it as new and gives it an empty type. A
        /// null destId makes it a message for every destination, which is how ListGlobalMsg reads
        /// it.
        /// </summary>
        public void Send(string destId, string sourceId, string sourceName, string content,MsgLevel level)
        {
            var msg = new AppMessage();
            msg.SourceId = sourceId;
            msg.DestId = destId;
            msg.SourceName = sourceName;
            msg.Content = content;
            msg.TimeStamp  = DateTime.Now;
            msg.Level = level;
            msg.IsNew = true;
            msg.MsgType = "";
            // The database is opened for this call only and disposed at the end of the block,
            // which releases the file between calls.
            using (var db = new LiteDatabase(AppUtil.AppMsgFilePath))
            {
                var col = db.GetCollection<AppMessage>("AppMessage");
                col.Insert(msg);
            }
        }
        public void Info(string destId, string sourceId, string sourceName, string content) 
        {
            Send(destId, sourceId, sourceName, content,MsgLevel.Info);
        }
        public void Error(string destId, string sourceId, string sourceName, string content)
        {
            Send(destId, sourceId, sourceName, content, MsgLevel.Error);
        }

        public void Warn(string destId, string sourceId, string sourceName, string content)
        {
            Send(destId, sourceId, sourceName, content, MsgLevel.Warning);
        }
        public void Critical(string destId, string sourceId, string sourceName, string content)
        {
            Send(destId, sourceId, sourceName, content, MsgLevel.Critical);
        }

        /// <summary>
        /// Returns only messages sent with no destination, sorted in memory newest first after the
        /// lookup.
        /// </summary>
        public List<AppMessage> ListGlobalMsg()
        {
            var msgs = new List<AppMessage>();
            using (var db = new LiteDatabase(AppUtil.AppMsgFilePath))
            {
                var col = db.GetCollection<AppMessage>("AppMessage");
                var lm = col.Find(x => x.DestId == null).OrderByDescending(x => x.TimeStamp);
                msgs = lm.ToList<AppMessage>();
            }
            return msgs;
        }
        /// <summary>
        /// Matches destId exactly, so passing null gives the same result as ListGlobalMsg.
        /// </summary>
        public List<AppMessage> ListMsgByDest(string destId)
        {
            var msgs = new List<AppMessage>();
            using (var db = new LiteDatabase(AppUtil.AppMsgFilePath))
            {
                var col = db.GetCollection<AppMessage>("AppMessage");
                var lm = col.Find(x => x.DestId == destId).OrderByDescending(x => x.TimeStamp);
                msgs = lm.ToList<AppMessage>();
            }
            return msgs;
        }
        /// <summary>
        /// Merges both sets, so a screen gets its own messages and the broadcast ones in one list
        /// ordered by TimeStamp descending.
        /// </summary>
        public List<AppMessage> ListAllMsgByDest(string destId)
        {
            var msgs = new List<AppMessage>();
            using (var db = new LiteDatabase(AppUtil.AppMsgFilePath))
            {
                var col = db.GetCollection<AppMessage>("AppMessage");
                // find all messages to screen or all screen
                var lm = col.Find(x => x.DestId == null || x.DestId.Equals(destId)).OrderByDescending(x => x.TimeStamp);
                msgs = lm.ToList<AppMessage>();
            }
            return msgs;
        }
        /// <summary>
        /// Uses DeleteMany on Id, so an Id that matches nothing deletes nothing and raises no
        /// error.
        /// </summary>
        public void DeleteById(string msgId)
        {
            using (var db = new LiteDatabase(AppUtil.AppMsgFilePath))
            {
                var col = db.GetCollection<AppMessage>("AppMessage");
                col.DeleteMany(x => x.Id == msgId);
            }
        }
    }
}
