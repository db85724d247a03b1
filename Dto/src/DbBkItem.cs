/*
 * Describes one database backup and formats its label, date, data version, size and operator for
 * display.
 */
using System;

namespace Dto {
  [Serializable]
  public class DbBkItem
    :IdentifiableDto
  {
		public DateTime CreatedAt { get; set; }
		public string Version { get; set; }

		public String Label { get; set; }
    public long FileSize { get; set; }
    public string CreatedBy { get; set; }

    public string Display
    {
      get
      {
        string str = "";
        if (!string.IsNullOrEmpty(Label))
        {
          str += Label;
        }
        str += "\r\n备份日期: " + CreatedAt.ToString()+"    数据版本: "+Version;
        // FileSize goes through integer division by 1000, so 1999 bytes shows as 1KB. This text is
        // appended straight after the version, with no separator.
        str += "数据大小: " + (FileSize/1000).ToString()+"KB"+"    操作人: " + CreatedBy;
        return str;
      }
    }
  }
}
