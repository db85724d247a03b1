/*
 * Binds the enum-to-string mapping to DayOfWeek, so days are stored by name.
 */
using System;
using Common;
using Dao.Generic;
using NHibernate.Type;
using NHibernate;
namespace Dao.Generic
{
	public class DayOfWeekType : DescribedEnumStringType<DayOfWeek>
    {
        public DayOfWeekType()
            : base()
        {
        }
	}
}
