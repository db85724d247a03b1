/*
 * Drives the account, role, settings, store, prepaid-item, customer and product handlers end to
 * end through Handlers, sending the events the screens send and reading the results back with
 * further events. Handlers.Run gives a typed result, while Handlers.Send gives the bare
 * EventResult, which the tests use where a refusal, with Success false and its Msg, is the
 * expected outcome. The tests share one database through the "Database" collection, which xUnit
 * runs one test at a time, and they name the rows they create with Handlers.Unique. Several tests
 * assert on rows the database already holds, such as the built-in roles, the staff columns and the
 * single store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Common;
using Dto;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// What the account, role and settings screens, the referrer tab and the customer and sale
    /// dialogs send.
    /// </summary>
    [Collection("Database")]
    public class AccountHandlerTests
    {
        private readonly DatabaseFixture db;

        public AccountHandlerTests(DatabaseFixture db)
        {
            this.db = db;
        }

        /// <summary>
        /// True when the access handler accepts the name and password; the tests use it to observe
        /// password changes and closed accounts without reading the stored account.
        /// </summary>
        private static bool Login(string name, string pass)
        {
            return Handlers.Send(new AccessEvent(AccessEvent.Login) { UserName = name, Pass = pass }).Success;
        }

        [Fact]
        public void AccountIsCreatedWithARolePassChangedClosedAndReopened()
        {
            // Picks the built-in reception role by its resource name; First throws if the role
            // list lacks it.
            var role = Handlers.Run<AccountEventResult>(new AccountEvent(AccountEvent.GetAllRoles)).RoleList.First(r => r.Name == SchedulerResource.C_Role_Reception);
            string name = Handlers.Unique("desk");
            // The role list takes the same checkbox items the account screen sends; only Id and
            // IsEnabled are set here.
            var roles = new List<RoleCheckBoxItem> { new RoleCheckBoxItem { Id = role.Id, IsEnabled = true } };

            // The account is linked to the first staff column and later moved to the last, so the
            // two RefId assertions tell the updates apart only when the store has more than one
            // staff column.
            var staff = Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.FindAllByVenderId)).Dtos;
            string id = Handlers.Run<AccountEventResult>(new AccountEvent(AccountEvent.Create) { AccountName = name, Pass = "first", RoleList = roles, IsActive = true, RefId = staff.First().Id, Op = "admin" }).AccountId;

            var account = Handlers.Run<AccountEventResult>(new AccountEvent(AccountEvent.FindById) { AccountId = id }).Account;
            Assert.Equal(role.Id, Assert.Single(account.RoleList).Id);
            Assert.Equal(staff.First().Id, account.RefId);
            // The reception role is the account's only role, so CreateAppt must come from that
            // role's permissions.
            Assert.True(account.hasPermission(PermisionName.CreateAppt.ToString()));
            Assert.Contains(Handlers.Run<AccountEventResult>(new AccountEvent(AccountEvent.GetAccountItems)).AccountItems, a => a.Id == id);
            // The full permission list for accounts must be exactly as long as the role handler's
            // list of all permissions.
            Assert.Equal(Handlers.Run<RoleEventResult>(new RoleEvent(RoleEvent.GetAllPermissions)).Permissions.Count,
                Handlers.Run<AccountEventResult>(new AccountEvent(AccountEvent.GetFullPermissions)).PermissionList.Count);

            // After ChangePass the old password must fail and the new one must succeed.
            Handlers.Run<AccountEventResult>(new AccountEvent(AccountEvent.ChangePass) { AccountId = id, Pass = "second", Op = "admin" });
            Assert.False(Login(name, "first"));
            Assert.True(Login(name, "second"));

            // Closing refuses login even with the current password, and Open restores it without
            // touching the password.
            Handlers.Run<AccountEventResult>(new AccountEvent(AccountEvent.Close) { AccountId = id, Op = "admin" });
            Assert.False(Login(name, "second"));
            Handlers.Run<AccountEventResult>(new AccountEvent(AccountEvent.Open) { AccountId = id, Op = "admin" });
            Assert.True(Login(name, "second"));

            // An empty role list removes every role, and the same event moves RefId to another
            // staff column.
            Handlers.Run<AccountEventResult>(new AccountEvent(AccountEvent.UpdateRoles) { AccountId = id, RoleList = new List<RoleCheckBoxItem>(), RefId = staff.Last().Id, Op = "admin" });
            account = Handlers.Run<AccountEventResult>(new AccountEvent(AccountEvent.FindById) { AccountId = id }).Account;
            Assert.Empty(account.RoleList);
            Assert.Equal(staff.Last().Id, account.RefId);
        }

        [Fact]
        public void AccountNameIsTakenOnce()
        {
            string name = Handlers.Unique("twin");
            Handlers.Run<AccountEventResult>(new AccountEvent(AccountEvent.Create) { AccountName = name, Pass = "pass1", IsActive = true, Op = "admin" });

            // Send rather than Run, because this duplicate create is expected to fail; StartsWith
            // lets the message carry more text after the resource text.
            var second = Handlers.Send(new AccountEvent(AccountEvent.Create) { AccountName = name, Pass = "pass2", IsActive = true, Op = "admin" });

            Assert.False(second.Success);
            Assert.StartsWith(SchedulerResource.ErrMsg_Account_NameExist, second.Msg);
            // The first account keeps its password, so the refused create has not overwritten it.
            Assert.True(Login(name, "pass1"));
        }

        [Fact]
        public void RoleIsCreatedDisabledEnabledAndDeleted()
        {
            // The test expects the id the handler returns to equal the Id this new dto already
            // holds before it is saved.
            var role = new AppRoleDto { Name = Handlers.Unique("Role"), Permissions = PermisionName.ViewCalendar.ToString(), IsActive = true };
            // Re-reads the role from the full list on each call; SingleOrDefault gives null once
            // the role is deleted.
            Func<AppRoleDto> stored = () => Handlers.Run<RoleEventResult>(new RoleEvent(RoleEvent.GetAllRoles)).Roles.SingleOrDefault(r => r.Id == role.Id);

            Assert.Equal(role.Id, Handlers.Run<RoleEventResult>(new RoleEvent(RoleEvent.CreateOrUpdateRole) { Role = role, Op = "admin" }).roleId);
            Assert.True(stored().IsActive);

            Handlers.Run<RoleEventResult>(new RoleEvent(RoleEvent.DisableRole) { RoleId = role.Id, Op = "admin" });
            Assert.False(stored().IsActive);
            Handlers.Run<RoleEventResult>(new RoleEvent(RoleEvent.EnableRole) { RoleId = role.Id, Op = "admin" });
            Assert.True(stored().IsActive);

            // The same id sent again under a new name is an update, not a second role, as the
            // read-back by id shows.
            role.Name = role.Name + "x";
            Handlers.Run<RoleEventResult>(new RoleEvent(RoleEvent.CreateOrUpdateRole) { Role = role, Op = "admin" });
            Assert.Equal(role.Name, stored().Name);

            Handlers.Run<RoleEventResult>(new RoleEvent(RoleEvent.DeleteRole) { RoleId = role.Id, Op = "admin" });
            Assert.Null(stored());
        }

        [Fact]
        public void SettingsAreLoadedAndUpdated()
        {
            // One load answers Cfg, OtherCfg and NotifyCfg; Update saves the first two and
            // UpdateNotifyCfg the third.
            var loaded = Handlers.Run<AppCfgEventResult>(new AppCfgEvent(AppCfgEvent.Load));
            var cfg = loaded.Cfg;
            // RowHeight set as a property must come back both as the property and as the string
            // under SettingKey.RowHeight: 31 and "31".
            cfg.RowHeight = 31;
            // The value is written into the Vender map, yet the reload must give TimeScale 15
            // through getIntValue while holding an empty Vender map.
            cfg.Vender[SettingKey.TimeScale] = "15";
            var other = loaded.OtherCfg;
            // Flipping the flag makes the read-back a real change, whatever the database held
            // before.
            other.EnableBilling = !other.EnableBilling;
            // Minimal notify settings with e-mail off; only a non-null Resource is checked after
            // the reload.
            var notify = new NotifyCfg { EmailCfg = new EmailCfg { IsEnabled = false }, Resource = new NotifyTypeCfg(), Cust = new NotifyTypeCfg() };

            Handlers.Run<AppCfgEventResult>(new AppCfgEvent(AppCfgEvent.Update) { Cfg = cfg, OtherCfg = other });
            Handlers.Run<AppCfgEventResult>(new AppCfgEvent(AppCfgEvent.UpdateNotifyCfg) { NotifyCfg = notify });

            var back = Handlers.Run<AppCfgEventResult>(new AppCfgEvent(AppCfgEvent.Load));
            Assert.Equal(31, back.Cfg.RowHeight);
            Assert.Equal("31", back.Cfg.getValue(SettingKey.RowHeight));
            Assert.Equal(15, back.Cfg.getIntValue(SettingKey.TimeScale));
            Assert.Empty(back.Cfg.Vender);
            Assert.Equal(other.EnableBilling, back.OtherCfg.EnableBilling);
            Assert.NotNull(back.NotifyCfg.Resource);
        }

        [Fact]
        public void ANewDatabaseListsEachRoleOnceWithThePermissionsItWasPreparedWith()
        {
            var roles = Handlers.Run<AccountEventResult>(new AccountEvent(AccountEvent.GetAllRoles)).RoleList;

            foreach (string name in new[] { SchedulerResource.C_Role_Admin, SchedulerResource.C_Role_Reception, SchedulerResource.C_Role_Manager })
            {
                // Assert.Single fails if a role name is listed twice or is missing; each of the
                // three built-in roles must not contain ManageASR in its permissions.
                Assert.DoesNotContain("ManageASR", Assert.Single(roles, r => r.Name == name).Permissions);
            }
        }

        /// <summary>
        /// The calendar settings screen saves keys a new database does not hold yet.
        /// </summary>
        [Fact]
        public void CalendarSettingsSavedOnceReadBack()
        {
            var cfg = Handlers.Run<AppCfgEventResult>(new AppCfgEvent(AppCfgEvent.Load)).Cfg;
            // Picks whichever tooltip value differs from the stored one, so the save is a real
            // change: a stored CUSTNOTE gives APPTFULL, anything else gives CUSTNOTE.
            string tooltip = cfg.getValue(SettingKey.ApptTooltip) == "CUSTNOTE" ? "APPTFULL" : "CUSTNOTE";
            cfg.setValue(SettingKey.ApptTooltip, tooltip);
            // Written under NewApptBkColor and read back under APPT_NEW_COLOR, so the assertion
            // holds only if the two keys name the same setting.
            cfg.setValue(SettingKey.NewApptBkColor, "255,0,0,255");

            Handlers.Run<AppCfgEventResult>(new AppCfgEvent(AppCfgEvent.Update) { Cfg = cfg });

            var back = Handlers.Run<AppCfgEventResult>(new AppCfgEvent(AppCfgEvent.Load)).Cfg;
            Assert.Equal(tooltip, back.getValue(SettingKey.ApptTooltip));
            Assert.Equal("255,0,0,255", back.getValue(SettingKey.APPT_NEW_COLOR));
        }

        [Fact]
        public void StoredStaffAndTheirHoursComeBackAtTheOneStore()
        {
            // The database is expected to hold exactly one store; Assert.Single fails on none or
            // on several.
            var store = Assert.Single(Handlers.Run<VenderCfgEventResult>(new VenderCfgEvent(VenderCfgEvent.GetAll)).Items);
            // The first staff column that has at least one working-hour span; First throws if no
            // column has one.
            var staff = Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.FindAllByVenderId)).Dtos.First(d => d.WorkingHours.Any());

            var stored = Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.Find) { Id = staff.Id }).Dto;

            Assert.Equal(store.Id, stored.VenderId);
            // Every span must be placed at the one store, and the first span must carry the
            // store's name.
            Assert.All(stored.WorkingHours, h => Assert.Equal(store.Id, h.LocationId));
            Assert.Equal(store.Name, stored.WorkingHours.First().LocationName);
        }

        [Fact]
        public void TheOneStoreIsReadSavedAndKept()
        {
            var store = Assert.Single(Handlers.Run<VenderCfgEventResult>(new VenderCfgEvent(VenderCfgEvent.GetAll)).Items);
            // A fresh contact value, so the read-back proves this save rather than an earlier one.
            store.Contact = Handlers.Unique("555-");

            Handlers.Run<VenderCfgEventResult>(new VenderCfgEvent(VenderCfgEvent.MergeItem) { Item = store });

            Assert.Equal(store.Contact, Handlers.Run<VenderCfgEventResult>(new VenderCfgEvent(VenderCfgEvent.GetItemById) { ItemId = store.Id }).Item.Contact);
            // Merging a new store is refused, and so is deleting the one store; the next line
            // checks that the store is still there.
            Assert.False(Handlers.Send(new VenderCfgEvent(VenderCfgEvent.MergeItem) { Item = new VenderCfgDto { Name = "Branch" } }).Success);
            Assert.False(Handlers.Send(new VenderCfgEvent(VenderCfgEvent.DeleteById) { ItemId = store.Id }).Success);
            Assert.Equal(store.Id, Handlers.Run<VenderCfgEventResult>(new VenderCfgEvent(VenderCfgEvent.GetItemById) { ItemId = store.Id }).Item.Id);
        }

        [Fact]
        public void PrepaidItemsAreAddedAndTheUnusedOnesListed()
        {
            // A new customer, so the listing holds only the two items added here.
            string clientId = Handlers.NewClient(Handlers.Unique("Pre"));
            var items = new List<PrePurchasedItemDto>
            {
                new PrePurchasedItemDto { ClientId = clientId, Name = "Cut", ItemValue = 20m },
                new PrePurchasedItemDto { ClientId = clientId, Name = "Wash", ItemValue = 10m }
            };

            // The ids of these dtos are compared below, so each dto must hold its id by the time
            // the batch is sent.
            Handlers.Run<InStoreEventResult>(new InStoreEvent(InStoreEvent.AddBatchInStoreItems) { Items = items, Op = "admin" });

            var listed = Handlers.Run<InStoreEventResult>(new InStoreEvent(InStoreEvent.FindConsumableInStoreItemsByClientId) { ClientId = clientId }).Items;
            // Both sides are sorted, so the comparison does not depend on the order of the
            // listing.
            Assert.Equal(items.Select(i => i.Id).OrderBy(x => x), listed.Select(i => i.Id).OrderBy(x => x));
        }

        [Fact]
        public void CellPhoneAlreadyHeldNamesItsCustomer()
        {
            string phone = Handlers.Unique("139");
            var referrer = new CustRefDto { Name = Handlers.Unique("Friend") };
            Handlers.Run<CustRefEventResult>(new CustRefEvent(CustRefEvent.MergeRefItem) { Item = referrer, Op = "admin" });
            // The customer is inactive and is still found by the phone check below.
            var cust = new ClientDto { FirstName = "eve", LastName = Handlers.Unique("Cell"), CellPhone = phone, ReferredBy = referrer.Id, IsActive = false };
            Handlers.Run<CustEventResult>(new CustEvent(CustEvent.Create) { Cust = cust, Op = "admin" });

            // By these assertions, each answer row holds the customer id in column 0 and the
            // referrer's name in column 3.
            var row = Assert.Single(Handlers.Run<CustEventResult>(new CustEvent(CustEvent.CheckCustInfo) { Cellphone = phone }).ClientObjects);
            Assert.Equal(cust.Id, row[0]);
            Assert.Equal(referrer.Name, row[3]);
            // The phone without its first digit finds nothing, so a number merely contained in a
            // stored one does not match.
            Assert.Empty(Handlers.Run<CustEventResult>(new CustEvent(CustEvent.CheckCustInfo) { Cellphone = phone.Substring(1) }).ClientObjects);
        }

        [Fact]
        public void ActiveProductsAreOfferedBesideServices()
        {
            var active = new MyProductDto { Name = Handlers.Unique("Gel"), IsActive = true };
            var inactive = new MyProductDto { Name = Handlers.Unique("Old"), IsActive = false };
            Handlers.Run<ProductEventResult>(new ProductEvent(ProductEvent.Merge) { product = active, Op = "admin" });
            Handlers.Run<ProductEventResult>(new ProductEvent(ProductEvent.Merge) { product = inactive, Op = "admin" });

            var products = Handlers.Run<ProductEventResult>(new ProductEvent(ProductEvent.FindProdAndService)).Products;

            // Only the active product is offered; the services listed with the products are not
            // checked here.
            Assert.Contains(products, p => p.Id == active.Id);
            Assert.DoesNotContain(products, p => p.Id == inactive.Id);
        }
    }
}
