/*
 * Starts a CloudHost on a free loopback port for each test, and sets the shared AppContext so
 * EventDispatcher reaches it through a MyClientProxy rather than through an in-process controller.
 * Dispose clears the proxy and stops the host. Tests sign in for a token, put it on the shared
 * proxy so later events carry it, and check what the server answers with a good token, a bad
 * token, and an event type it refuses. The Database collection keeps these changes to
 * AppContext.Instance from overlapping ClientDispatchTests.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using AppEvent.Event;
using AppEvent.Result;
using CloudServer;
using Dto;
using MySchedular.Util;
using Xunit;
using AppContext = MySchedular.Com.AppContext;

namespace Suite.Tests
{
    /// <summary>
    /// The cloud edition's way to its server: EventDispatcher over HTTP, through a MyClientProxy
    /// on the cloud stand-in started on a free local port.
    /// </summary>
    [Collection("Database")]
    public class CloudEditionTests : IDisposable
    {
        private readonly string url;
        private readonly CloudHost host;

        public CloudEditionTests(DatabaseFixture db)
        {
            // Port 0 makes the system pick a free port; the probe is stopped before CloudHost
            // binds that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            host = new CloudHost(url, "no-releases.json");
            host.Start();
            // Clears the in-process controller that ClientDispatchTests sets on the same shared
            // context.
            AppContext.Instance.EventController = null;
            AppContext.Instance.connProxy = new MyClientProxy(url);
        }

        public void Dispose()
        {
            AppContext.Instance.connProxy = null;
            host.Dispose();
        }

        private static AccessEventResult Login(string pass)
        {
            // The login carries the client's product version; with it the server is expected to
            // report no version mismatch.
            return (AccessEventResult)new EventDispatcher().Dispatch(new AccessEvent(AccessEvent.Login)
            {
                UserName = "admin", Pass = pass, ProdVer = ProdManager.Instance.ProductVer
            });
        }

        [Fact]
        public void PingGivesAResponseTime()
        {
            Assert.True(new MyClientProxy(url).RespTime >= 0);
        }

        [Fact]
        public void LoginGivesATokenAndTheAccountAndAWrongPasswordAFault()
        {
            var ok = Login("admin");
            Assert.True(ok.Success, ok.Msg);
            Assert.True(ok.LoginOK);
            Assert.False(ok.VerMismatch);
            Assert.False(string.IsNullOrEmpty(ok.Token));
            Assert.Equal("admin", ok.Account.Name);

            var wrong = Login("nope");
            Assert.False(wrong.Success);
            Assert.False(string.IsNullOrEmpty(wrong.Msg));
        }

        [Fact]
        public void ACustomerCreatedWithTheTokenIsFoundByTheNextEvent()
        {
            // The token goes on the shared proxy, so both dispatches below are sent with it.
            AppContext.Instance.connProxy.Token = Login("admin").Token;
            var cust = new ClientDto { FirstName = "cloud", LastName = Handlers.Unique("Cloud"), IsActive = true };

            var created = new EventDispatcher().Dispatch(new CustEvent(CustEvent.Create) { Cust = cust, Op = "admin" });
            var found = (CustEventResult)new EventDispatcher().Dispatch(new CustEvent(CustEvent.FindById) { CustId = cust.Id });

            Assert.True(created.Success, created.Msg);
            Assert.True(found.Success, found.Msg);
            Assert.Equal(cust.LastName, found.Client.LastName);
        }

        [Fact]
        public void EnvelopesWithoutAValidTokenAndCloudServiceEventsAreRefused()
        {
            // A token that matches no session; the refusal still comes back as the event's own
            // result type, with a message naming the token.
            AppContext.Instance.connProxy.Token = "not-a-session";
            var refused = new EventDispatcher().Dispatch(new CustEvent(CustEvent.FindAll));
            Assert.IsType<CustEventResult>(refused);
            Assert.False(refused.Success);
            Assert.Contains("token", refused.Msg);

            AppContext.Instance.connProxy.Token = Login("admin").Token;
            // Even with a valid token, an event from the RemoteAppEvent namespace is refused with
            // a message naming the cloud service.
            var remote = new EventDispatcher().Dispatch(new RemoteAppEvent.Event.CustEvent(RemoteAppEvent.Event.CustEvent.FindById));
            Assert.IsType<RemoteAppEvent.Result.CustEventResult>(remote);
            Assert.False(remote.Success);
            Assert.Contains("cloud service", remote.Msg);
        }

        [Fact]
        public void TheInStoreItemsOfACustomerAreAnswered()
        {
            var item = new PrePurchasedItemDto { ClientId = Handlers.NewClient(Handlers.Unique("Cloud")), Name = "Cut", ItemValue = 20m };
            // The item is written in-process through Handlers.Run, not over HTTP, so finding it
            // over HTTP shows the server reads the same database.
            Handlers.Run<PrePurchasedItemEventResult>(new PrePurchasedItemEvent(PrePurchasedItemEvent.AddBatchItems) { Items = new List<PrePurchasedItemDto> { item }, Op = "admin" });
            AppContext.Instance.connProxy.Token = Login("admin").Token;

            var found = (PrePurchasedItemEventResult)new EventDispatcher().Dispatch(
                new PrePurchasedItemEvent(PrePurchasedItemEvent.FindAllItemsByClientId) { ClientId = item.ClientId });

            Assert.True(found.Success, found.Msg);
            Assert.Equal(item.Id, Assert.Single(found.ViewItems).Id);
        }
    }
}
