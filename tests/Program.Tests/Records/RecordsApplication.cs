using System;
using System.IO;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using TaldaNor.Configuration;
using TaldaNor.DBUpdater;
using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Module;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.Security;

namespace Program.Tests.Records
{
    /// <summary>
    /// The records program's model on a database file in a folder of its own, made as the program
    /// makes a new database: modules set up, file store placed beside the file, the database
    /// updated, then the objects of BuiltInObjects.xml created (one sample patient among them).
    /// </summary>
    public sealed class RecordsApplication : XafApplication, IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "records-" + Guid.NewGuid().ToString("N"));
        public readonly CustomAuthentication Authentication = new CustomAuthentication();

        public RecordsApplication()
        {
            Directory.CreateDirectory(Folder);
            Config.Data = new Config();
            Config.Data.AppSettings.DatabaseFile = Path.Combine(Folder, "TaldaNor.mdb");
            ConnectionString = AccessConnectionProvider.GetConnectionString(Config.Data.AppSettings.DatabaseFile);
            Security = new SecurityStrategyComplex(typeof(Employee), typeof(ExtendedSecurityRole), Authentication);
            Modules.Add(new TaldaNorModule());
            Modules.Add(new DBUpdaterModule());
            Setup();
            using (IObjectSpace os = CreateObjectSpace())
                FileSystemStoreConfig.Setup(os, Config.Data.AppSettings);
            CreateDatabaseUpdater().Update();
            Modules.FindModule<DBUpdaterModule>().CreateDatabaseObjects();
        }

        /// <summary>Logs on as the one active employee when its password is empty.</summary>
        public void LogonAutomatically()
        {
            using (IObjectSpace os = CreateObjectSpace())
                Authentication.StartUp(os);
            Logon();
        }

        public void Dispose()
        {
            DataStore.Reset();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
