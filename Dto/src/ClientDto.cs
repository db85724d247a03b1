/*
 * Extends PersonDto with a client's contact details, address, store credit, points and card, and
 * derives many display strings from them. Each text property rebuilds its result from the current
 * fields on every read. AddrDesc, PhoneDesc, PhoneStr, Desc and ContactStr skip null or empty
 * fields, while BillingStr, BillingHtmlStr and NameAndWorkNo join their fields without checks. The
 * constructor's defaults mean a new instance reads as active and has non-null name text.
 */
using AppResource;
using Common;
using Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dto
{
  [Serializable]
  public class ClientDto
    : PersonDto
  {
    public ClientDto()
    {
      // BillingStr and BillingHtmlStr call Name.ToUpper(), which would throw on a null Name.
      // Starting with empty text lets them run on a fresh instance.
      IsActive = true;
      Name = "";
    }

    public int PatientNo { get; set; }
    public string Label { get; set; }
    public string FileNo { get; set; }
    public string Adrs { get; set; }
    public string City { get; set; }
    public string Province { get; set; }
    public string Country { get; set; }
    public string PostCode { get; set; }
    public string HomePhone { get; set; }
    public string WorkPhone { get; set; }
    public string CellPhone { get; set; }
    public string Email { get; set; }
    public string Other { get; set; }
    public string Notes { get; set; }
    public bool IsActive { get; set; }
    public string VenderId { get; set; }

    public string PreferedContact;
    public string ReferredBy { get; set; }
    public string WeOpenId { get; set; }
    public decimal InStoreCredit { get; set; }
    public decimal InStorePoint { get; set; }

    public MyCardDto MyCard { get; set; }

    public IList<DyProperty> DyPropertys { get; set; }

    /// <summary>
    /// One "label: value" line per dynamic property, as ClientCaseFileDto.DyPropertyStr; empty
    /// when none are loaded.
    /// </summary>
    public string DyPropertyStr {
      // Each entry carries its own trailing CRLF, so the result ends with a line break. Two
      // properties give "A: 1\r\nB: 2\r\n".
      get { return DyPropertys == null ? "" : string.Concat(DyPropertys.Select(dp => dp.DisplayLabel + ": " + dp.FieldValue + "\r\n")); }
    }

    /// <summary>
    /// Ids of the client's sale records not yet invoiced, comma separated.
    /// </summary>
    public string BillableItemIds { get; set; }

    public string FullName {
      get { return Name; }
    }

    public string NameAndNo
    {
      get {
        return Name + " (" + PatientNo.ToString() + ")";
      }
    }

    public string NameAndNoAndStatus
    {
      get
      {
        // Four spaces separate the name and number from the localized active or inactive label.
        // Name "X" with PatientNo 12 gives "X (12)" followed by the active label.
        return NameAndNo+"    "+ (IsActive ? AppResource.SchedulerResource.C_Active : AppResource.SchedulerResource.C_Inactive);
      }
    }

    public string GenderAsStr
    {
      get
      {
        // Any Gender value other than Common.Gender.Female is shown with the male label.
        if (!Gender.Equals(Common.Gender.Female))
          return SchedulerResource.C_Gender_M;
        return SchedulerResource.C_Gender_F;
      }
    }

    public string IsActiveAsStr
    {
      get
      {
        if (!IsActive)
          return SchedulerResource.C_NO;
        return SchedulerResource.C_YES;
      }
    }


    /// <summary>
    /// Builds one CRLF-terminated line each for street, province, country and postcode, in that
    /// order. City is not part of this text, and the result is empty when all four fields are
    /// empty.
    /// </summary>
    public string AddrDesc
    {
      get {
        string str = "";
        if (!string.IsNullOrEmpty(Adrs)) {
          str += Adrs + "\r\n";
        }
        if (!string.IsNullOrEmpty(Province)) {
          str += Province + "\r\n";
        }
        if (!string.IsNullOrEmpty(Country)) {
          str += Country + "\r\n";
        }
        if (!string.IsNullOrEmpty(PostCode)) {
          str += PostCode + "\r\n";
        }

        return str;
      }
    }

    /// <summary>
    /// Each phone gets its localized label and a trailing CRLF. Email and Other are appended bare,
    /// with no label or line break after either one.
    /// </summary>
    public string PhoneDesc
    {
      get {
        string str = "";
        if (!string.IsNullOrEmpty(WorkPhone)) {
          str += SchedulerResource.C_Work + " " + WorkPhone + "\r\n";
        }

        if (!string.IsNullOrEmpty(CellPhone)){
          str += SchedulerResource.C_Mobile + " " + CellPhone + "\r\n";
        }

        if (!string.IsNullOrEmpty(HomePhone)) {
          str += SchedulerResource.C_Home + " " + HomePhone + "\r\n";
        }

        if (!string.IsNullOrEmpty(Email)) {
          str +=  Email;
        }

        if (!string.IsNullOrEmpty(Other)) {
          str += Other;
        }

        return str;
      }
    }

    /// <summary>
    /// Every present entry except Other ends with a comma. With only a work phone "123" set, the
    /// result is the work label, ":123" and a trailing comma.
    /// </summary>
    public string PhoneStr
    {
      get {
        string str = "";
        if (!string.IsNullOrEmpty(WorkPhone)) {
          str += SchedulerResource.C_Work + ":" + WorkPhone + ",";
        }

        if (!string.IsNullOrEmpty(CellPhone)) {
          str += SchedulerResource.C_Mobile + ":" + CellPhone + ",";
        }

        if (!string.IsNullOrEmpty(HomePhone)) {
          str += SchedulerResource.C_Home + ":" + HomePhone + ",";
        }

        if (!string.IsNullOrEmpty(Email)) {
          str += SchedulerResource.C_Email + ":" + Email + ",";
        }

        if (!string.IsNullOrEmpty(Other)) {
          str += SchedulerResource.C_Other + ":" + Other;
        }

        return str;
      }
    }

    public string Desc
    {
      get {
        // An optional "[FileNo]" goes directly before NameAndNo. Then comes one CRLF-terminated
        // line for each non-empty phone, the email and each address part; City is skipped. Notes,
        // when present, follow a blank line under the localized notes label.
        string str="";
        if (!string.IsNullOrEmpty(FileNo)) {
          str += "[" + FileNo + "]";
        }

        str += NameAndNo + "\r\n";
        if (!string.IsNullOrEmpty(WorkPhone)) {
          str += SchedulerResource.C_Work + " " + WorkPhone + "\r\n";
        }

        if (!string.IsNullOrEmpty(CellPhone)) {
          str += SchedulerResource.C_Mobile + " " + CellPhone + "\r\n";
        }

        if (!string.IsNullOrEmpty(HomePhone)) {
          str += SchedulerResource.C_Home + " " + HomePhone + "\r\n";
        }

        if (!string.IsNullOrEmpty(Email)) {
          str += Email + "\r\n";
        }

				if (!string.IsNullOrEmpty(Adrs)) {
					str += Adrs + "\r\n";
				}

				if (!string.IsNullOrEmpty(Province)) {
					str += Province + "\r\n";
				}

				if (!string.IsNullOrEmpty(Country)) {
					str += Country + "\r\n";
				}

				if (!string.IsNullOrEmpty(PostCode)) {
					str += PostCode + "\r\n";
				}

				if (!string.IsNullOrEmpty(Notes)) {
          str += "\r\n" + SchedulerResource.C_Notes + ":\r\n" + Notes;
        }

        return str;
      }
    }
    public string NameAndWorkNo
    {
      get {
        return Name + " (" + WorkPhone + ")";
      }
    }

    public string NameNoAndCredits
    {
      get
      {
        // Always produces four lines: name and number, the store credit formatted by
        // StrUtil.ToCurrency, and the points as plain decimal text. The fourth line is either the
        // card name with its balance or a fixed no-card text. MyCard.Balance is dereferenced
        // whenever MyCard is set.
        string str = "";
        if (!string.IsNullOrEmpty(FileNo))
        {
          str += "[" + FileNo + "]";
        }
        str += NameAndNo + "\r\n";
        str += "店内可用余额: "+ StrUtil.ToCurrency(InStoreCredit)+"\r\n";
        str += "店内可用积分: " + InStorePoint.ToString() + "\r\n";
        if (MyCard != null) {
          str += MyCard.CardName+"金额: " + StrUtil.ToCurrency(MyCard.Balance.Balance);
        } else {
          str += "无会员卡";
        }
        return str;
      }
    }

    /// <summary>
    /// Client information print on invoice as Bill to address,
    /// to be consistent , need to show same info thru out the whole
    /// system
    /// </summary>
    public string BillingStr
    {
      get {
        // Fields are joined without checks, so empty values leave blank lines or extra spaces. The
        // name is upper-cased with current-culture rules.
        return Name.ToUpper()+"\r\n"+WorkPhone+"\r\n"+Adrs+"\r\n"+City+" "+Province+" "+Country+" "+PostCode;
      }
    }

    public string BillingHtmlStr
    {
      get {
        // Uses the same layout as BillingStr, but each part is HTML-encoded before being joined
        // with <br />. Markup characters in client data therefore show as text, and a null part
        // adds nothing.
        return System.Net.WebUtility.HtmlEncode(Name.ToUpper()) + "<br />" + System.Net.WebUtility.HtmlEncode(WorkPhone) + "<br />" + System.Net.WebUtility.HtmlEncode(Adrs) + "<br />" + System.Net.WebUtility.HtmlEncode(City + " " + Province + " " + Country + " " + PostCode);
      }
    }

    public string IdInfo
    {
      // A null FileNo is shown as empty text, and a PatientNo of 0 still prints as 0.
      get { return "[" + SchedulerResource.C_ID + "] " + PatientNo.ToString()+ "    ["+SchedulerResource.C_FileNo+"] "+(FileNo==null?"":FileNo); }
    }

    /// <summary>
    /// Follows the same order as PhoneStr but puts a space after each label instead of a colon.
    /// Email ends without a comma, and Other is left out.
    /// </summary>
    public string ContactStr
    {
      get
      {
        string str = "";
        if (!string.IsNullOrEmpty(WorkPhone))
        {
          str += SchedulerResource.C_Work + " " + WorkPhone + ",";
        }

        if (!string.IsNullOrEmpty(CellPhone))
        {
          str += SchedulerResource.C_Mobile + " " + CellPhone + ",";
        }

        if (!string.IsNullOrEmpty(HomePhone))
        {
          str += SchedulerResource.C_Home + " " + HomePhone + ",";
        }

        if (!string.IsNullOrEmpty(Email))
        {
          str += Email;
        }
        return str;
      }
    }
  }
}
