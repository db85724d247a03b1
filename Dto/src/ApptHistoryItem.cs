/*
 * Holds one past appointment with its clinical notes and builds a multi-line text summary of it
 * for display. Display is recomputed from the current field values on every read, and null string
 * fields simply show as empty text in it.
 */
using System;
using AppResource;

namespace Dto {
	[Serializable]
	public class ApptHistoryItem
		: TrackableDto {
		public int ApptNo { get; set; }
		public string ResourceId { get; set; }
		public string ServiceName { get; set; }
		public DateTime StartTime { get; set; }
		public DateTime EndTime { get; set; }
		public string Remark { get; set; }
		public string ProvidedBy { get; set; }
		public string SecResourceId { get; set; }
		public string AssitBy { get; set; }
		//For display
		public string VenderId { get; set; }
		public string VenderName { get; set; }
		/// <summary>
		/// Can NOT be NULL, used to link with customer and treat record
		/// </summary>
    public string ClientId { get; set; }
    /// <summary>
    /// If this item associate with a treatment record
    /// </summary>
    public string RecordId { get; set; }
		public string ApptId { get; set; }
		public string CustId { get; set; }
		public string Presentation { get; set; }
		public string MedicalHistory { get; set; }
		public string CurrentMedications { get; set; }
		public string PhysicalExam { get; set; }
		public string ConfirmatoryTests { get; set; }
		public string HospitalCourse { get; set; }
		public string SubsequentCourse { get; set; }
		public string Commentary { get; set; }
		
    public string FileIds { get; set; }

		public string Display
		{
			get {
				// Gives four CRLF-separated lines. The first is the service with its start ~ end
				// span, and the second is the localized provided-by label with ProvidedBy and
				// AssitBy; the comma between them is written even when AssitBy is empty.
				// VenderName comes next, then Remark. The times use DateTime.ToString in the
				// current culture.
				return ServiceName + " (" + StartTime.ToString() + " ~ " + EndTime.ToString() + ")\r\n" +
					SchedulerResource.C_ProvidedBy+": " + ProvidedBy + ", " + AssitBy + "\r\n" + VenderName + "\r\n" + Remark;
			}
		}
	}
}
