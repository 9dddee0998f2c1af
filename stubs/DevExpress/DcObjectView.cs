// Stand-in part of the XAF detail view: what a property grid shows of a domain-component object (the properties of its interfaces).
using System;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.ExpressApp.DC
{
    /// <summary>A domain-component object as a property grid sees it: the browsable properties of its interface and the interfaces that one extends.</summary>
    public class DcObjectView : CustomTypeDescriptor
    {
        readonly object obj;
        readonly Type entity;
        DcObjectView(object obj, Type entity) { this.obj = obj; this.entity = entity; }

        /// <summary>The object itself where it is no domain-component object.</summary>
        public static object For(object obj)
        {
            Type entity = obj == null ? null : DcRuntime.EntityOf(obj.GetType());
            return entity == null ? obj : new DcObjectView(obj, entity);
        }

        public override PropertyDescriptorCollection GetProperties() { return GetProperties(null); }
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return new PropertyDescriptorCollection(new[] { entity }.Concat(entity.GetInterfaces())
                .SelectMany(i => TypeDescriptor.GetProperties(i).Cast<PropertyDescriptor>()).Where(p => p.IsBrowsable).ToArray());
        }
        public override object GetPropertyOwner(PropertyDescriptor pd) { return obj; }
    }
}
