/*
 * A flat client row for lists and grids. The display name is built from the last and first name,
 * and several text summaries are made from the contact fields. Unlike ClientDto, Desc here writes
 * every label and field whether or not the value is empty.
 */
using AppResource;
using Common;
using System;

namespace Dto {
	[Serializable]
	public class ClientItem
		: IdentifiableDto {
		public int PatientNo { get; set; }
    public string FileNo { get; set; }
    public string Label { get; set; }
		/// <summary>
		/// The last name, then the first.
		/// </summary>
		public string Name {
			// Last name comes first, with a space before the first name. When FirstName is null or
			// empty only LastName is used, so LastName "X" with FirstName "Y" gives "X Y", and
			// with no first name gives "X".
			get { return String.IsNullOrEmpty(FirstName) ? LastName : LastName + " " + FirstName; }
		}
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public Common.Gender Gender { get; set; }
    public string BirthDate { get; set; }
    public string Title { get; set; }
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
    public DateTime? LastVisit { get; set; }
    public string VenderId { get; set; }
    public string VenderName { get; set; }
    public string PreferedContact { get; set; }

    public decimal InStoreCredit
    {
      get; set;
    }

    public decimal InStorePoint
    {
      get; set;
    }

    public string NameAndNo
    {
      // Uses the computed Name, so a client with LastName "X", no first name and PatientNo 7 shows
      // as "X (7)".
      get { return Name+" ("+PatientNo.ToString()+")"; }
    }

    public string Desc
    {
      get { 
        // Gives eight CRLF-separated lines, and labels appear even when the values are empty.
        // City, Province and PostCode share one line, and Country comes last with no trailing
        // break.
        return Name + "\r\n" +
          SchedulerResource.C_Work + " " + WorkPhone + "\r\n" +
          SchedulerResource.C_Mobile + " " + CellPhone + "\r\n" +
          SchedulerResource.C_Home + " " + HomePhone + "\r\n" +
          Email + "\r\n" +
          Adrs + "\r\n" +
          City + " " +Province + " " +PostCode + "\r\n" +
          Country;
      }
    }

    public string PhoneStr
		{
			get {
				// Each present phone adds a leading space, a label in parentheses and then the
				// number, so any non-empty result starts with a space. The order is work, home,
				// cell.
				string phonestr = "";
				if (!string.IsNullOrEmpty(WorkPhone)) {
          phonestr += " (" + SchedulerResource.C_Work + ")"+ WorkPhone;
				}
				if (!string.IsNullOrEmpty(HomePhone)) {
          phonestr += " (" + SchedulerResource.C_Home + ")" + HomePhone;
				}
				if (!string.IsNullOrEmpty(CellPhone)) {
          phonestr += " (" + SchedulerResource.C_Cell + ")"+ CellPhone;
				}
				return phonestr;
			}
		}

		public string IsActiveLabel
		{
			get {
        if (!IsActive)
          return SchedulerResource.C_NO;
        return SchedulerResource.C_YES;
			}
		}
	}
}
