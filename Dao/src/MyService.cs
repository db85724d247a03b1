/*
 * Service catalogue entity stored through NHibernate, which is why every member is virtual. It
 * also implements SyncObj, so it can serialize itself, give a checksum and report its sync type.
 */
using Common;
using Common.Util;

namespace Dao
{
    public class MyService : Generic.Identifiable, SyncObj
    {
        
        public virtual string Name { get; set; }

        public virtual string Code { get; set; }

        public virtual string Barcode { get; set; }

        public virtual decimal Fee { get; set; }

        public virtual int Duration { get; set; }
        
        public virtual bool IsActive { get; set; }

        public virtual string Description { get; set; }

        public virtual string Taxs { get; set; }

       
        /// <summary>
        /// Serializes the entity's public properties with Json.NET.
        /// </summary>
        public virtual string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// The checksum is taken over the full JSON, so a change to any serialized property changes
        /// it, while equal JSON gives equal checksums.
        /// </summary>
        public virtual string getCheckSum()
        {
            return this.toJson().GetSHA1Hash();
        }

        public virtual string getObjType()
        {
            return SyncObjType.MasterService.ToString();
        }
    }
}
