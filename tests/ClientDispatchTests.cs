using System.Threading;
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using MySchedular.Com;
using MySchedular.Util;
using Xunit;
using AppContext = MySchedular.Com.AppContext;

namespace Suite.Tests
{
    /// <summary>
    /// The screens' way to the backend as the local edition joins it: AppContext.EventController
    /// set to the backend's EventController, events sent through EventDispatcher.
    /// </summary>
    [Collection("Database")]
    public class ClientDispatchTests
    {
        public ClientDispatchTests(DatabaseFixture db)
        {
            AppContext.Instance.EventController = new EventController();
        }

        [Fact]
        public void SyncDispatchReturnsTheHandlersResult()
        {
            var result = new EventDispatcher().Dispatch(new CustEvent(CustEvent.FindAll));

            Assert.True(result.Success, result.Msg);
            Assert.NotEmpty(Assert.IsType<CustEventResult>(result).Clients);
        }

        [Fact]
        public void DispatchWithAHandlerCallsItWithTheResult()
        {
            EventResult received = null;
            var done = new ManualResetEventSlim();

            var returned = EventDispatcher.Instance.Dispatch(new CustEvent(CustEvent.FindAll), (sender, e) => { received = e; done.Set(); });

            Assert.Null(returned);
            Assert.True(done.Wait(30000));
            Assert.True(Assert.IsType<CustEventResult>(received).Success, received.Msg);
        }

        [Fact]
        public void TheSignedInAccountHoldsTheScreenPermissionsItsRolesGrant()
        {
            var login = (AccessEventResult)new EventDispatcher().Dispatch(new AccessEvent(AccessEvent.Login) { UserName = "admin", Pass = "admin" });
            var principal = new CustomPrincipal { Identity = new CustomIdentity(login.Account) };

            Assert.True(principal.Identity.IsAuthenticated);
            Assert.True(principal.IsInRole(Common.Permission.Appt_Edit.ToString()));
            Assert.True(principal.IsInRole(Common.Permission.MANAGE_BILLING.ToString()));
            Assert.False(principal.IsInRole(Common.Permission.SuperAdmin.ToString()));
            Assert.False(new CustomPrincipal().IsInRole(Common.Permission.Appt_Edit.ToString()));
        }

        [Fact]
        public void AnEventWithNoRouteComesBackAsItsFault()
        {
            var remote = EventDispatcher.Instance.Dispatch(new RemoteAppEvent.Event.CustEvent(RemoteAppEvent.Event.CustEvent.FindById));
            Assert.IsType<RemoteAppEvent.Result.CustEventResult>(remote);
            Assert.False(remote.Success);
            Assert.False(string.IsNullOrEmpty(remote.Msg));

            var noHandler = EventDispatcher.Instance.Dispatch(new ReviewEvent(ReviewEvent.GetList));
            Assert.IsType<ReviewEventResult>(noHandler);
            Assert.False(noHandler.Success);
            Assert.Contains("No handler", noHandler.Msg);
        }
    }
}
