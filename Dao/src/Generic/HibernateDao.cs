/*
 * Generic base for every data-access class. Each call works on the session of the current
 * NhUnitOfWork, so a unit of work must be open before any method runs. It offers raw SQL helpers,
 * get and list, and save, update and delete. For entities that implement SyncObj, the write
 * methods also keep a syncinfo row holding the id, checksum, UTC timestamp and object type.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using Dao;
using Common;

namespace Dao.Generic
{

    public abstract class HibernateDao<TEntity, TId> : IGenericDao<TEntity, TId>, IRepository
        where TEntity : Identifiable
    {
        protected ISession CurrentSession
        {
            get
            {
                // Read on every access and not cached, so each call uses whichever unit of work is
                // current at that moment.
                return NhUnitOfWork.Current.Session;
            }
        }

        public void RunQueryWithTrans(String qry)
        {
			// Runs the text as native SQL and ignores the affected-row count. No transaction is
			// begun here.
			ISQLQuery	q		=	this.CurrentSession.CreateSQLQuery(qry);
			q.ExecuteUpdate();
        }

        public IList<Object[]> QueryList(String qry, IDictionary<String, Object> paras)
        {
			// Parameters are bound by name from the dictionary, and null means none. Each result
			// row comes back as an object array.
			ISQLQuery	q		=	this.CurrentSession.CreateSQLQuery(qry);
			if ( paras !=	null )
			{
				foreach ( var item in paras )
				{
					q.SetParameter(item.Key, item.Value);
				}
			}
			return	 q.List<Object[]>();
        }

        public IList<Object> QuerySingleColumn(String qry, IDictionary<String, Object> paras)
        {
			// Binds parameters like QueryList, but each row is one value, as in the max and count
			// queries of the DAOs.
			ISQLQuery	q		=	this.CurrentSession.CreateSQLQuery(qry);
			if ( paras !=	null )
			{
				foreach ( var item in paras )
				{
					q.SetParameter(item.Key, item.Value);
				}
			}
			return	 q.List<Object>();
        }

        public IList<Object[]> QueryList(String qry)
        {
            return QueryList(qry, null);
        }

        public IList<Object> QuerySingleColumn(String qry)
        {
            return QuerySingleColumn(qry, null);
        }

        public TEntity Get(TId id)
        {
            // A null id returns null without touching the session.
            if (id == null) return default(TEntity);

            return this.CurrentSession.Get<TEntity>(id);
        }

        public IList<TEntity> List()
        {
            // The criteria has no restrictions, so every row of the entity is loaded.
            ICriteria crit = this.CurrentSession.CreateCriteria(typeof(TEntity));
            return crit.List<TEntity>();
        }

        public void Delete(TEntity entity)
        {
			var	se	=	this.CurrentSession;
            se.Delete(entity);
            // The syncinfo row is removed through the same session, so a deleted sync object keeps
            // no checksum behind.
            if ( entity is SyncObj )
            {
                ISQLQuery   updDet      = se.CreateSQLQuery("delete from syncinfo where id=:id");
                updDet.SetParameter("id", entity.Id);
                updDet.ExecuteUpdate();
            }
        }

        public void Delete(TId id)
        {
            if (id == null) return;
			var	se	=	this.CurrentSession;
			var obj	=	se.Get<TEntity>(id);
            se.Delete(obj);
            if ( obj is SyncObj )
            {
                ISQLQuery   updDet      = se.CreateSQLQuery("delete from syncinfo where id=:id");
                updDet.SetParameter("id", obj.Id);
                updDet.ExecuteUpdate();
            }
        }

        public TId Save(TEntity entity)
        {
			var	se	=	this.CurrentSession;
			var	res	=	this.CurrentSession.Save(entity);
            // The checksum is taken from the entity as it stands when Save is called.
            if ( entity is SyncObj )
            {
				var	ety	=	entity as SyncObj;
                ISQLQuery   insQry      = se.CreateSQLQuery("insert into syncinfo (id, checksum, ts_utc,objtype) values (:id, :checksum, :tc, :objtype)");
                insQry.SetParameter("id", entity.Id);
                insQry.SetParameter("checksum", ety.getCheckSum());
                // The timestamp is UTC.
                insQry.SetParameter("tc", DateTime.UtcNow);
                insQry.SetParameter("objtype", ety.getObjType());
                insQry.ExecuteUpdate();
            }
			return	(TId)res;
        }

        public void Update(TEntity entity)
        {
			var	se	=	this.CurrentSession;
            // Merge copies the state onto the session's persistent instance; the object passed in
            // is not itself attached.
            se.Merge(entity);
            if ( entity is SyncObj )
            {
                // Delete followed by insert replaces the syncinfo row with a fresh checksum and
                // timestamp. An object with no earlier row simply gets one.
                ISQLQuery   likeQry      = se.CreateSQLQuery("delete from syncinfo where id = :id");
                likeQry.SetParameter("id", entity.Id);
                likeQry.ExecuteUpdate();
				var	ety	=	entity as SyncObj;
                ISQLQuery   insQry      = se.CreateSQLQuery("insert into syncinfo (id, checksum, ts_utc,objtype) values (:id, :checksum, :tc, :objtype)");
                insQry.SetParameter("id", entity.Id);
                insQry.SetParameter("checksum", ety.getCheckSum());
                insQry.SetParameter("tc", DateTime.UtcNow);
                insQry.SetParameter("objtype", ety.getObjType());
                insQry.ExecuteUpdate();
            }
        }
    }
    //class
}
