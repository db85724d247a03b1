/*
 * Reflection checks that decide whether a method needs a unit of work.
 */
using System;
using System.Reflection;
using Dao.Generic;
namespace Dao.Dependency
{
	public static class UnitOfWorkHelper
	{
		public static bool IsRepositoryMethod(MethodInfo methodInfo)
		{
			return IsRepositoryClass(methodInfo.DeclaringType);
		}

		public static bool IsRepositoryClass(Type type)
		{
			// True for IRepository itself and any type implementing it; a null DeclaringType gives
			// false.
			return typeof(IRepository).IsAssignableFrom(type);
		}

		public static bool HasUnitOfWorkAttribute(MethodInfo methodInfo)
		{
			return methodInfo.IsDefined(typeof(UnitOfWorkAttribute), true);
		}
	}
}
