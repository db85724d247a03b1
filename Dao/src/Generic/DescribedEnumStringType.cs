/*
 * Maps an enum type T to a string column for NHibernate. Values are written as their member names
 * and read back through EnumUtil.StrToEnum.
 */
using System;
using NHibernate.Type;
using NHibernate;

namespace Dao.Generic
{
    public class DescribedEnumStringType<T> : EnumStringType where T : struct
    {
        public DescribedEnumStringType()
            : base(typeof(T))
        {
        }

        /// <summary>
        /// Only an ArgumentOutOfRangeException from parsing is wrapped, in a HibernateException
        /// naming the text and T. Other exceptions pass through unchanged, and a code that is not a
        /// string reaches the parser as null.
        /// </summary>
        public override object GetInstance(object code)
        {
            try
            {
                return FromString(code as string);
            }
            catch (ArgumentOutOfRangeException cause)
            {
                throw new HibernateException(string.Format("Can't Parse {0} as [{1}]", code, typeof(T)), cause);
            }
        }

        public override object GetValue(object code)
        {
            // This is an unboxing cast, so code must be a boxed T; any other type throws
            // InvalidCastException.
            return GetDescriptionOf((T)code);
        }

        public override void Set(System.Data.Common.DbCommand cmd, object value, int index, NHibernate.Engine.ISessionImplementor session)
        {
            System.Data.IDataParameter parm = (System.Data.IDataParameter)cmd.Parameters[index];
            // A null value writes DBNull; otherwise the name is sent, e.g. DayOfWeek.Monday
            // becomes "Monday".
            if (value == null)
            {
                parm.Value = DBNull.Value;
            }
            else
            {
                parm.Value = GetDescriptionOf((T)value);
            }
        }

        private static object FromString(string value)
        {
            // The exact name first, so names that differ only in case (New, NEW) stay apart;
            // otherwise case-insensitive, so "monday" and "Monday" give the same value.
            return Common.Util.EnumUtil.StrToEnum<T>(value);
        }

        /// <summary>
        /// ToString gives the member name, or the number as text for an undefined value such as
        /// (DayOfWeek)9.
        /// </summary>
        private static string GetDescriptionOf(T value)
        {
            return value.ToString();
        }
    }
}
