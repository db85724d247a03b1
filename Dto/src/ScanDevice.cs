/*
 * A scanner entry whose Dpi starts at 300; FullName reads like "Name(300 DPI)".
 */
using System;

namespace Dto {
  public class ScanDevice {
    public ScanDevice() {
      Dpi = 300;
    }
    public System.String Id { get; set; }
    public String Name { get; set; }
    public int Dpi { get; set; }
    public string FullName {
      get {
        return Name + "(" + Dpi.ToString() + " DPI)";
      }
    }
  }
}
