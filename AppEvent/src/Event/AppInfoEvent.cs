/*
 * Carries app-information and backup requests: getting info or referrer info, backing up,
 * restoring, listing backups and deleting one backup item by BkItemId. The factories wrap
 * EventResult<AppInfoEventResult>'s Fault or Result member in a new AppInfoEventResult.
 * getSyncEvents reports none of the names.
 */
using System;
using AppEvent.Result;
using Dto;


namespace AppEvent.Event
{
    [Serializable]
    public class AppInfoEvent : BaseEvent<AppInfoEvent>
    {
        public static String GetInfo = "AppInfoEvent.GetInfo";
        public static String GetRefInfo = "AppInfoEvent.GetRefInfo";
        public static String DoRestore = "AppInfoEvent.DoRestore";
        public static String DoBackup = "AppInfoEvent.DoBackup";
        public static String GetBackups = "AppInfoEvent.GetBackups";
        public static String DeleteBkItemById = "AppInfoEvent.DeleteBkItemById";


        public string VenderId;
        public string refId;
        /// <summary>
        /// Typed BkCfg here, unlike AppCfgEvent, where a field of the same name holds an AppCfgDto.
        /// </summary>
        public BkCfg Cfg;

        public string BkItemId;

        public AppInfoEvent()
        {
        }

        public AppInfoEvent(string eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new AppInfoEventResult(EventResult<AppInfoEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new AppInfoEventResult(EventResult<AppInfoEventResult>.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[0];
        }
    }
}
