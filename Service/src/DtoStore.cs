using System;
using System.Collections.Generic;
using System.Linq;
using Common.Util;
using Dto;
using LiteDB;

namespace Service
{
    /// <summary>
    /// The features that only keep their own DTOs (stock slips, convertor rules, payouts, cards,
    /// treatments, medical records, comments, forms, referrers, in-store transactions) keep them
    /// whole in the LiteDB file at AppUtil.DBSecFilePath, one collection each, as MyEventService
    /// keeps the company events. Each call opens and disposes its own database handle.
    /// </summary>
    internal static class DtoStore
    {
        /// <summary>
        /// The stored item of this id, or null for a null or unknown id.
        /// </summary>
        public static T Get<T>(string collection, string id) where T : IdentifiableDto
        {
            if (string.IsNullOrEmpty(id)) return null;
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                return db.GetCollection<T>(collection).FindById(id);
            }
        }

        /// <summary>
        /// As Get, but an unknown id is a fault with its message.
        /// </summary>
        public static T Load<T>(string collection, string id) where T : IdentifiableDto
        {
            T item = Get<T>(collection, id);
            if (item == null)
            {
                throw new Exception("No " + collection + " of id [" + id + "]");
            }
            return item;
        }

        public static List<T> All<T>(string collection) where T : IdentifiableDto
        {
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                return db.GetCollection<T>(collection).FindAll().ToList();
            }
        }

        /// <summary>
        /// Inserts the item, or replaces the one stored under its id.
        /// </summary>
        public static void Save<T>(string collection, T item) where T : IdentifiableDto
        {
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                db.GetCollection<T>(collection).Upsert(item);
            }
        }

        /// <summary>
        /// An unknown id is a fault with its message.
        /// </summary>
        public static void Delete<T>(string collection, string id) where T : IdentifiableDto
        {
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                if (id == null || !db.GetCollection<T>(collection).Delete(id))
                {
                    throw new Exception("No " + collection + " of id [" + id + "]");
                }
            }
        }
    }
}
