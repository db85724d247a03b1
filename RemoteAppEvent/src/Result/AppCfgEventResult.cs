/*
 * Result for AppCfgEvent names, returning an AppCfgDto, one setting's string value or a
 * LocaleCfgDto.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class AppCfgEventResult : EventResult<AppCfgEventResult>
    {
        public AppCfgDto Cfg { get; set; }
        public String SettingValue { get; set; }
        public LocaleCfgDto LocaleCfg { get; set; }
    }
}
