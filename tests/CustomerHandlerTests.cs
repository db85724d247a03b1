/*
 * Drives customer and referrer events through Handlers against the database the fixture prepares,
 * and checks each change by reading it back with a further event. All tests in the Database
 * collection share that one database. So names come from Handlers.Unique, and customer limits are
 * set from the CustomerCount taken in the same test rather than from fixed numbers.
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
    /// What the customer screens send: add, search, open and edit a customer, the limit on how
    /// many customers a licence allows, and the referrers with their customers.
    /// </summary>
    [Collection("Database")]
    public class CustomerHandlerTests
    {
        /// <summary>
        /// Held so xUnit injects the collection fixture, which has prepared the database before any
        /// test here runs.
        /// </summary>
        private readonly DatabaseFixture db;

        public CustomerHandlerTests(DatabaseFixture db)
        {
            this.db = db;
        }

        /// <summary>
        /// Counts every customer through FindAll; the limit tests base MaxCustomers on it.
        /// </summary>
        private static int CustomerCount()
        {
            return Handlers.Run<CustEventResult>(new CustEvent(CustEvent.FindAll)).Clients.Count;
        }

        [Fact]
        public void CustomerAddedUnderTheLimitIsFoundAndEdited()
        {
            string lastName = Handlers.Unique("Cust");
            var cust = new Dto.ClientDto { FirstName = "ann", LastName = lastName, HomePhone = "555-0101", IsActive = true };
            var former = new Dto.ClientDto { FirstName = "bob", LastName = lastName, IsActive = false };

            // The limit is the current count plus one, so exactly one more customer fits. With 10
            // rows the limit is 11 and this create succeeds. The second create gives no
            // MaxCustomers.
            var created = Handlers.Run<CustEventResult>(new CustEvent(CustEvent.Create) { Cust = cust, Op = "admin", MaxCustomers = CustomerCount() + 1 });
            Handlers.Run<CustEventResult>(new CustEvent(CustEvent.Create) { Cust = former, Op = "admin" });
            // Both customers share the unique last name, passed as name and as file number. The
            // Active search should return only ann; the All search should return both.
            var active = Handlers.Run<CustEventResult>(new CustEvent(CustEvent.Find) { CustName = lastName, FileNo = lastName, CustStatus = ClientStatus.Active });
            var all = Handlers.Run<CustEventResult>(new CustEvent(CustEvent.Find) { CustName = lastName, FileNo = lastName, CustStatus = ClientStatus.All });

            Assert.Equal(cust.Id, created.getData());
            Assert.Equal(cust.Id, Assert.Single(active.ClientItems).Id);
            // Ids are sorted on both sides so the check does not depend on the order in which rows
            // come back.
            Assert.Equal(new[] { cust.Id, former.Id }.OrderBy(id => id), all.ClientItems.Select(c => c.Id).OrderBy(id => id));
            // A name of spaces alone is no name condition: the search goes on by the phone.
            var byPhone = Handlers.Run<CustEventResult>(new CustEvent(CustEvent.Find) { CustName = " ", Tel = "555-0101", CustStatus = ClientStatus.Active });
            Assert.Contains(byPhone.ClientItems, c => c.Id == cust.Id);

            // The first name was saved as ann and is expected back as Ann.
            var opened = Handlers.Run<CustEventResult>(new CustEvent(CustEvent.FindById) { CustId = cust.Id }).Client;
            Assert.Equal("Ann", opened.FirstName);
            Assert.Equal("555-0101", opened.HomePhone);

            opened.HomePhone = "555-0202";
            // The opened DTO is changed and sent back whole with Update, and a fresh FindById
            // shows the new phone was stored.
            Handlers.Run<CustEventResult>(new CustEvent(CustEvent.Update) { Cust = opened, Op = "admin" });
            Assert.Equal("555-0202", Handlers.Run<CustEventResult>(new CustEvent(CustEvent.FindById) { CustId = cust.Id }).Client.HomePhone);
        }

        /// <summary>
        /// The editor saves a woman as Gender.F and finds the stored gender by name in its M/F list;
        /// the sample customer is made under another spelling of female.
        /// </summary>
        [Fact]
        public void FemaleIsOneGenderWhicheverSpelling()
        {
            var cust = new Dto.ClientDto { FirstName = "ann", LastName = Handlers.Unique("Gen"), Gender = Gender.F, IsActive = true };
            Handlers.Run<CustEventResult>(new CustEvent(CustEvent.Create) { Cust = cust, Op = "admin" });
            var saved = Handlers.Run<CustEventResult>(new CustEvent(CustEvent.FindById) { CustId = cust.Id }).Client;
            // The sample customer comes from Prepare with createSampleData in the fixture and is
            // picked by the last name Sample.
            var sample = Handlers.Run<CustEventResult>(new CustEvent(CustEvent.FindAll)).Clients.First(c => c.LastName == "Sample");

            foreach (var woman in new[] { saved, sample })
            {
                // Both customers must give the same resource text and the same enum name,
                // whichever way female was stored.
                Assert.Equal(SchedulerResource.C_Gender_F, woman.GenderAsStr);
                Assert.Equal(Gender.F.ToString(), woman.Gender.ToString());
            }
        }

        [Fact]
        public void CustomerAddedAtTheLimitComesBackAsFault()
        {
            // The current count is itself the limit, so the store is already full. With 10
            // customers MaxCustomers is 10 and this create is refused.
            int count = CustomerCount();
            var cust = new Dto.ClientDto { FirstName = "Over", LastName = Handlers.Unique("Limit"), IsActive = true };

            // Send rather than Run, because Run fails the test on any unsuccessful result.
            var result = Handlers.Send(new CustEvent(CustEvent.Create) { Cust = cust, Op = "admin", MaxCustomers = count });

            Assert.IsType<CustEventResult>(result);
            Assert.False(result.Success);
            // The message is the resource format filled with the limit. The unchanged count shows
            // no customer was added.
            Assert.Equal(string.Format(SchedulerResource.Err_Msg_ReachCustLimit, count), result.Msg);
            Assert.Equal(count, CustomerCount());
        }

        [Fact]
        public void ReferrerWithItsPhoneIsMergedListedEditedAndRemoved()
        {
            var referrer = new CustRefDto { Name = Handlers.Unique("Doctor"), CellPhone = "555-0303" };
            // Reads the whole referrer list on each call and picks this referrer by id; it gives
            // null once the referrer is gone.
            Func<CustRefDto> listed = () => Handlers.Run<CustRefEventResult>(new CustRefEvent(CustRefEvent.GetAll)).CustRefs.SingleOrDefault(r => r.Id == referrer.Id);

            // The same MergeRefItem event first adds the referrer, then updates it when sent with
            // the stored copy below.
            Handlers.Run<CustRefEventResult>(new CustRefEvent(CustRefEvent.MergeRefItem) { Item = referrer, Op = "admin" });
            var stored = listed();
            Assert.Equal("555-0303", stored.CellPhone);

            stored.Work = "Clinic";
            Handlers.Run<CustRefEventResult>(new CustRefEvent(CustRefEvent.MergeRefItem) { Item = stored, Op = "admin" });
            Assert.Equal("Clinic", listed().Work);

            // After DeleteRefById the referrer no longer appears in GetAll.
            Handlers.Run<CustRefEventResult>(new CustRefEvent(CustRefEvent.DeleteRefById) { RefId = referrer.Id });
            Assert.Null(listed());
        }

        [Fact]
        public void CustomerAddedToAReferrerIsListedAndRemovedAgain()
        {
            var referrer = new CustRefDto { Name = Handlers.Unique("Friend") };
            Handlers.Run<CustRefEventResult>(new CustRefEvent(CustRefEvent.MergeRefItem) { Item = referrer, Op = "admin" });
            // NewClient gives the customer no referrer, so only AddCustToRef links it to this one.
            string cust = Handlers.NewClient(Handlers.Unique("Ref"));
            Func<IEnumerable<string>> custs = () => Handlers.Run<CustRefEventResult>(new CustRefEvent(CustRefEvent.GetReferedCustsByRefId) { RefId = referrer.Id }).Clients.Select(c => c.Id);

            Handlers.Run<CustRefEventResult>(new CustRefEvent(CustRefEvent.AddCustToRef) { RefId = referrer.Id, CustId = cust, Op = "admin" });
            // The referrer is new and unique, so its list holds exactly the one customer added.
            Assert.Equal(new[] { cust }, custs());

            Handlers.Run<CustRefEventResult>(new CustRefEvent(CustRefEvent.RemoveCustFromRef) { RefId = referrer.Id, CustId = cust, Op = "admin" });
            Assert.Empty(custs());
        }
    }
}
