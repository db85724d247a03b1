/*
 * Exercises the DAOs directly, without events. Each call is wrapped in
 * DatabaseFixture.InUnitOfWork, so it runs in its own committed transaction. SyncRows counts
 * SYNCINFO rows by entity id. The first test uses it to check that saving, updating and deleting
 * an appointment and a client keep exactly one sync row per entity until the delete removes it.
 * The second test checks the resource DAO's own queries and the raw SQL helpers against the
 * APPSETTING row that Prepare wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Dao;
using Dao.Generic;
using Xunit;

namespace Suite.Tests
{
    [Collection("Database")]
    public class DaoTests
    {
        private readonly DatabaseFixture db;

        public DaoTests(DatabaseFixture db)
        {
            this.db = db;
        }

        /// <summary>
        /// Raw SQL with the named parameter :id. count(*) comes back as the first element of a
        /// single column and is converted to int.
        /// </summary>
        private static int SyncRows(string id)
        {
            return DatabaseFixture.InUnitOfWork(() => Convert.ToInt32(new AppSettingDao()
                .QuerySingleColumn("select count(*) from SYNCINFO where ID = :id", new Dictionary<string, object> { { "id", id } })[0]));
        }

        [Fact]
        public void SynchronisedEntitiesKeepOneSyncRowUntilDeleted()
        {
            var appt = new Appt { ApptNo = 900001, Status = ApptStatus.New, Fee = 12.5m, StartTime = new DateTime(2026, 3, 2, 9, 0, 0), EndTime = new DateTime(2026, 3, 2, 10, 0, 0) };
            var client = new Client { PatientNo = 900001, FirstName = "Ann", LastName = "Lee", Gender = Gender.女, IsActive = true };
            var apptDao = new ApptDao();
            var clientDao = new ClientDao();

            // Each step is its own unit of work, so later reads see what earlier ones committed.
            DatabaseFixture.InUnitOfWork(() => apptDao.Save(appt));
            DatabaseFixture.InUnitOfWork(() => clientDao.Save(client));
            Assert.Equal(1, SyncRows(appt.Id));
            Assert.Equal(1, SyncRows(client.Id));

            var apptBack = DatabaseFixture.InUnitOfWork(() => apptDao.Get(appt.Id));
            var clientBack = DatabaseFixture.InUnitOfWork(() => clientDao.Get(client.Id));
            Assert.Equal(ApptStatus.New, apptBack.Status);
            Assert.Equal(12.5m, apptBack.Fee);
            Assert.Equal(Gender.女, clientBack.Gender);

            appt.Status = ApptStatus.CANCELLED;
            // The lambda returns 0 only because InUnitOfWork needs a result for work that returns
            // nothing.
            DatabaseFixture.InUnitOfWork(() => { apptDao.Update(appt); return 0; });
            // An update must not add a second sync row; the count stays 1.
            Assert.Equal(1, SyncRows(appt.Id));
            Assert.Equal(ApptStatus.CANCELLED, DatabaseFixture.InUnitOfWork(() => apptDao.Get(appt.Id)).Status);

            // The appointment is deleted by id and the client by the entity read back. Both sync
            // rows go with them.
            DatabaseFixture.InUnitOfWork(() => { apptDao.Delete(appt.Id); clientDao.Delete(clientBack); return 0; });
            Assert.Equal(0, SyncRows(appt.Id));
            Assert.Equal(0, SyncRows(client.Id));
            Assert.Null(DatabaseFixture.InUnitOfWork(() => apptDao.Get(appt.Id)));
        }

        [Fact]
        public void OwnQueriesGiveTheRightRows()
        {
            var resourceDao = new ResourceDao();
            int last = DatabaseFixture.InUnitOfWork(() => resourceDao.getLastNo());
            // Both numbers lie above the current last one: active gets last+7 and inactive last+3,
            // saved after it. If last is 40, getLastNo must give 47, the highest, not the number
            // of the row saved last.
            var active = new ResourceInfo { ResourceNo = last + 7, FirstName = "A", LastName = "Active", IsActive = true };
            var inactive = new ResourceInfo { ResourceNo = last + 3, FirstName = "I", LastName = "Inactive", IsActive = false };
            DatabaseFixture.InUnitOfWork(() => { resourceDao.Save(active); resourceDao.Save(inactive); return 0; });

            Assert.Equal(last + 7, DatabaseFixture.InUnitOfWork(() => resourceDao.getLastNo()));
            // ListActive must hold the active resource and leave out the inactive one.
            var listed = DatabaseFixture.InUnitOfWork(() => resourceDao.ListActive()).Select(r => r.Id).ToList();
            Assert.Contains(active.Id, listed);
            Assert.DoesNotContain(inactive.Id, listed);

            var settingDao = new AppSettingDao();
            var paras = new Dictionary<string, object> { { "key", SettingKey.DbVersion.ToString() } };
            var rows = DatabaseFixture.InUnitOfWork(() => settingDao.QueryList("select SETTINGKEY, SETTINGVALUE from APPSETTING where SETTINGKEY = :key", paras));
            var values = DatabaseFixture.InUnitOfWork(() => settingDao.QuerySingleColumn("select SETTINGVALUE from APPSETTING where SETTINGKEY = :key", paras));
            // QueryList gives each row as an object array in select order. The DbVersion row holds
            // the version Prepare was given.
            Assert.Equal(new object[] { "DbVersion", DatabaseFixture.DbVersion }, Assert.Single(rows));
            Assert.Equal(DatabaseFixture.DbVersion, Assert.Single(values));
        }
    }
}
