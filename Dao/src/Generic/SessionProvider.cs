/*
 * Builds the NHibernate configuration and session factory for a Firebird database on first use and
 * caches both in static fields. The Config getter is filled first on demand, and both
 * SessionFactory and RebuildSchema read it. Whichever call comes first therefore fixes the
 * connection settings.
 */
using System;
using Common.Util;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Connection;
using NHibernate.Dialect;
using NHibernate.Driver;

namespace Dao.Generic
{
    public class SessionProvider
    {
        private static ISessionFactory _sessionFactory;
        private static Configuration _config;

        public static ISessionFactory SessionFactory
        {
            get
            {
                if (_sessionFactory == null)
                {
                    _sessionFactory = CreateSessionFactory();
                }
                return _sessionFactory;
            }
        }


        public static Configuration Config
        {
            get
            {
                if (_config == null)
                {
                    _config = new Configuration();
                    // The two strings differ only in the client library path, which is chosen
                    // below by the bitness of the process.
                    var conn32 = string.Format("User=SYSDBA;Password=YOUR_DB_PASSWORD;Database={0};Dialect=3;ServerType=1;charset=utf8;clientlibrary={1}", AppUtil.DBFilePath, AppUtil.AppFb32DllPath);
                    var conn64 = string.Format("User=SYSDBA;Password=YOUR_DB_PASSWORD;Database={0};Dialect=3;ServerType=1;charset=utf8;clientlibrary={1}", AppUtil.DBFilePath, AppUtil.AppFb64DllPath);
                    string dbConnStr = conn32;

                    // A 64-bit process cannot load a 32-bit native client library, so the library
                    // path must match the running process.
                    if (System.Environment.Is64BitProcess) dbConnStr = conn64;

                    _config.DataBaseIntegration(c =>
                    {
                        c.Dialect<FirebirdDialect>();
                        c.ConnectionString = dbConnStr;
                        c.ConnectionProvider<DriverConnectionProvider>();
                        c.Driver<FirebirdClientDriver>();
                    });
                    // Reads the mapping resources embedded in the assembly named Dao.
                    _config.AddAssembly("Dao");
                }
                return _config;
            }
        }

        private static ISessionFactory CreateSessionFactory()
        {
            var sf = Config.BuildSessionFactory();
            return sf;
        }

        public static void RebuildSchema()
        {
            NHibernate.Tool.hbm2ddl.SchemaExport export = new NHibernate.Tool.hbm2ddl.SchemaExport(Config);
            // The arguments mean no script is written to the console, the statements run against
            // the database, and tables are dropped and created rather than only dropped, so
            // existing tables and their rows are replaced.
            export.Execute(false, true, false);
        }
    }
}
