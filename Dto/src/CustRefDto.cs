/*
 * Holds a customer reference contact with its work and address details. Display simply returns
 * Desc.
 */
using System;

namespace Dto {
  [Serializable]
  public class CustRefDto
    : TrackableDto {
    public int RecordNo { get; set; }
    public string Name { get; set; }
    public string WorkPosition { get; set; }
    public string Work { get; set; }
    public string CellPhone { get; set; }
    public string WorkPhone { get; set; }
    public string WeChat { get; set; }
    public string Email { get; set; }
    public string Addr1 { get; set; }
    public string Addr2 { get; set; }

    public string Display
    {
      get {
        return Desc;
      }
    }

    public string NameAndWork
    {
      get {
        return Name + "[" + Work + "]";
      }
    }

    public string Desc
    {
      get {
        // Gives three lines: the name with its record number in brackets, then the position, then
        // the workplace. Name "X", RecordNo 5 gives "X[5]" on the first line.
        return Name + "[" + RecordNo.ToString() + "]\r\n" + WorkPosition + "\r\n" + Work;
      }
    }

  }
}
