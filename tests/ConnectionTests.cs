/*
 * Runs a real loopback round trip between a NetObjectServer and a MyClientProxy. The server starts
 * on a free port, and the proxy sends a login event and a customer event to it. The server's
 * OnReceived handler queues each arrival, and the test reads the queue and checks the event types
 * and fields. It then answers through the stream the server keeps under the sender's Guid. The
 * proxy's OnReceived handler feeds a second queue, from which the reply is read.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using AppEvent.Event;
using AppEvent.Result;
using ConnProxy;
using NetSockets;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// A client's events reach the LAN server over TCP, and the server's reply reaches the client.
    /// </summary>
    public class ConnectionTests
    {
        [Fact]
        public void EventsReachTheServerAndTheReplyComesBack()
        {
            // Binding to port 0 lets the operating system choose an unused port, which is read
            // back from LocalEndpoint; stopping the probe frees it for the server started below.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var received = new BlockingCollection<NetClientReceivedEventArgs<NetObject>>();
            var replies = new BlockingCollection<NetObject>();
            var server = new NetObjectServer();
            // Arrivals pass to the test thread through a BlockingCollection, whose Take waits
            // until one is there.
            server.OnReceived += (s, e) => received.Add(e);
            server.Start(IPAddress.Loopback, port, 2);
            try
            {
                var proxy = new MyClientProxy { ServerIp = "127.0.0.1", ServerPort = port };
                proxy.OnReceived += (s, e) => replies.Add(e.Data);

                proxy.SendEvent(new AccessEvent(AccessEvent.Login) { UserName = "admin", Pass = "admin", ProdVer = "1.1.1.3" });
                proxy.SendEvent(new CustEvent(CustEvent.FindById) { CustId = "c-42" });

                // Each Take waits at most 5000 ms, then the token cancels and Take throws, so a
                // lost event fails the test instead of hanging it. The assertions expect the login
                // to come first.
                var login = received.Take(new System.Threading.CancellationTokenSource(5000).Token);
                var cust = received.Take(new System.Threading.CancellationTokenSource(5000).Token);
                Assert.Equal(AccessEvent.Login, login.Data.Name);
                var loginEvent = Assert.IsType<AccessEvent>(login.Data.Object);
                Assert.Equal(AccessEvent.Login, loginEvent.getName());
                Assert.Equal("admin", loginEvent.UserName);
                Assert.Equal("admin", loginEvent.Pass);
                var custEvent = Assert.IsType<CustEvent>(cust.Data.Object);
                Assert.Equal(CustEvent.FindById, custEvent.getName());
                Assert.Equal("c-42", custEvent.CustId);

                var result = new AccessEventResult(AccessEventResult.Result) { LoginOK = true };
                result.setData(true);
                // login.Guid keys the stream for the connection the login came in on, so the reply
                // goes back to that client.
                server.ClientStreams[login.Guid].Send(new NetObject { Name = "Result", Object = result });

                // The reply is read back as an AccessEventResult that still carries LoginOK and
                // the value given to setData.
                var reply = replies.Take(new System.Threading.CancellationTokenSource(5000).Token);
                Assert.Equal("Result", reply.Name);
                var back = Assert.IsType<AccessEventResult>(reply.Object);
                Assert.True(back.Success);
                Assert.True(back.LoginOK);
                Assert.Equal(true, back.getData());
                proxy.Disconnect();
            }
            finally
            {
                // Stopping in finally releases the port even when an assertion above throws.
                server.Stop();
            }
        }
    }
}
