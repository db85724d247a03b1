/*
 * Base identity and two flat records. IdentifiableDto gives each new instance a fresh string Id
 * from ShortGuid in its constructor, and MyFileDto inherits that. MyUserDto declares its own Id,
 * which stays null until it is set.
 */
using System;
using Common.Util;

namespace Dto {
  [Serializable]
    public class IdentifiableDto {
    public string Id { get; set; }
    /// <summary>
    /// Overwrites Id; anything that already copied the old value keeps it.
    /// </summary>
    public void NewId() {
      Id = ShortGuid.NewGuid().ToString();
    }

    public IdentifiableDto() {
      NewId();
    }
  }

  [Serializable]
    public class MyFileDto : IdentifiableDto
  {
    public string ClientId {
      get;
      set;
    }

    public String FileName
    {
      get;
      set;
    }
    public String FileExt
    {
      get;
      set;
    }

    public DateTime CreatedAt
    {
      get;
      set;
    }
    
    public int FileSize
    {
      get;
      set;
    }

    public String SizeKb {
      get {
        // Integer division by 1000 drops the remainder: FileSize 2500 gives "2 Kb", and anything
        // under 1000 gives "0 Kb".
        return (FileSize / 1000).ToString() + " Kb";
      }
    }
  }


    [Serializable]
    public class MyUserDto 
    {
        
        public string Id {
            get;
            set;
        }

        public String Ip
        {
        get;
        set;
        }


        public String UserName
        {
            get;
            set;
        }

        public bool IsVerified
        {
        get;
        set;
        }

        public DateTime? LastLogin
        {
        get;
        set;
        }
        

        public String Token { get; set; }
        
        public DateTime LastHeartBeat { get; set; }
    }
}
