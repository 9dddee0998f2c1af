// Stand-in for the XPO data store: the committed objects of one connection, kept as records in memory and written to the file the connection names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DevExpress.ExpressApp.DC;

namespace DevExpress.Xpo
{
    /// <summary>
    /// Persistent objects live here instead of in a database. Each object is a Record in a
    /// dictionary keyed by its root type's name and its key. Flush writes the whole dictionary as
    /// XML, and the constructor reads it back. Nothing is sent through an XPO connection provider.
    /// </summary>
    public class DataStore
    {
        static readonly Dictionary<string, DataStore> open = new Dictionary<string, DataStore>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Record> records = new Dictionary<string, Record>();
        readonly string file;

        public class RefKey
        {
            public RefKey(Type type, object key) { Type = type; Key = key; }
            public Type Type;
            public object Key;
        }

        public class Record
        {
            public Type Type;
            public object Key;
            public Dictionary<string, object> Values = new Dictionary<string, object>();

            internal void Fill(XPBaseObject obj, Session session)
            {
                foreach (KeyValuePair<string, object> v in Values)
                {
                    if (v.Key.StartsWith("@"))
                    {
                        obj.storedCollections[v.Key.Substring(1)] = ((IEnumerable)v.Value).Cast<object>().ToList();
                        continue;
                    }
                    object value = v.Value;
                    RefKey r = value as RefKey;
                    if (r != null)
                        value = session.Referenced(r);
                    try { ObjectValue.Set(obj, v.Key, value); }
                    catch (Exception) { }
                }
            }
        }

        DataStore(string file)
        {
            this.file = file;
            if (!string.IsNullOrEmpty(file) && File.Exists(file) && new FileInfo(file).Length > 0)
                Load();
        }

        /// <summary>The store a connection string names by its data source; one per file in a process.</summary>
        public static DataStore Open(string connectionString)
        {
            string path = FileOf(connectionString);
            lock (open)
            {
                DataStore s;
                // With no data source named, every call gives a new store that is shared with no
                // other call and that Flush never writes. Its objects last only while something
                // holds the store.
                if (path.Length == 0) return new DataStore("");
                if (!open.TryGetValue(path, out s)) open[path] = s = new DataStore(path);
                return s;
            }
        }

        /// <summary>Forgets the stores read so far, so the next Open reads the file again.</summary>
        public static void Reset() { lock (open) open.Clear(); }

        public static string FileOf(string connectionString)
        {
            foreach (string part in (connectionString ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0) continue;
                string name = part.Substring(0, eq).Trim().ToLowerInvariant();
                if (name == "data source" || name == "datasource" || name == "file")
                    return Path.GetFullPath(part.Substring(eq + 1).Trim().Trim('"'));
            }
            return "";
        }

        public string FileName { get { return file; } }

        internal static Type RootType(Type type)
        {
            while (type.BaseType != null && type.BaseType.Assembly != typeof(DataStore).Assembly && type.BaseType != typeof(object))
                type = type.BaseType;
            return type;
        }
        internal static string Id(Type type, object key) { return RootType(type).FullName + "|" + Convert.ToString(key, CultureInfo.InvariantCulture); }

        internal static PropertyInfo KeyProperty(Type type)
        {
            return ObjectValue.Properties(type).FirstOrDefault(p => p.IsDefined(typeof(KeyAttribute), true)) ?? ObjectValue.FindProperty(type, "Oid");
        }

        internal IEnumerable<Record> Records(Type type)
        {
            lock (records) return records.Values.Where(r => type.IsAssignableFrom(r.Type)).ToList();
        }
        internal Record Find(Type type, object key)
        {
            lock (records) return records.Values.FirstOrDefault(r => type.IsAssignableFrom(r.Type) && Equals(r.Key, key));
        }
        internal int NextNumber(Type root)
        {
            // Integer keys are counted from memory rather than by the database: one past the
            // largest int key kept under the same root type. For example, with keys 3 and 7 the
            // next is 8; with none kept it is 1.
            lock (records) return records.Values.Where(r => RootType(r.Type) == root && r.Key is int).Select(r => (int)r.Key).DefaultIfEmpty(0).Max() + 1;
        }

        internal void Write(XPBaseObject obj)
        {
            Record r = new Record { Type = obj.GetType(), Key = obj.GetKey() };
            foreach (PropertyInfo p in ObjectValue.Properties(obj.GetType()))
            {
                object v;
                try { v = ObjectValue.GetStored(obj, p); }
                catch (Exception) { continue; }
                r.Values[p.Name] = ToStored(v);
            }
            foreach (KeyValuePair<string, IList> c in obj.Collections)
                r.Values["@" + c.Key] = c.Value.Cast<object>().Select(ToStored).OfType<RefKey>().ToList();
            lock (records) records[Id(r.Type, r.Key)] = r;
        }
        static object ToStored(object v)
        {
            XPBaseObject o = v as XPBaseObject;
            return o == null ? v : new RefKey(o.GetType(), o.GetKey());
        }
        internal void Remove(XPBaseObject obj)
        {
            lock (records) records.Remove(Id(obj.GetType(), obj.GetKey()));
        }

        /// <summary>Writes every record to the file, when the connection names one.</summary>
        public void Flush()
        {
            if (string.IsNullOrEmpty(file)) return;
            XElement root = new XElement("XpoStore");
            lock (records)
                foreach (Record r in records.Values)
                {
                    XElement o = new XElement("O", new XAttribute("t", TypeName(r.Type)), Value("k", r.Key));
                    foreach (KeyValuePair<string, object> v in r.Values)
                    {
                        if (v.Key.StartsWith("@"))
                            o.Add(new XElement("C", new XAttribute("n", v.Key.Substring(1)),
                                ((IEnumerable)v.Value).Cast<RefKey>().Select(k => Value("R", k))));
                        else
                        {
                            XElement e = Value("V", v.Value);
                            e.Add(new XAttribute("n", v.Key));
                            o.Add(e);
                        }
                    }
                    root.Add(o);
                }
            string dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            root.Save(file);
        }

        void Load()
        {
            XElement root = XElement.Load(file);
            foreach (XElement o in root.Elements("O"))
            {
                Type type = TypeOf((string)o.Attribute("t"));
                // A record whose type no loaded assembly can supply is dropped. The next Flush
                // rewrites the file from memory only, so that object is gone from the file too.
                if (type == null) continue;
                Record r = new Record { Type = type, Key = Parse(o.Element("k")) };
                foreach (XElement v in o.Elements("V"))
                    r.Values[(string)v.Attribute("n")] = Parse(v);
                foreach (XElement c in o.Elements("C"))
                    r.Values["@" + (string)c.Attribute("n")] = c.Elements("R").Select(Parse).OfType<RefKey>().ToList();
                records[Id(r.Type, r.Key)] = r;
            }
        }

        static string TypeName(Type type)
        {
            Type dc = DcRuntime.EntityOf(type);
            if (dc != null) return "dc:" + dc.FullName + ", " + dc.Assembly.GetName().Name;
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }
        static Type TypeOf(string name)
        {
            bool dc = name.StartsWith("dc:");
            if (dc) name = name.Substring(3);
            Type t = Type.GetType(name, false);
            if (t == null)
            {
                string plain = name.Split(',')[0];
                t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(plain, false)).FirstOrDefault(x => x != null);
            }
            if (t != null && dc) t = DcRuntime.GetImplType(t);
            return t;
        }

        static XElement Value(string tag, object v)
        {
            XElement e = new XElement(tag);
            RefKey r = v as RefKey;
            if (v == null) e.Add(new XAttribute("vt", "null"));
            else if (r != null) { e.Add(new XAttribute("vt", "ref"), new XAttribute("t", TypeName(r.Type))); e.Add(Value("k", r.Key)); }
            else if (v is Type) { e.Add(new XAttribute("vt", "type")); e.Value = ((Type)v).AssemblyQualifiedName; }
            else if (v is byte[]) { e.Add(new XAttribute("vt", "bytes")); e.Value = Convert.ToBase64String((byte[])v); }
            else if (v is DateTime) { e.Add(new XAttribute("vt", "date")); e.Value = ((DateTime)v).Ticks.ToString(CultureInfo.InvariantCulture); }
            else if (v is Guid) { e.Add(new XAttribute("vt", "guid")); e.Value = v.ToString(); }
            else if (v is TimeSpan) { e.Add(new XAttribute("vt", "span")); e.Value = ((TimeSpan)v).Ticks.ToString(CultureInfo.InvariantCulture); }
            else if (v is Enum) { e.Add(new XAttribute("vt", TypeName(v.GetType()))); e.Value = Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture); }
            else if (v is IConvertible) { e.Add(new XAttribute("vt", v.GetType().FullName)); e.Value = Convert.ToString(v, CultureInfo.InvariantCulture); }
            else e.Add(new XAttribute("vt", "null"));
            return e;
        }

        static object Parse(XElement e)
        {
            string vt = (string)e.Attribute("vt");
            switch (vt)
            {
                case "null": return null;
                case "ref":
                    Type rt = TypeOf((string)e.Attribute("t"));
                    return rt == null ? null : new RefKey(rt, Parse(e.Element("k")));
                case "type": return Type.GetType(e.Value, false);
                case "bytes": return Convert.FromBase64String(e.Value);
                case "date": return new DateTime(long.Parse(e.Value, CultureInfo.InvariantCulture));
                case "guid": return new Guid(e.Value);
                case "span": return new TimeSpan(long.Parse(e.Value, CultureInfo.InvariantCulture));
            }
            Type t = Type.GetType(vt, false) ?? TypeOf(vt);
            // A value whose declared type cannot be found reads back as null rather than failing
            // the load.
            if (t == null) return null;
            if (t.IsEnum) return Enum.ToObject(t, long.Parse(e.Value, CultureInfo.InvariantCulture));
            return Convert.ChangeType(e.Value, t, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Reads and writes members of persistent objects by name.</summary>
    public static class ObjectValue
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<PropertyInfo>> cache = new Dictionary<Type, List<PropertyInfo>>();

        public static PropertyInfo FindProperty(Type type, string name)
        {
            if (type == null) return null;
            Type entity = DcRuntime.EntityOf(type);
            if (entity != null || type.IsInterface)
            {
                Type i = entity ?? type;
                return new[] { i }.Concat(i.GetInterfaces()).Select(x => x.GetProperty(name)).FirstOrDefault(p => p != null)
                    ?? (entity != null ? FindProperty(typeof(DCBaseObject), name) : null);
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperties(All).FirstOrDefault(x => x.Name == name && x.GetIndexParameters().Length == 0);
                if (p != null) return p;
            }
            return null;
        }

        /// <summary>The stored members of a type: properties with a getter and a setter of a value or persistent kind.</summary>
        public static List<PropertyInfo> Properties(Type type)
        {
            lock (cache)
            {
                List<PropertyInfo> list;
                if (cache.TryGetValue(type, out list)) return list;
                list = new List<PropertyInfo>();
                Type entity = DcRuntime.EntityOf(type);
                if (entity != null)
                {
                    list.Add(FindProperty(typeof(DCBaseObject), "Oid"));
                    foreach (Type i in new[] { entity }.Concat(entity.GetInterfaces()))
                        foreach (PropertyInfo p in i.GetProperties())
                            if (p.CanWrite && p.CanRead && !p.IsDefined(typeof(NonPersistentDcAttribute), true) && IsStored(p.PropertyType) && !list.Any(x => x.Name == p.Name))
                                list.Add(p);
                }
                else
                    for (Type t = type; t != null && t != typeof(XPBaseObject) && t != typeof(object); t = t.BaseType)
                        foreach (PropertyInfo p in t.GetProperties(All))
                            if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(NonPersistentAttribute), true)
                                && IsStored(p.PropertyType) && !list.Any(x => x.Name == p.Name))
                                list.Add(p);
                cache[type] = list;
                return list;
            }
        }

        static bool IsStored(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(Guid)
                || t == typeof(TimeSpan) || t == typeof(Type) || t == typeof(byte[]))
                return true;
            if (typeof(XPBaseObject).IsAssignableFrom(t)) return true;
            return t.IsInterface && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        internal static object GetStored(object obj, PropertyInfo p)
        {
            DCBaseObject dc = obj as DCBaseObject;
            if (dc != null && p.DeclaringType.IsInterface) return dc.GetStored(p.Name);
            return p.GetValue(obj, null);
        }

        internal static Type CollectionItemType(object obj, string name)
        {
            PropertyInfo p = FindProperty(obj.GetType(), name);
            if (p != null && p.PropertyType.IsGenericType) return p.PropertyType.GetGenericArguments()[0];
            return null;
        }

        /// <summary>The value of a member path such as "Patient.LastName"; "This" is the object itself.</summary>
        public static object Get(object obj, string path)
        {
            foreach (string name in path.Split('.'))
            {
                if (obj == null) return null;
                if (name == "This" || name == "this") continue;
                PropertyInfo p = FindProperty(obj.GetType(), name);
                if (p == null)
                {
                    DCBaseObject dc = obj as DCBaseObject;
                    if (dc != null) { obj = dc.GetStored(name); continue; }
                    throw new InvalidOperationException("Property '" + name + "' not found in " + obj.GetType().FullName);
                }
                obj = p.GetValue(obj, null);
            }
            return obj;
        }

        public static void Set(object obj, string name, object value)
        {
            DCBaseObject dc = obj as DCBaseObject;
            if (dc != null && name != "Oid") { dc.SetStored(name, value); return; }
            PropertyInfo p = FindProperty(obj.GetType(), name);
            // A name with no matching property is ignored, so Record.Fill simply skips values for
            // members the type no longer has.
            if (p == null) return;
            if (value != null && !p.PropertyType.IsInstanceOfType(value))
            {
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                value = t.IsEnum ? Enum.ToObject(t, value) : Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
            }
            p.SetValue(obj, value, null);
        }
    }
}
