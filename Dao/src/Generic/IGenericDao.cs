/*
 * Declares the base data-access contract that each entity DAO interface here extends. It covers
 * get, list, save, update and delete keyed by an id type, plus raw query methods that return row
 * arrays or single-column lists.
 */
using System.Collections.Generic;

namespace Dao.Generic
{
	public interface IGenericDao<TEntity, TId> : IRepository
	{
		TEntity Get(TId id);

		IList<TEntity> List();

		void Delete(TEntity entity);

		TId Save(TEntity entity);

		void Update(TEntity entity);

		void RunQueryWithTrans(string qry);
		IList<object[]> QueryList(string qry, IDictionary<string,object> paras);
		IList<object> QuerySingleColumn(string qry, IDictionary<string, object> paras);
		IList<object[]> QueryList(string qry);
		IList<object> QuerySingleColumn(string qry);


	}

    /// <summary>
    /// Declares begin, commit and rollback as a transaction contract kept apart from the DAO
    /// interface.
    /// </summary>
    public interface IUnitOfWork
    {
        void BeginTransaction();
        void Commit();
        void Rollback();
    }
}
