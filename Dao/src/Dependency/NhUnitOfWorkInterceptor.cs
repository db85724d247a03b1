/*
 * Wraps intercepted calls in a unit of work. A call that needs the database, made when its thread
 * has no current unit of work, opens one, runs inside its transaction, then commits or rolls back.
 * Calls made while a unit of work is current just proceed, so nested calls share the outer
 * transaction.
 */
using System;
using NHibernate;
using System.Reflection;
using Castle.DynamicProxy;
using Dao.Generic;
namespace Dao.Dependency
{
	public class NhUnitOfWorkInterceptor : Castle.DynamicProxy.IInterceptor
	{
		private readonly ISessionFactory _sessionFactory;

		public NhUnitOfWorkInterceptor(ISessionFactory sessionFactory)
		{
			_sessionFactory = sessionFactory;
		}

		public void Intercept(IInvocation invocation)
		{
			Console.Out.WriteLine("Intercepting... ");
		    // MethodInvocationTarget is the method on the target class, so an attribute on the
		    // implementing method counts.
		    if (NhUnitOfWork.Current == null
				&& RequiresDbConnection(invocation.MethodInvocationTarget)) 
		    {
		        try 
		        {
		            NhUnitOfWork.Current = new NhUnitOfWork(_sessionFactory);
		            NhUnitOfWork.Current.BeginTransaction();
		            try
		            {
		                invocation.Proceed();
		                // A failing Commit is caught below too and goes through the rollback path.
		                NhUnitOfWork.Current.Commit();
		            }
		            catch
		            {
		                try
		                {
		                    // Rollback errors are swallowed so the original exception is the one
		                    // rethrown.
		                    NhUnitOfWork.Current.Rollback();
		                }
		                catch
		                {/*No need to throw rollback errors*/
		                }
		                throw;
		            }
		        }
		        finally
		        {
		            // Cleared in every case, even when the constructor or BeginTransaction fails,
		            // so the next call on this thread starts fresh.
		            NhUnitOfWork.Current = null;
		        }
		    }
		    else
		    {
		        invocation.Proceed();
		    }
		}

		private static bool RequiresDbConnection(MethodInfo methodInfo)
		{
			if ( UnitOfWorkHelper.HasUnitOfWorkAttribute(methodInfo) )
			{
				return true;
			}

			if ( UnitOfWorkHelper.IsRepositoryMethod(methodInfo) )
			{
				return true;
			}
			return false;
		}
	}
}
