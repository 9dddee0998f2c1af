// Stand-in for the XAF system and Windows modules' built-in controllers, the reports module and the XtraBars bars: their actions and events, plainly.
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.SystemModule
{
    public sealed class SystemModule : ModuleBase { }

    public class RecordsNavigationController : ViewController
    {
        public RecordsNavigationController()
        {
            PreviousObjectAction = new SimpleAction(this, "PreviousObject", "RecordsNavigation");
            NextObjectAction = new SimpleAction(this, "NextObject", "RecordsNavigation");
        }
        public SimpleAction PreviousObjectAction { get; private set; }
        public SimpleAction NextObjectAction { get; private set; }
    }

    /// <summary>Deletes the selected objects of the view and commits a root view's object space.</summary>
    public class DeleteObjectsViewController : ViewController
    {
        public DeleteObjectsViewController()
        {
            DeleteAction = new SimpleAction(this, "Delete", "Edit");
            DeleteAction.Execute += (s, e) => Delete();
        }
        public SimpleAction DeleteAction { get; private set; }
        protected virtual void Delete()
        {
            foreach (object o in new List<object>(System.Linq.Enumerable.Cast<object>(View.SelectedObjects))) View.ObjectSpace.Delete(o);
            if (View.IsRoot) View.ObjectSpace.CommitChanges();
        }
    }

    /// <summary>Save, Save and Close, Save and New and Cancel of a root detail view: its object space is committed, or its changes dropped.</summary>
    public class DetailViewController : ViewController<DetailView>
    {
        public DetailViewController()
        {
            TargetViewNesting = Nesting.Root;
            SaveAction = new SimpleAction(this, "Save", "Save");
            SaveAction.Execute += (s, e) => View.ObjectSpace.CommitChanges();
            SaveAndCloseAction = new SimpleAction(this, "SaveAndClose", "Save");
            SaveAndCloseAction.Execute += (s, e) => { View.ObjectSpace.CommitChanges(); ((Window)Frame).Close(); };
            SaveAndNewAction = new SimpleAction(this, "SaveAndNew", "Save");
            SaveAndNewAction.Execute += (s, e) =>
            {
                View.ObjectSpace.CommitChanges();
                IObjectSpace objectSpace = Application.CreateObjectSpace();
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, objectSpace.CreateObject(View.ObjectTypeInfoType));
                ((Window)Frame).Close();
            };
            CancelAction = new SimpleAction(this, "Cancel", "Save");
            CancelAction.Execute += (s, e) => View.ObjectSpace.Rollback();
        }
        public SimpleAction SaveAction { get; private set; }
        public SimpleAction SaveAndCloseAction { get; private set; }
        public SimpleAction SaveAndNewAction { get; private set; }
        public SimpleAction CancelAction { get; private set; }
    }

    /// <summary>New: a new object of the view's type in an object space of its own, shown in its detail view.</summary>
    public class NewObjectViewController : ViewController
    {
        public NewObjectViewController()
        {
            NewObjectAction = new SingleChoiceAction(this, "New", "ObjectsCreation");
            NewObjectAction.Execute += (s, e) =>
            {
                IObjectSpace objectSpace = Application.CreateObjectSpace();
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, objectSpace.CreateObject((Type)e.SelectedChoiceActionItem.Data));
            };
        }
        public SingleChoiceAction NewObjectAction { get; private set; }
        protected override void OnActivated()
        {
            base.OnActivated();
            // This stub offers one item, for the view's own type. XAF's New action also lists the
            // types derived from it.
            NewObjectAction.Items.Clear();
            if (View.ObjectTypeInfoType != null && View.ObjectTypeInfoType != typeof(object))
                NewObjectAction.Items.Add(new ChoiceActionItem(View.ObjectTypeInfo.Name, View.ObjectTypeInfo.Name, View.ObjectTypeInfoType));
        }
    }

    public class ListViewProcessCurrentObjectController : ViewController<ListView>
    {
        public ListViewProcessCurrentObjectController()
        {
            ProcessCurrentObjectAction = new SimpleAction(this, "ListViewShowObject", "ListView");
            ProcessCurrentObjectAction.Execute += (s, e) => ProcessCurrentObject(e);
        }
        public SimpleAction ProcessCurrentObjectAction { get; private set; }
        /// <summary>Opens the object in a detail view of an object space of its own, unless it is the view's own.</summary>
        public static void ShowObject(object obj, ShowViewParameters showViewParameters, XafApplication application, Frame sourceFrame, View sourceView)
        {
            IObjectSpace objectSpace = application.GetObjectSpaceToShowDetailViewFrom(sourceFrame, obj.GetType());
            showViewParameters.CreatedView = application.CreateDetailView(objectSpace, objectSpace.GetObject(obj));
        }
        public event EventHandler<CustomProcessListViewSelectedItemEventArgs> CustomProcessSelectedItem;
        /// <summary>Opens the current object in a detail view unless a handler has done the work.</summary>
        protected virtual void ProcessCurrentObject(ActionBaseEventArgs e)
        {
            CustomProcessListViewSelectedItemEventArgs args = new CustomProcessListViewSelectedItemEventArgs(e);
            if (CustomProcessSelectedItem != null) CustomProcessSelectedItem(this, args);
            if (!args.Handled && View != null && View.CurrentObject != null)
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(View.ObjectSpace, View.CurrentObject);
        }
    }
}

namespace DevExpress.ExpressApp.Reports
{
    public partial class XafReport : DevExpress.XtraReports.UI.XtraReport
    {
        public IObjectSpace ObjectSpace { get; set; }
    }

    public sealed class ReportsModule : ModuleBase
    {
        public Type ReportDataType { get; set; }
        public bool EnableInplaceReports { get; set; }
    }
}

namespace DevExpress.Persistent.BaseImpl
{
    /// <summary>A stored report: its name and layout.</summary>
    public partial class ReportData : BaseObject
    {
        public ReportData(Session session) : base(session) { }
        public string ReportName { get { return GetPropertyValue<string>("ReportName"); } set { SetPropertyValue("ReportName", value); } }
        public byte[] Content { get { return GetPropertyValue<byte[]>("Content"); } set { SetPropertyValue("Content", value); } }
        public bool IsInplaceReport { get { return GetPropertyValue<bool>("IsInplaceReport"); } set { SetPropertyValue("IsInplaceReport", value); } }
        public Type DataType { get { return GetPropertyValue<Type>("DataType"); } set { SetPropertyValue("DataType", value); } }
        /// <summary>Keeps the report's layout and name.</summary>
        public void SaveReport(DevExpress.XtraReports.UI.XtraReport report)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) { report.SaveLayout(ms); Content = ms.ToArray(); }
            ReportName = report.ReportName;
        }
    }
}

namespace DevExpress.Xpo.Metadata
{
    public class TypeToStringConverter : ValueConverter
    {
        public override Type StorageType { get { return typeof(string); } }
        public override object ConvertToStorageType(object value) { return value == null ? null : ((Type)value).AssemblyQualifiedName; }
        public override object ConvertFromStorageType(object value) { return value == null ? null : Type.GetType((string)value); }
    }
}

namespace DevExpress.XtraReports.UI
{
    /// <summary>A report: its layout is kept as the bytes it was loaded from.</summary>
    public partial class XtraReport : System.ComponentModel.Component
    {
        byte[] layout = new byte[0];
        public string ReportName { get; set; }
        public bool LockedInUserDesigner { get; set; }
        /// <summary>
        /// This stub only keeps the stream's bytes, and SaveLayout writes them back unchanged.
        /// XtraReports instead reads the layout into the report's bands and controls.
        /// </summary>
        public void LoadLayout(System.IO.Stream stream)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) { stream.CopyTo(ms); layout = ms.ToArray(); }
        }
        public void SaveLayout(System.IO.Stream stream) { stream.Write(layout, 0, layout.Length); }
    }
}

namespace DevExpress.XtraBars
{
    public class Bar
    {
        public string BarName { get; set; }
        public bool Visible { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarOptions OptionsBar { get; } = new BarOptions();

        public class BarOptions
        {
            public bool DrawBorder { get; set; }
            public bool AllowQuickCustomization { get; set; }
            public bool DrawDragBorder { get; set; }
            public bool UseWholeRow { get; set; }
        }
    }

    public class BarManager : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize
    {
        public BarManager() { }
        public BarManager(System.ComponentModel.IContainer container) { container.Add(this); }
        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<DevExpress.XtraEditors.Repository.RepositoryItem> RepositoryItems { get; } = new List<DevExpress.XtraEditors.Repository.RepositoryItem>();
        public System.Windows.Forms.Control Form { get; set; }
        public int MaxItemId { get; set; }
        public Bar StatusBar { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool AllowShowToolbarsPopup { get; set; }
        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.ExpressApp.Win.Controls
{
    public interface IBarManagerHolder
    {
        DevExpress.XtraBars.BarManager BarManager { get; }
    }
}
