/*
 * A client row for comma-separated import and export through FileHelpers, with one public field
 * per column in declaration order and the header line skipped on reading.
 */
using System;
using FileHelpers;
using System.Xml.Serialization;

namespace Dto.ie
{
    [DelimitedRecord(",")]
    [IgnoreFirst()]
    [Serializable()]
    public class ClientRecord
    {
        public Nullable<int> RecordId;
        public string Name;
        public string Gender;
        public string FileNo;
        /// <summary>
        /// Adrs may be wrapped in double quotes, so it can hold commas, but it must stay on one
        /// line.
        /// </summary>
        [FieldQuoted('\"', QuoteMode.OptionalForBoth, MultilineMode.NotAllow)]
        public string Adrs;
        public string City;
        public string Province;
        public string Country;
        public string PostCode;
        public string HomePhone;
        public string WorkPhone;
        public string CellPhone;
        public string Email;
        public string IsActive;
        public string Other;
        /// <summary>
        /// Notes may also be quoted and, unlike Adrs, may span several lines.
        /// </summary>
        [FieldQuoted('\"', QuoteMode.OptionalForBoth, MultilineMode.AllowForBoth)]
        public string Notes;
        public string CreatedAt;
        public string UpdatedAt;
    }

}
