/*
 * Records audit entries in the TrackItem collection of the LiteDB file and reads them back by
 * entity type. addTrackItem wraps a DTO with the current time, comment and operator and inserts
 * it.
 */
using System;
using System.Collections.Generic;
using LiteDB;
using AppResource;
using Common.Util;
using Dto;
using System.Linq;
using DDay.iCal;
using DDay.iCal.Serialization.iCalendar;

namespace Service
{
    public class TrackItemService : ITrackItemService
    {
        public string TrackItemName = "TrackItem";

        public void addTrackItem(IdentifiableDto item, string comment, string op)
        {
            AppTrackItem tiem = new AppTrackItem();
            tiem.Data = item;
            tiem.Dt = DateTime.Now;
            tiem.Comment = comment;
            tiem.Op = op;
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                var col = db.GetCollection<AppTrackItem>(TrackItemName);
                col.Insert(tiem);
            }
        }

        public IList<AppTrackItem> getTrackItemsByType(string type)
        {
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                var col = db.GetCollection<AppTrackItem>(TrackItemName);
                // The matches are listed while the database is still open, before the using block
                // disposes it.
                return col.Find(x => x.EntityType == type).ToList();
            }
        }
    }
}
