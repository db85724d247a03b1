/*
 * A tax applied to one sale record, with its name, its rate in TaxValue and its computed Amount.
 */
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    [Serializable]
    public class SaleRecordTaxItemDto : IdentifiableDto
    {
        public string SaleRecordId { get; set; }//saleitem id;
        public string Name { get; set; }
        public decimal TaxValue { get; set; }

        public decimal Amount { get; set; }

        [JsonIgnore]
        public string ValueLabel
        {
            get
            {
                // Two decimals and a percent sign, e.g. 13 gives "13.00%"; the decimal separator
                // follows the current culture.
                return TaxValue.ToString("f2") + "%";

            }
        }

        [JsonIgnore]
        public string Display
        {
            get
            {
                return Name +": "+ValueLabel;

            }
        }
    }
}
