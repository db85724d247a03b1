/*
 * Maps between this serializable service record and Dto.ServiceDto, and builds display text from
 * its fields. Audit fields come from TrackableDto. HasTax reads Taxs as a comma-separated list of
 * ids. Several getters combine Name, Code, Fee and Duration with resource strings from
 * AppResource.SchedulerResource. They are recomputed on each read and keep no state of their own.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class ServiceDto : TrackableDto
    {
        /// <summary>
        /// The two implicit operators go through DtoConvert.Copy in opposite directions, so either
        /// type can be assigned to the other without a cast.
        /// </summary>
        public static implicit operator Dto.ServiceDto(ServiceDto item)
        {
            return DtoConvert.Copy<Dto.ServiceDto>(item);
        }

        public static implicit operator ServiceDto(Dto.ServiceDto item)
        {
            return DtoConvert.Copy<ServiceDto>(item);
        }

        public string Name { get; set; }
        public string Code { get; set; }
        public string Barcode { get; set; }

    	public decimal Fee { get; set;} = 0.0m;
        public int Duration { get; set; } = 0;
        /// <summary>
        /// 是否激活
        /// </summary>
        public bool IsActive { get; set; }
        /// <summary>
        /// 是否是私有的
        /// </summary>
        public bool IsPrivate { get; set; }

        public string Description { get; set; }
        public string Taxs { get; set; }
        public string VenderId { get; set; }

        /// <summary>
        /// Returns false when Taxs is null or empty. Otherwise each comma-separated entry is
        /// compared exactly, with no trimming and case-sensitive. For example, Taxs "T1,T2" matches
        /// "T2" but not "T" or " T2".
        /// </summary>
        public bool HasTax(string id)
        {
            if(!String.IsNullOrEmpty(Taxs))
            {
               string[] ls = Taxs.Split(',');
               foreach(string arg in ls)
               {
                    if(arg.Equals(id))
                    {
                        return true;
                    }
               }
            }
            return false;
        }

        /// <summary>
        /// Returns "Visible" only when IsActive is true. ViewInactiveIcon below returns the
        /// opposite value, so exactly one of the two reads "Visible".
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string ViewActiveIcon
        {
            get
            {
                if(!IsActive)
                {
                    return "Collapsed";
                }
                return "Visible";
            }
            
        }

        [Newtonsoft.Json.JsonIgnore]
        public string ViewInactiveIcon
        {
            get
            {
                if(!IsActive)
                {
                    return "Visible";
                }
                return "Collapsed";
            }
            
        }

        [Newtonsoft.Json.JsonIgnore]
        public string Desc
        {
            get {
                // Joins four CRLF-separated lines: name, fee, duration in minutes, and
                // description. Fee is written with its default decimal text here, not
                // currency-formatted as in FeeLabel.
                string desc =  Name+"\r\n"+
                AppResource.SchedulerResource.C_Fee+"(" +AppResource.SchedulerResource.C_CurrencySymbol+"):"+
                this.Fee + "\r\n" +
                AppResource.SchedulerResource.C_Duration + ": " + Duration.ToString()+" "+AppResource.SchedulerResource.C_Minutes +"\r\n" +
                this.Description;

                return desc;
            }
        }

        public string FeeLabel
        {
            get {
                // The "{0:C}" format uses the current culture's currency symbol and decimals.
                return AppResource.SchedulerResource.C_Fee + ":" + String.Format("{0:C}", this.Fee);
            }
        }

        public string DurationLabel
        {
            get {
                return AppResource.SchedulerResource.C_Duration+":"+DurationStr;
            }
        }

        public String DurationStr
        {
        	get
        	{
        		return Common.Util.DateUtil.MinuteToStrShort(this.Duration);
        	}
        }

        public string NameAndCode
        {
            get
            {
                // A non-empty Code is prefixed in brackets with no space, for example Code "A1"
                // and Name "Cut" give "[A1]Cut". An empty Code returns Name alone.
                if(!String.IsNullOrEmpty(Code))
                {
                    return "["+Code+"]"+Name;
                }
                return Name;
            }
        }

        public string NameCodePrice
        {
            get{
                return this.NameAndCode+ " " + Common.Util.StrUtil.ToCurrency(this.Fee);
            }
        }
    }


    
}
