/*
 * A bookable service with a fee, a duration in minutes and its tax ids, plus the display texts
 * built from them. TimeItem pairs a minute count with a label.
 */
using System;
using Common.Util;

namespace Dto {
  [Serializable]
    public class ServiceDto : IdentifiableDto
  {
    public String Name { get; set; }

    public String Code { get; set; }

    public String Barcode { get; set; }

    public decimal Fee { get; set; }

    public int Duration { get; set; }

    public bool IsActive { get; set; }

    public String Description { get; set; }

    public String Taxs { get; set; }

    public string VenderId { get; set; }

    public bool HasTax (string id){
      if (!String.IsNullOrEmpty(Taxs)) {
        // Taxs is a comma-separated id list. Matching is exact per token with no trimming, and
        // empty or null Taxs means no tax.
        string[] ids = Taxs.Split(',');
        foreach (string ss in ids) {
          if (ss.Equals(id)) {
            return true;
          }
        }
      }
      return false;
    }

    
    public string ViewActiveIcon {
      get {
        // ViewActiveIcon and ViewInactiveIcon always return opposite values, so exactly one of the
        // two icons shows.
        if (!IsActive) {
          return "Collapsed";
        }
        return "Visible";
      }
    }

    public string ViewInactiveIcon {
      get {
        if (!IsActive) {
          return "Visible";
        }
        return "Collapsed";
      }
    }

    public String Desc {
      get {
        // Uses the resource currency symbol and Fee's plain ToString, whereas FeeLabel formats
        // with the current culture's currency.
        return Name + "\r\n" + AppResource.SchedulerResource.C_Fee + "(" + AppResource.SchedulerResource.C_CurrencySymbol + "):" + Fee.ToString() + "\r\n" + AppResource.SchedulerResource.C_Duration + ": " + Duration.ToString() + " " + AppResource.SchedulerResource.C_Minutes + "\r\n" + Description;
      }
    }

    public String FeeLabel {
      get {
        return AppResource.SchedulerResource.C_Fee + ":" + String.Format("{0:C}", this.Fee);
      }
    }

    public String DurationLabel {
      get {
        return AppResource.SchedulerResource.C_Duration + ":" + this.DurationStr;
      }
    }

    public string DurationStr {
      get {
        return this.Duration.MinuteToStrShort();
      }
    }

    public String NameAndCode {
      get {
        if (!String.IsNullOrEmpty(Code)) {
          // Example: Code "A1" and Name "Cut" give "[A1]Cut"; with no code, just the name is
          // shown.
          return "[" + Code + "]" + Name;
        }
        return Name;
      }
    }

    public String NameCodePrice {
      get {
        return this.NameAndCode + " " + StrUtil.ToCurrency(Fee);
      }
    }
  }

  [Serializable]
    public class TimeItem
  {
        public int Minutes { get; set; }
        public String Display { get; set; }
  }


}
