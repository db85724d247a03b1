/*
 * Binds the enum-to-string mapping to ApptStatus, so its values are stored by name.
 */
using Common;
using Dao.Generic;
using NHibernate.Type;
using NHibernate;
using System.Data.Common;
namespace Dao.Generic
{
	public class ApptStatusType : DescribedEnumStringType<ApptStatus>
    {
        public ApptStatusType()
            : base()
        {
        }
	}
}
