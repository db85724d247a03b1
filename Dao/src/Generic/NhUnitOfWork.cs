/*
 * Holds one NHibernate session and transaction per unit of work and exposes a current instance per
 * thread. BeginTransaction must run before Commit or Rollback, and each of those closes the
 * session even when it fails.
 */
using System;
using NHibernate;
namespace Dao.Generic
{
	public class NhUnitOfWork : IUnitOfWork
	{
		/// <summary>
		/// ThreadStatic gives each thread its own current unit of work, which
		/// NhUnitOfWorkInterceptor sets and clears.
		/// </summary>
		[ThreadStatic]
		private static NhUnitOfWork _current;
		private readonly ISessionFactory _sessionFactory;
		private ITransaction _transaction;

		public static NhUnitOfWork Current
		{
			get { return _current; }
			set { _current = value; }
		}

	    public ISession Session { get; private set; }

		public NhUnitOfWork(ISessionFactory sessionFactory)
		{
			_sessionFactory = sessionFactory;
		}

		#region IUnitOfWork Members

		public void BeginTransaction()
		{
			Session = _sessionFactory.OpenSession();
			_transaction = Session.BeginTransaction();
		}

		public void Commit()
		{
			try
			{
				_transaction.Commit();
			}
			finally
			{
				Session.Close();
			}
		}

		public void Rollback()
		{
			try
			{
				_transaction.Rollback();
			}
			finally
			{
				Session.Close();
			}
		}
		#endregion
	}
}
