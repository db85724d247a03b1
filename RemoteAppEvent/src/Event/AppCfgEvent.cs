/*
 * Request event that carries an AppCfgDto, a LocaleCfgDto and a SettingKey with its string value.
 * The name passed to the constructor selects one of the four actions below. Its results are
 * AppCfgEventResult instances, with the fault one marked only by its _name. The empty sync list
 * makes isAsync true for each name.
 */
using Common;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class AppCfgEvent : BaseEvent<AppCfgEvent>
    {
        public static String Load = "AppCfgEvent.LoadCfg";
        public static String Update = "AppCfgEvent.UpdateCfg";

        public static String UpdateSetting = "AppCfgEvent.UpdateSetting";
        public static String GetSetting = "AppCfgEvent.GetSetting";

        public AppCfgDto Cfg { get; set; }
        public SettingKey SettingKey { get; set; }
        public string SettingValue { get; set; }
        public LocaleCfgDto LocaleCfg { get; set; }

        public AppCfgEvent() : base() { }
        public AppCfgEvent(string eventName) : base(eventName) { }

        public override IEventResult FaultResult()
        {
            return new RemoteAppEvent.Result.AppCfgEventResult() { _name = EventResult<RemoteAppEvent.Result.AppCfgEventResult>.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new RemoteAppEvent.Result.AppCfgEventResult();
        }
        public override String[] getSyncEvents()
        {
            return new String[] { };
        }
    }
}
