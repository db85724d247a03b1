using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Common;

namespace Dto
{
	/// <summary>
	/// 系统的参数设置，分为 母设置和子设置
	/// 子设置覆盖母的设置
	/// </summary>
	[Serializable]
	public partial class AppCfgDto
	{
		/// <summary>
		/// Calendar and display settings, one per SettingKey of the same name.
		/// </summary>
		public string ApptBilledColor { get; set; }
		public string ApptCanceledColor { get; set; }
		public string ApptCheckedInColor { get; set; }
		public string ApptClosedColor { get; set; }
		public string ApptNewColor { get; set; }
		public string ApptPaidColor { get; set; }
		public string ApptHasBalanceColor { get; set; }
		public string BkPath { get; set; }
		public int CalenderEnd { get; set; }
		public int CalenderStart { get; set; }
		public int ColumnWidth { get; set; }
		public string HeaderBkColor { get; set; }
		public int HeaderHeight { get; set; }
		public string OffPeakTimeColor { get; set; }
		public string PeakTimeColor { get; set; }
		public int RowHeight { get; set; }
		public float ScannerDpi { get; set; }
		public string ScannerId { get; set; }
		public string ScannerName { get; set; }
		public string ServerIp { get; set; }
		public string ServerPort { get; set; }
		public int TimeScale { get; set; }
		public string ApptToolTip { get; set; }

		/// <summary>
		/// Master settings
		/// </summary>
		public Dictionary<SettingKey, string> Master {
			get; set;
		}
		
		/// <summary>
		/// Vender settings
		/// </summary>
		public Dictionary<SettingKey, string> Vender {
			get; set;
		}
		
		/// <summary>
		/// Throws when Vender is null, as do the other accessors below.
		/// </summary>
		public Boolean VenderHasValue(SettingKey key) {
			return Vender.ContainsKey(key);
		}
		
		/// <summary>
		/// Convert.ToInt16 overflows above 32767. A key missing from both maps throws
		/// KeyNotFoundException.
		/// </summary>
		public int getIntValue(SettingKey key)
		{
			if(Vender.ContainsKey(key)) {
				return Convert.ToInt16(Vender[key]);
			}else {
			    return Convert.ToInt16(Master[key]);
			}
		}
		
		/// <summary>
		/// A vender value overrides the master value. Null is returned only when neither map holds
		/// the key.
		/// </summary>
		public string getValue(SettingKey key)
		{
			if(Vender.ContainsKey(key)) {
				return Vender[key];
			}
			if(Master.ContainsKey(key)) {
				return Master[key];
			}
			return null;
		}
		
		/// <summary>
		/// Clears any override first, then stores the value only when it differs from master.
		/// Setting the master value back therefore removes the override. A key absent from Master
		/// (not stored yet) is stored.
		/// </summary>
		public void setValue(SettingKey key, string value) {
			if(Vender.ContainsKey(key)) {
				Vender.Remove(key);
			}
			if(!Master.ContainsKey(key) || !Master[key].Equals(value)) {
				Vender.Add(key, value);
			}
		}
	}
}
