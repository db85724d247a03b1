/*
 * Holds a product record and builds display strings from it for lists and detail views. The two
 * implicit operators convert to and from Dto.MyProductDto through DtoConvert.Copy, so a product
 * can pass between the two types by assignment. HasTax reads the tax ids joined by commas in Taxs.
 * The computed properties are all JsonIgnore, so only the stored fields travel in JSON, and money
 * values are formatted by StrUtil.ToCurrency.
 */
using Common.Util;
using Newtonsoft.Json;
using AppResource;
using System;

namespace RemoteDto
{
    [Serializable]
    public class MyProductDto : TrackableDto
    {
        public static implicit operator Dto.MyProductDto(MyProductDto item)
        {
            return DtoConvert.Copy<Dto.MyProductDto>(item);
        }

        public static implicit operator MyProductDto(Dto.MyProductDto item)
        {
            return DtoConvert.Copy<MyProductDto>(item);
        }


		public string Name { get; set; }
		public string Code { get; set; }
		public string Barcode { get; set; }
		public int MeasureQuantity { get; set; }
		public decimal Quantity { get; set; }
		public string MeasureType { get; set; }
		public string MeasureTypeDisplay { get; set; }
		public string Info { get; set; }
		public decimal Price { get; set; }
		public decimal Cost { get; set; }//for single item;

		public bool IsActive { get; set; }
		public DateTime? MergedInAt { get; set; }
		public string MergedInBy { get; set; }


		public string VenderId { get; set; }
		public string Taxs { get; set; } //tax id joined by comma;

        /// <summary>
        /// Splits Taxs on commas and compares each entry with id exactly, case-sensitive and
        /// without trimming; e.g. Taxs "t1,t2" gives true for "t2" but false for " t2". Null or
        /// empty Taxs gives false.
        /// </summary>
        public bool HasTax(string id)
        {
            if(!string.IsNullOrEmpty(Taxs))
            {
                var ss = Taxs.Split(',');
                foreach(var s in ss)
                {
                    if (s.Equals(id))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Puts the code in brackets before the name when there is a code, e.g. Code "A12" and Name
        /// "Soap" give "[A12]Soap"; without a code it is just Name.
        /// </summary>
        [JsonIgnore]
        public string NameAndCode
        {
            get {

                if (!string.IsNullOrEmpty(Code))
                {
                    return "[" + Code + "]" + Name;
                }
                else
                {
                    return Name;
                }
            }
        }

        [JsonIgnore]
        public string MeasureStr
        {
            get
            {
                return MeasureQuantity.ToString() + " " +MeasureTypeDisplay;
            }
        }
        /// <summary>
        /// ViewActiveIcon and ViewInactiveIcon always return opposite values, so exactly one of the
        /// two is "Visible" for any product.
        /// </summary>
        [JsonIgnore]
        public string ViewActiveIcon
        {
            get
            {
                
                if (IsActive == false)
                {
                    return "Hidden";
                }
                else
                {
                    return "Visible";
                }

            }
        }
        [JsonIgnore]
        public string ViewInactiveIcon
        {
            get
            {

                if (IsActive == false)
                {
                    return "Visible";
                }
                else
                {
                    return "Hidden";
                }

            }
        }


        /// <summary>
        /// NameAndCode, a space, then Price as formatted by StrUtil.ToCurrency.
        /// </summary>
        [JsonIgnore]
        public string NameCodePrice
        {
            get {

                return NameAndCode + " " + StrUtil.ToCurrency((Price));

            }
        }

        /// <summary>
        /// One labelled line per field, each ending in CRLF. The status text is chosen from
        /// IsActive, and Info is appended last even when null, which leaves an empty description
        /// line.
        /// </summary>
        [JsonIgnore]
        public string Desc
        {
            get
            {

                string status = IsActive ? SchedulerResource.C_Active: SchedulerResource.C_Inactive;
                string desc = SchedulerResource.C_Product + ": " + NameAndCode + "\r\n"
                    + SchedulerResource.C_Barcode + ": " + Barcode + "\r\n"
                    + SchedulerResource.C_Price + "(" + SchedulerResource.C_CurrencySymbol + "): " + StrUtil.ToCurrency(Price) + "\r\n"
                    + SchedulerResource.C_Cost + "(" + SchedulerResource.C_CurrencySymbol + "): " + StrUtil.ToCurrency(Cost) + "\r\n"
                    + SchedulerResource.C_Unit + ": " + MeasureQuantity + " " + MeasureTypeDisplay + "\r\n"
                    + SchedulerResource.C_QTY + ": " + Quantity + "\r\n"
                    + SchedulerResource.C_Status + ": " + status + "\r\n";

                desc += SchedulerResource.C_Description + ": " + Info + "\r\n";
                return desc;

            }
        }
        /// <summary>
        /// Has no space after the colon, unlike UnitLabel.
        /// </summary>
        [JsonIgnore]
        public string PriceLabel
        {
            get {

                
                return SchedulerResource.C_Price + ":" + StrUtil.ToCurrency(Price);

            }
        }
        [JsonIgnore]
        public string UnitLabel
        {
            get {

                return SchedulerResource.C_Measurement + ": " + MeasureQuantity + " " + MeasureTypeDisplay;
 
            }
        }
        
    }
}
