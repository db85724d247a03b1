/*
 * Describes a stocked product with price, cost, quantity, unit of measure, an active flag and tax
 * ids, and derives the labels and status values that views bind to. NameAndCode is the base for
 * NameCodePrice. Desc builds a full multi-line summary from resource labels. SaleMsg joins the
 * messages of the conversion rules attached in Convertors.
 */
using System;
using Common;
using Common.Util;
using AppResource;
using System.Collections.Generic;

namespace Dto {
    [Serializable]
    public class MyProductDto : TrackableDto {
        public string Name { get; set; }

        public string Code { get; set; }

        public string Barcode { get; set; }

        public int MeasureQuantity { get; set; }

        /// <summary>
        /// Shown as the quantity line in Desc. It is separate from MeasureQuantity, which is shown
        /// with MeasureTypeDisplay as the unit.
        /// </summary>
        public decimal Quantity { get; set; }

        public string MeasureType { get; set; }

        public string MeasureTypeDisplay { get; set; }

        public string Info { get; set; }

        public decimal Price { get; set; }

        public decimal Cost { get; set; }

        public bool IsActive { get; set; }

        public DateTime? MergedInAt { get; set; }

        public string MergedInBy { get; set; }

        public bool IsCard { get; set; }

        public string Taxs { get; set; }

        /// <summary>
        /// Compares each comma-separated piece exactly, so "1,12" matches "12" but not "2", and
        /// spaces around an id prevent a match. A null or empty Taxs returns false.
        /// </summary>
        public bool HasTax(string id) {
            if ( !string.IsNullOrEmpty(this.Taxs) ) {
                foreach ( string t in this.Taxs.Split(',') ) {
                    if ( t.Equals(id) )
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the bracketed code only when Code is present; for example, code A1 and name Soap
        /// give "[A1]Soap".
        /// </summary>
        public string NameAndCode {
            get {
                if(!string.IsNullOrEmpty(Code))
                    return "[" + Code + "]" +  Name;
                else
                    return Name;
            }
        }
        public string MeasureStr {
            get {
                return MeasureQuantity.ToString() + " " + MeasureTypeDisplay;
            }
        }
        /// <summary>
        /// This and ViewInactiveIcon return opposite "Visible" or "Hidden" strings, so exactly one
        /// of the two icons shows.
        /// </summary>
        public string ViewActiveIcon {
            get {
               if(!IsActive)
                    return "Hidden";
               else
                   return "Visible";
            }
        }

        public string ViewInactiveIcon {
            get {
                if(!IsActive)
                    return "Visible";
                else
                    return "Hidden";
            }
        }

        public string NameCodePrice {
            get {
                return NameAndCode + " " + StrUtil.ToCurrency(Price);
            }
        }

        /// <summary>
        /// The update line is added only when MergedInBy is set, and it formats MergedInAt and
        /// MergedInBy into the resource message. The description line always comes last, even when
        /// Info is empty.
        /// </summary>
        public string Desc {
            get {
                var active = (IsActive ? SchedulerResource.C_Active : SchedulerResource.C_Inactive);
                string desc = SchedulerResource.C_Product +": "+ NameAndCode + "\r\n"
                    + SchedulerResource.C_Barcode +": " + Barcode + "\r\n" 
                    + SchedulerResource.C_Price +"("+SchedulerResource.C_CurrencySymbol +"): " + StrUtil.ToCurrency(Price) +"\r\n"
                    + SchedulerResource.C_Cost +"("+SchedulerResource.C_CurrencySymbol +"): " + StrUtil.ToCurrency(Cost)  +"\r\n"
                    + SchedulerResource.C_Unit +": " + MeasureQuantity.ToString() + " " + MeasureTypeDisplay +"\r\n"
                    + SchedulerResource.C_QTY +": " + Quantity.ToString() +"\r\n"
                    + SchedulerResource.C_Status +": " + active + "\r\n";

                if(MergedInBy != null) {
                    desc += string.Format(SchedulerResource.Msg_Inventory_Update
                        , MergedInAt.ToString(), MergedInBy) + "\r\n";
                }

                desc += SchedulerResource.C_Description + ": " + Info + "\r\n";

                return desc;
            }
        }

        public string PriceLabel {
            get {
                return SchedulerResource.C_Price + ":" + StrUtil.ToCurrency(Price);
            }
        }

        public string UnitLabel {
            get {
                return SchedulerResource.C_Measurement + ": " + MeasureQuantity.ToString() + " " + MeasureTypeDisplay;
            }
        }

        public IList<ItemConvertorDto> Convertors { get; set; }

        /// <summary>
        /// Provides extra message when using the items for a sale.
        /// </summary>
        public string SaleMsg {
            // Each message is preceded by a line break, so a non-empty result starts with one. The
            // result is empty when Convertors is null or has no rules.
            get {
                var msg = "";
                if ( Convertors != null ) {
                    foreach ( ItemConvertorDto d in Convertors ) {
                        msg += "\r\n" + d.Msg;
                    }
                }

                return msg;
            }
        }
    }
}
