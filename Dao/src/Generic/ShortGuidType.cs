/*
 * Maps ShortGuid values to and from a Guid-typed SQL column for NHibernate. Get turns whatever the
 * reader returns into a ShortGuid, Set unwraps it to a Guid or its bytes, and the string methods
 * parse the text form of a Guid.
 */
using System;
using System.Data;
using System.Data.Common;
using NHibernate.Engine;
using NHibernate.Dialect;
using NHibernate.SqlTypes;
using NHibernate.Type;
using Common.Util;

namespace Dao.Generic
{
    [Serializable]
    public class ShortGuidType : PrimitiveType, IDiscriminatorType
    {
        /// <summary>
        /// Declares the column as SqlTypeFactory.Guid, which the dialect maps to its own column
        /// type.
        /// </summary>
        public ShortGuidType() : base(SqlTypeFactory.Guid)
        {
        }

        public override object Get(DbDataReader rs, int index, ISessionImplementor session)
        {
            // The provider may return the column as a Guid, as 16 raw bytes or as text, so the
            // field type picks the conversion. Text must be in a form the Guid constructor
            // accepts, or the constructor throws.
            if (rs.GetFieldType(index) == typeof(Guid))
            {
                return new ShortGuid(rs.GetGuid(index));
            }
            if (rs.GetFieldType(index) == typeof(byte[]))
            {
                return new ShortGuid(new Guid((byte[])rs[index]));
            }
            else
            {
                return new ShortGuid(new Guid(Convert.ToString(rs[index])));
            }
        }

        public override object Get(DbDataReader rs, string name, ISessionImplementor session)
        {
            return Get(rs, rs.GetOrdinal(name), session);
        }

        public override System.Type ReturnedClass
        {
            get { return typeof(ShortGuid); }
        }

        public override void Set(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            IDataParameter dataParameter = (IDataParameter)cmd.Parameters[index];
            // Binary parameters get the 16-byte form, and other types receive the underlying Guid.
            Guid guid = (value is ShortGuid) ? ((ShortGuid)value).Guid : (Guid)value;
            dataParameter.Value = (dataParameter.DbType == DbType.Binary) ? (object)guid.ToByteArray() : (object)guid;
        }

        public override string Name
        {
            get { return "ShortGuid"; }
        }

        public override object FromStringValue(string xml)
        {
            return new ShortGuid(new Guid(xml));
        }

        public object StringToObject(string xml)
        {
            // Null or empty text maps to null rather than reaching the Guid parser.
            return string.IsNullOrEmpty(xml) ? null : FromStringValue(xml);
        }

        public override System.Type PrimitiveClass
        {
            get { return typeof(ShortGuid); }
        }

        public override object DefaultValue
        {
            get { return ShortGuid.Empty; }
        }

        /// <summary>
        /// Quotes the value's string form for use as an inline SQL literal, so the text is whatever
        /// ShortGuid's ToString yields.
        /// </summary>
        public override string ObjectToSQLString(object value, Dialect dialect)
        {
            return "'" + value + "'";
        }
    }
}
