/*
 * Resolves the folder where attachment files are stored on disk and keeps it in a static field for
 * the whole process. Setup asks GetStorePath for the configured path, resolves a relative one
 * against the database file's folder or falls back to "FileData" there, then creates the folder.
 * StoreLocation returns that result to every caller, so Setup has to run before any file is saved.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.IO;
using TaldaNor.Configuration;

namespace TaldaNor.FileSystemData.BusinessObjects {
    public class FileSystemStoreConfig : BaseObject {
        /// <summary>
        /// Stays empty until Setup runs; FileSystemStoreObject.OnSaving throws while it is empty.
        /// </summary>
        private static String storeLocation = "";
        private string path;
        public FileSystemStoreConfig(Session session) : base(session) { }
        public static String GetStorePath(IObjectSpace objectSpace) {
            String result = "FileData";
            // A null criteria matches any object, so the first config object found decides the
            // path; with none, the default "FileData" is kept.
            FileSystemStoreConfig storeConfig = objectSpace.FindObject<FileSystemStoreConfig>(null);
            if (storeConfig != null) {
                result = storeConfig.Path;
            }
            return result;
        }
        public string Path {
            get { return path; }
            set { SetPropertyValue<string>("Path", ref path, value); }
        }
        protected override void OnLoaded() {
            base.OnLoaded();
        }

        public static void Setup(IObjectSpace objectSpace, AppSettings appSettings)
        {
            String appPath = System.IO.Path.GetDirectoryName(appSettings.DatabaseFile);
            String path = GetStorePath(objectSpace);
            if (!String.IsNullOrEmpty(path)) {
                // A rooted path is used as is; a relative one, such as "Docs" with the database at
                // C:\Data\app.db, becomes C:\Data\Docs.
                if (System.IO.Path.IsPathRooted(path)) {
                    storeLocation = path;
                }
                else {
                    storeLocation = System.IO.Path.Combine(appPath, path);
                }
            }
            else {
                storeLocation = System.IO.Path.Combine(appPath, "FileData");
            }

            if (!Directory.Exists(StoreLocation)) {
                Directory.CreateDirectory(StoreLocation);
            }
        }

        /// <summary>
        /// Builds the default store folder from a database path alone, without reading any config
        /// object.
        /// </summary>
        public static string GetFileData(string databaseFile)
        {
            String appPath = System.IO.Path.GetDirectoryName(databaseFile);
            return System.IO.Path.Combine(appPath, "FileData");
        }

        public static string StoreLocation {
            get { return storeLocation; }
        }
    }
}
