// Stand-in part of the XAF detail view: what a property grid shows of a persistent object (a domain-component object: the properties of its interfaces), with a look-up editor for each reference property and a nested view of each aggregated domain-component object; the properties its appearance rules disable while it meets their criteria are read-only.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.DC
{
    /// <summary>A persistent object as a property grid sees it: its browsable properties (a domain-component object's: those of its interface and the interfaces that one extends), a reference to another persistent object or a type chosen from a look-up, an aggregated domain-component object by its own properties.</summary>
    public class DcObjectView : CustomTypeDescriptor
    {
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, object> described = new System.Runtime.CompilerServices.ConditionalWeakTable<object, object>();
        readonly object obj;
        readonly Type entity;
        DcObjectView(ICustomTypeDescriptor parent, object obj) : base(parent) { this.obj = obj; entity = DcRuntime.EntityOf(obj.GetType()); }

        /// <summary>The object (persistent, or a non-persistent domain component such as the logon's parameters), whose properties (as any reader asks them of TypeDescriptor) are now these.</summary>
        public static object For(object obj)
        {
            if (obj is IXPSimpleObject || obj != null && obj.GetType().IsDefined(typeof(DomainComponentAttribute), false)) lock (described) if (!described.TryGetValue(obj, out _)) { described.Add(obj, obj); TypeDescriptor.AddProvider(new Provider(TypeDescriptor.GetProvider(obj)), obj); }
            return obj;
        }

        class Provider : TypeDescriptionProvider
        {
            public Provider(TypeDescriptionProvider parent) : base(parent) { }
            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                ICustomTypeDescriptor parent = base.GetTypeDescriptor(objectType, instance);
                return instance == null ? parent : new DcObjectView(parent, instance);
            }
        }

        public override PropertyDescriptorCollection GetProperties() { return GetProperties(null); }
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptor[] properties = entity == null ? base.GetProperties().Cast<PropertyDescriptor>().ToArray()
                : new[] { entity }.Concat(entity.GetInterfaces()).SelectMany(i => TypeDescriptor.GetProperties(i).Cast<PropertyDescriptor>()).ToArray();
            string[] disabled = Disabled(obj, "");
            return new PropertyDescriptorCollection(properties.Where(p => p.IsBrowsable)
                .Select(p => IsPart(p) ? TypeDescriptor.CreateProperty(p.ComponentType, p, new TypeConverterAttribute(typeof(AggregatedConverter)), new ReadOnlyAttribute(disabled.Contains(p.Name)))
                    : !p.IsReadOnly && (typeof(IXPSimpleObject).IsAssignableFrom(p.PropertyType) || p.PropertyType.IsDefined(typeof(DomainComponentAttribute), false) || p.PropertyType == typeof(Type)) ? new LookupProperty(p, obj, disabled.Contains(p.Name))
                    : disabled.Contains(p.Name) ? TypeDescriptor.CreateProperty(p.ComponentType, p, ReadOnlyAttribute.Yes) : p).ToArray());
        }

        /// <summary>The properties (under the path's prefix: "ExaminationNotes.") that the object's rules disable in its detail view while it meets their criteria.</summary>
        static string[] Disabled(object owner, string prefix)
        {
            return DevExpress.ExpressApp.ConditionalAppearance.AppearanceController.DisabledItems(owner, "ViewItem", "DetailView", null)
                .Where(i => i.StartsWith(prefix, StringComparison.Ordinal)).Select(i => i.Substring(prefix.Length)).ToArray();
        }
        public override object GetPropertyOwner(PropertyDescriptor pd) { return obj; }

        /// <summary>A reference property whose value is one of its candidates, shown by its default property.</summary>
        class LookupProperty : PropertyDescriptor
        {
            readonly PropertyDescriptor inner;
            readonly object owner;
            readonly bool readOnly;
            public LookupProperty(PropertyDescriptor inner, object owner, bool readOnly) : base(inner) { this.inner = inner; this.owner = owner; this.readOnly = readOnly; }
            public override Type ComponentType { get { return inner.ComponentType; } }
            public override bool IsReadOnly { get { return readOnly; } }
            public override Type PropertyType { get { return inner.PropertyType; } }
            public override bool CanResetValue(object component) { return false; }
            public override object GetValue(object component) { return inner.GetValue(component); }
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { inner.SetValue(component, value); }
            public override bool ShouldSerializeValue(object component) { return false; }
            public override TypeConverter Converter { get { return new LookupConverter(this); } }

            /// <summary>
            /// The objects the property may take: those of its data source property (none or all while
            /// that is empty, as it says), else the persistent objects of its type, that meet its data
            /// source criteria; for a type, the classes visible in reports.
            /// </summary>
            public object[] Candidates()
            {
                if (PropertyType == typeof(Type))
                    return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => { try { return a.GetExportedTypes(); } catch (Exception) { return new Type[0]; } })
                        .Where(t => t.IsDefined(typeof(VisibleInReportsAttribute), false)).OrderBy(t => t.Name).ToArray<object>();
                DataSourcePropertyAttribute source = (DataSourcePropertyAttribute)inner.Attributes[typeof(DataSourcePropertyAttribute)];
                IEnumerable objects = null;
                if (source != null)
                {
                    objects = ObjectValue.Get(owner, source.DataSourceProperty) as IEnumerable;
                    if (objects == null && source.DataSourcePropertyIsNullMode == DataSourcePropertyIsNullMode.SelectNothing) return new object[0];
                }
                objects = objects ?? ((IXPSimpleObject)owner).Session.GetObjects(PropertyType, null);
                DataSourceCriteriaAttribute criteria = (DataSourceCriteriaAttribute)inner.Attributes[typeof(DataSourceCriteriaAttribute)];
                CriteriaOperator filter = criteria == null ? null : CriteriaOperator.Parse(criteria.DataSourceCriteria);
                return objects.Cast<object>().Where(o => CriteriaEvaluator.Fit(filter, o)).ToArray();
            }
        }

        /// <summary>The candidates as standard values, each by its text.</summary>
        class LookupConverter : TypeConverter
        {
            readonly LookupProperty property;
            public LookupConverter(LookupProperty property) { this.property = property; }
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) { return new StandardValuesCollection(property.Candidates()); }
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) { return sourceType == typeof(string); }
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                string text = (string)value;
                return string.IsNullOrEmpty(text) ? null : property.Candidates().First(c => Text(c) == text);
            }
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                return destinationType == typeof(string) ? Text(value) : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        /// <summary>Whether the property holds an aggregated domain-component object, a part of its owner (no look-up: XAF shows it in a nested detail view).</summary>
        public static bool IsPart(PropertyDescriptor p) { return p.Attributes[typeof(AggregatedAttribute)] != null && p.PropertyType.IsDefined(typeof(DomainComponentAttribute), false); }

        /// <summary>An aggregated object's text: the values of its own properties (an examination's notes: their text).</summary>
        public static string PartText(object value) { return value == null ? "" : string.Join("; ", TypeDescriptor.GetProperties(For(value)).Cast<PropertyDescriptor>().Select(p => Convert.ToString(p.GetValue(value)))); }

        /// <summary>An aggregated object: its own properties, edited in place, under its text.</summary>
        class AggregatedConverter : ExpandableObjectConverter
        {
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                // Its owner's rules may disable its properties by their path.
                string[] disabled = context == null || context.Instance == null || context.PropertyDescriptor == null ? new string[0] : Disabled(context.Instance, context.PropertyDescriptor.Name + ".");
                return new PropertyDescriptorCollection(TypeDescriptor.GetProperties(For(value)).Cast<PropertyDescriptor>()
                    .Select(p => disabled.Contains(p.Name) ? TypeDescriptor.CreateProperty(p.ComponentType, p, ReadOnlyAttribute.Yes) : p).ToArray());
            }
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                return destinationType == typeof(string) ? PartText(value) : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        /// <summary>An object's text: the value of its class's default property (else of its Name, else of its first property whose name holds "Name", as XAF finds a default member), a type's name.</summary>
        public static string Text(object value)
        {
            if (value == null) return "";
            if (value is Type) return ((Type)value).Name;
            Type type = DcRuntime.EntityOf(value.GetType()) ?? value.GetType();
            XafDefaultPropertyAttribute xaf = (XafDefaultPropertyAttribute)Attribute.GetCustomAttribute(type, typeof(XafDefaultPropertyAttribute));
            DefaultPropertyAttribute plain = (DefaultPropertyAttribute)Attribute.GetCustomAttribute(type, typeof(DefaultPropertyAttribute));
            string name = xaf != null ? xaf.Name : plain != null ? plain.Name : ObjectValue.FindProperty(type, "Name") != null ? "Name"
                : type.GetProperties().Select(p => p.Name).FirstOrDefault(n => n.Contains("Name"));
            return Convert.ToString(name == null ? value : ObjectValue.Get(value, name));
        }
    }
}
