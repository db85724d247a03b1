using System;
using System.Runtime.Serialization;
using Common;

namespace Dto {
  [Serializable]
    public class PersonDto : TrackableDto
  {
    
    /// <summary>
    /// The name as one text: the last name, then the first. Setting it keeps the whole text as the
    /// last name, which is how a name entered in one field is stored.
    /// </summary>
    public String Name {
      get { return String.IsNullOrEmpty(FirstName) ? LastName : LastName + " " + FirstName; }
      set { LastName = value; FirstName = ""; }
    }

    public String FirstName { get; set; }

    public String LastName { get; set; }

    public Gender Gender { get; set; }

    public String BirthDate { get; set; }

    public String Title { get; set; }

    /// <summary>
    /// Any value other than Gender.F, including the default, gets the first label.
    /// </summary>
    public string GenderLabel {
      get {
        if (!Gender.Equals(Gender.F)) {
          return "男";
        } else {
          return "女";
        }
      }
    }

    /// <summary>
    /// Excluded from data-contract serialization. A BirthDate that fails to parse with the current
    /// culture is swallowed and yields the fallback label.
    /// </summary>
    [IgnoreDataMember]
    public string BirthDateLabel {
      
      get {
        DateTime? dt = null;
        if (!string.IsNullOrEmpty(BirthDate)) {
          try {
            dt = DateTime.Parse(BirthDate);
          } catch {
          }
        }
        if (!dt.HasValue) {
          return "无";
        }
        return String.Format("{0:yyyy年MM月dd日}", dt);
      }
    }

    /// <summary>
    /// Only a six-character BirthDate gives an age. Its first four characters are read as the year,
    /// so "199005" gives the current year minus 1990.
    /// </summary>
    [IgnoreDataMember]
    public string Age {
      get {
        if (String.IsNullOrEmpty(BirthDate) || BirthDate.Length != 6) {
          return "未知";
        }
        return (DateTime.Now.Year - Convert.ToInt16(BirthDate.Substring(0, 4))).ToString();
      }
    }
  }
}
