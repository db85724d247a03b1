/*
 * Presents a bookable service for lists and detail views, building labels from the wrapped
 * transfer object and localized captions. The fee doubles as the priced-item price, and the active
 * flag drives two opposite visibility strings. Every member reads Data, so it must be assigned
 * first.
 */
using AppResource;
using Common.Util;
using MySchedular.Util;
using System;

namespace MySchedular.Models
{
    public class ServiceModel : IPricedItem
    {
        public RemoteDto.ServiceDto Data { get; set; }

        /// <summary>
        /// Returns names of WPF Visibility values. Collapsed also frees the icon's layout space,
        /// and ViewInactiveIcon always returns the opposite value.
        /// </summary>
        public String ViewActiveIcon
        {
            get
            {
                if (!Data.IsActive)
                {
                    return "Collapsed";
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
                    return "Collapsed";
                }
            }
        }

        public String Desc
        {
            get
            {
                // Duration appears here as raw minutes with a caption, whereas DurationLabel and
                // DurationStr use DateUtil's short minute formatting.
                return
                Data.Name + "\r\n"
                + SchedulerResource.C_Fee + ":" + Data.Fee.ToCurrency() + "\r\n"
                + SchedulerResource.C_Duration + ": " + Data.Duration.ToString() + " " + SchedulerResource.C_Minutes + "\r\n"
                + Data.Description;

            }
        }

        public String FeeLabel
        {
            get
            {
                return SchedulerResource.C_Fee + ":" + Data.Fee.ToCurrency();
            }

        }

        public String DurationLabel
        {
            get
            {
                return SchedulerResource.C_Duration + ":" + DurationStr;
            }
        }

        public String DurationStr {
            get
            {
                return DateUtil.MinuteToStrShort(Data.Duration);
            }
        }

        public String NameAndCode
        {
            get
            {
                // A code of "S1" with name "Cut" gives "[S1]Cut".
                if (!string.IsNullOrEmpty(Data.Code))
                    return "[" + Data.Code + "]" + Data.Name;
                else
                    return Data.Name;
            }
        }

        public String NameCodePrice
        {
            get
            {
                return NameAndCode + " " + Data.Fee.ToCurrency();
            }
        }

        /// <summary>
        /// Maps the fee onto IPricedItem so services and products can be priced through one
        /// contract.
        /// </summary>
        public decimal Price
        {
            get
            {
                return Data.Fee;
            }
        }
    }
}
