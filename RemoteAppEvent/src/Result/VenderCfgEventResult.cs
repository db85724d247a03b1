/*
 * Result carrying one VenderCfgDto in Item and a list of them in Items.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class VenderCfgEventResult : EventResult<VenderCfgEventResult>
    {
        public List<VenderCfgDto> Items  { get; set; }

        public VenderCfgDto Item { get; set; }
    }
}
