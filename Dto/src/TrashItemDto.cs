/*
 * Two name/value pairs for picker lists, one holding a float value and one an int index, set only
 * through their constructors, which both require arguments.
 */
using System;

namespace Dto {
  [Serializable]
    public class DpiItem
  {
    public DpiItem(string name, float value) {
      this.Name = name;
      this.Value = value;
    }
    public String Name { set; get; }
    public float Value { set; get; }
  }

  [Serializable]
    public class DsItem
  {
    public DsItem(string name, int index) {
      this.Name = name;
      this.Index = index;
    }
    public String Name { set; get; }
    public int Index { set; get; }
  }
}
