/*
 * Extends a client share record with display fields: client name, phone, patient and file numbers,
 * and both vendor names.
 */
using System;
using System.Xml.Serialization;

namespace Dto
{
	[Serializable]
	public partial class CustShareItem : CustShareDto
	{
		public string ClientName {
			get;set;
		}
		
		public string Phone {
			get;set;
		}
		
		public int PatientNo {
			get;set;
		}
		
		public string FileNo {
			get;set;
		}
		
		public string VenderName {
			get;set;
		}
		
		public string ShareToName {
			get;set;
		}
	}
}
