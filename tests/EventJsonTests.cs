/*
 * Serializes events and results with Json.NET and reads them back through FromJson on a fresh
 * empty instance. The first test checks the event name, the event's own fields, the login fields
 * set by setLogiInfo, and Success and Msg for both a fault and a normal result. The second test
 * goes through IGenericEvent to show that BulkDataEvent also answers FaultResult and FromJson.
 */
using System.Collections.Generic;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Newtonsoft.Json;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Events and results cross between client and server as JSON and are read back through FromJson.
    /// </summary>
    public class EventJsonTests
    {
        [Fact]
        public void EventAndResultKeepNameAndFieldsThroughJson()
        {
            var ev = new CustEvent(CustEvent.Create) { FileNo = "F-17", MaxCustomers = 100 };
            ev.setLogiInfo("admin", "secret", "2.2.0");

            // FromJson is called on an empty CustEvent, and what it returns is cast back to
            // CustEvent.
            var back = (CustEvent)new CustEvent().FromJson(JsonConvert.SerializeObject(ev));

            Assert.Equal(CustEvent.Create, back.getName());
            Assert.Equal("F-17", back.FileNo);
            Assert.Equal(100, back.MaxCustomers);
            // The login fields are read through BaseEvent.
            Assert.Equal("admin", ((BaseEvent)back).UserName);
            Assert.Equal("secret", ((BaseEvent)back).Pass);
            Assert.Equal("2.2.0", ((BaseEvent)back).ProdVer);

            // FaultResult gives a result with Success false. Its message is set here so the round
            // trip can be seen to carry it.
            var fault = (EventResult)ev.FaultResult();
            fault.Msg = "limit reached";
            var result = new CustEventResult(CustEventResult.Result) { Count = 3, Labels = new List<string> { "vip" } };

            // The fault is read back as a CustEventResult, the type the cast expects for
            // CustEvent's fault.
            var faultBack = (CustEventResult)new CustEventResult().FromJson(JsonConvert.SerializeObject(fault));
            var resultBack = (CustEventResult)new CustEventResult().FromJson(JsonConvert.SerializeObject(result));

            Assert.False(faultBack.Success);
            Assert.Equal("limit reached", faultBack.Msg);
            Assert.True(resultBack.Success);
            Assert.Equal(3, resultBack.Count);
            Assert.Equal(new[] { "vip" }, resultBack.Labels);
        }

        [Fact]
        public void OlderFamilyEventAnswersThroughTheSameContract()
        {
            IGenericEvent ev = new BulkDataEvent(BulkDataEvent.ColumnsAndAppts);

            var fault = ev.FaultResult();
            var back = (BulkDataEvent)ev.FromJson(JsonConvert.SerializeObject(ev));

            // The fault comes back as the matching BulkDataEventResult, unsuccessful.
            Assert.IsType<BulkDataEventResult>(fault);
            Assert.False(fault.Success);
            Assert.Equal(BulkDataEvent.ColumnsAndAppts, back.getName());
        }
    }
}
