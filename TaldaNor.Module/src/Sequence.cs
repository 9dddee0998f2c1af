/*
 * Sequence is a persistent row keyed by type name that stores the next number for that type.
 * SequenceGeneratorInitializer keeps SequenceGenerator's default data layer tied to the
 * application's database. Register stores the application and hooks LoggedOn, so Initialize runs
 * after every logon. Calling Initialize before Register fails in its first guard.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;

namespace TaldaNor.Module
{
    public class Sequence : XPBaseObject
    {
        public Sequence(Session session) : base(session) { }

        string typeName;
        /// <summary>
        /// TypeName is the primary key, so there is one row per type name, up to 1024 characters.
        /// </summary>
        [Key]
        [Size(1024)]
        public string TypeName
        {
            get { return typeName; }
            set { SetPropertyValue<string>("TypeName", ref typeName, value); }
        }
        long nextSequence;
        public long NextSequence
        {
            get { return nextSequence; }
            set { SetPropertyValue<long>("NextSequence", ref nextSequence, value); }
        }
    }

    public static class SequenceGeneratorInitializer
    {
        /// <summary>
        /// Static and shared by the whole process, so the most recent Register call decides which
        /// application is used.
        /// </summary>
        private static XafApplication _application;
        private static XafApplication Application
        {
            get { return _application; }
        }
        public static void Register(XafApplication application)
        {
            _application = application;
            if (_application != null)
                _application.LoggedOn += new EventHandler<LogonEventArgs>(application_LoggedOn);
        }
        private static void application_LoggedOn(object sender, LogonEventArgs e)
        {
            Initialize();
        }
        public static void Initialize()
        {
            // Guard throws if Register was never called with an application or if the provider is
            // not an XPObjectSpaceProvider.
            Guard.ArgumentNotNull(Application, "Application");
            XPObjectSpaceProvider provider = Application.ObjectSpaceProvider as XPObjectSpaceProvider;
            Guard.ArgumentNotNull(provider, "provider");
            // The provider creates its data layer lazily, and creating and disposing an object
            // space forces it to exist.
            if (provider.DataLayer == null)
                provider.CreateObjectSpace().Dispose();
            // When the provider's layer is thread-safe, a separate data layer is built from the
            // connection string without schema creation. The previous default layer is disposed
            // unless it is the provider's own layer. Any other provider layer is used directly.
            if (provider.DataLayer is ThreadSafeDataLayer)
            {
                IDisposable previousDataLayer = SequenceGenerator.DefaultDataLayer as IDisposable;
                // The connection's own string is used when a Connection object is set; otherwise
                // ConnectionString is used.
                SequenceGenerator.DefaultDataLayer = XpoDefault.GetDataLayer(Application.Connection == null ? Application.ConnectionString : Application.Connection.ConnectionString, DevExpress.Xpo.DB.AutoCreateOption.None);
                if (previousDataLayer != null && !object.ReferenceEquals(previousDataLayer, provider.DataLayer))
                    previousDataLayer.Dispose();
            }
            else
            {
                SequenceGenerator.DefaultDataLayer = provider.DataLayer;
            }
        }
    }
}
