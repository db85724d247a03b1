/*
 * Per-vendor display and device settings: calendar grid sizes, appointment status and time-band
 * colors, calendar start and end, background path, time scale, tooltip HTML, scanner id, name and
 * DPI, and the last backup time. It has only auto-properties, so it is a plain serializable value
 * carrier.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Dto
{
	/// <summary>
	/// Description of VenderSettingDto.
	/// </summary>
	[Serializable]
	public class VenderSettingDto
	{
		public int ColumnWidth {
			get;set;
		}
		
		public int HeaderHeight {
			get;set;
		}
		
		public int RowHeight {
			get;set;
		}
		
		public string ApptNewColor {
			get;set;
		}
		public string ApptCheckedInColor {
			get;set;
		}
		
		public string ApptClosedColor {
			get;set;
		}
		
		public string ApptBilledColor {
			get;set;
		}
		
		public string ApptPaidColor {
			get;set;
		}
		
		public string ApptCanceledColor {
			get;set;
		}
		
		public string ApptHasBalanceColor {
			get;
			set;
		}
		
		public string HeaderBkColor {
			get;set;
		}
		
		public string PeakTimeColor {
			get;
			set;
		}
		
		public string OffPeakTimeColor {
			get;
			set;
		}
		
		public int CalenderStart {
			get;set;
		}
		
		public int CalenderEnd {
			get;set;
		}
		
		public string BkPath {
			get;set;
		}
		
		/// <summary>
		/// In Minutes
		/// </summary>
		public int TimeScale {
			get;set;
		}
		
		/// <summary>
		/// 预约详情中，可以用于替代客户名称的内容，Html，可以加超链接
		/// </summary>
		public string ApptToolTip {
			get;set;
		}
		
		public string ScannerId {
			get;set;
		}
		
		public string ScannerName {
			get;set;
		}
		
		public float ScannerDpi{
			get;set;
		}
		
		/// <summary>
		/// Nullable, so the setting can be stored with no time at all.
		/// </summary>
		public DateTime? LastBackupAt {
			get;set;
		}
	}
}
