/*
 * Binds the enum-to-string mapping to Gender, so its values are stored by name.
 */
using Common;
using Dao.Generic;
using NHibernate.Type;
using NHibernate;
using System.Data.Common;
namespace Dao.Generic
{
	public class GenderType : DescribedEnumStringType<Gender>
    {
        public GenderType()
            : base()
        {
        }
	}
}
