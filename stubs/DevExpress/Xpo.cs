// Stand-in for DevExpress XPO (sessions, persistent objects, collections): objects live in memory, kept in the file the connection names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public interface IDataLayer : IDisposable
    {
        DataStore Store { get; }
    }

    public class SimpleDataLayer : IDataLayer
    {
        public SimpleDataLayer(DataStore store) { Store = store; }
        public DataStore Store { get; private set; }
        public XPDictionary Dictionary { get { return XPDictionary.Instance; } }
        public void Dispose() { }
    }

    /// <summary>
    /// This class adds nothing to SimpleDataLayer here. XPO's ThreadSafeDataLayer lets several
    /// threads use one layer at once.
    /// </summary>
    public class ThreadSafeDataLayer : SimpleDataLayer
    {
        public ThreadSafeDataLayer(DataStore store) : base(store) { }
    }

    public static class XpoDefault
    {
        public static IDataLayer DataLayer { get; set; }
        public static Session Session { get; set; }
        /// <summary>
        /// The option is ignored: the store is opened from the connection string as it is. XPO's
        /// GetDataLayer picks a database provider from the string and creates the database or
        /// schema as the option asks.
        /// </summary>
        public static IDataLayer GetDataLayer(string connectionString, AutoCreateOption option)
        {
            return new SimpleDataLayer(DataStore.Open(connectionString));
        }
        /// <summary>
        /// The dictionary is dropped here, and all class metadata comes from the one shared
        /// XPDictionary.Instance. XPO builds the layer's metadata from the dictionary passed in.
        /// </summary>
        public static IDataLayer GetDataLayer(string connectionString, DevExpress.Xpo.Metadata.XPDictionary dictionary, AutoCreateOption option) { return GetDataLayer(connectionString, option); }
    }

    /// <summary>A unit of objects read from and written to one data store.</summary>
    public class Session : IDisposable
    {
        internal readonly Dictionary<string, XPBaseObject> loaded = new Dictionary<string, XPBaseObject>();
        internal readonly List<XPBaseObject> newObjects = new List<XPBaseObject>();
        internal readonly List<XPBaseObject> deleted = new List<XPBaseObject>();
        static int nextId;

        public Session() : this(XpoDefault.DataLayer ?? new SimpleDataLayer(DataStore.Open(""))) { }
        public Session(IDataLayer layer) { DataLayer = layer; Id = ++nextId; }
        public IDataLayer DataLayer { get; private set; }
        public int Id { get; private set; }
        public XPDictionary Dictionary { get { return XPDictionary.Instance; } }
        internal DataStore Store { get { return DataLayer.Store; } }
        /// <summary>The object space this session works for, handed to domain logic.</summary>
        public object Owner { get; set; }
        public bool IsObjectsLoading { get; internal set; }
        /// <summary>A property of one of the session's objects has changed.</summary>
        public event EventHandler<ObjectChangeEventArgs> ObjectChanged;
        internal void OnObjectChanged(XPBaseObject obj, ObjectChangeEventArgs e) { if (ObjectChanged != null) ObjectChanged(obj, e); }

        internal void Register(XPBaseObject obj)
        {
            newObjects.Add(obj);
        }

        public bool IsNewObject(object obj)
        {
            XPBaseObject o = obj as XPBaseObject;
            return o != null && newObjects.Contains(o);
        }
        public bool IsObjectToDelete(object obj) { return deleted.Contains(obj as XPBaseObject); }

        public object GetKeyValue(object obj)
        {
            XPBaseObject o = obj as XPBaseObject;
            return o == null ? null : o.GetKey();
        }

        /// <summary>Reads an object's values again from the store, as loaded afresh (its OnLoaded runs); false when the store no longer holds it.</summary>
        internal bool Reload(XPBaseObject obj)
        {
            DataStore.Record record = Store.Find(obj.GetType(), GetKeyValue(obj));
            if (record == null) return false;
            obj.Unload();
            obj.isLoading = true;
            try { record.Fill(obj, this); }
            finally { obj.isLoading = false; }
            obj.dirty = false;
            obj.CallOnLoaded();
            return true;
        }

        internal XPBaseObject Materialize(DataStore.Record record)
        {
            string id = DataStore.Id(record.Type, record.Key);
            XPBaseObject obj;
            if (loaded.TryGetValue(id, out obj))
                return obj;
            obj = XPBaseObject.CreateInstance(record.Type, this, false);
            loaded[id] = obj;
            bool wasLoading = IsObjectsLoading;
            IsObjectsLoading = true;
            obj.isLoading = true;
            try { record.Fill(obj, this); }
            finally { obj.isLoading = false; IsObjectsLoading = wasLoading; }
            obj.dirty = false;
            obj.CallOnLoaded();
            return obj;
        }

        /// <summary>Objects of type (or deriving from it) kept in the store and new here, less those to delete.</summary>
        public IEnumerable<object> GetAll(Type type)
        {
            List<object> result = new List<object>();
            foreach (DataStore.Record r in Store.Records(type))
            {
                XPBaseObject o = Materialize(r);
                if (!deleted.Contains(o)) result.Add(o);
            }
            foreach (XPBaseObject o in newObjects.ToArray())
                if (type.IsInstanceOfType(o) && !deleted.Contains(o)) result.Add(o);
            return result;
        }

        public ICollection GetObjects(Type type, CriteriaOperator criteria)
        {
            return GetAll(type).Where(o => CriteriaEvaluator.Fit(criteria, o)).ToList();
        }
        public IList<T> GetObjects<T>(CriteriaOperator criteria)
        {
            return GetAll(typeof(T)).Where(o => CriteriaEvaluator.Fit(criteria, o)).Cast<T>().ToList();
        }
        public T FindObject<T>(CriteriaOperator criteria)
        {
            return (T)FindObject(typeof(T), criteria);
        }
        public object FindObject(Type type, CriteriaOperator criteria)
        {
            return GetAll(type).FirstOrDefault(o => CriteriaEvaluator.Fit(criteria, o));
        }
        public T GetObjectByKey<T>(object key) { return (T)GetObjectByKey(typeof(T), key); }
        public object GetObjectByKey(Type type, object key)
        {
            if (key == null) return null;
            foreach (XPBaseObject o in newObjects)
                if (type.IsInstanceOfType(o) && Equals(o.GetKey(), key)) return o;
            DataStore.Record r = Store.Find(type, key);
            if (r == null) return null;
            XPBaseObject result = Materialize(r);
            return deleted.Contains(result) ? null : result;
        }
        /// <summary>The object a stored reference names, also while it is deleted here and not yet committed (an aggregated part read then still finds its owner).</summary>
        internal object Referenced(DataStore.RefKey r)
        {
            DataStore.Record record = Store.Find(r.Type, r.Key);
            return record == null ? GetObjectByKey(r.Type, r.Key) : Materialize(record);
        }
        /// <summary>The same object as read by this session.</summary>
        public T GetObject<T>(T obj)
        {
            XPBaseObject o = obj as XPBaseObject;
            if (o == null || o.Session == this) return obj;
            return (T)GetObjectByKey(o.GetType(), o.GetKey());
        }

        /// <summary>Objects of this session whose stored members refer to the object.</summary>
        public ICollection CollectReferencingObjects(object target)
        {
            List<object> result = new List<object>();
            foreach (DataStore.Record r in Store.Records(typeof(object)))
                if (r.Values.Values.OfType<DataStore.RefKey>().Any(k => Equals(k.Key, GetKeyValue(target))))
                    result.Add(Materialize(r));
            return result;
        }
        public XPClassInfo GetClassInfo(object obj) { return Dictionary.GetClassInfo(obj.GetType()); }

        public void Delete(object obj)
        {
            XPBaseObject o = obj as XPBaseObject;
            if (o == null || deleted.Contains(o)) return;
            deleted.Add(o);
            try { o.CallOnDeleting(); }
            catch { deleted.Remove(o); throw; }
            o.isDeleted = true;
            o.CallOnDeleted();
        }
        public void Delete(ICollection objects)
        {
            foreach (object o in objects.Cast<object>().ToList()) Delete(o);
        }
        /// <summary>
        /// Save only marks the object as changed, and nothing is written until CommitChanges. XPO's
        /// plain Session, outside an explicit transaction, writes the object to the database at
        /// once.
        /// </summary>
        public void Save(object obj) { XPBaseObject o = obj as XPBaseObject; if (o != null) o.dirty = true; }

        /// <summary>
        /// No transaction is started. CommitTransaction writes every pending change and
        /// RollbackTransaction drops them, whether or not BeginTransaction was called.
        /// </summary>
        public virtual void BeginTransaction() { }
        public virtual void CommitTransaction() { CommitChanges(); }
        public virtual void RollbackTransaction() { DropChanges(); }

        /// <summary>Runs OnSaving on the changed objects, writes them and the deletions to the store.</summary>
        public virtual void CommitChanges()
        {
            List<XPBaseObject> saved = new List<XPBaseObject>();
            for (int pass = 0; pass < 10; pass++)
            {
                List<XPBaseObject> toSave = newObjects.Concat(loaded.Values).Concat(deleted).Distinct()
                    .Where(o => (o.dirty || newObjects.Contains(o) || deleted.Contains(o)) && !saved.Contains(o)).ToList();
                if (toSave.Count == 0) break;
                foreach (XPBaseObject o in toSave) { o.CallOnSaving(); saved.Add(o); }
            }
            foreach (XPBaseObject o in saved) if (!deleted.Contains(o)) Store.Write(o);
            foreach (XPBaseObject o in deleted) if (!newObjects.Contains(o)) Store.Remove(o);
            foreach (XPBaseObject o in newObjects) if (!deleted.Contains(o)) loaded[DataStore.Id(DataStore.RootType(o.GetType()), o.GetKey())] = o;
            newObjects.Clear();
            deleted.Clear();
            Store.Flush();
            foreach (XPBaseObject o in saved) { o.dirty = false; o.CallOnSaved(); }
        }

        /// <summary>The new objects and deletions are dropped; the changed objects take the store's values again (those it no longer holds are dropped).</summary>
        public void DropChanges()
        {
            foreach (XPBaseObject o in deleted) o.isDeleted = false;
            newObjects.Clear();
            deleted.Clear();
            foreach (KeyValuePair<string, XPBaseObject> entry in loaded.ToList())
                if (entry.Value.dirty && !Reload(entry.Value)) loaded.Remove(entry.Key);
        }

        public bool IsModified { get { return newObjects.Count > 0 || deleted.Count > 0 || loaded.Values.Any(o => o.dirty); } }
        /// <summary>The new, changed and deleted objects not committed yet.</summary>
        public IList ModifiedObjects { get { return newObjects.Concat(loaded.Values.Where(o => o.dirty)).Concat(deleted).Distinct().ToList(); } }

        /// <summary>The loaded objects not changed here take the store's values again; those the store no longer holds are dropped.</summary>
        public void Refresh()
        {
            foreach (KeyValuePair<string, XPBaseObject> entry in loaded.ToList())
                if (!entry.Value.dirty && !deleted.Contains(entry.Value) && !Reload(entry.Value)) loaded.Remove(entry.Key);
        }

        public void Dispose() { }
    }

    public class UnitOfWork : Session
    {
        public UnitOfWork() { }
        public UnitOfWork(IDataLayer layer) : base(layer) { }
    }

    public class NestedUnitOfWork : UnitOfWork
    {
        /// <summary>
        /// The nested unit works on the parent's data layer, so committing it writes straight to
        /// the store, and its objects are not the parent's instances. In XPO, committing a
        /// NestedUnitOfWork passes its changes to the parent session, which writes them when it
        /// commits.
        /// </summary>
        public NestedUnitOfWork(Session parent) : base(parent.DataLayer) { }
    }

    public interface IXPSimpleObject { Session Session { get; } }

    /// <summary>A persistent object: its public properties with a setter are kept in the store.</summary>
    [NonPersistent]
    public abstract class XPBaseObject : IXPSimpleObject, INotifyPropertyChanged
    {
        internal bool isLoading, dirty, isDeleted;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<string, IList> collections = new Dictionary<string, IList>();
        internal Dictionary<string, List<object>> storedCollections = new Dictionary<string, List<object>>();

        /// <summary>An object made by the caller (not read from the store) is new in its session.</summary>
        protected XPBaseObject(Session session)
        {
            Session = session;
            if (session != null && !session.IsObjectsLoading)
            {
                InitKey();
                session.Register(this);
                AfterConstruction();
            }
        }

        internal static XPBaseObject CreateInstance(Type type, Session session, bool isNew)
        {
            if (type.IsInterface)
                type = DevExpress.ExpressApp.DC.DcRuntime.GetImplType(type);
            bool wasLoading = session.IsObjectsLoading;
            session.IsObjectsLoading = !isNew;
            try { return (XPBaseObject)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { session }, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            finally { session.IsObjectsLoading = wasLoading; }
        }

        // XPO's own members, which no view shows.
        [Browsable(false)] public Session Session { get; private set; }
        [Browsable(false)] public XPClassInfo ClassInfo { get { return XPDictionary.Instance.GetClassInfo(GetType()); } }
        [Browsable(false)] public object This { get { return this; } }
        [Browsable(false)] public bool IsLoading { get { return isLoading; } }
        [Browsable(false)] public bool IsDeleted { get { return isDeleted; } }
        public event PropertyChangedEventHandler PropertyChanged;
        public event ObjectChangeEventHandler Changed;

        internal virtual void InitKey() { }
        /// <summary>Before the object is read again: it is loaded afresh, as XPO's reload makes a new instance.</summary>
        internal virtual void Unload() { }
        internal virtual object GetKey()
        {
            PropertyInfo key = DataStore.KeyProperty(GetType());
            return key == null ? null : key.GetValue(this, null);
        }

        public virtual void AfterConstruction() { }
        protected virtual void OnLoaded() { }
        protected virtual void OnSaving() { }
        protected virtual void OnSaved() { }
        protected virtual void OnDeleting() { }
        protected virtual void OnDeleted() { }
        protected virtual void Invalidate(bool disposing) { }
        protected virtual void OnChanged(string propertyName, object oldValue, object newValue)
        {
            if (isLoading) return;
            dirty = true;
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            ObjectChangeEventArgs args = new ObjectChangeEventArgs(propertyName, oldValue, newValue);
            if (Changed != null) Changed(this, args);
            if (Session != null) Session.OnObjectChanged(this, args);
        }
        internal void CallOnLoaded() { OnLoaded(); }
        internal void CallOnSaving() { OnSaving(); }
        internal void CallOnSaved() { OnSaved(); }
        internal void CallOnDeleting() { OnDeleting(); }
        internal void CallOnDeleted() { OnDeleted(); }

        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue)
        {
            if (Equals(propertyValueHolder, newValue)) return false;
            T old = propertyValueHolder;
            propertyValueHolder = newValue;
            OnChanged(propertyName, old, newValue);
            return true;
        }
        protected bool SetPropertyValue<T>(string propertyName, T newValue)
        {
            object old;
            values.TryGetValue(propertyName, out old);
            if (Equals(old, newValue) && values.ContainsKey(propertyName)) return false;
            values[propertyName] = newValue;
            OnChanged(propertyName, old, newValue);
            return true;
        }
        protected bool SetPropertyValue(string propertyName, object newValue) { return SetPropertyValue<object>(propertyName, newValue); }
        protected T GetPropertyValue<T>(string propertyName)
        {
            object v;
            if (values.TryGetValue(propertyName, out v) && v != null) return (T)v;
            return default(T);
        }
        protected object GetPropertyValue(string propertyName) { return GetPropertyValue<object>(propertyName); }
        public virtual object GetMemberValue(string propertyName) { return ObjectValue.Get(this, propertyName); }
        public virtual void SetMemberValue(string propertyName, object newValue) { ObjectValue.Set(this, propertyName, newValue); }

        /// <summary>The collection kept under the association name; items added are kept with this object.</summary>
        protected XPCollection<T> GetCollection<T>(string propertyName)
        {
            IList list;
            if (!collections.TryGetValue(propertyName, out list))
            {
                XPCollection<T> c = new XPCollection<T>(Session, false);
                c.Owner = this;
                List<object> keys;
                if (storedCollections.TryGetValue(propertyName, out keys))
                    foreach (object k in keys)
                    {
                        object item = Session.GetObjectByKey(((DataStore.RefKey)k).Type, ((DataStore.RefKey)k).Key);
                        if (item != null) c.AddLoaded((T)item);
                    }
                list = c;
                collections[propertyName] = list;
                // Many-to-many: the objects whose collection of the same association holds this one.
                PropertyInfo own = ObjectValue.FindProperty(GetType(), propertyName);
                AssociationAttribute association = own == null ? null : (AssociationAttribute)own.GetCustomAttributes(typeof(AssociationAttribute), true).FirstOrDefault();
                PropertyInfo back = association == null ? null : typeof(T).GetProperties().FirstOrDefault(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericArguments()[0].IsInstanceOfType(this)
                    && p.GetCustomAttributes(typeof(AssociationAttribute), true).Cast<AssociationAttribute>().Any(a => a.Name == association.Name));
                if (back != null && Session != null)
                    foreach (T other in Session.GetAll(typeof(T)).Cast<T>())
                        if (!c.Contains(other) && ((IEnumerable)back.GetValue(other, null)).Cast<object>().Contains(this)) c.AddLoaded(other);
            }
            return (XPCollection<T>)list;
        }
        internal IEnumerable<KeyValuePair<string, IList>> Collections
        {
            get
            {
                foreach (string name in storedCollections.Keys.ToList())
                    if (!collections.ContainsKey(name))
                    {
                        MethodInfo m = typeof(XPBaseObject).GetMethod("GetCollection", BindingFlags.Instance | BindingFlags.NonPublic);
                        Type itemType = ObjectValue.CollectionItemType(this, name) ?? typeof(object);
                        m.MakeGenericMethod(itemType).Invoke(this, new object[] { name });
                    }
                return collections.ToList();
            }
        }

        public void Save() { Session.Save(this); }
        public void Delete() { Session.Delete(this); }
        /// <summary>
        /// The body is empty, so the object keeps its current values. XPO's Reload reads the
        /// object's values again from the database.
        /// </summary>
        public void Reload() { }
    }

    public delegate void ObjectChangeEventHandler(object sender, ObjectChangeEventArgs e);
    public class ObjectChangeEventArgs : EventArgs
    {
        public ObjectChangeEventArgs(string propertyName, object oldValue, object newValue) { PropertyName = propertyName; OldValue = oldValue; NewValue = newValue; }
        public string PropertyName { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    [NonPersistent]
    public abstract class XPCustomObject : XPBaseObject
    {
        protected XPCustomObject(Session session) : base(session) { }
    }

    /// <summary>Persistent object keyed by an integer numbered by the store.</summary>
    [NonPersistent]
    public abstract class XPObject : XPCustomObject
    {
        protected XPObject(Session session) : base(session) { }
        [Key(true)]
        public int Oid { get; internal set; }
        /// <summary>
        /// The key is taken from the store as soon as the object is constructed, so a new XPObject
        /// already has its final Oid before any commit. In XPO a new object's Oid stays -1 until it
        /// is saved.
        /// </summary>
        internal override void InitKey() { Oid = Session.Store.NextNumber(DataStore.RootType(GetType())); }
        internal override object GetKey() { return Oid; }
    }

    /// <summary>A list of persistent objects: either the items of a query, or the items kept with an owner.</summary>
    public class XPCollection<T> : IList<T>, IList, IBindingList
    {
        readonly List<T> items = new List<T>();
        readonly Session session;
        readonly CriteriaOperator criteria;
        bool loaded;

        public XPCollection(Session session) : this(session, (CriteriaOperator)null) { }
        /// <summary>
        /// The sorting argument is ignored, and the collection never sorts (IBindingList reports no
        /// sorting support). The constructor's criteria is kept apart from the Criteria property,
        /// which reads null until it is set and then filters the items already loaded. In XPO the
        /// constructor's criteria is the collection's Criteria, and sorting is applied.
        /// </summary>
        public XPCollection(Session session, CriteriaOperator criteria, params SortProperty[] sorting)
        {
            this.session = session;
            this.criteria = criteria;
        }
        public XPCollection(Session session, bool loadingEnabled) { this.session = session; loaded = !loadingEnabled; }
        public XPCollection(Session session, IEnumerable originalCollection) { this.session = session; loaded = true; foreach (object o in originalCollection) items.Add((T)o); }
        internal object Owner { get; set; }
        /// <summary>The properties a grid shows, separated by ';'.</summary>
        public string DisplayableProperties { get; set; }
        public Session Session { get { return session; } }
        public CriteriaOperator Criteria { get; set; }

        List<T> Items
        {
            get
            {
                if (!loaded)
                {
                    loaded = true;
                    items.AddRange(session.GetObjects<T>(criteria));
                }
                if (Criteria is object)
                    return items.Where(o => CriteriaEvaluator.Fit(Criteria, o)).ToList();
                return items;
            }
        }
        internal void AddLoaded(T item) { items.Add(item); }
        void Changed()
        {
            XPBaseObject owner = Owner as XPBaseObject;
            if (owner != null && !owner.isLoading) owner.dirty = true;
            if (ListChanged != null) ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        public T this[int index] { get { return Items[index]; } set { Items[index] = value; Changed(); } }
        public int Count { get { return Items.Count; } }
        public bool IsReadOnly { get { return false; } }
        public void Add(T item) { if (!Items.Contains(item)) { items.Add(item); Changed(); } }
        public void AddRange(IEnumerable<T> list) { foreach (T t in list) Add(t); }
        public void Clear() { Items.Clear(); Changed(); }
        public bool Contains(T item) { return Items.Contains(item); }
        public void CopyTo(T[] array, int arrayIndex) { Items.CopyTo(array, arrayIndex); }
        public IEnumerator<T> GetEnumerator() { return Items.ToList().GetEnumerator(); }
        public int IndexOf(T item) { return Items.IndexOf(item); }
        public void Insert(int index, T item) { items.Insert(index, item); Changed(); }
        public bool Remove(T item) { bool r = items.Remove(item); Changed(); return r; }
        public void RemoveAt(int index) { items.RemoveAt(index); Changed(); }
        public void Reload() { if (criteria is object || Owner == null) { loaded = false; items.Clear(); } }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        object IList.this[int index] { get { return this[index]; } set { this[index] = (T)value; } }
        bool IList.IsFixedSize { get { return false; } }
        int IList.Add(object value) { Add((T)value); return IndexOf((T)value); }
        bool IList.Contains(object value) { return value is T && Contains((T)value); }
        int IList.IndexOf(object value) { return value is T ? IndexOf((T)value) : -1; }
        void IList.Insert(int index, object value) { Insert(index, (T)value); }
        void IList.Remove(object value) { Remove((T)value); }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)Items).CopyTo(array, index); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }

        public event ListChangedEventHandler ListChanged;
        bool IBindingList.AllowEdit { get { return true; } }
        bool IBindingList.AllowNew { get { return false; } }
        bool IBindingList.AllowRemove { get { return true; } }
        bool IBindingList.IsSorted { get { return false; } }
        ListSortDirection IBindingList.SortDirection { get { return ListSortDirection.Ascending; } }
        PropertyDescriptor IBindingList.SortProperty { get { return null; } }
        bool IBindingList.SupportsChangeNotification { get { return true; } }
        bool IBindingList.SupportsSearching { get { return false; } }
        bool IBindingList.SupportsSorting { get { return false; } }
        void IBindingList.AddIndex(PropertyDescriptor property) { }
        object IBindingList.AddNew() { throw new NotSupportedException(); }
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) { }
        int IBindingList.Find(PropertyDescriptor property, object key) { return -1; }
        void IBindingList.RemoveIndex(PropertyDescriptor property) { }
        void IBindingList.RemoveSort() { }
    }

    public class XPCollection : XPCollection<object>
    {
        public XPCollection(Session session, Type objType, CriteriaOperator criteria) : base(session, session.GetObjects(objType, criteria)) { }
    }

    /// <summary>The objects of a type in a session, as a grid's data source: read when the grid asks for them.</summary>
    public class XPServerCollectionSource : IListSource
    {
        public XPServerCollectionSource(Session session, Type objectType) { Session = session; ObjectType = objectType; }
        public Session Session { get; private set; }
        public Type ObjectType { get; private set; }
        public string DisplayableProperties { get; set; }
        bool IListSource.ContainsListCollection { get { return false; } }
        IList list;
        /// <summary>
        /// The list is built on the first call with every object of the type and is kept from then
        /// on, so later changes to the session do not reach it. XPO's server-mode source fetches
        /// rows from the database as the grid asks for them.
        /// </summary>
        IList IListSource.GetList() { return list ?? (list = new XPCollection(Session, ObjectType, null)); }
    }

    public class SortProperty
    {
        public SortProperty(string propertyName, DevExpress.Xpo.DB.SortingDirection direction) { PropertyName = propertyName; Direction = direction; }
        public string PropertyName { get; set; }
        public DevExpress.Xpo.DB.SortingDirection Direction { get; set; }
    }
}

namespace DevExpress.Xpo.DB
{
    public enum AutoCreateOption { DatabaseAndSchema, SchemaOnly, None, SchemaAlreadyExists }
    public enum SortingDirection { Ascending, Descending }

    public static class AccessConnectionProvider
    {
        public static string GetConnectionString(string database)
        {
            return "XpoProvider=MSAccess;Provider=Microsoft.Jet.OLEDB.4.0;Mode=Share Deny None;data source=" + database + ";user id=Admin;password=;";
        }
    }
}

namespace DevExpress.Xpo.Metadata
{
    public class XPDictionary
    {
        internal static readonly XPDictionary Instance = new XPDictionary();
        readonly Dictionary<Type, XPClassInfo> infos = new Dictionary<Type, XPClassInfo>();
        public XPClassInfo GetClassInfo(Type type)
        {
            if (type == null) return null;
            XPClassInfo info;
            if (!infos.TryGetValue(type, out info)) infos[type] = info = new XPClassInfo(type);
            return info;
        }
        public XPClassInfo QueryClassInfo(Type type) { return GetClassInfo(type); }
        public ICollection<XPClassInfo> Classes { get { return infos.Values; } }
    }

    public class XPClassInfo
    {
        internal XPClassInfo(Type type) { ClassType = type; }
        public Type ClassType { get; private set; }
        public string FullName { get { return ClassType.FullName; } }
        public bool IsPersistent
        {
            get { return ClassType.IsInterface || (typeof(DevExpress.Xpo.XPBaseObject).IsAssignableFrom(ClassType) && !ClassType.IsDefined(typeof(NonPersistentAttribute), false)); }
        }
        public XPClassInfo BaseClass { get { return ClassType.BaseType == null || ClassType.BaseType == typeof(object) ? null : XPDictionary.Instance.GetClassInfo(ClassType.BaseType); } }
        public XPMemberInfo FindMember(string name)
        {
            PropertyInfo p = DevExpress.Xpo.ObjectValue.FindProperty(ClassType, name);
            return p == null ? null : new XPMemberInfo(p);
        }
        /// <summary>
        /// A missing member gives null here, the same as FindMember. XPO's GetMember throws when
        /// the class has no member of that name.
        /// </summary>
        public XPMemberInfo GetMember(string name) { return FindMember(name); }
        public IEnumerable<XPMemberInfo> Members { get { return DevExpress.Xpo.ObjectValue.Properties(ClassType).Select(p => new XPMemberInfo(p)); } }
        /// <summary>
        /// This returns every property Members lists, including those marked NonPersistent. XPO's
        /// list holds only the persistent ones.
        /// </summary>
        public IEnumerable<XPMemberInfo> PersistentProperties { get { return Members; } }
        public bool IsAssignableTo(XPClassInfo other) { return other.ClassType.IsAssignableFrom(ClassType); }
    }

    public class XPMemberInfo
    {
        readonly PropertyInfo property;
        internal XPMemberInfo(PropertyInfo property) { this.property = property; }
        public string Name { get { return property.Name; } }
        public Type MemberType { get { return property.PropertyType; } }
        public bool IsPersistent { get { return !property.IsDefined(typeof(NonPersistentAttribute), true); } }
        public object GetValue(object obj) { return property.GetValue(obj, null); }
        public void SetValue(object obj, object value) { property.SetValue(obj, value, null); }
        public bool HasAttribute(Type attributeType) { return property.IsDefined(attributeType, true); }
        public Attribute GetAttributeInfo(Type attributeType) { return (Attribute)property.GetCustomAttributes(attributeType, true).FirstOrDefault(); }
    }
}
