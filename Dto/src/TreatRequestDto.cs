/*
 * Carries a treatment request for a customer: its receiver, treatment name, time span and
 * free-text fields. Its state is kept in three separate confirmed, finished and rejected flags,
 * and this type does not keep them mutually exclusive.
 */
using System;

namespace Dto
{
	[Serializable]
	public class TreatRequestDto
		: TrackableDto
	{
		public string Receiver { get; set; }
		public string CustId { get; set; }
		public string Info { get; set; }
		public string TreatName { get; set; }
		public DateTime StartTime { get; set; }
		public DateTime EndTime { get; set; }
		public bool IsConfirmed { get; set; }
		public bool IsFinished { get; set; }
		public bool IsRejected { get; set; }
		public string OtherInfo { get; set; }
		public string Comment { get; set; }

	}
}
