/*
 * Describes a license Load or Update request. LicenseStr and TFlag carry the input, and the
 * overrides return LicenseEventResult for fault or success. getSyncEvents lists no event names.
 */
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
   [System.Serializable]
   public class LicenseEvent : BaseEvent<LicenseEvent>
   {
      public static string Load = "LicenseEvent.Load";
      public static string Update = "LicenseEvent.Update";
      /// <summary>
      /// Both strings stay null when the parameterless constructor is used.
      /// </summary>
      public string LicenseStr;
      public string TFlag;
      public LicenseEvent() {
      }

      public LicenseEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new LicenseEventResult(LicenseEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new LicenseEventResult(LicenseEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
