// Stand-in for XAF Domain Components (DevExpress.ExpressApp.DC): builds a persistent class for each domain component interface at run time and routes its members to the [DomainLogic] classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.DC
{
    /// <summary>Base of the classes built for domain component interfaces: keeps member values by name.</summary>
    [NonPersistent]
    public abstract class DCBaseObject : XPCustomObject
    {
        readonly Dictionary<string, object> stored = new Dictionary<string, object>();
        readonly Dictionary<Type, object> logicInstances = new Dictionary<Type, object>();

        protected DCBaseObject(Session session) : base(session) { }

        public Guid Oid { get; internal set; }
        internal override void InitKey() { Oid = Guid.NewGuid(); }
        /// <summary>The domain logic's state goes with the old instance (a patient's busy examinations are counted anew).</summary>
        internal override void Unload() { logicInstances.Clear(); }
        internal override object GetKey() { return Oid; }

        Type Entity { get { return DcRuntime.EntityOf(GetType()); } }
        IObjectSpace ObjectSpace { get { return Session.Owner as IObjectSpace ?? new XPObjectSpace(Session); } }

        public object GetStored(string name)
        {
            object v;
            stored.TryGetValue(name, out v);
            return v;
        }
        public void SetStored(string name, object value)
        {
            object old = GetStored(name);
            stored[name] = value;
            if (!Equals(old, value)) OnChanged(name, old, value);
        }

        public override void AfterConstruction() { base.AfterConstruction(); CallAll("AfterConstruction"); }
        protected override void OnLoaded() { base.OnLoaded(); CallAll("OnLoaded"); }
        protected override void OnSaving() { base.OnSaving(); CallAll("OnSaving"); }
        protected override void OnSaved() { base.OnSaved(); CallAll("OnSaved"); }
        protected override void OnDeleting()
        {
            base.OnDeleting();
            CallAll("OnDeleting");
            foreach (Type i in DcRuntime.Interfaces(Entity))
                foreach (PropertyInfo p in i.GetProperties())
                    if (p.IsDefined(typeof(AggregatedAttribute), true) || p.IsDefined(typeof(DevExpress.Xpo.AggregatedAttribute), true))
                    {
                        object v = p.GetValue(this, null);
                        if (v is XPBaseObject) Session.Delete(v);
                        else if (v is IEnumerable) Session.Delete(((IEnumerable)v).Cast<object>().ToList());
                    }
        }
        protected override void OnDeleted() { base.OnDeleted(); CallAll("OnDeleted"); }

        /// <summary>Runs every logic method of this name, the logic of base interfaces first.</summary>
        void CallAll(string name)
        {
            foreach (Type logic in DcRuntime.LogicTypes(Entity).Reverse())
                foreach (MethodInfo m in logic.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance).Where(x => x.Name == name))
                {
                    object[] call = Arguments(m, new object[0]);
                    if (call != null) Invoke(logic, m, call);
                }
        }

        object Invoke(Type logic, MethodInfo m, object[] call)
        {
            object target = null;
            if (!m.IsStatic && !logicInstances.TryGetValue(logic, out target))
                logicInstances[logic] = target = Activator.CreateInstance(logic);
            try { return m.Invoke(target, call); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        /// <summary>The call of a logic method: this object first when asked for, the object space where asked for, then the arguments.</summary>
        object[] Arguments(MethodInfo m, object[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            int osCount = ps.Count(p => p.ParameterType == typeof(IObjectSpace));
            bool self = ps.Length > 0 && ps[0].ParameterType != typeof(IObjectSpace) && ps[0].ParameterType.IsInstanceOfType(this) && ps.Length - osCount == args.Length + 1;
            if (ps.Length - osCount - (self ? 1 : 0) != args.Length) return null;
            object[] call = new object[ps.Length];
            int a = 0;
            for (int i = 0; i < ps.Length; i++)
            {
                if (i == 0 && self) call[i] = this;
                else if (ps[i].ParameterType == typeof(IObjectSpace)) call[i] = ObjectSpace;
                else
                {
                    object v = args[a++];
                    if (v != null && !ps[i].ParameterType.IsInstanceOfType(v)) return null;
                    call[i] = v;
                }
            }
            return call;
        }

        bool TryLogic(string name, object[] args, out object result)
        {
            foreach (Type logic in DcRuntime.LogicTypes(Entity))
                foreach (MethodInfo m in logic.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance).Where(x => x.Name == name))
                {
                    object[] call = Arguments(m, args);
                    if (call != null) { result = Invoke(logic, m, call); return true; }
                }
            result = null;
            return false;
        }

        /// <summary>Every interface member of the built class comes here.</summary>
        public object DcInvoke(MethodInfo method, object[] args)
        {
            object result = Dispatch(method, args);
            Type type = method.ReturnType;
            if (result == null && type.IsValueType && type != typeof(void)) return Activator.CreateInstance(type);
            return result;
        }

        object Dispatch(MethodInfo method, object[] args)
        {
            object result;
            string name = method.Name;
            if (name.StartsWith("get_") && args.Length == 0)
            {
                string prop = name.Substring(4);
                if (TryLogic("Get_" + prop, args, out result)) return result;
                // A property that no Get_ logic method computes is kept only in this object's
                // in-memory dictionary; XAF's generated class gives such a property a persistent
                // field of its own instead.
                if (stored.TryGetValue(prop, out result)) return result;
                Type type = method.ReturnType;
                if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type))
                    return Related(method, type.GetGenericArguments()[0]);
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (name.StartsWith("set_") && args.Length == 1)
            {
                string prop = name.Substring(4);
                TryLogic("BeforeChange_" + prop, args, out result);
                if (!TryLogic("Set_" + prop, args, out result)) SetStored(prop, args[0]);
                TryLogic("AfterChange_" + prop, args, out result);
                return null;
            }
            TryLogic(name, args, out result);
            return result;
        }

        /// <summary>A list member: the objects whose reference to this interface points here.</summary>
        object Related(MethodInfo getter, Type itemType)
        {
            Type owner = getter.DeclaringType;
            PropertyInfo back = new[] { itemType }.Concat(itemType.GetInterfaces()).SelectMany(i => i.GetProperties())
                .FirstOrDefault(p => p.PropertyType.IsAssignableFrom(owner) && p.PropertyType != typeof(object));
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
            if (back == null) { stored[getter.Name.Substring(4)] = list; return list; }
            foreach (object o in Session.GetAll(itemType))
                if (ReferenceEquals(back.GetValue(o, null), this) || Equals(Session.GetKeyValue(back.GetValue(o, null)), Oid))
                    list.Add(o);
            return list;
        }
    }

    /// <summary>Builds and finds the classes of domain component interfaces.</summary>
    public static class DcRuntime
    {
        static readonly Dictionary<Type, Type> impls = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, Type> entities = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, Type[]> logics = new Dictionary<Type, Type[]>();
        static ModuleBuilder module;

        public static Type EntityOf(Type implType)
        {
            lock (impls)
            {
                Type e;
                return implType != null && entities.TryGetValue(implType, out e) ? e : null;
            }
        }

        internal static IEnumerable<Type> Interfaces(Type entity)
        {
            return new[] { entity }.Concat(entity.GetInterfaces().OrderByDescending(i => i.GetInterfaces().Length));
        }

        /// <summary>Logic classes of the entity and its interfaces, the entity's own first.</summary>
        internal static Type[] LogicTypes(Type entity)
        {
            lock (logics)
            {
                Type[] result;
                if (logics.TryGetValue(entity, out result)) return result;
                List<Type> found = new List<Type>();
                List<Type> all = new List<Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(x => !x.IsDynamic))
                {
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    catch (Exception) { continue; }
                    all.AddRange(types.Where(t => t.IsDefined(typeof(DomainLogicAttribute), false)));
                }
                foreach (Type i in Interfaces(entity))
                    found.AddRange(all.Where(t => t.GetCustomAttributes(typeof(DomainLogicAttribute), false).Cast<DomainLogicAttribute>().Any(d => d.InterfaceType == i)));
                logics[entity] = result = found.Distinct().ToArray();
                return result;
            }
        }

        public static Type GetImplType(Type entity)
        {
            if (!entity.IsInterface) return entity;
            lock (impls)
            {
                Type t;
                if (impls.TryGetValue(entity, out t)) return t;
                if (module == null)
                    module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("DevExpress.DC.Runtime"), AssemblyBuilderAccess.Run).DefineDynamicModule("DevExpress.DC.Runtime");
                TypeBuilder tb = module.DefineType("DC." + entity.FullName, TypeAttributes.Public | TypeAttributes.Class, typeof(DCBaseObject));
                ConstructorBuilder ctor = tb.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { typeof(Session) });
                ILGenerator cil = ctor.GetILGenerator();
                cil.Emit(OpCodes.Ldarg_0);
                cil.Emit(OpCodes.Ldarg_1);
                cil.Emit(OpCodes.Call, typeof(DCBaseObject).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Session) }, null));
                cil.Emit(OpCodes.Ret);
                MethodInfo getMethod = typeof(MethodBase).GetMethod("GetMethodFromHandle", new[] { typeof(RuntimeMethodHandle), typeof(RuntimeTypeHandle) });
                MethodInfo invoke = typeof(DCBaseObject).GetMethod("DcInvoke");
                foreach (Type i in Interfaces(entity))
                {
                    tb.AddInterfaceImplementation(i);
                    foreach (MethodInfo m in i.GetMethods())
                    {
                        Type[] ps = m.GetParameters().Select(p => p.ParameterType).ToArray();
                        MethodBuilder mb = tb.DefineMethod(i.FullName + "." + m.Name, MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot, m.ReturnType, ps);
                        ILGenerator il = mb.GetILGenerator();
                        il.Emit(OpCodes.Ldarg_0);
                        il.Emit(OpCodes.Ldtoken, m);
                        il.Emit(OpCodes.Ldtoken, i);
                        il.Emit(OpCodes.Call, getMethod);
                        il.Emit(OpCodes.Castclass, typeof(MethodInfo));
                        il.Emit(OpCodes.Ldc_I4, ps.Length);
                        il.Emit(OpCodes.Newarr, typeof(object));
                        for (int k = 0; k < ps.Length; k++)
                        {
                            il.Emit(OpCodes.Dup);
                            il.Emit(OpCodes.Ldc_I4, k);
                            il.Emit(OpCodes.Ldarg, k + 1);
                            if (ps[k].IsValueType) il.Emit(OpCodes.Box, ps[k]);
                            il.Emit(OpCodes.Stelem_Ref);
                        }
                        il.Emit(OpCodes.Call, invoke);
                        if (m.ReturnType == typeof(void)) il.Emit(OpCodes.Pop);
                        else if (m.ReturnType.IsValueType) il.Emit(OpCodes.Unbox_Any, m.ReturnType);
                        else il.Emit(OpCodes.Castclass, m.ReturnType);
                        il.Emit(OpCodes.Ret);
                        tb.DefineMethodOverride(mb, m);
                    }
                }
                t = tb.CreateType();
                impls[entity] = t;
                entities[t] = entity;
                return t;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DomainLogicAttribute : Attribute
    {
        public DomainLogicAttribute(Type interfaceType) { InterfaceType = interfaceType; }
        public Type InterfaceType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class DomainComponentAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class NonPersistentDcAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class AggregatedAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class XafDisplayNameAttribute : Attribute
    {
        public XafDisplayNameAttribute(string displayName) { DisplayName = displayName; }
        public string DisplayName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class XafDefaultPropertyAttribute : Attribute
    {
        public XafDefaultPropertyAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class FieldSizeAttribute : Attribute
    {
        public const int Unlimited = -1;
        public FieldSizeAttribute(int size) { Size = size; }
        public int Size { get; private set; }
    }

    public interface IMemberInfo
    {
        string Name { get; }
        string BindingName { get; }
        Type MemberType { get; }
        ITypeInfo Owner { get; }
        bool IsPersistent { get; }
        bool IsList { get; }
        object GetValue(object obj);
        void SetValue(object obj, object value);
        T FindAttribute<T>() where T : Attribute;
    }

    public interface ITypeInfo
    {
        Type Type { get; }
        string Name { get; }
        string FullName { get; }
        bool IsInterface { get; }
        bool IsPersistent { get; }
        bool IsDomainComponent { get; }
        ITypeInfo Base { get; }
        IEnumerable<IMemberInfo> Members { get; }
        IMemberInfo FindMember(string name);
        IMemberInfo KeyMember { get; }
        T FindAttribute<T>() where T : Attribute;
        IEnumerable<ITypeInfo> Descendants { get; }
        IEnumerable<ITypeInfo> Implementors { get; }
    }

    public interface ITypesInfo
    {
        ITypeInfo FindTypeInfo(Type type);
        ITypeInfo FindTypeInfo(string typeName);
        IEnumerable<ITypeInfo> PersistentTypes { get; }
        void RegisterEntity(string name, Type interfaceType);
        void RegisterEntity(Type interfaceType);
        void RegisterSharedPart(Type interfaceType);
        void RefreshInfo(Type type);
    }

    class TypeInfo : ITypeInfo
    {
        public TypeInfo(Type type) { Type = type; }
        public Type Type { get; private set; }
        public string Name { get { return Type.Name; } }
        public string FullName { get { return Type.FullName; } }
        public bool IsInterface { get { return Type.IsInterface; } }
        public bool IsPersistent { get { return IsDomainComponent || (typeof(XPBaseObject).IsAssignableFrom(Type) && !Type.IsDefined(typeof(NonPersistentAttribute), false)); } }
        public bool IsDomainComponent { get { return Type.IsInterface && Type.IsDefined(typeof(DomainComponentAttribute), false); } }
        public ITypeInfo Base { get { return Type.BaseType == null ? null : XafTypesInfo.Instance.FindTypeInfo(Type.BaseType); } }
        public IEnumerable<IMemberInfo> Members
        {
            get
            {
                IEnumerable<PropertyInfo> props = Type.IsInterface ? DcRuntime.Interfaces(Type).SelectMany(i => i.GetProperties()) : Type.GetProperties();
                return props.GroupBy(p => p.Name).Select(g => (IMemberInfo)new MemberInfo(this, g.First()));
            }
        }
        public IMemberInfo FindMember(string name) { return Members.FirstOrDefault(m => m.Name == name); }
        /// <summary>
        /// The key is always looked up by the fixed name Oid in this stub, whereas XAF takes
        /// whichever member the persistence layer marks as the key.
        /// </summary>
        public IMemberInfo KeyMember { get { return FindMember("Oid"); } }
        public T FindAttribute<T>() where T : Attribute { return (T)Type.GetCustomAttributes(typeof(T), true).FirstOrDefault(); }
        public IEnumerable<ITypeInfo> Descendants { get { return Implementors; } }
        public IEnumerable<ITypeInfo> Implementors
        {
            get
            {
                return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => { try { return a.GetTypes(); } catch (Exception) { return new Type[0]; } })
                    .Where(t => t != Type && Type.IsAssignableFrom(t)).Select(t => XafTypesInfo.Instance.FindTypeInfo(t));
            }
        }
    }

    class MemberInfo : IMemberInfo
    {
        readonly PropertyInfo property;
        public MemberInfo(ITypeInfo owner, PropertyInfo property) { Owner = owner; this.property = property; }
        public string Name { get { return property.Name; } }
        public string BindingName { get { return property.Name; } }
        public Type MemberType { get { return property.PropertyType; } }
        public ITypeInfo Owner { get; private set; }
        public bool IsPersistent { get { return property.CanWrite && !property.IsDefined(typeof(NonPersistentDcAttribute), true) && !property.IsDefined(typeof(NonPersistentAttribute), true); } }
        public bool IsList { get { return typeof(IEnumerable).IsAssignableFrom(MemberType) && MemberType != typeof(string); } }
        public object GetValue(object obj) { return ObjectValue.Get(obj, Name); }
        public void SetValue(object obj, object value) { ObjectValue.Set(obj, Name, value); }
        public T FindAttribute<T>() where T : Attribute { return (T)property.GetCustomAttributes(typeof(T), true).FirstOrDefault(); }
    }
}

namespace DevExpress.ExpressApp
{
    using DevExpress.ExpressApp.DC;

    /// <summary>The types the application knows, with the domain component entities registered by name.</summary>
    public class XafTypesInfo : ITypesInfo
    {
        public static readonly XafTypesInfo Instance = new XafTypesInfo();
        public static ITypeInfo CastTypeToTypeInfo(Type type) { return Instance.FindTypeInfo(type); }
        readonly Dictionary<Type, ITypeInfo> infos = new Dictionary<Type, ITypeInfo>();
        readonly Dictionary<string, Type> entities = new Dictionary<string, Type>();

        public ITypeInfo FindTypeInfo(Type type)
        {
            if (type == null) return null;
            type = DcRuntime.EntityOf(type) ?? type;
            lock (infos)
            {
                ITypeInfo info;
                if (!infos.TryGetValue(type, out info)) infos[type] = info = new DevExpress.ExpressApp.DC.TypeInfo(type);
                return info;
            }
        }
        public ITypeInfo FindTypeInfo(string typeName)
        {
            Type t;
            if (entities.TryGetValue(typeName, out t)) return FindTypeInfo(t);
            t = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.GetType(typeName, false)).FirstOrDefault(x => x != null);
            return FindTypeInfo(t);
        }
        /// <summary>
        /// Lists only the types that FindTypeInfo has already been asked for, directly or through
        /// registration, whereas XAF lists the persistent types it has collected whether or not
        /// they were looked up.
        /// </summary>
        public IEnumerable<ITypeInfo> PersistentTypes { get { lock (infos) return infos.Values.Where(i => i.IsPersistent).ToList(); } }
        public void RegisterEntity(string name, Type interfaceType) { lock (entities) entities[name] = interfaceType; FindTypeInfo(interfaceType); }
        public void RegisterEntity(Type interfaceType) { RegisterEntity(interfaceType.Name, interfaceType); }
        /// <summary>
        /// Only creates the type info in this stub; XAF also marks the interface as a shared part,
        /// which gets no table of its own.
        /// </summary>
        public void RegisterSharedPart(Type interfaceType) { FindTypeInfo(interfaceType); }
        /// <summary>
        /// Does nothing in this stub; in XAF, RefreshInfo re-reads the type's metadata so members
        /// added since then appear in its info.
        /// </summary>
        public void RefreshInfo(Type type) { }
        public IEnumerable<Type> Entities { get { return entities.Values; } }
    }
}
