/*
 * A key/label pair for option lists, and three feature switches that are all false until set.
 */
using System;

namespace Dto {
  public class OptionItem {
    public String Key { get; set; }
    public String Label { get; set; }
  }

  [Serializable]
  public class OtherCfg {
    public bool DisableWaitingList { get; set; }
    public bool EnableSimpleAuth { get; set; }
    public bool EnableBilling { get; set; }
  } 
}
