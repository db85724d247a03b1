using AppResource;
using Common.Util;
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    /// <summary>
    /// Login account. Times are stored in UTC and shown in the account's own TimeZone.
    /// </summary>
    [Serializable]
    public class AccountDto : IdentifiableDto
    {
        #region required
        public String Name { get; set; }
        public String Alias { get; set; }
        public DateTime? LastLogin { get; set; }
        public Boolean IsActive { get; set; }
        public String SourceIp { get; set; }
        public String TimeZone { get; set; }
        /// <summary>
        /// Derived and not serialized. TimeZone must be an id TZConvert recognizes, either Windows
        /// or IANA, or the lookup throws.
        /// </summary>
        [JsonIgnore]
        public String TimeZoneLabel
        {
            get
            {
                return TimeZoneConverter.TZConvert.GetTimeZoneInfo(TimeZone).DisplayName;
            }
        }
        #endregion

        #region Json Ignore
        [JsonIgnore]
        public String StatusStr 
        { 
            get 
            {
                if (!IsActive)
                {
                    return SchedulerResource.C_Inactive;
                }
                else
                {
                    return SchedulerResource.C_Active;
                }
            }
        }
        /// <summary>
        /// Converts the stored UTC login time to the account's zone. Returns an empty string when
        /// the account has never logged in.
        /// </summary>
        [JsonIgnore]
        public String LastLoginStr
        {
            get
            {
                if (LastLogin != null)
                {
                    return FromUtc((DateTime)LastLogin).ToString();
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Alias wins when it is set; a null or empty alias falls back to Name.
        /// </summary>
        [JsonIgnore]
        public String NameAsDisplay
        {
            get
            {
                if (String.IsNullOrEmpty(Alias))
                {
                    return Name;
                }
                else
                {
                    return Alias;
                }
            }
        }
        #endregion
        public DateTime FromUtc(DateTime utc)
        {
            return DateUtil.FromUtc(utc, TimeZone);
        }
        /// <summary>
        /// Held at runtime only; it is never serialized.
        /// </summary>
        [JsonIgnore]
        public VenderCfgDto CurrentVender { get; set; }
    }
}
