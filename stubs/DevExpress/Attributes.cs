// Stand-in for the declarative attributes of XPO and XAF (persistence, model, appearance, validation): they carry their values and nothing more.
using System;

namespace DevExpress.Xpo
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)] public class NonPersistentAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class PersistentAttribute : Attribute { public PersistentAttribute() { } public PersistentAttribute(string mapTo) { MapTo = mapTo; } public string MapTo { get; private set; } }
    [AttributeUsage(AttributeTargets.All)] public class KeyAttribute : Attribute { public KeyAttribute() { } public KeyAttribute(bool autoGenerate) { AutoGenerate = autoGenerate; } public bool AutoGenerate { get; set; } }
    [AttributeUsage(AttributeTargets.All)] public class SizeAttribute : Attribute { public const int Unlimited = -1; public const int DefaultStringMappingFieldSize = 100; public SizeAttribute(int size) { Size = size; } public int Size { get; private set; } }
    [AttributeUsage(AttributeTargets.All)] public class AssociationAttribute : Attribute { public AssociationAttribute() { } public AssociationAttribute(string name) { Name = name; } public AssociationAttribute(string name, Type elementType) { Name = name; ElementType = elementType; } public string Name { get; private set; } public Type ElementType { get; private set; } }
    [AttributeUsage(AttributeTargets.All)] public class AggregatedAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class DelayedAttribute : Attribute { public DelayedAttribute() { } public DelayedAttribute(bool updateModifiedOnly) { } public DelayedAttribute(string fieldName) { } }
    [AttributeUsage(AttributeTargets.All)] public class ValueConverterAttribute : Attribute { public ValueConverterAttribute(Type converterType) { ConverterType = converterType; } public Type ConverterType { get; private set; } }
    [AttributeUsage(AttributeTargets.All)] public class IndexedAttribute : Attribute { public IndexedAttribute() { } public IndexedAttribute(string additionalFields) { } public bool Unique { get; set; } }
    [AttributeUsage(AttributeTargets.All)] public class OptimisticLockingAttribute : Attribute { public OptimisticLockingAttribute(bool enabled) { } }
    [AttributeUsage(AttributeTargets.All)] public class DeferredDeletionAttribute : Attribute { public DeferredDeletionAttribute(bool enabled) { Enabled = enabled; } public bool Enabled { get; private set; } }
    [AttributeUsage(AttributeTargets.All)] public class PersistentAliasAttribute : Attribute { public PersistentAliasAttribute(string aliasExpression) { AliasExpression = aliasExpression; } public string AliasExpression { get; private set; } }
    [AttributeUsage(AttributeTargets.All)] public class ExplicitLoadingAttribute : Attribute { public ExplicitLoadingAttribute() { } public ExplicitLoadingAttribute(int depth) { } }
    [AttributeUsage(AttributeTargets.All)] public class NoForeignKeyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class MapInheritanceAttribute : Attribute { public MapInheritanceAttribute(MapInheritanceType type) { } }
    public enum MapInheritanceType { OwnTable, ParentTable }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public class CustomAttribute : Attribute { public CustomAttribute(string name, string value) { Name = name; Value = value; } public string Name { get; private set; } public string Value { get; private set; } }
    [AttributeUsage(AttributeTargets.All)] public class DisplayNameAttribute : System.ComponentModel.DisplayNameAttribute { public DisplayNameAttribute(string name) : base(name) { } }
    [AttributeUsage(AttributeTargets.All)] public class MemberDesignTimeVisibilityAttribute : Attribute { public MemberDesignTimeVisibilityAttribute(bool isVisible) { } }
}

namespace DevExpress.Xpo.Metadata
{
    /// <summary>Turns a stored value into the member's value and back.</summary>
    public abstract class ValueConverter
    {
        public abstract Type StorageType { get; }
        public abstract object ConvertToStorageType(object value);
        public abstract object ConvertFromStorageType(object value);
    }

    public class ImageValueConverter : ValueConverter
    {
        public override Type StorageType { get { return typeof(byte[]); } }
        public override object ConvertToStorageType(object value)
        {
            if (value == null) return null;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) { ((System.Drawing.Image)value).Save(ms, System.Drawing.Imaging.ImageFormat.Png); return ms.ToArray(); }
        }
        public override object ConvertFromStorageType(object value) { return value == null ? null : System.Drawing.Image.FromStream(new System.IO.MemoryStream((byte[])value)); }
    }
}

namespace DevExpress.Persistent.Base
{
    [AttributeUsage(AttributeTargets.All)] public class DefaultClassOptionsAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class CreatableItemAttribute : Attribute { public CreatableItemAttribute(bool isCreatable) { } }
    [AttributeUsage(AttributeTargets.All)] public class VisibleInReportsAttribute : Attribute { public VisibleInReportsAttribute() { } public VisibleInReportsAttribute(bool visible) { } }
    [AttributeUsage(AttributeTargets.All)] public class VisibleInListViewAttribute : Attribute { public VisibleInListViewAttribute(bool visible) { } }
    [AttributeUsage(AttributeTargets.All)] public class VisibleInDetailViewAttribute : Attribute { public VisibleInDetailViewAttribute(bool visible) { } }
    [AttributeUsage(AttributeTargets.All)] public class VisibleInLookupListViewAttribute : Attribute { public VisibleInLookupListViewAttribute(bool visible) { } }
    [AttributeUsage(AttributeTargets.All)] public class ImageNameAttribute : Attribute { public ImageNameAttribute(string imageName) { ImageName = imageName; } public string ImageName { get; private set; } }
    [AttributeUsage(AttributeTargets.All)] public class NavigationItemAttribute : Attribute { public NavigationItemAttribute() { } public NavigationItemAttribute(bool isNavigationItem) { } public NavigationItemAttribute(string groupName) { GroupName = groupName; } public string GroupName { get; set; } }
    [AttributeUsage(AttributeTargets.All)] public class ImmediatePostDataAttribute : Attribute { public ImmediatePostDataAttribute() { } public ImmediatePostDataAttribute(bool value) { } }
    [AttributeUsage(AttributeTargets.All)] public class ExpandObjectMembersAttribute : Attribute { public ExpandObjectMembersAttribute(ExpandObjectMembers expandingMode) { } }
    public enum ExpandObjectMembers { Never, Always, InDetailView, InListView }
    [AttributeUsage(AttributeTargets.All)] public class LookupEditorModeAttribute : Attribute { public LookupEditorModeAttribute(LookupEditorMode mode) { } }
    public enum LookupEditorMode { Auto, AllItems, Search, AllItemsWithSearch }
    [AttributeUsage(AttributeTargets.All)] public class DataSourcePropertyAttribute : Attribute { public DataSourcePropertyAttribute(string dataSourceProperty) { DataSourceProperty = dataSourceProperty; } public DataSourcePropertyAttribute(string dataSourceProperty, DataSourcePropertyIsNullMode mode) : this(dataSourceProperty) { DataSourcePropertyIsNullMode = mode; } public DataSourcePropertyAttribute(string dataSourceProperty, DataSourcePropertyIsNullMode mode, string criteria) : this(dataSourceProperty, mode) { DataSourcePropertyIsNullCriteria = criteria; } public string DataSourceProperty { get; private set; } public DataSourcePropertyIsNullMode DataSourcePropertyIsNullMode { get; private set; } public string DataSourcePropertyIsNullCriteria { get; private set; } }
    public enum DataSourcePropertyIsNullMode { SelectAll, SelectNothing, CustomCriteria }
    [AttributeUsage(AttributeTargets.All)] public class DataSourceCriteriaAttribute : Attribute { public DataSourceCriteriaAttribute(string criteria) { DataSourceCriteria = criteria; } public string DataSourceCriteria { get; private set; } }
    [AttributeUsage(AttributeTargets.All)] public class ModelDefaultAttribute : Attribute { public ModelDefaultAttribute(string name, string value) { } }
    [AttributeUsage(AttributeTargets.All)] public class EditorAliasAttribute : Attribute { public EditorAliasAttribute(string alias) { } }
    [AttributeUsage(AttributeTargets.All)] public class FileAttachmentAttribute : Attribute { public FileAttachmentAttribute(string fileDataPropertyName) { } }
    [AttributeUsage(AttributeTargets.All)] public class ToolTipAttribute : Attribute { public ToolTipAttribute(string toolTip) { } }
}

namespace DevExpress.ExpressApp.ConditionalAppearance
{
    public enum AppearanceContext { Any, DetailView, ListView, LookupListView }
    public enum AppearanceItemType { ViewItem, Action, LayoutItem }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property, AllowMultiple = true)]
    public class AppearanceAttribute : Attribute
    {
        public AppearanceAttribute(string id) { Id = id; }
        public AppearanceAttribute(string id, AppearanceItemType appearanceItemType, string criteria) { Id = id; AppearanceItemType = appearanceItemType.ToString(); Criteria = criteria; }
        public string Id { get; private set; }
        public string AppearanceItemType { get; set; }
        public string Criteria { get; set; }
        public string Context { get; set; }
        public string TargetItems { get; set; }
        bool? enabled;
        /// <summary>Whether the items are enabled while the criteria is met (a rule that does not set it leaves them as they are).</summary>
        public bool Enabled { get { return enabled ?? true; } set { enabled = value; } }
        /// <summary>The rule disables its items while its criteria is met.</summary>
        public bool Disables { get { return enabled == false; } }
        public bool Visible { get; set; }
        public string BackColor { get; set; }
        public string FontColor { get; set; }
        public System.Drawing.FontStyle FontStyle { get; set; }
        public int Priority { get; set; }
        public string Method { get; set; }
    }
}

namespace DevExpress.Persistent.Validation
{
    public enum DefaultContexts { Save, Delete }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public abstract class RuleBaseAttribute : Attribute
    {
        protected RuleBaseAttribute() { }
        protected RuleBaseAttribute(string id, string targetContextIDs) { Id = id; TargetContextIDs = targetContextIDs; }
        protected RuleBaseAttribute(string id, DefaultContexts targetContexts) : this(id, targetContexts.ToString()) { }
        public string Id { get; private set; }
        /// <summary>The contexts the rule is checked in, separated by ';' (Save where none is given).</summary>
        public string TargetContextIDs { get; private set; } = "Save";
        public string CustomMessageTemplate { get; set; }
        public bool SkipNullOrEmptyValues { get; set; }
        public string TargetCriteria { get; set; }
    }
    public class RuleRequiredFieldAttribute : RuleBaseAttribute
    {
        public RuleRequiredFieldAttribute() { }
        public RuleRequiredFieldAttribute(string id, DefaultContexts targetContexts) : base(id, targetContexts) { }
        public RuleRequiredFieldAttribute(string id, string targetContextIDs) : base(id, targetContextIDs) { }
        public RuleRequiredFieldAttribute(string id, DefaultContexts targetContexts, string messageTemplate) : base(id, targetContexts) { CustomMessageTemplate = messageTemplate; }
    }
    public class RuleCriteriaAttribute : RuleBaseAttribute
    {
        public RuleCriteriaAttribute(string id, DefaultContexts targetContexts, string criteria) : base(id, targetContexts) { Criteria = criteria; }
        public RuleCriteriaAttribute(string criteria) { Criteria = criteria; }
        public string Criteria { get; private set; }
    }
    public class RuleUniqueValueAttribute : RuleBaseAttribute
    {
        public RuleUniqueValueAttribute(string id, DefaultContexts targetContexts) : base(id, targetContexts) { }
    }
    public class RuleRangeAttribute : RuleBaseAttribute
    {
        public RuleRangeAttribute(string id, DefaultContexts targetContexts, object minimumValue, object maximumValue) : base(id, targetContexts) { }
    }
}
