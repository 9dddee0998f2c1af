// Stand-in for XAF's application model: the nodes the program reads (language, skin option, business classes, list view filters), from the types the application knows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Model
{
    public partial interface IModelApplication
    {
        string CurrentAspect { get; }
        string PreferredLanguage { get; set; }
        IModelOptions Options { get; }
        IModelBOModel BOModel { get; }
    }

    public interface IModelOptions : IModelNode { }

    public interface IModelClass : IModelNode
    {
        string Caption { get; set; }
        string ImageName { get; set; }
    }
    public interface IModelBOModel : IModelNode { IModelClass this[string fullName] { get; } }

    public interface IModelListView : IModelView { }
    public interface IModelListViewFilter { IModelListViewFilters Filters { get; } }
    public interface IModelListViewFilters : IModelNode, IEnumerable<IModelListViewFilterItem>
    {
        IModelListViewFilterItem CurrentFilter { get; set; }
        /// <summary>
        /// The type argument is ignored here: this stub always creates a FilterNode and casts it to
        /// T, so any other node type fails at the cast, while XAF creates a node of type T.
        /// </summary>
        T AddNode<T>(string id) where T : IModelNode;
        void ClearNodes();
    }
    public interface IModelListViewFilterItem : IModelNode
    {
        string Criteria { get; set; }
        string Caption { get; set; }
        string Description { get; set; }
        int? Index { get; set; }
    }
}

namespace DevExpress.ExpressApp.Win.SystemModule
{
    public interface IModelApplicationOptionsSkin { string Skin { get; set; } }
}

namespace DevExpress.ExpressApp.Model.Core
{
    public abstract partial class ModelApplicationBase
    {
        readonly OptionsNode options = new OptionsNode();
        public string CurrentAspect { get { return CurrentAspectProvider == null ? "" : CurrentAspectProvider.CurrentAspect; } }
        public string PreferredLanguage { get; set; }
        public IModelOptions Options { get { return options; } }
        /// <summary>
        /// Each read builds a new node, and its indexer a new CaptionNode on every call, so a
        /// Caption or ImageName set on the result is lost in this stub, whereas XAF's BOModel node
        /// keeps such changes in the application model.
        /// </summary>
        public IModelBOModel BOModel { get { return new BOModelNode(); } }

        class OptionsNode : IModelOptions, DevExpress.ExpressApp.Win.SystemModule.IModelApplicationOptionsSkin
        {
            public string Id { get { return "Options"; } }
            public string Skin { get; set; }
        }

        /// <summary>A business class of the types the application knows; none for an unknown name.</summary>
        class BOModelNode : IModelBOModel
        {
            public string Id { get { return "BOModel"; } }
            public IModelClass this[string fullName]
            {
                get
                {
                    ITypeInfo info = XafTypesInfo.Instance.FindTypeInfo(fullName);
                    if (info == null) return null;
                    DevExpress.ExpressApp.DC.XafDisplayNameAttribute name = info.FindAttribute<DevExpress.ExpressApp.DC.XafDisplayNameAttribute>();
                    ImageNameAttribute image = info.FindAttribute<ImageNameAttribute>();
                    return new CaptionNode(fullName) { Caption = name != null ? name.DisplayName : DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(fullName), ImageName = image == null ? null : image.ImageName };
                }
            }
        }
    }

    /// <summary>A business class's or a view's node: its caption and image.</summary>
    class CaptionNode : IModelClass, IModelListView
    {
        public CaptionNode(string id) { Id = id; }
        public string Id { get; private set; }
        public string Caption { get; set; }
        public string ImageName { get; set; }
    }

    /// <summary>A list view's node with its filters.</summary>
    class ListViewNode : CaptionNode, IModelListViewFilter
    {
        public ListViewNode(string id) : base(id) { Filters = new FiltersNode(); }
        public IModelListViewFilters Filters { get; private set; }
    }

    class FiltersNode : IModelListViewFilters
    {
        readonly List<IModelListViewFilterItem> items = new List<IModelListViewFilterItem>();
        public string Id { get { return "Filters"; } }
        public IModelListViewFilterItem CurrentFilter { get; set; }
        public T AddNode<T>(string id) where T : IModelNode
        {
            FilterNode node = new FilterNode(id);
            items.Add(node);
            return (T)(object)node;
        }
        public void ClearNodes() { items.Clear(); CurrentFilter = null; }
        public IEnumerator<IModelListViewFilterItem> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    class FilterNode : IModelListViewFilterItem
    {
        public FilterNode(string id) { Id = id; }
        public string Id { get; private set; }
        public string Criteria { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public int? Index { get; set; }
    }
}

namespace DevExpress.ExpressApp
{
    public partial class ListView
    {
        IModelListView model;
        /// <summary>
        /// This stub builds the node on first read from the view's Id alone, with an empty filter
        /// list, rather than taking it from the application model as XAF does.
        /// </summary>
        public IModelListView Model { get { return model ?? (model = new DevExpress.ExpressApp.Model.Core.ListViewNode(Id)); } }
    }
}
