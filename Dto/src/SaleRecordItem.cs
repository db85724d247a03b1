/*
 * Records for sales, invoices, payments, taxes, the trash bin and vendor settings. InvoiceDto owns
 * its lines: addLine stamps each with the invoice Id, and SubTotal, Total and TaxAmount are worked
 * out from the lines on every read instead of being stored. InvoiceItem, by contrast, holds stored
 * totals. SaleRecordDto.AddTax builds tax entries from the record's own price and quantity, so
 * those must be set first. TrashBinItem wraps any IdentifiableDto and takes on its Id and type
 * name.
 */
using System;
using System.Collections.Generic;
using Common.Util;

namespace Dto {
  [Serializable]
    public class SaleSumItem : IdentifiableDto {
    public decimal TotalSale { get; set; }

    public decimal TotalCommission { get; set; }

    public String SoldBy { get; set; }

    public String SoldByName { get; set; }
  }
  
  /// <summary>
  /// A list-row view of a resource that adds VenderName and rate and color labels; here Name is a
  /// plain stored string.
  /// </summary>
  [Serializable]
    public class ResourceItem : IdentifiableDto
    {
    public int ResourceNo { get; set; }

    public String Name { get; set; }

    public String Title { get; set; }

    public bool IsActive { get; set; }

    public String Extra { get; set; }

    public String Email { get; set; }

    public String VenderId { get; set; }

    public String VenderName { get; set; }

    public int HourRate { get; set; }

    public String RateType { get; set; }

    public int DisplayOrder { get; set; }

    public String HourRateLabel {
      get {
        // Only an exact "Hourly" match shows a currency amount; any other RateType, null included,
        // is shown as a percentage.
        if (Common.ResourceRateType.Hourly.ToString().Equals(RateType)) {
          return AppResource.SchedulerResource.C_Rate + ": " + AppResource.SchedulerResource.C_CurrencySymbol + HourRate.ToString()  + "(" + AppResource.SchedulerResource.RATETYPE_HOURLY + ")";
        } else {
          return AppResource.SchedulerResource.C_Rate + ": " + HourRate.ToString() + "% (" + AppResource.SchedulerResource.RATETYPE_PERCENTAGE + ")";
        }
      }
    }

      public string ItemColor
      {
          get
          {
              // Inactive items get an opaque tinted background, and active ones a fully
              // transparent color (alpha 00).
              if (!IsActive)
              {
                  return "#FFD4C9C9";
              }
              return "#00000000";                  
          }
      }

    public string Display {
      get {
        string disp = "";
        if (!String.IsNullOrEmpty(Title)) {
          disp = "[" + Title + "]";
        }
        // Same format as ResourceInfoDto.Display: "[Title]Name (ResourceNo)".
        disp = disp + Name;
        disp = disp + " (" + this.ResourceNo.ToString() + ")";
        return disp;
      }
    }
  }

  /// <summary>
  /// A sale row for display, carrying SoldByName and VenderName alongside the ids.
  /// </summary>
  [Serializable]
    public class SaleRecordItem : IdentifiableDto
    {
    public int RecordNo { get; set; }

    public String ProductName { get; set; }

    public String ProductInfo { get; set; }

    public String OrderId { get; set; }

    public decimal UnitPrice { get; set; }

    public decimal UnitCost { get; set; }

    public int Qty { get; set; }

    public String SoldBy { get; set; }

    public String SoldByName { get; set; }

    public decimal Commission { get; set; }
    
    public System.DateTime Timestamp { get; set; }

    public String VenderId { get; set; }

    public String VenderName { get; set; }
  }
  /// <summary>
  /// A payment row for display, adding InvoiceNo, AccountName and VenderName to the fields of
  /// PaymentDto.
  /// </summary>
  [Serializable]
    public class PaymentItem : TrackableDto {
    public String InvoiceId { get; set; }

    public int InvoiceNo { get; set; }
    

    public String AccountId { get; set; }

    public String AccountName { get; set; }

    public decimal  Amount { get; set; }

    public String TransactionType { get; set; }

    public DateTime TransactionDate { get; set; }

    public String Note { get; set; }

    public String VenderId { get; set; }

    public String VenderName { get; set; }

  }
  /// <summary>
  /// An invoice row whose Total, Paid and Balance are stored values, unlike InvoiceDto's computed
  /// totals; nothing here keeps Balance equal to Total minus Paid.
  /// </summary>
  [Serializable]
    public class InvoiceItem : IdentifiableDto
  {
    public Int32 InvoiceNo { get; set; }

    public String BillToName { get; set; }

    public String BillTo { get; set; }
       
    public String ShipTo { get; set; }

    public String ShipToName { get; set; }

    public String Remark { get; set; }

    public System.DateTime BillingDate { get; set; }

    public bool IsValid { get; set; }

    public String Comments { get; set; }

    public decimal Total { get; set; }

    public decimal Paid { get; set; }

    public decimal Balance { get; set; }

    public String VenderId { get; set; }

    public String VenderName { get; set; }
  }
  [Serializable]
    public class InvoiceDto : TrackableDto
  {
    public Int32 InvoiceNo { get; set; }

    public String BillTo { get; set; }

    public ClientDto BillToClient { get; set; }

    public String ShipTo { get; set; }

    public ClientDto ShipToClient { get; set; }

    public String Remark { get; set; }

    public System.DateTime BillingDate { get; set; }

    public IList<InvoiceLineDto> Lines { get; set; }

    public bool IsValid { get; set; }

    public String Comments { get; set; }

    public String VenderId { get; set; }

    public void addLine(InvoiceLineDto line) {
      // Creates the list on first use, so a freshly built invoice needs no setup.
      if (Lines == null) {
        Lines = new List<InvoiceLineDto>();
      }
      // Stamps the line with the current Id; a later NewId call on the invoice does not update
      // lines already added.
      line.InvoiceId = this.Id;
      Lines.Add(line);
    }
    
    public void RemoveAllLine() {
      if (Lines != null) {
        // Empties the existing list rather than replacing it, so any other holder of that list
        // sees it cleared.
        Lines.Clear();
      }
    }
    public void RemoveLineByRefId(string refId) {
      if (Lines != null) {
        foreach (InvoiceLineDto line in Lines) {
          if (line.RefId.Equals(refId)) {
            // Returning right after the removal stops the loop before it moves on over the changed
            // list, so only the first line with that RefId is removed.
            Lines.Remove(line);
            return;
          }
        }
      }
    }

    public bool HasItem(string refId) {
      if (Lines == null) {
        return false;
      }
      foreach (InvoiceLineDto line in Lines) {
        if (line.RefId.Equals(refId)) {
          return true;
        }
      }
      return false;
    }

    public decimal SubTotal {
      get {
        decimal ret = 0;
        if (Lines != null) {
          foreach (InvoiceLineDto line in Lines) {
            // Amount is Unit times Qty, so this is the pre-tax sum.
            ret = ret + line.Amount;
          }
        }
        return ret;
      }
    }

    public decimal Total {
      get {
        decimal tax = 0;
        if (Lines != null) {
          foreach (InvoiceLineDto line in Lines) {
            tax = tax + line.TaxAmout;
          }
        }
        // Example: lines of 2 × 10.00 and 1 × 5.00, with taxes of 2.00 and 0.50, give SubTotal
        // 25.00 and Total 27.50.
        return SubTotal + tax;
      }
    }

    public Dictionary<String, decimal> TaxAmount {
      get {
        // A new dictionary is built on each read, so changes to it are not kept.
        Dictionary<String, decimal> items = new Dictionary<string, decimal>();
        if (Lines != null) {
          foreach (InvoiceLineDto line in Lines) {
            if (line.TaxItems != null) {
              foreach (InvoiceTaxItemDto taxItem in line.TaxItems) {
                // Sums tax items by Name across all lines: GST 1.00 on one line and GST 0.25 on
                // another give {GST: 1.25}.
                if (items.ContainsKey(taxItem.Name)) {
                  items[taxItem.Name] = items[taxItem.Name] + taxItem.Amount;
                } else {
                  items.Add(taxItem.Name, taxItem.Amount);
                }
              }
            }
          }
        }
        return items;
      }
    }
  }

  [Serializable]
    public class InvoiceLineDto : IdentifiableDto
  {

    public String InvoiceId { get; set; }

    public String RefId { get; set; }

    public String Name { get; set; }

    public String Description { get; set; }

    public int Qty { get; set; }

    public decimal Unit { get; set; }

    public IList<InvoiceTaxItemDto> TaxItems { get; set; }

    public decimal Amount { 
      get {
        // Computed, not stored: a change to Unit or Qty shows up at once in the invoice totals.
        return this.Unit * Qty;
      }
    }

    /// <summary>
    /// Sum of this line's tax item amounts; zero when there are no tax items.
    /// </summary>
    public decimal TaxAmout {
      get {
        decimal ret = 0;
        if (TaxItems != null) {
          foreach (InvoiceTaxItemDto item in TaxItems) {
            ret = ret  + item.Amount;
          }
        }
        return ret;
      }
    }
  }

  [Serializable]
    public class PaymentDto : TrackableDto
  {
    public String InvoiceId { get; set; }

    public String AccountId { get; set; }

    public decimal Amount { get; set; }

    public String TransactionType { get; set; }

    public DateTime TransactionDate { get; set; }
    
    public String Note { get; set; }

    public String VenderId { get; set; }

    public String BatchId { get; set; }
  }

  [Serializable]
    public class SaleRecordDto : TrackableDto
  {
    public int RecordNo { get; set; }

    public String ProductId { get; set; }
    
    public String ProductName { get; set; }

    public String ProductInfo { get; set; }
    
    public String ClientId { get; set; }

    public String OrderId { get; set; }

    public decimal UnitPrice { get; set; }

    public decimal UnitCost { get; set; }

    public int Qty { get; set; }

    public String SoldBy { get; set; }

    public decimal Commission { get; set; }

    public String VenderId { get; set; }

    public String VenderName { get; set; }

    public String IsCard { get; set; }

    public String CardNo { get; set; }

    public IList<SaleRecordTaxItemDto> TaxItems { get; set; }

    public string SaleStr {
      get {
        // The first line is the product name; the second gives quantity and unit price, with a
        // wide gap between them.
        string strSale = this.ProductName + "\r\n" + AppResource.SchedulerResource.C_QTY + ": " + this.Qty.ToString() + "      " + AppResource.SchedulerResource.Title_Sale_UnitPrice + ": " + this.UnitPrice.ToCurrency();
        if (TaxItems != null && TaxItems.Count > 0) {
          strSale = strSale + "\r\n";
          foreach (SaleRecordTaxItemDto item in TaxItems) {
            // Each tax adds its Name, its rate in parentheses with a percent sign, and its
            // currency-formatted amount, all on one further line.
            strSale = strSale + item.Name + "(" + item.TaxValue.ToString() + "%): " + StrUtil.ToCurrency(item.Amount) + " ";
          }
        }
        return strSale;
      }
    }

    public void AddTax(String taxName, decimal taxRate) {
      if (TaxItems == null) {
        TaxItems = new List<SaleRecordTaxItemDto>();
      }
      // Amount is rounded to two places with Math.Round's default banker's rounding: price 19.99,
      // rate 13 and Qty 3 give 19.99 × 13 / 100 × 3 = 7.7961, stored as 7.80. The entry takes this
      // record's current Id, price and Qty; later changes to them don't update it.
      TaxItems.Add(new SaleRecordTaxItemDto() { SaleRecordId = this.Id, Name = taxName, TaxValue = taxRate, Amount = Math.Round(UnitPrice * taxRate/100 * Qty, 2)});
    }

    public string Display {
      get {
        // Product name, the price through ToCurrency, then " x " and the quantity.
        return ProductName + " " + UnitPrice.ToCurrency() + " x " + Qty.ToString();
      }
    }
  }
  [Serializable]
    public class TaxItemDto : IdentifiableDto
  {
    public String Name { get; set; }

    public decimal TaxValue { get; set; }


    public string ValueLabel {
      get {
        // "f2" always shows two decimals, so 13 gives "13.00%", using the decimal mark of the
        // current culture.
        return TaxValue.ToString("f2") + "%";
      }
    }

    public string Display {
      get {
        return Name + ": " + ValueLabel;
      }
    }


  }

  [Serializable]
    public class TrashBinItem : IdentifiableDto
  {
    
    private IdentifiableDto _data;

    public String EntityType { get; set; }

    public DateTime Dt { get; set; }

    public String Comment { get; set; }
    
    public IdentifiableDto Data {
      get {
        return _data;
      }
      set {
        // Adopting the wrapped item's Id replaces the one this item got at construction, so the
        // trash entry shares its key with the deleted object.
        _data = value;
        // With null, Id and EntityType keep their previous values.
        if (value != null) {
          Id = value.Id;
          // The runtime class name, for example "InvoiceDto" for an invoice.
          EntityType = value.GetType().Name;
        }
      }
    }

    public String Op { get; set; }

    public string TypeName {
      get {
        // Only invoices get a localized name; any other type shows its raw class name.
        if (typeof(InvoiceDto).Name.Equals(EntityType)) {
          return AppResource.SchedulerResource.TypeName_Invoice;
        }
        return EntityType;
      }
    }

  }


  [Serializable]
    public class VenderCfgDto : TrackableDto {

    public String Name { get; set; }
    
    public bool IsMaster { get; set; }

    public bool IsCoop { get; set; }

    public String Contact { get; set; }
    
    public String Adr1 { get; set; }

    public String Adr2 { get; set; }
    
    public String Other { get; set; }

    public String InvoiceFooter { get; set; }

    public String LogoId { get; set; }

    public String CellPhone { get; set; }

    public String WorkPhone { get; set; }

    public String WeChat { get; set; }
    
    public String Email { get; set; }

    public bool IsActive { get; set; }

    public String InvoiceHeaderFontSize { get; set; }

    public String InvoiceContentFontSize { get; set; }

    public String InvoiceBorderSize { get; set; }

    public String InvoiceWaterMark { get; set; }

    public String InvoiceWaterMarkFontSize { get; set; }

    public string Display {
      get {
        string ret = Name + "(";
        // IsMaster is checked first, so an item that is both master and coop shows as head store
        // (总店). Otherwise a coop shows 合作单位 (partner) and the rest show 分店 (branch).
        if (IsMaster) {
          ret = ret + "总店";
        } else {
          if (IsCoop) {
            ret = ret + "合作单位";
          } else {
            ret = ret + "分店";
          }
        }
        // Contact goes on a second line after a CRLF.
        ret = ret + ")\r\n" + this.Contact;
        return ret;
      }
    }

    public string IcsInfo {
      get {
        // Name, then Adr1, Adr2, Contact and CellPhone, each on its own line only when not empty;
        // WorkPhone and Email are left out.
        string addr = Name;
        if (!String.IsNullOrEmpty(Adr1)) {
          addr = addr + "\r\n" + Adr1;
        }
        if (!String.IsNullOrEmpty(Adr2)) {
          addr = addr + "\r\n" + Adr2;
        }
        if (!String.IsNullOrEmpty(Contact)) {
          addr = addr + "\r\n" + Contact;
        }
        if (!String.IsNullOrEmpty(CellPhone)) {
          addr = addr + "\r\n" + CellPhone;
        }
        return addr;
      }
    }

    public string Label {
      get {
        string ret = "[";
        if (IsMaster) {
          ret = ret + "总店";
        } else {
          if (IsCoop) {
            ret = ret + "合作单位";
          } else {
            ret = ret + "分店";
          }
        }
        // Example: a branch named East gives "[分店] East".
        ret = ret + "] " + Name;
        return ret;
      }
    }
  }
}
