// Stand-in for the XAF core (DevExpress.ExpressApp): object spaces over the XPO stand-in, modules, the application, views, controllers and actions, plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp
{
    public class UserFriendlyException : Exception, IUserFriendlyException
    {
        public UserFriendlyException(string message) : base(message) { }
        public UserFriendlyException(Exception inner) : base(inner.Message, inner) { }
        public UserFriendlyException(string message, Exception inner) : base(message, inner) { }
    }

    public interface IObjectSpace : IDisposable
    {
        T CreateObject<T>();
        object CreateObject(Type type);
        IList<T> GetObjects<T>(CriteriaOperator criteria);
        IList<T> GetObjects<T>();
        IList GetObjects(Type type, CriteriaOperator criteria);
        /// <summary>The objects of a type, as a collection of the object space's kind.</summary>
        IList CreateCollection(Type type);
        T FindObject<T>(CriteriaOperator criteria);
        T FindObject<T>(CriteriaOperator criteria, bool inTransaction);
        object FindObject(Type type, CriteriaOperator criteria);
        T GetObjectByKey<T>(object key);
        object GetObjectByKey(Type type, object key);
        T GetObject<T>(T obj);
        object GetKeyValue(object obj);
        void Delete(object obj);
        void CommitChanges();
        void Rollback();
        void Refresh();
        void SetModified(object obj);
        bool IsNewObject(object obj);
        bool IsModified { get; }
        bool IsDisposed { get; }
        /// <summary>The root view the object space was made for.</summary>
        object Owner { get; set; }
        event EventHandler Committed;
        event EventHandler<CancelEventArgs> Committing;
        event EventHandler<ObjectsManipulatingEventArgs> ObjectDeleted;
        event EventHandler<ObjectChangedEventArgs> ObjectChanged;
        /// <summary>The object space's objects have been read again from the store (Refresh).</summary>
        event EventHandler Reloaded;
        object ReloadObject(object obj);
        /// <summary>The objects created, changed or deleted here and not committed yet.</summary>
        IList ModifiedObjects { get; }
    }

    public class ObjectChangedEventArgs : EventArgs
    {
        public ObjectChangedEventArgs(object obj, string propertyName, object oldValue, object newValue) { Object = obj; PropertyName = propertyName; OldValue = oldValue; NewValue = newValue; }
        public object Object { get; private set; }
        public string PropertyName { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public class ObjectsManipulatingEventArgs : EventArgs
    {
        public ObjectsManipulatingEventArgs(ICollection objects) { Objects = objects; }
        public ICollection Objects { get; private set; }
    }

    public interface IObjectSpaceProvider
    {
        IObjectSpace CreateObjectSpace();
        IObjectSpace CreateUpdatingObjectSpace(bool allowUpdateSchema);
        string ConnectionString { get; set; }
    }

    /// <summary>A unit of work: objects created, changed and deleted here are written to the store on CommitChanges.</summary>
    public abstract class BaseObjectSpace : IObjectSpace
    {
        public object Owner { get; set; }
        public abstract T CreateObject<T>();
        public abstract object CreateObject(Type type);
        public abstract IList<T> GetObjects<T>(CriteriaOperator criteria);
        public IList<T> GetObjects<T>() { return GetObjects<T>(null); }
        public abstract IList GetObjects(Type type, CriteriaOperator criteria);
        public virtual IList CreateCollection(Type type) { return GetObjects(type, null); }
        public T FindObject<T>(CriteriaOperator criteria) { return (T)FindObject(typeof(T), criteria); }
        /// <summary>
        /// The inTransaction flag is ignored here, so this finds exactly what the overload without
        /// it finds. In XAF, passing true also searches objects that were created or changed in the
        /// object space but not yet committed.
        /// </summary>
        public T FindObject<T>(CriteriaOperator criteria, bool inTransaction) { return FindObject<T>(criteria); }
        public abstract object FindObject(Type type, CriteriaOperator criteria);
        public T GetObjectByKey<T>(object key) { return (T)GetObjectByKey(typeof(T), key); }
        public abstract object GetObjectByKey(Type type, object key);
        public abstract T GetObject<T>(T obj);
        public abstract object GetKeyValue(object obj);
        public abstract void Delete(object obj);
        public abstract void CommitChanges();
        public abstract void Rollback();
        public abstract object ReloadObject(object obj);
        /// <summary>Reads the objects again from the store and tells the views.</summary>
        public virtual void Refresh() { if (Reloaded != null) Reloaded(this, EventArgs.Empty); }
        public virtual IList ModifiedObjects { get { return new object[0]; } }
        public virtual void SetModified(object obj) { }
        public abstract bool IsNewObject(object obj);
        public abstract bool IsModified { get; }
        public bool IsDisposed { get; protected set; }
        public event EventHandler Committed;
        public event EventHandler<CancelEventArgs> Committing;
        public event EventHandler<ObjectsManipulatingEventArgs> ObjectDeleted;
        public event EventHandler<ObjectChangedEventArgs> ObjectChanged;
        public event EventHandler Reloaded;
        protected void OnObjectChanged(ObjectChangedEventArgs e) { if (ObjectChanged != null) ObjectChanged(this, e); }
        /// <summary>False where a handler cancels the commit.</summary>
        protected bool OnCommitting() { CancelEventArgs args = new CancelEventArgs(); if (Committing != null) Committing(this, args); return !args.Cancel; }
        protected void OnCommitted() { if (Committed != null) Committed(this, EventArgs.Empty); }
        protected void OnObjectDeleted(ICollection objects) { if (ObjectDeleted != null) ObjectDeleted(this, new ObjectsManipulatingEventArgs(objects)); }
        public virtual void Dispose() { IsDisposed = true; }
    }

    public abstract class ModuleBase : Component
    {
        readonly List<Type> requiredModuleTypes = new List<Type>();
        public XafApplication Application { get; private set; }
        public List<Type> RequiredModuleTypes { get { return requiredModuleTypes; } }
        public List<Type> AdditionalExportedTypes { get; } = new List<Type>();
        public List<Type> AdditionalControllerTypes { get; } = new List<Type>();
        public virtual void Setup(XafApplication application) { Application = application; }
        public virtual void Setup(ApplicationModulesManager moduleManager) { }
        public virtual IEnumerable<DevExpress.ExpressApp.Updating.ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB)
        {
            return new DevExpress.ExpressApp.Updating.ModuleUpdater[0];
        }
        public virtual void CustomizeTypesInfo(ITypesInfo typesInfo) { }
        public virtual void ExtendModelInterfaces(DevExpress.ExpressApp.Model.ModelInterfaceExtenders extenders) { }
        public virtual void AddGeneratorUpdaters(object updaters) { }
        public virtual IList<PopupWindowShowAction> GetStartupActions() { return new List<PopupWindowShowAction>(); }
        public string Name { get { return GetType().Name; } }
        public string AssemblyName { get { return GetType().Assembly.GetName().Name; } }
        public Version Version { get { return GetType().Assembly.GetName().Version; } }
    }

    public class ApplicationModulesManager
    {
        public ApplicationModulesManager(IList<ModuleBase> modules) { Modules = modules; }
        public IList<ModuleBase> Modules { get; private set; }
    }

    public class ModuleList : List<ModuleBase>
    {
        public T FindModule<T>() where T : ModuleBase { return this.OfType<T>().FirstOrDefault(); }
    }

    public interface IModuleInfo
    {
        string Name { get; set; }
        string Version { get; set; }
        string AssemblyFileName { get; set; }
        bool IsMain { get; set; }
    }

    public class LogonEventArgs : EventArgs
    {
        public LogonEventArgs(object logonParameters) { LogonParameters = logonParameters; }
        public object LogonParameters { get; private set; }
    }

    public class LogonFailedEventArgs : HandledEventArgs
    {
        public LogonFailedEventArgs(object logonParameters, Exception exception) { LogonParameters = logonParameters; Exception = exception; }
        public object LogonParameters { get; private set; }
        public Exception Exception { get; private set; }
    }

    public class CreateCustomObjectSpaceProviderEventArgs : EventArgs
    {
        public CreateCustomObjectSpaceProviderEventArgs(string connectionString) { ConnectionString = connectionString; }
        public string ConnectionString { get; set; }
        public System.Data.IDbConnection Connection { get; set; }
        public IObjectSpaceProvider ObjectSpaceProvider { get; set; }
    }

    public class DetailViewCreatingEventArgs : EventArgs
    {
        public DetailViewCreatingEventArgs(string viewId, IObjectSpace objectSpace, object obj, bool isRoot) { ViewID = viewId; ObjectSpace = objectSpace; Obj = obj; IsRoot = isRoot; }
        public string ViewID { get; set; }
        public IObjectSpace ObjectSpace { get; private set; }
        public object Obj { get; private set; }
        public bool IsRoot { get; private set; }
        public DetailView View { get; set; }
    }

    public class ListViewCreatingEventArgs : EventArgs
    {
        public ListViewCreatingEventArgs(string viewId, IObjectSpace objectSpace, bool isRoot) { ViewID = viewId; ObjectSpace = objectSpace; IsRoot = isRoot; }
        public string ViewID { get; set; }
        public IObjectSpace ObjectSpace { get; private set; }
        public bool IsRoot { get; private set; }
        public ListView View { get; set; }
    }

    /// <summary>The application: its modules, its object space provider, security and the logon.</summary>
    public abstract partial class XafApplication : Component
    {
        readonly ModuleList modules = new ModuleList();
        bool setUp;
        public string ApplicationName { get; set; }
        public string Title { get; set; }
        public virtual string ConnectionString { get; set; }
        public System.Data.IDbConnection Connection { get; set; }
        public ModuleList Modules { get { return modules; } }
        public IObjectSpaceProvider ObjectSpaceProvider { get; protected set; }
        public ISecurityStrategyBase Security { get; set; }
        DevExpress.ExpressApp.Model.IModelApplication model;
        public DevExpress.ExpressApp.Model.IModelApplication Model { get { return model ?? (model = new DevExpress.ExpressApp.Model.Core.ModelApplication()); } protected set { model = value; } }
        public ITypesInfo TypesInfo { get { return XafTypesInfo.Instance; } }
        public Window MainWindow { get; protected set; }
        public DatabaseUpdateMode DatabaseUpdateMode { get; set; }
        public CheckCompatibilityType CheckCompatibilityType { get; set; }
        protected bool isLoggedOn;
        public bool IsLoggedOn { get { return isLoggedOn; } }

        public event EventHandler<LogonEventArgs> LoggedOn;
        public event EventHandler<LogonEventArgs> LoggingOn;
        public event EventHandler<LogonFailedEventArgs> LogonFailed;
        public event EventHandler<DetailViewCreatingEventArgs> DetailViewCreating;
        public event EventHandler<ListViewCreatingEventArgs> ListViewCreating;
        public event EventHandler<CreateCustomObjectSpaceProviderEventArgs> CreateCustomObjectSpaceProvider;
        public event EventHandler LoggedOff;
        public event EventHandler<ViewShownEventArgs> ViewShown;
        public event EventHandler<DashboardViewCreatedEventArgs> DashboardViewCreated;
        public event EventHandler SettingUp;
        public event EventHandler SetupComplete;

        /// <summary>Sets the modules up (each required module once) and creates the object space provider.</summary>
        public virtual void Setup()
        {
            if (setUp) return;
            setUp = true;
            OnSetupStarted();
            foreach (ModuleBase m in modules.ToList()) AddRequired(m);
            OnSettingUp(new ExpressApplicationSetupParameters(ApplicationName, modules));
            foreach (ModuleBase m in modules.ToList()) m.Setup(this);
            if (ObjectSpaceProvider == null)
            {
                CreateCustomObjectSpaceProviderEventArgs args = new CreateCustomObjectSpaceProviderEventArgs(ConnectionString);
                OnCreateCustomObjectSpaceProvider(args);
                ObjectSpaceProvider = args.ObjectSpaceProvider ?? new XPObjectSpaceProvider(ConnectionString, Connection);
            }
            OnSetupComplete();
        }
        protected virtual void OnSetupStarted() { }
        protected virtual void OnSettingUp(ExpressApplicationSetupParameters parameters) { if (SettingUp != null) SettingUp(this, EventArgs.Empty); }
        protected virtual void OnSetupComplete() { if (SetupComplete != null) SetupComplete(this, EventArgs.Empty); }

        /// <summary>Checks the database against the modules; the updater does the work.</summary>
        public void CheckCompatibility() { CheckCompatibilityCore(); }
        static readonly object locker = new object();
        protected virtual void CheckCompatibilityCore()
        {
            DevExpress.ExpressApp.Updating.CompatibilityError error;
            lock (locker) error = CreateDatabaseUpdater().CheckCompatibility();
            if (error != null) throw error.Exception ?? new InvalidOperationException(error.Message);
        }

        void AddRequired(ModuleBase m)
        {
            foreach (Type t in m.RequiredModuleTypes)
                if (!modules.Any(x => x.GetType() == t))
                {
                    ModuleBase r = (ModuleBase)Activator.CreateInstance(t);
                    modules.Add(r);
                    AddRequired(r);
                }
        }

        protected virtual void OnCreateCustomObjectSpaceProvider(CreateCustomObjectSpaceProviderEventArgs args)
        {
            CreateDefaultObjectSpaceProvider(args);
            if (CreateCustomObjectSpaceProvider != null) CreateCustomObjectSpaceProvider(this, args);
        }
        protected virtual void CreateDefaultObjectSpaceProvider(CreateCustomObjectSpaceProviderEventArgs args) { }

        public virtual IObjectSpace CreateObjectSpace()
        {
            if (ObjectSpaceProvider == null) Setup();
            return ObjectSpaceProvider.CreateObjectSpace();
        }
        /// <summary>
        /// The object type is ignored here, and every call goes to the single ObjectSpaceProvider.
        /// In XAF, an application with several providers uses this type to choose the provider that
        /// handles it.
        /// </summary>
        public virtual IObjectSpace CreateObjectSpace(Type objectType) { return CreateObjectSpace(); }
        public virtual DevExpress.ExpressApp.Updating.DatabaseUpdater CreateDatabaseUpdater()
        {
            if (ObjectSpaceProvider == null) Setup();
            return new DevExpress.ExpressApp.Updating.DatabaseUpdater(ObjectSpaceProvider, Modules, ApplicationName);
        }
        public T CreateController<T>() where T : Controller, new() { return new T(); }
        ShowViewStrategyBase showViewStrategy;
        public ShowViewStrategyBase ShowViewStrategy { get { return showViewStrategy ?? (showViewStrategy = CreateShowViewStrategy()); } set { showViewStrategy = value; } }
        protected virtual ShowViewStrategyBase CreateShowViewStrategy() { return new ShowViewStrategyBase(); }

        /// <summary>Authenticates with the security's logon parameters; raises LoggedOn, or LogonFailed and rethrows.</summary>
        /// <summary>The logon window's accept: logs on with the parameters it shows.</summary>
        protected virtual void Logon(PopupWindowShowActionExecuteEventArgs logonWindowArgs) { Logon(); }
        protected virtual IObjectSpace CreateLogonWindowObjectSpace(object logonParameters) { return CreateObjectSpace(); }
        protected virtual List<Controller> CreateLogonWindowControllers() { return new List<Controller>(); }

        public void Logon()
        {
            object parameters = Security == null ? null : Security.LogonParameters;
            if (LoggingOn != null) LoggingOn(this, new LogonEventArgs(parameters));
            try
            {
                if (Security != null)
                    using (IObjectSpace os = CreateObjectSpace())
                        Security.Logon(os);
            }
            catch (Exception e)
            {
                LogonFailedEventArgs failed = new LogonFailedEventArgs(parameters, e);
                if (LogonFailed != null) LogonFailed(this, failed);
                if (!failed.Handled) throw;
                return;
            }
            isLoggedOn = true;
            OnLoggedOn(new LogonEventArgs(parameters));
        }
        protected virtual void OnLoggedOn(LogonEventArgs args) { if (LoggedOn != null) LoggedOn(this, args); }
        public virtual void LogOff()
        {
            if (Security != null) Security.Logoff();
            isLoggedOn = false;
            if (LoggedOff != null) LoggedOff(this, EventArgs.Empty);
        }

        /// <summary>A detail view opened from a nested frame gets its own object space.</summary>
        public bool ShowDetailViewFrom(Frame sourceFrame) { return sourceFrame is NestedFrame; }
        public IObjectSpace GetObjectSpaceToShowDetailViewFrom(Frame sourceFrame, Type objectType) { return CreateObjectSpace(); }
        public virtual DetailView CreateDetailView(IObjectSpace objectSpace, object obj, bool isRoot = true)
        {
            string id = obj == null ? "" : XafTypesInfo.Instance.FindTypeInfo(obj.GetType()).Name + "_DetailView";
            DetailViewCreatingEventArgs args = new DetailViewCreatingEventArgs(id, objectSpace, obj, isRoot);
            if (DetailViewCreating != null) DetailViewCreating(this, args);
            return args.View ?? new DetailView(args.ViewID, objectSpace, obj, isRoot);
        }
        public virtual DetailView CreateDetailView(IObjectSpace objectSpace, string viewId, bool isRoot, object obj)
        {
            DetailViewCreatingEventArgs args = new DetailViewCreatingEventArgs(viewId, objectSpace, obj, isRoot);
            if (DetailViewCreating != null) DetailViewCreating(this, args);
            return args.View ?? new DetailView(args.ViewID, objectSpace, obj, isRoot);
        }
        public virtual ListView CreateListView(IObjectSpace objectSpace, Type objectType, bool isRoot)
        {
            string id = XafTypesInfo.Instance.FindTypeInfo(objectType).Name + "_ListView";
            ListViewCreatingEventArgs args = new ListViewCreatingEventArgs(id, objectSpace, isRoot);
            if (ListViewCreating != null) ListViewCreating(this, args);
            return args.View ?? new ListView(args.ViewID, objectSpace, objectType, isRoot);
        }
        public virtual Window CreateWindow(TemplateContext context, ICollection<Controller> controllers, bool isMain) { return new Window(this, context, controllers, isMain); }
        public string GetDetailViewId(Type type) { return XafTypesInfo.Instance.FindTypeInfo(type).Name + "_DetailView"; }
        public string GetListViewId(Type type) { return XafTypesInfo.Instance.FindTypeInfo(type).Name + "_ListView"; }
        public void Exit() { ExitCore(); }
        protected virtual void ExitCore() { }
        protected override void Dispose(bool disposing) { if (disposing) DisposeCore(); base.Dispose(disposing); }
        protected virtual void DisposeCore() { }
        public virtual void ShowViewStrategyShow(ShowViewParameters parameters, ShowViewSource source) { }
    }

    public class ExpressApplicationSetupParameters
    {
        public ExpressApplicationSetupParameters(string applicationName, IList<ModuleBase> modules) { ApplicationName = applicationName; Modules = modules; }
        public string ApplicationName { get; private set; }
        public IList<ModuleBase> Modules { get; private set; }
    }

    public enum DatabaseUpdateMode { Never, UpdateDatabaseAlways, UpdateOldDatabase }
    public enum CheckCompatibilityType { DatabaseSchema, ModuleInfo }
    /// <summary>The kind of window a template is made for, by name (the program adds names of its own).</summary>
    public struct TemplateContext
    {
        readonly string name;
        public TemplateContext(string name) { this.name = name; }
        public static readonly TemplateContext View = "View", ApplicationWindow = "ApplicationWindow", PopupWindow = "PopupWindow", LookupWindow = "LookupWindow", LookupControl = "LookupControl", NestedFrame = "NestedFrame";
        public static implicit operator TemplateContext(string name) { return new TemplateContext(name); }
        public static bool operator ==(TemplateContext a, TemplateContext b) { return a.name == b.name; }
        public static bool operator !=(TemplateContext a, TemplateContext b) { return a.name != b.name; }
        public override bool Equals(object obj) { return obj is TemplateContext && ((TemplateContext)obj).name == name; }
        public override int GetHashCode() { return name == null ? 0 : name.GetHashCode(); }
        public override string ToString() { return name; }
    }
    public enum ViewType { Any, DetailView, ListView, DashboardView }
    public enum Nesting { Any, Root, Nested }
    public enum TargetWindow { Default, Current, NewWindow, NewModalWindow }
    public enum WindowType { Any, Main, Child }

    /// <summary>Shows views: a plain stand-in opens the view in a window of its controllers.</summary>
    public class ShowViewStrategyBase
    {
        public virtual Window MainWindow { get; set; }
        public virtual bool CloseAllWindows() { return true; }
        public virtual void ShowView(ShowViewParameters parameters, ShowViewSource showViewSource)
        {
            Window window = new Window(null, parameters.Context, parameters.Controllers, false);
            window.SetView(parameters.CreatedView);
        }
    }

    public class ShowViewParameters
    {
        public bool CreateAllControllers { get; set; } = true;
        public ShowViewParameters() { Controllers = new List<Controller>(); }
        public ShowViewParameters(View view) : this() { CreatedView = view; }
        public View CreatedView { get; set; }
        public TargetWindow TargetWindow { get; set; }
        public TemplateContext Context { get; set; }
        public List<Controller> Controllers { get; private set; }
    }

    public class ShowViewSource
    {
        public ShowViewSource(Frame sourceFrame, ActionBase sourceAction) { SourceFrame = sourceFrame; SourceAction = sourceAction; }
        public Frame SourceFrame { get; private set; }
        public ActionBase SourceAction { get; private set; }
    }

    /// <summary>A set of values under one key, each a reason for a yes/no; true while none says false.</summary>
    public class BoolList
    {
        readonly Dictionary<string, bool> items = new Dictionary<string, bool>();
        public bool this[string key] { get { bool v; return !items.TryGetValue(key, out v) || v; } set { items[key] = value; Changed(); } }
        public void SetItemValue(string key, bool value) { this[key] = value; }
        public bool ResultValue { get { return this; } }
        public void RemoveItem(string key) { items.Remove(key); Changed(); }
        public bool Contains(string key) { return items.ContainsKey(key); }
        public void Clear() { items.Clear(); Changed(); }
        public event EventHandler<EventArgs> ResultValueChanged;
        void Changed() { if (ResultValueChanged != null) ResultValueChanged(this, EventArgs.Empty); }
        public static implicit operator bool(BoolList list) { return list.items.Values.All(v => v); }
    }

    public abstract class View : IDisposable
    {
        protected View(string id, IObjectSpace objectSpace, bool isRoot) { Id = id; ObjectSpace = objectSpace; IsRoot = isRoot; if (isRoot && objectSpace != null && objectSpace.Owner == null) objectSpace.Owner = this; AllowEdit = new BoolList(); AllowDelete = new BoolList(); AllowNew = new BoolList(); }
        public string Id { get; set; }
        public string Caption { get; set; }
        public IObjectSpace ObjectSpace { get; private set; }
        public bool IsRoot { get; private set; }
        public virtual object CurrentObject { get; set; }
        public object Tag { get; set; }
        /// <summary>The frame that shows the view (last set).</summary>
        internal Frame Frame { get; set; }
        public virtual IList SelectedObjects { get { return CurrentObject == null ? new object[0] : new[] { CurrentObject }; } }
        public Type ObjectTypeInfoType { get; protected set; }
        public ITypeInfo ObjectTypeInfo { get { return XafTypesInfo.Instance.FindTypeInfo(ObjectTypeInfoType); } }
        public BoolList AllowEdit { get; private set; }
        public BoolList AllowDelete { get; private set; }
        public BoolList AllowNew { get; private set; }
        public object Control { get; protected set; }
        public bool IsDisposed { get; private set; }
        public event EventHandler CurrentObjectChanged;
        public event EventHandler SelectionChanged;
        public event EventHandler ControlsCreated;
        public event EventHandler Closing;
        public event EventHandler Closed;
        protected void OnCurrentObjectChanged() { if (CurrentObjectChanged != null) CurrentObjectChanged(this, EventArgs.Empty); }
        public virtual void CreateControls() { if (ControlsCreated != null) ControlsCreated(this, EventArgs.Empty); }
        public virtual void Close() { if (Closing != null) Closing(this, EventArgs.Empty); if (Closed != null) Closed(this, EventArgs.Empty); Dispose(); }
        public virtual void Refresh() { }
        public virtual void Dispose() { IsDisposed = true; }
    }

    public abstract class ObjectView : View
    {
        protected ObjectView(string id, IObjectSpace objectSpace, Type objectType, bool isRoot) : base(id, objectSpace, isRoot) { ObjectTypeInfoType = objectType; }
    }

    /// <summary>A view made of items; each item added knows its view.</summary>
    public abstract class CompositeView : ObjectView
    {
        readonly ItemList items;
        protected CompositeView(string id, IObjectSpace objectSpace, Type objectType, bool isRoot) : base(id, objectSpace, objectType, isRoot) { items = new ItemList(this); }
        public IList<ViewItem> Items { get { return items; } }
        public ViewItem FindItem(string id) { return items.FirstOrDefault(i => i.Id == id); }
        public IEnumerable<T> GetItems<T>() { return items.OfType<T>(); }

        class ItemList : System.Collections.ObjectModel.Collection<ViewItem>
        {
            readonly CompositeView view;
            public ItemList(CompositeView view) { this.view = view; }
            protected override void InsertItem(int index, ViewItem item) { item.View = view; base.InsertItem(index, item); }
        }
    }

    public class DetailView : CompositeView
    {
        object current;
        public DetailView(string id, IObjectSpace objectSpace, object obj, bool isRoot) : base(id, objectSpace, obj == null ? typeof(object) : obj.GetType(), isRoot) { current = obj; }
        public override object CurrentObject { get { return current; } set { current = value; OnCurrentObjectChanged(); } }
        public ViewEditMode ViewEditMode { get; set; }
    }

    public enum ViewEditMode { View, Edit }

    public partial class ListView : ObjectView
    {
        object current;
        public ListView(string id, IObjectSpace objectSpace, Type objectType, bool isRoot) : base(id, objectSpace, objectType, isRoot)
        {
            // The list is read again once its object space has written or re-read its objects.
            if (objectSpace != null)
            {
                objectSpace.Committed += (s, e) => CollectionSource.Reload();
                objectSpace.Reloaded += (s, e) => CollectionSource.Reload();
            }
        }
        public override object CurrentObject { get { return current; } set { current = value; OnCurrentObjectChanged(); } }
        public CollectionSourceBase CollectionSource { get; set; } = new CollectionSourceBase();
        /// <summary>The list shows its objects' values again.</summary>
        public override void Refresh() { CollectionSource.Reload(); }
        public ListEditor Editor { get; set; }
        public event EventHandler ProcessSelectedItem;
    }

    public class CollectionSourceBase
    {
        public CollectionSourceBase() { Criteria = new CriteriaDictionary(this); }
        public CriteriaDictionary Criteria { get; private set; }
        public IList List { get; set; }
        public event EventHandler CollectionReloaded;
        /// <summary>The list is read again from the object space by whoever listens.</summary>
        public void Reload() { if (CollectionReloaded != null) CollectionReloaded(this, EventArgs.Empty); }
    }

    /// <summary>A collection source's criteria by name; a criterion set anew reloads the collection.</summary>
    public class CriteriaDictionary : Dictionary<string, CriteriaOperator>
    {
        readonly CollectionSourceBase owner;
        public CriteriaDictionary(CollectionSourceBase owner) { this.owner = owner; }
        public new CriteriaOperator this[string key]
        {
            get { return base[key]; }
            set { base[key] = value; owner.Reload(); }
        }
    }

    /// <summary>The objects of one list property of a master object (a nested list view's source).</summary>
    public class PropertyCollectionSource : CollectionSourceBase
    {
        object masterObject;
        public object MasterObject { get { return masterObject; } set { masterObject = value; if (MasterObjectChanged != null) MasterObjectChanged(this, EventArgs.Empty); } }
        /// <summary>The master object's list property whose objects are listed.</summary>
        public string MemberName { get; set; }
        public event EventHandler MasterObjectChanged;
    }

    /// <summary>A window or a nested frame showing one view, with its controllers.</summary>
    public class Frame : IDisposable
    {
        readonly List<Controller> controllers = new List<Controller>();
        public Frame(XafApplication application, TemplateContext context, ICollection<Controller> controllers)
        {
            Application = application;
            Context = context;
            if (controllers != null) foreach (Controller c in controllers) RegisterController(c);
        }
        public XafApplication Application { get; private set; }
        public TemplateContext Context { get; set; }
        public View View { get; private set; }
        object template;
        public object Template { get { return template; } set { template = value; if (TemplateChanged != null) TemplateChanged(this, EventArgs.Empty); } }
        public event EventHandler TemplateChanged;
        public IList<Controller> Controllers { get { return controllers; } }
        public event EventHandler ViewChanged;
        public void RegisterController(Controller controller)
        {
            controllers.Add(controller);
            controller.SetFrame(this);
        }
        public T GetController<T>() where T : Controller { return controllers.OfType<T>().FirstOrDefault(); }
        public virtual bool SetView(View view)
        {
            foreach (ViewController c in controllers.OfType<ViewController>()) c.Deactivate();
            View = view;
            if (view != null) view.Frame = this;
            foreach (ViewController c in controllers.OfType<ViewController>()) c.SetView(view);
            if (ViewChanged != null) ViewChanged(this, EventArgs.Empty);
            return true;
        }
        public virtual void Dispose() { }
    }

    public class Window : Frame
    {
        public Window(XafApplication application, TemplateContext context, ICollection<Controller> controllers, bool isMain) : base(application, context, controllers) { IsMain = isMain; }
        public bool IsMain { get; private set; }
        /// <summary>
        /// Closing does nothing in this stub: no event is raised and the view stays set. In XAF,
        /// Window.Close closes the window together with the view it shows.
        /// </summary>
        public virtual void Close() { }
    }

    public class NestedFrame : Frame
    {
        public NestedFrame(XafApplication application, TemplateContext context, ViewItem viewItem, ICollection<Controller> controllers) : base(application, context, controllers) { ViewItem = viewItem; }
        public ViewItem ViewItem { get; private set; }
    }

    public abstract class Controller : Component
    {
        readonly DevExpress.ExpressApp.Actions.ActionList actions;
        protected Controller() { Active = new BoolList(); actions = new DevExpress.ExpressApp.Actions.ActionList(this); }
        public Frame Frame { get; private set; }
        public XafApplication Application { get { return Frame == null ? null : Frame.Application; } }
        public BoolList Active { get; private set; }
        public DevExpress.ExpressApp.Actions.ActionList Actions { get { return actions; } }
        public string Name { get { return GetType().FullName; } }
        public event EventHandler Activated;
        public event EventHandler Deactivated;
        public event EventHandler FrameAssigned;
        internal void AddAction(ActionBase action) { actions.Add(action); }
        /// <summary>The actions the designer put into the container become the controller's.</summary>
        protected void RegisterActions(IContainer container) { if (container != null) foreach (ActionBase action in container.Components.OfType<ActionBase>()) actions.Add(action); }
        internal virtual void SetFrame(Frame frame) { Frame = frame; OnFrameAssigned(); if (FrameAssigned != null) FrameAssigned(this, EventArgs.Empty); }
        protected virtual void OnFrameAssigned() { }
        protected virtual void OnActivated() { if (Activated != null) Activated(this, EventArgs.Empty); }
        protected virtual void OnDeactivated() { if (Deactivated != null) Deactivated(this, EventArgs.Empty); }
        bool activated;
        internal bool IsActivated { get { return activated; } }
        internal void Activate() { activated = true; OnActivated(); }
        internal void Deactivate() { if (!activated) return; activated = false; OnDeactivated(); }
    }

    public class WindowController : Controller
    {
        public Window Window { get { return Frame as Window; } }
        public WindowType TargetWindowType { get; set; }
        internal override void SetFrame(Frame frame) { OnWindowChanging(frame as Window); base.SetFrame(frame); Activate(); }
        protected virtual void OnWindowChanging(Window window) { }
    }

    public class ViewController : Controller
    {
        public View View { get; private set; }
        public Type TargetObjectType { get; set; }
        public ViewType TargetViewType { get; set; }
        public string TargetViewId { get; set; }
        public Nesting TargetViewNesting { get; set; }
        /// <summary>The kind of view the controller works in (ViewController&lt;T&gt;: T).</summary>
        public Type TypeOfView { get; set; } = typeof(View);
        public IObjectSpace ObjectSpace { get { return View == null ? null : View.ObjectSpace; } }
        public event EventHandler ViewControlsCreated;
        protected virtual void OnViewChanging(View view) { }
        protected virtual void OnViewControlsCreated() { if (ViewControlsCreated != null) ViewControlsCreated(this, EventArgs.Empty); }
        protected virtual void OnViewChanged() { }

        /// <summary>Activates the controller when the view fits its target type, view kind, id and nesting.</summary>
        public void SetView(View view)
        {
            OnViewChanging(view);
            View = view;
            OnViewChanged();
            // Activation here depends only on Fits. The controller's Active list is never read,
            // and setting one of its keys to false does not deactivate the controller. In XAF, a
            // controller is active only while every key in Active is true.
            if (view != null && Fits(view))
            {
                Activate();
                view.ControlsCreated += (s, e) => OnViewControlsCreated();
            }
        }

        bool Fits(View view)
        {
            if (!TypeOfView.IsInstanceOfType(view)) return false;
            if (TargetObjectType != null && view.ObjectTypeInfoType != null && !TargetObjectType.IsAssignableFrom(view.ObjectTypeInfoType)) return false;
            if (TargetViewType == ViewType.DetailView && !(view is DetailView)) return false;
            if (TargetViewType == ViewType.ListView && !(view is ListView)) return false;
            if (!string.IsNullOrEmpty(TargetViewId) && !TargetViewId.Split(';').Contains(view.Id)) return false;
            if (TargetViewNesting == Nesting.Root && !view.IsRoot) return false;
            if (TargetViewNesting == Nesting.Nested && view.IsRoot) return false;
            return true;
        }
    }

    public class ViewController<ViewType> : ViewController where ViewType : View
    {
        public ViewController() { TypeOfView = typeof(ViewType); }
        public new ViewType View { get { return base.View as ViewType; } }
    }

    public class ObjectViewController<ViewType, ObjectType> : ViewController<ViewType> where ViewType : ObjectView
    {
        public ObjectViewController() { TargetObjectType = typeof(ObjectType); }
        public ObjectType ViewCurrentObject { get { return View == null ? default(ObjectType) : (ObjectType)View.CurrentObject; } }
    }

}

namespace DevExpress.ExpressApp.SystemModule
{
    public class DialogController : WindowController
    {
        public DialogController()
        {
            AcceptAction = new SimpleAction(this, "DialogOK", "PopupActions");
            CancelAction = new SimpleAction(this, "DialogCancel", "PopupActions");
        }
        public SimpleAction AcceptAction { get; private set; }
        public SimpleAction CancelAction { get; private set; }
        /// <summary>Accepting commits the changes of the window's detail view (by default).</summary>
        public bool SaveOnAccept { get; set; } = true;
        public bool CanCloseWindow { get; set; }
        public event EventHandler<DialogControllerAcceptingEventArgs> Accepting;
        public event EventHandler Cancelling;
        public bool Accept(SimpleActionExecuteEventArgs args)
        {
            DialogControllerAcceptingEventArgs e = new DialogControllerAcceptingEventArgs(args);
            if (Accepting != null) Accepting(this, e);
            // The commit is skipped in four cases: a handler cancelled, SaveOnAccept is false, the
            // frame's view is not a DetailView, or its object space has no changes. The return
            // value reports only whether the accept was cancelled, not whether anything was saved.
            if (!e.Cancel && SaveOnAccept && Frame != null && Frame.View is DetailView && Frame.View.ObjectSpace != null && Frame.View.ObjectSpace.IsModified) Frame.View.ObjectSpace.CommitChanges();
            return !e.Cancel;
        }
        public void Cancel(SimpleActionExecuteEventArgs args) { if (Cancelling != null) Cancelling(this, EventArgs.Empty); }
    }

    public class DialogControllerAcceptingEventArgs : CancelEventArgs
    {
        public DialogControllerAcceptingEventArgs(SimpleActionExecuteEventArgs args) { AcceptActionArgs = args; }
        public SimpleActionExecuteEventArgs AcceptActionArgs { get; private set; }
    }

}

namespace DevExpress.ExpressApp
{
    public class CustomProcessListViewSelectedItemEventArgs : HandledEventArgs
    {
        public CustomProcessListViewSelectedItemEventArgs(ActionBaseEventArgs innerArgs) { InnerArgs = innerArgs; }
        public ActionBaseEventArgs InnerArgs { get; private set; }
    }

}

namespace DevExpress.ExpressApp.Templates
{
    public interface ISupportActionsToolbarVisibility
    {
        void SetVisible(bool isVisible);
    }
}

namespace DevExpress.ExpressApp.Xpo
{
    public class XPObjectSpace : BaseObjectSpace
    {
        public XPObjectSpace(Session session)
        {
            Session = session;
            if (session.Owner == null) session.Owner = this;
            session.ObjectChanged += (o, e) => OnObjectChanged(new ObjectChangedEventArgs(o, e.PropertyName, e.OldValue, e.NewValue));
        }
        public XPObjectSpace(UnitOfWork unitOfWork) : this((Session)unitOfWork) { }
        public Session Session { get; private set; }
        public override T CreateObject<T>() { return (T)CreateObject(typeof(T)); }
        public override object CreateObject(Type type) { return XPBaseObject.CreateInstance(type, Session, true); }
        public override IList<T> GetObjects<T>(CriteriaOperator criteria) { return Session.GetObjects<T>(criteria); }
        public override IList GetObjects(Type type, CriteriaOperator criteria) { return (IList)Session.GetObjects(type, criteria); }
        public override IList CreateCollection(Type type) { return new XPCollection(Session, type, null); }
        public override object FindObject(Type type, CriteriaOperator criteria) { return Session.FindObject(type, criteria); }
        public override object GetObjectByKey(Type type, object key) { return Session.GetObjectByKey(type, key); }
        public override T GetObject<T>(T obj) { return Session.GetObject(obj); }
        public override object GetKeyValue(object obj) { return Session.GetKeyValue(obj); }
        public override void Delete(object obj)
        {
            ICollection list = obj as ICollection;
            if (list != null) Session.Delete(list); else Session.Delete(obj);
            OnObjectDeleted(list ?? new[] { obj });
        }
        public override void CommitChanges()
        {
            if (!OnCommitting()) return;
            Session.CommitChanges();
            OnCommitted();
        }
        /// <summary>The changes are dropped, the changed objects read again from the store; then the views are told.</summary>
        public override void Rollback()
        {
            Session.DropChanges();
            base.Refresh();
        }
        /// <summary>The object's values read again from the store.</summary>
        public override object ReloadObject(object obj)
        {
            XPBaseObject o = obj as XPBaseObject;
            if (o != null && !Session.Reload(o)) throw new DevExpress.Xpo.Exceptions.CannotLoadObjectsException("The object is no longer in the database.");
            return obj;
        }
        public override bool IsNewObject(object obj) { return Session.IsNewObject(obj); }
        public override bool IsModified { get { return Session.IsModified; } }
        public override IList ModifiedObjects { get { return Session.ModifiedObjects; } }
        public override void SetModified(object obj) { Session.Save(obj); }
        /// <summary>The session's unchanged objects take the store's values again (those gone from it are dropped), then the views are told.</summary>
        public override void Refresh()
        {
            Session.Refresh();
            base.Refresh();
        }
    }

    public class XPNestedObjectSpace : XPObjectSpace
    {
        /// <summary>
        /// The nested space is built on the parent's own Session. Its objects and changes are
        /// therefore the parent's, and its CommitChanges writes straight to the store. In XAF, a
        /// nested object space works in a nested unit of work, and committing it passes the changes
        /// only to the parent object space.
        /// </summary>
        public XPNestedObjectSpace(XPObjectSpace parent) : base(parent.Session) { ParentObjectSpace = parent; }
        public XPObjectSpace ParentObjectSpace { get; private set; }
    }

    public class XPObjectSpaceProvider : IObjectSpaceProvider
    {
        /// <summary>
        /// The connection is used only for its connection string, and only when connectionString is
        /// null. The provider then opens its own data store from that string. In XAF, a provider
        /// built with a connection works over that connection object itself.
        /// </summary>
        public XPObjectSpaceProvider(string connectionString, System.Data.IDbConnection connection) { ConnectionString = connectionString ?? (connection == null ? "" : connection.ConnectionString); }
        public XPObjectSpaceProvider(string connectionString) : this(connectionString, null) { }
        public string ConnectionString { get; set; }
        public IDataLayer DataLayer { get; private set; }
        public virtual IObjectSpace CreateObjectSpace()
        {
            if (DataLayer == null) DataLayer = new SimpleDataLayer(DataStore.Open(ConnectionString));
            return new XPObjectSpace(new UnitOfWork(DataLayer));
        }
        /// <summary>
        /// allowUpdateSchema is ignored, and the result is a plain object space just like the one
        /// CreateObjectSpace returns. In XAF, the flag controls whether the updating object space
        /// may create or change the database schema.
        /// </summary>
        public IObjectSpace CreateUpdatingObjectSpace(bool allowUpdateSchema) { return CreateObjectSpace(); }
    }

    public static class XpoTypesInfoHelper
    {
        public static XpoTypeInfoSource GetXpoTypeInfoSource() { return new XpoTypeInfoSource(); }
    }

    public class XpoTypeInfoSource
    {
        public DevExpress.Xpo.Metadata.XPDictionary XPDictionary { get { return DevExpress.Xpo.Metadata.XPDictionary.Instance; } }
    }
}
