using System;
using System.IO;
using AppEvent.Event;
using AppEventHandler.Base;
using Common.Util;
using Dao.Generic;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Starts the backend the way the programs do, on a fresh database in a temporary folder:
    /// the template is copied in, then Prepare runs with sample data.
    /// </summary>
    public sealed class DatabaseFixture : IDisposable
    {
        public const string DbVersion = "2.2.0";

        public EventResult PrepareResult { get; private set; }

        public DatabaseFixture()
        {
            AppUtil.CommonAppRoot = Path.Combine(Path.GetTempPath(), "scheduler-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(AppUtil.AppDataPath);
            File.Copy(AppUtil.AppPreDbFilePath, AppUtil.DBFilePath);
            PrepareResult = new EventController().processEvent(
                new AppBaseEvent(AppBaseEvent.Prepare) { ExpectedDbVersion = DbVersion, createSampleData = true });
        }

        /// <summary>
        /// Runs the work in one unit of work, as the interceptor does around a DAO call.
        /// </summary>
        public static T InUnitOfWork<T>(Func<T> work)
        {
            var uow = new NhUnitOfWork(SessionProvider.SessionFactory);
            NhUnitOfWork.Current = uow;
            try
            {
                uow.BeginTransaction();
                T result = work();
                uow.Commit();
                return result;
            }
            finally
            {
                NhUnitOfWork.Current = null;
            }
        }

        public void Dispose()
        {
            try { Directory.Delete(AppUtil.CommonAppRoot, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
