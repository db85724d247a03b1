using AppResource;
using Common.Util;
using Newtonsoft.Json;
using System;
using System.Globalization;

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

        private CultureInfo _localeInfo;
        /// <summary>
        /// The culture the account's dates, times and amounts are written in. Held at runtime
        /// only; while nothing is set it is the current culture.
        /// </summary>
        [JsonIgnore]
        public CultureInfo LocaleInfo
        {
            get
            {
                return _localeInfo ?? CultureInfo.CurrentCulture;
            }
            set
            {
                _localeInfo = value;
            }
        }

        /// <summary>
        /// A UTC time in the account's zone, as date and time with seconds.
        /// </summary>
        public String FromUtcToStr(DateTime utc)
        {
            return FromUtc(utc).ToString("G", LocaleInfo);
        }

        /// <summary>
        /// A UTC time in the account's zone, as date and time without seconds; "" for null.
        /// </summary>
        public String FromUtcToStrNoSec(DateTime? utc)
        {
            if (utc == null)
            {
                return "";
            }
            return FromUtc(utc.Value).ToString("g", LocaleInfo);
        }

        /// <summary>
        /// A UTC time in the account's zone, as its date only.
        /// </summary>
        public String FromUtcToDate(DateTime utc)
        {
            return FromUtc(utc).ToString("d", LocaleInfo);
        }

        /// <summary>
        /// A time as it is, with no zone conversion, as date and time without seconds.
        /// </summary>
        public String DateToStrWithoutSec(DateTime dt)
        {
            return dt.ToString("g", LocaleInfo);
        }

        /// <summary>
        /// A time as it is, with no zone conversion, as its date only.
        /// </summary>
        public String ToDate(DateTime dt)
        {
            return dt.ToString("d", LocaleInfo);
        }

        /// <summary>
        /// A time as it is, with no zone conversion, as its time of day without seconds.
        /// </summary>
        public String ToTime(DateTime dt)
        {
            return dt.ToString("t", LocaleInfo);
        }

        /// <summary>
        /// Minutes since midnight as a time of day without seconds. Values past a day wrap, so
        /// 1500 gives the time for 01:00.
        /// </summary>
        public String ToMinute(int minutes)
        {
            int dayMinutes = ((minutes % 1440) + 1440) % 1440;
            return DateTime.MinValue.AddMinutes(dayMinutes).ToString("t", LocaleInfo);
        }

        /// <summary>
        /// An amount as currency, with the symbol and decimals of LocaleInfo.
        /// </summary>
        public String ToCurrency(decimal amount)
        {
            return amount.ToString("C", LocaleInfo);
        }
        /// <summary>
        /// Held at runtime only; it is never serialized.
        /// </summary>
        [JsonIgnore]
        public VenderCfgDto CurrentVender { get; set; }
    }
}
