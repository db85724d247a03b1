/*
 * Holds a named tax rate with an enabled flag, and converts to and from Dto.TaxItemDto through
 * DtoConvert.Copy in both directions; Display builds its text from Name and ValueLabel.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class TaxItemDto : IdentifiableDto
    {
        public static implicit operator Dto.TaxItemDto(TaxItemDto item)
        {
            return DtoConvert.Copy<Dto.TaxItemDto>(item);
        }

        public static implicit operator TaxItemDto(Dto.TaxItemDto item)
        {
            return DtoConvert.Copy<TaxItemDto>(item);
        }

        public string Name { get; set; }
        /// <summary>
        /// A percentage. ValueLabel shows 8.5 as "8.50%", using the current culture's decimal
        /// separator.
        /// </summary>
        public decimal TaxValue { get; set; }
        public bool IsEnabled { get; set; }

        /// <summary>
        /// JsonIgnore keeps this computed label, and Display below, out of Newtonsoft.Json output.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string ValueLabel
        {   
            get{
                // The "f2" format always writes two decimals, so a TaxValue of 7 becomes "7.00%".
                return TaxValue.ToString("f2")+"%";
            }
        }
        
        [Newtonsoft.Json.JsonIgnore]
        public string Display
        {
            get
            {
                if(IsEnabled)
                {
                    return Name+": "+ValueLabel;
                }
                // "[Disabled]" is appended with no space before it.
                return Name+": "+ValueLabel + "[Disabled]";
            }
        }
    }
}
