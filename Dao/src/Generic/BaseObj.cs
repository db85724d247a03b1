/*
 * Entity classes for the data-access layer. Identifiable gives each entity a string Id set at
 * construction, and Trackable adds creation and update audit fields. Appt and Client also
 * implement Common.SyncObj: they serialize themselves to JSON, hash that JSON into a checksum and
 * name their sync type. HibernateDao uses these to keep a syncinfo row for each such object.
 * Properties are virtual so NHibernate can build proxies for them.
 */
using System;
using Common.Util;

namespace Dao.Generic
{
    public abstract class Identifiable
    {
        public virtual string Id { get; set; }
        public Identifiable()
        {
            // The Id exists before any save, so Save can write it into syncinfo right after the
            // session call.
            Id	=	ShortGuid.NewGuid();
        }
    }
    public abstract class Trackable : Identifiable
    {
        public virtual string CreatedBy { get; set; }
        /// <summary>
        /// CreatedAt is non-nullable, while UpdatedAt is nullable and can stay null for an entity
        /// that was never updated.
        /// </summary>
        public virtual DateTime CreatedAt { get; set; }
        public virtual string UpdatedBy { get; set; }
        public virtual DateTime? UpdatedAt { get; set; }
    }
}
namespace Dao
{
    public class AppSetting : Generic.Identifiable
    {
        /// <summary>
        /// AppSettingDao.Find compares this value exactly.
        /// </summary>
        public virtual string Key { get; set; }
        public virtual string Value { get; set; }
    }
    public class Appt : Generic.Trackable, Common.SyncObj
    {
        public Appt()
        {
            // New appointments start as Arrived unless the caller sets another status.
            Status			=	Common.ApptStatus.Arrived;
        }
        /// <summary>
        /// ApptDao.getLastNo reads the current maximum of this number.
        /// </summary>
        public virtual int ApptNo { get; set; }
        public virtual string ClientId { get; set; }
        public virtual string ResourceId { get; set; }
        public virtual string ServiceId { get; set; }
        public virtual string ServiceName { get; set; }
        public virtual decimal Fee { get; set; }
        public virtual DateTime StartTime { get; set; }
        public virtual DateTime EndTime { get; set; }
        public virtual DateTime? CloseAt { get; set; }
        public virtual Common.ApptStatus Status { get; set; }
        public virtual string Remark { get; set; }
        public virtual string Summary { get; set; }
        public virtual string SecResourceId { get; set; }
        /// <summary>
        /// Json.NET serializes every public property, including the audit fields. Any change to a
        /// property therefore changes the JSON and the checksum.
        /// </summary>
        public virtual string toJson()
        {
            return	Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public virtual string getCheckSum()
        {
            // The checksum is the GetSHA1Hash extension applied to the JSON. HibernateDao writes
            // it to syncinfo on Save and Update.
            return toJson().GetSHA1Hash();
        }
        public virtual string getObjType()
        {
            // The enum name, for example "Appointment", goes into syncinfo's objtype column.
            return Common.SyncObjType.Appointment.ToString();
        }
    }
    public class CatProdItem : Generic.Identifiable
    {
        public virtual string CatId { get; set; }
        public virtual string ProdId { get; set; }
    }
    /// <summary>
    /// Inherits name, gender and audit fields from Person, so those fields also feed the JSON and
    /// checksum below.
    /// </summary>
    public class Client : Person, Common.SyncObj
    {
        /// <summary>
        /// ClientDao looks clients up by this number and reads its maximum.
        /// </summary>
        public virtual int PatientNo { get; set; }
        public virtual string FileNo { get; set; }
        public virtual string Label { get; set; }
        public virtual string Adrs { get; set; }
        public virtual string City { get; set; }
        public virtual string Province { get; set; }
        public virtual string Country { get; set; }
        public virtual string PostCode { get; set; }
        public virtual string HomePhone { get; set; }
        public virtual string WorkPhone { get; set; }
        public virtual string CellPhone { get; set; }
        public virtual string Email { get; set; }
        public virtual bool IsActive { get; set; }
        public virtual string Other { get; set; }
        public virtual string Notes { get; set; }
        public virtual string ReferredBy { get; set; }
        public virtual string PreferedContact { get; set; }
        //interface.
        public virtual string toJson()
        {
            return	Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public virtual string getCheckSum()
        {
            return toJson().GetSHA1Hash();
        }
        public virtual string getObjType()
        {
            // Stored as objtype "Client" in syncinfo.
            return Common.SyncObjType.Client.ToString();
        }
    }

    public class Person : Generic.Trackable
    {
        public virtual string FirstName { get; set; }
        public virtual string LastName { get; set; }
        public virtual Common.Gender Gender { get; set; }
        /// <summary>
        /// Kept as a string; no date format is checked here.
        /// </summary>
        public virtual string BirthDate { get; set; }
        public virtual string Title { get; set; }
    }
    public class Account : Generic.Trackable
    {
        public virtual string Name { get; set; }
        public virtual string PassSalt { get; set; }
        public virtual string Pass { get; set; }
        public virtual DateTime? LastLogin { get; set; }
        public virtual string RefId { get; set; }
        public virtual bool IsActive { get; set; }
        public virtual string Permissions { get; set; }
        public virtual string SourceIp { get; set; }
    }
    public class AppRole : Generic.Trackable
    {
        public virtual string Name { get; set; }
        public virtual string Permissions { get; set; }
        public virtual bool IsActive { get; set; }
        public virtual string Description { get; set; }
    }

    /// <summary>
    /// One value of one dynamic field (FieldId) for one object instance (InstanceId). DyEntryDao
    /// lists these values by InstanceId.
    /// </summary>
    public class DyEntry : Generic.Identifiable
    {
        public virtual string FieldId { get; set; }
        public virtual string InstanceId { get; set; }
        public virtual string FieldValue { get; set; }
    }

    /// <summary>
    /// A field definition grouped by ModelName. DyFieldDao lists and deletes definitions by that
    /// name.
    /// </summary>
    public class DyField : Generic.Identifiable
    {
        public virtual string ModelName { get; set; }
        public virtual string Label { get; set; }
        public virtual string Name { get; set; }
    }
}
