/*
 * Presents a product for lists and detail views, building labels from the wrapped transfer object
 * and localized resource captions. Name, code, price, measurement and active flag are combined
 * into several text variants. The active flag also drives two opposite visibility strings. Price
 * feeds the shared priced-item contract. Every member reads Data, so it must be set first.
 */
using AppResource;
using Common.Util;
using MySchedular.Util;
using System;

namespace MySchedular.Models
{
    public class MyProductModel : IPricedItem
    {
        public RemoteDto.MyProductDto Data { get; set; }

        public string NameAndCode
        {
            get
            {
                // A code of "A1" with name "Oil" gives "[A1]Oil", with no space after the bracket.
                if (!string.IsNullOrEmpty(Data.Code))
                    return "[" + Data.Code + "]" + Data.Name;
                else
                    return Data.Name;
            }
        }

        public string MeasureStr
        {
            get
            {
                // A zero quantity hides the unit entirely, unlike Desc and UnitLabel, which always
                // print the quantity and unit.
                if (Data.MeasureQuantity == 0) return "";
                else return Data.MeasureQuantity + " " + Data.MeasureTypeDisplay;
            }
        }

        /// <summary>
        /// Returns names of WPF Visibility values, and ViewInactiveIcon always returns the other
        /// one, so exactly one of two bound icons shows.
        /// </summary>
        public String ViewActiveIcon
        {
            get
            {
                if (!Data.IsActive)
                {
                    return "Hidden";
                }
                else
                {
                    return "Visible";
                }
            }
        }

        public String ViewInactiveIcon
        {
            get
            {
                if (!Data.IsActive)
                {
                    return "Visible";
                }
                else
                {
                    return "Hidden";
                }
            }
        }

        public String NameCodePrice
        {
            get
            {
                return NameAndCode + " " + Data.Price.ToCurrency();
            }
        }

        public String Desc
        {
            get
            {
                var actStr = Data.IsActive ? SchedulerResource.C_Active : SchedulerResource.C_Inactive;
                var str = SchedulerResource.C_Product + ": " + NameAndCode + "\r\n" + SchedulerResource.C_Price + ": " + Data.Price.ToCurrency() + "\r\n"
                    + SchedulerResource.C_Unit + ": " + Data.MeasureQuantity + " " + Data.MeasureTypeDisplay + "\r\n"
                    + SchedulerResource.C_Status + ": " + actStr + "\r\n";
                str = str + SchedulerResource.C_Description + ": " + Data.Info + "\r\n";

                return str;

            }
        }

        public String PriceLabel
        {
            get
            {
                return SchedulerResource.C_Price + ":" + Data.Price.ToCurrency();
            }

        }

        public String UnitLabel
        {
            get
            {
                return SchedulerResource.C_Measurement + ": " + Data.MeasureQuantity + " " + Data.MeasureTypeDisplay;
            }
        }

        /// <summary>
        /// Exposes the product's stored price unchanged for IPricedItem.
        /// </summary>
        public decimal Price
        {
            get
            {
                return Data.Price;
            }
        }
    }
}
