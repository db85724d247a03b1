/*
 * Result holding one MyProductDto, a list of them, and a list of ServiceDto values.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class ProductEventResult : EventResult<ProductEventResult>
    {
        public List<MyProductDto> Products { get; set; }
        public MyProductDto Product { get; set; }
        public List<ServiceDto> Services { get; set; }
    }
}
