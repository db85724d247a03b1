/*
 * Marks a method so that NhUnitOfWorkInterceptor runs it inside a unit of work.
 */
using System;
namespace Dao.Generic
{
	[AttributeUsage(AttributeTargets.Method)]
	public class UnitOfWorkAttribute : Attribute
	{
	}
}
