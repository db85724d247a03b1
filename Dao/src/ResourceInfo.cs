/*
 * Resource entity stored through NHibernate, with every member virtual, that implements SyncObj.
 * toJson serializes its public properties with Json.NET, getCheckSum runs that JSON through
 * GetSHA1Hash, and getObjType reports the master resource kind.
 */
using Common;
using Common.Util;

namespace Dao
{
    public class ResourceInfo : Generic.Identifiable, SyncObj
    {
        /// <summary>
        /// ResourceDao.getLastNo reads the current maximum of this number.
        /// </summary>
        public virtual int ResourceNo { get; set; }
        public virtual string FirstName { get; set; }
        public virtual string LastName { get; set; }
        public virtual int HourRate { get; set; }
        public virtual string RateType { get; set; }
        public virtual string Title { get; set; }
        public virtual bool IsActive { get; set; }
        public virtual string Extra { get; set; }
        public virtual string Email { get; set; }
        public virtual int DisplayOrder { get; set; }

        public virtual string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Any change to a serialized property, such as Email or DisplayOrder, changes this value.
        /// </summary>
        public virtual string getCheckSum()
        {
            return this.toJson().GetSHA1Hash();
        }

        public virtual string getObjType()
        {
            return SyncObjType.MasterResource.ToString();
        }


    }
}
