/*
 * Stores backup settings, with the schedule values held as strings. Info builds one line that
 * gives the backup mode, the last backup time and the time the next automatic backup is expected.
 */
using System;

namespace Dto {
	[Serializable]
	public class BkCfg
	{

		public DateTime? LastBackupAt { get; set; }
		public String BkPath { get; set; }
		public Boolean AutoBkEnabled { get; set; }
		public String AutoBkMethod { get; set; }
		public String AutoBkHour { get; set; }
		public String AutoBkMinue { get; set; }
		public String AutoBkInterval { get; set; }

    public string Info
    {
      get {
        string str = "备份模式: ";
        if (AutoBkEnabled) {
          // Only the exact string "FIXED" selects fixed-time mode. Any other value, null included,
          // is treated as interval mode.
          if ("FIXED".Equals(AutoBkMethod)) {
            str += " 按固定时间";
          } else {
            str += " 按时间间隔";
          }
        } else {
          str += " 手工备份";
        }

        str += "    最后备份时间: ";
        if (LastBackupAt.HasValue) {
          str += LastBackupAt.ToString();
        }

        str += "    下次备份: ";
        if (AutoBkEnabled) {
          if ("FIXED".Equals(AutoBkMethod)) {
            DateTime now = DateTime.Now;
            // Convert.ToInt32 turns a null hour or minute into 0. Non-numeric text throws
            // FormatException, and an hour or minute out of range makes the DateTime constructor
            // throw.
            DateTime thatDay=new DateTime(now.Year,now.Month,now.Day,Convert.ToInt32(AutoBkHour),Convert.ToInt32(AutoBkMinue),0);
            // A time already reached today moves to tomorrow. With hour 2 and minute 30, at 14:00
            // the next backup is shown as 02:30 on the following day.
            if (thatDay <= now) {
              thatDay = thatDay.AddDays(1);
            }

						str += " " + thatDay.ToString();
          } else {
            // With no recorded backup the interval counts from now. A last backup at 10:00 with
            // interval "90" gives 11:30.
            DateTime last = LastBackupAt.HasValue ? LastBackupAt.Value : DateTime.Now;
            DateTime next = last.AddMinutes(Convert.ToInt32(AutoBkInterval));
						str += " " + next.ToString();
          }
        }
        return str;
      }
    }
  }
}
