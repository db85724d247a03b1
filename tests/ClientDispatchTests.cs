/*
 * Tests send events through EventDispatcher with AppContext.Instance.EventController pointed at a
 * fresh backend EventController, which the constructor sets before each test because xUnit builds
 * a new class instance per test. They cover a plain dispatch returning its result and a dispatch
 * with a callback that returns null and delivers the result later. They also run the local start
 * sequence, check that a layout setting written under one key reads back under another, map role
 * permissions to screen permissions, and check faults for events that have no route.
 * AppContext.Instance is process-wide, and the Database collection keeps these tests from running
 * alongside CloudEditionTests, which changes it.
 */
using System.Threading;
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using Common;
using Common.Util;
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
        /// <summary>
        /// The fixture parameter is not used in the body; it only joins the Database collection.
        /// </summary>
        public ClientDispatchTests(DatabaseFixture db)
        {
            AppContext.Instance.EventController = new EventController();
        }

        [Fact]
        public void SyncDispatchReturnsTheHandlersResult()
        {
            var result = new EventDispatcher().Dispatch(new CustEvent(CustEvent.FindAll));

            Assert.True(result.Success, result.Msg);
            // The check assumes the shared database already holds at least one customer.
            Assert.NotEmpty(Assert.IsType<CustEventResult>(result).Clients);
        }

        [Fact]
        public void DispatchWithAHandlerCallsItWithTheResult()
        {
            EventResult received = null;
            var done = new ManualResetEventSlim();

            // With a callback, Dispatch returns null at once and the result arrives in the
            // callback, which signals the event.
            var returned = EventDispatcher.Instance.Dispatch(new CustEvent(CustEvent.FindAll), (sender, e) => { received = e; done.Set(); });

            Assert.Null(returned);
            // Wait gives false after 30 seconds, so a callback that never fires fails the test
            // instead of hanging it.
            Assert.True(done.Wait(30000));
            Assert.True(Assert.IsType<CustEventResult>(received).Success, received.Msg);
        }

        [Fact]
        public void TheLocalStartPreparesLoadsItsSettingsAndSignsIn()
        {
            var dispatcher = EventDispatcher.Instance;
            // The calls follow the local start order: prepare the database for the expected
            // version, load the license, load settings, then sign in.
            var prepared = dispatcher.Dispatch(new AppBaseEvent(AppBaseEvent.Prepare) { ExpectedDbVersion = LicenseManager.Instance.DbVersion });
            var license = dispatcher.Dispatch(new LicenseEvent(LicenseEvent.Load));
            var cfg = (AppCfgEventResult)dispatcher.Dispatch(new AppCfgEvent(AppCfgEvent.Load));
            AccessEventResult login = null;
            var done = new ManualResetEventSlim();
            // The good login goes through the callback while the wrong one is sent synchronously
            // right after, so both may be in progress together.
            dispatcher.Dispatch(new AccessEvent(AccessEvent.Login) { UserName = "admin", Pass = "admin" }, (s, e) => { login = (AccessEventResult)e; done.Set(); });
            var wrong = dispatcher.Dispatch(new AccessEvent(AccessEvent.Login) { UserName = "admin", Pass = "nope" });

            Assert.True(prepared.Success, prepared.Msg);
            Assert.IsType<LicenseEventResult>(license);
            Assert.True(cfg.Success, cfg.Msg);
            Assert.False(cfg.OtherCfg.EnableSimpleAuth);
            Assert.True(done.Wait(30000));
            // getData returns the login outcome as an object, so it is compared with a boxed true.
            Assert.Equal(true, login.getData());
            Assert.True(new CustomIdentity(login.Account).IsAuthenticated);
            Assert.Equal(false, wrong.getData());
        }

        /// <summary>
        /// The calendar reads its layout under other names than the settings screen writes it.
        /// </summary>
        [Fact]
        public void TheCalendarReadsTheLayoutTheSettingsScreenWrites()
        {
            // The layout is loaded the way the calendar does it, through a dispatcher with no
            // callback.
            var cfg = ((AppCfgEventResult)new EventDispatcher().Dispatch(new AppCfgEvent(AppCfgEvent.Load))).Cfg;
            Assert.Equal(cfg.getIntValue(SettingKey.StylistColumnWidth), cfg.getIntValue(SettingKey.COLUMN_WIDTH));
            Assert.True(cfg.getIntValue(SettingKey.DAY_END_HOUR) > cfg.getIntValue(SettingKey.DAY_START_HOUR));

            // The new width always differs from the stored one: 200 becomes 220, and any other
            // value becomes 200.
            int width = cfg.getIntValue(SettingKey.StylistColumnWidth) == 200 ? 220 : 200;
            cfg.setValue(SettingKey.StylistColumnWidth, width.ToString());
            new EventDispatcher().Dispatch(new AppCfgEvent(AppCfgEvent.Update) { Cfg = cfg });

            var again = ((AppCfgEventResult)new EventDispatcher().Dispatch(new AppCfgEvent(AppCfgEvent.Load))).Cfg;
            // The width was written under StylistColumnWidth and is read back under COLUMN_WIDTH,
            // the calendar's name for it; the changed width stays in the database.
            Assert.Equal(width, again.getIntValue(SettingKey.COLUMN_WIDTH));
        }

        /// <summary>
        /// Roles store PermisionName names; the screens check Permission names.
        /// </summary>
        [Fact]
        public void AScreenPermissionPassesForTheAdminRoleAndNotForARoleWithoutIt()
        {
            var login = (AccessEventResult)new EventDispatcher().Dispatch(new AccessEvent(AccessEvent.Login) { UserName = "admin", Pass = "admin" });
            var admin = new CustomPrincipal { Identity = new CustomIdentity(login.Account) };
            // A viewer built locally, holding one enabled PermissionItem keyed by the ViewCalendar
            // role name.
            var calendarOnly = new CustomPrincipal
            {
                Identity = new CustomIdentity(new Dto.AccountDto
                {
                    Name = "viewer",
                    PermissionList = new[] { new Dto.PermissionItem { Key = Common.PermisionName.ViewCalendar.ToString(), IsEnabled = true } }
                })
            };

            // Every screen permission value must pass for the signed-in admin.
            foreach (Common.Permission p in System.Enum.GetValues(typeof(Common.Permission)))
            {
                Assert.True(admin.IsInRole(p.ToString()), p.ToString());
            }
            // ViewCalendar grants ACCESS_SCHEDULE but not Appt_Edit, and a principal with no
            // identity gets nothing.
            Assert.True(calendarOnly.IsInRole(Common.Permission.ACCESS_SCHEDULE.ToString()));
            Assert.False(calendarOnly.IsInRole(Common.Permission.Appt_Edit.ToString()));
            Assert.False(new CustomPrincipal().IsInRole(Common.Permission.ACCESS_SCHEDULE.ToString()));
        }

        [Fact]
        public void AnEventWithNoRouteComesBackAsItsFault()
        {
            // An event from the RemoteAppEvent namespace shares the name CustEvent, yet comes back
            // as its own result type with Success false and a message, not as an exception.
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
