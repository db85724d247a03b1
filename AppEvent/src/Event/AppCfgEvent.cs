/*
 * Carries configuration requests. The names cover loading and updating the main configuration,
 * notify settings, a single keyed setting, the system configuration, and job configurations read,
 * set or removed by id. Each payload field or property pairs with one group of these names and
 * stays null until set. The factories wrap EventResult<AppCfgEventResult>'s Fault or Result member
 * in a new AppCfgEventResult. getSyncEvents reports none of the names.
 */
using System;
using AppEvent.Result;
using Common;
using Dto;

namespace AppEvent.Event
{
    [Serializable]
    public class AppCfgEvent : BaseEvent<AppCfgEvent>
    {
        /// <summary>
        /// The values end in LoadCfg and UpdateCfg, so they differ from the field names Load and
        /// Update.
        /// </summary>
        public static String Load = "AppCfgEvent.LoadCfg";
        public static String Update = "AppCfgEvent.UpdateCfg";
        public static String UpdateNotifyCfg = "AppCfgEvent.UpdateNotifyCfg";
        public static String UpdateSetting = "AppCfgEvent.UpdateSetting";
        public static String GetSetting = "AppCfgEvent.GetSetting";
        public static String UpdateSysCfg = "AppCfgEvent.UpdateSysCfg";
        public static String GetSysCfg = "AppCfgEvent.GetSysCfg";

        /// <summary>
        /// JobCfg carries the full record for SetJobCfg, and JobCfgId carries the id for the by-id
        /// get and remove names.
        /// </summary>
        public static String GetJobCfg = "AppCfgEvent.GetJobCfg";
        public static String GetAllJobCfg = "AppCfgEvent.GetAllJobCfg";
        public static String SetJobCfg = "AppCfgEvent.SetJobCfg";
        public static String GetJobCfgById = "AppCfgEvent.GetJobCfgById";
        public static String RemoveJobCfgById = "AppCfgEvent.RemoveJobCfgById";


        public AppCfgDto Cfg;
        public OtherCfg OtherCfg;
        public string VenderId;
        public JobCfgDto JobCfg;
        public string JobCfgId;
        public AppCfgEvent()
        {
        }

        public NotifyCfg NotifyCfg { get; set; }

        public string LicenseStr { get; set; }

        public AppCfgEvent(string eventName) : base(eventName)
        {
        }

        /// <summary>
        /// SettingKey selects the entry, and SettingValue holds the new text for UpdateSetting.
        /// </summary>
        public SettingKey SettingKey { get; set; }
        public string SettingValue { get; set; }

        public SysCfg SysCfg { get; set; }

        public override IEventResult FaultResult()
        {
            return new AppCfgEventResult(EventResult<AppCfgEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new AppCfgEventResult(EventResult<AppCfgEventResult>.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[0];
        }
    }
}
