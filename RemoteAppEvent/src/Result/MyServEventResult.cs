/*
 * Result carrying one ServiceDto in Service and a list of them in Services.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class MyServEventResult : EventResult<MyServEventResult>
    {
        public List<ServiceDto> Services { get; set; }
        public ServiceDto Service { get; set; }
    }
}
