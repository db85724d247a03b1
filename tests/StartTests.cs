/*
 * Checks the two events every start sends, Prepare and Login, plus the product name the cloud
 * client's windows use. Each event goes through a fresh EventController. The shared
 * DatabaseFixture from the Database collection has already run one Prepare, and the first test
 * reads that result before sending Prepare twice more. One repeat carries the fixture's own
 * version and must succeed again. The other carries a different version and must fail with a
 * message naming the expected version.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using AppResource;
using Common;
using MySchedular.Util;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// What every start sends first: Prepare, then Login.
    /// </summary>
    [Collection("Database")]
    public class StartTests
    {
        private readonly DatabaseFixture db;

        public StartTests(DatabaseFixture db)
        {
            this.db = db;
        }

        [Fact]
        public void PrepareUpgradesOnceAndSeedsTheSampleAccount()
        {
            // The fixture's own Prepare must have succeeded; its message is shown if it did not.
            Assert.True(db.PrepareResult.Success, db.PrepareResult.Msg);

            var again = new EventController().processEvent(
                new AppBaseEvent(AppBaseEvent.Prepare) { ExpectedDbVersion = DatabaseFixture.DbVersion });
            var wrongVersion = new EventController().processEvent(
                new AppBaseEvent(AppBaseEvent.Prepare) { ExpectedDbVersion = "9.9" });

            Assert.True(again.Success, again.Msg);
            // A version mismatch still answers with the plain base result type, not a specialised
            // one.
            Assert.IsType<AppBaseEventResult>(wrongVersion);
            Assert.False(wrongVersion.Success);
            // The failure message names the version the database actually expects, not the one
            // that was sent.
            Assert.Contains(DatabaseFixture.DbVersion, wrongVersion.Msg);
        }

        /// <summary>
        /// The cloud client's start sets Port365; its windows are titled by ProductToName.
        /// </summary>
        [Fact]
        public void CloudClientStartNamesTheClientProduct()
        {
            Assert.Equal(SchedulerResource.Prod_Client, ProdManager.Instance.ProductToName(MyProd.Port365));
        }

        [Fact]
        public void LoginAnswersTrueOnlyForValidCredentials()
        {
            var ok = new EventController().processEvent(new AccessEvent(AccessEvent.Login) { UserName = "admin", Pass = "admin" });
            var wrong = new EventController().processEvent(new AccessEvent(AccessEvent.Login) { UserName = "admin", Pass = "nope" });

            Assert.True(ok.Success, ok.Msg);
            // getData carries the boolean login answer separately from Success, so both are
            // checked.
            Assert.Equal(true, ok.getData());
            var account = ((AccessEventResult)ok).Account;
            Assert.Equal("admin", account.Name);
            Assert.NotEmpty(account.PermissionListAsArray);
            Assert.False(string.IsNullOrEmpty(account.Vender.Id));
            // The account's embedded vender and its VenderId field must point to the same vender.
            Assert.Equal(account.Vender.Id, account.VenderId);
            Assert.False(wrong.Success);
            Assert.Equal(false, wrong.getData());
            // A rejected login still returns a result rather than failing silently, with false
            // data and a non-empty message.
            Assert.False(string.IsNullOrEmpty(wrong.Msg));
        }
    }
}
