// Stand-in for the XAF pieces the Windows application names beside WinApplication: updater errors, localization, model layers, modules, dashboards, images, window templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Win;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp
{
    /// <summary>
    /// Stands in for the XAF types that the Windows application uses beside WinApplication:
    /// database updater errors, localization, model layers, modules, dashboards, images and window
    /// forms. The rest of the program's model lookups go through ApplicationModel, which reads the
    /// *.xafml files beside the program. Each window's controls come from ViewControls, which
    /// builds a property grid, a DataGridView or dashboard columns in place of XAF's editors and
    /// templates.
    /// </summary>
    public interface IApplicationUpdater
    {
        bool CheckAndUpdate();
        bool NeedAppUpdate();
    }

    public interface IUserFriendlyException { }

    public class DatabaseVersionMismatchEventArgs : System.ComponentModel.HandledEventArgs
    {
        public DatabaseVersionMismatchEventArgs(DatabaseUpdater updater, CompatibilityError compatibilityError) { Updater = updater; CompatibilityError = compatibilityError; }
        public DatabaseUpdater Updater { get; private set; }
        public CompatibilityError CompatibilityError { get; private set; }
    }

    public class CompatibilityException : Exception
    {
        public CompatibilityException(CompatibilityError error) : base(error.Message, error.Exception) { Error = error; }
        public CompatibilityError Error { get; private set; }
    }

    public class ActionExecutionException : Exception
    {
        public ActionExecutionException(ActionBase action, Exception inner) : base(inner.Message, inner) { Action = action; }
        public ActionBase Action { get; private set; }
    }

    public static class ApplicationStatusUpdater
    {
        /// <summary>
        /// The message only goes to the tracer log. XAF instead passes it to the application's
        /// status listeners, such as the splash screen, so nothing shows on screen here.
        /// </summary>
        public static void Notify(object context, string message) { DevExpress.Persistent.Base.Tracing.Tracer.LogText(message); }
    }
}

namespace DevExpress.ExpressApp.Xpo.Updating
{
    /// <summary>The version of each module the database was last updated with.</summary>
    public class ModuleInfo : BaseObject, IModuleInfo
    {
        public ModuleInfo(Session session) : base(session) { }
        public string Name { get { return GetPropertyValue<string>("Name"); } set { SetPropertyValue("Name", value); } }
        public string Version { get { return GetPropertyValue<string>("Version"); } set { SetPropertyValue("Version", value); } }
        public string AssemblyFileName { get { return GetPropertyValue<string>("AssemblyFileName"); } set { SetPropertyValue("AssemblyFileName", value); } }
        public bool IsMain { get { return GetPropertyValue<bool>("IsMain"); } set { SetPropertyValue("IsMain", value); } }
    }
}

namespace DevExpress.ExpressApp
{

    /// <summary>A view of views: each item shows a list view in a nested frame.</summary>
    public class DashboardView : CompositeView
    {
        public DashboardView(string id, IObjectSpace objectSpace, bool isRoot) : base(id, objectSpace, typeof(object), isRoot) { }
    }

    public class DashboardViewItem : ViewItem, IFrameContainer
    {
        readonly WinApplication application;
        public DashboardViewItem(string id, string viewId, WinApplication application) : base(typeof(object), id) { ViewId = viewId; this.application = application; }
        public string ViewId { get; private set; }
        public Frame Frame { get; private set; }
        public View InnerView { get { return Frame == null ? null : Frame.View; } }
        public object CurrentObject { get { return InnerView == null ? null : InnerView.CurrentObject; } set { if (InnerView != null) InnerView.CurrentObject = value; } }

        /// <summary>Makes the nested frame with its controllers and the list view the model names.</summary>
        public void CreateControl()
        {
            // The object type comes from the view id's part before its last underscore (for
            // "Contact_ListView", "Contact"). It is searched for among the exported types of the
            // modules' assemblies. XAF takes the type from the list view's model node instead.
            // First throws when no exported type has that name.
            string typeName = ViewId.Substring(0, ViewId.LastIndexOf('_'));
            Type type = application.Modules.Select(m => m.GetType().Assembly).Distinct().SelectMany(a => a.GetExportedTypes()).First(t => t.Name == typeName);
            ListView view = application.CreateListView(application.CreateObjectSpace(), type, true);
            view.Id = ViewId;
            view.CollectionSource = new CollectionSourceBase();
            Frame = new NestedFrame(application, TemplateContext.NestedFrame, this, application.CreateControllers(typeof(ViewController)));
            Frame.SetView(view);
            Control = view;
            OnControlCreated();
        }
    }

    /// <summary>The parts of the application model the program reads: its startup view and dashboards, from the *.xafml files beside it.</summary>
    public static class ApplicationModel
    {
        static IEnumerable<XElement> Roots
        {
            // Every read lists and parses each *.xafml file again. The files hold only what they
            // themselves state, unlike XAF's model, which also merges in the nodes the modules
            // generate. A view or attribute that is absent from the files gives null or an empty
            // sequence in the lookups below.
            get { return Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.xafml").Select(f => XDocument.Load(f).Root); }
        }
        /// <summary>The detail view a list view shows beside it, where the model names one.</summary>
        public static string DetailViewId(string listViewId)
        {
            return Views.Where(v => v.Name == "ListView" && (string)v.Attribute("Id") == listViewId && (string)v.Attribute("MasterDetailMode") == "ListViewAndDetailView")
                .Select(v => (string)v.Attribute("DetailViewID")).FirstOrDefault(d => d != null);
        }
        /// <summary>A detail view's items that the model lists with a property path (PropertyName) or as a control item.</summary>
        public static IEnumerable<XElement> DetailItems(string detailViewId)
        {
            return Views.Where(v => v.Name == "DetailView" && (string)v.Attribute("Id") == detailViewId).Elements("Items").Elements()
                .Where(i => i.Name == "ControlDetailItem" || (i.Name == "PropertyEditor" && i.Attribute("PropertyName") != null));
        }
        /// <summary>The views the model files describe.</summary>
        public static IEnumerable<XElement> Views { get { return Roots.Elements("Views").Elements(); } }
        /// <summary>The texts of the model's Localization node, by group/name.</summary>
        public static Dictionary<string, string> LocalizedTexts()
        {
            var texts = new Dictionary<string, string>();
            foreach (var i in Roots.Elements("Localization").Elements("LocalizationGroup").Elements("LocalizationItem"))
                texts[(string)i.Parent.Attribute("Name") + "/" + (string)i.Attribute("Name")] = (string)i.Attribute("Value");
            return texts;
        }
        public static string StartupViewId
        {
            get { return Roots.Elements("NavigationItems").Select(n => (string)n.Attribute("StartupNavigationItem")).FirstOrDefault(s => s != null); }
        }
        public static IEnumerable<KeyValuePair<string, string>> DashboardItems(string viewId)
        {
            return Roots.Elements("Views").Elements("DashboardView").Where(v => (string)v.Attribute("Id") == viewId)
                .Descendants("DashboardViewItem").Select(i => new KeyValuePair<string, string>((string)i.Attribute("Id"), (string)i.Attribute("ViewId")));
        }
        /// <summary>The list view a detail view's list property shows, where the model names one.</summary>
        public static string ListViewId(string detailViewId, string member)
        {
            return Roots.Elements("Views").Elements("DetailView").Where(v => (string)v.Attribute("Id") == detailViewId)
                .Descendants("PropertyEditor").Where(i => (string)i.Attribute("Id") == member).Select(i => (string)i.Attribute("View")).FirstOrDefault();
        }
    }
}

namespace DevExpress.ExpressApp.Updating
{
    public class CompatibilityDatabaseIsOldError : CompatibilityError
    {
        public CompatibilityDatabaseIsOldError(Version versionFromDatabase, Version moduleVersion) : base("The database is older than the application.", null) { VersionFromDatabase = versionFromDatabase; ModuleVersion = moduleVersion; }
        public Version VersionFromDatabase { get; private set; }
        public Version ModuleVersion { get; private set; }
    }

    public class CompatibilityApplicationIsOldError : CompatibilityError
    {
        public CompatibilityApplicationIsOldError(Version versionFromDatabase, Version moduleVersion) : base("The application is older than the database.", null) { VersionFromDatabase = versionFromDatabase; ModuleVersion = moduleVersion; }
        public Version VersionFromDatabase { get; private set; }
        public Version ModuleVersion { get; private set; }
    }
}

namespace DevExpress.ExpressApp.Localization
{
    public enum ApplicationStatusMesssageId { ButtonStart, LogonStart, LogonFinish, CheckCompatibility, CheckCompatibilityAndUpdate }
    public enum UserVisibleExceptionId { UnexpectedRecursiveApplicationUpdate }

    /// <summary>Texts of status messages and exceptions: the identifier's name.</summary>
    public class ApplicationStatusMesssagesLocalizer
    {
        public static readonly ApplicationStatusMesssagesLocalizer Active = new ApplicationStatusMesssagesLocalizer();
        /// <summary>
        /// Gives the identifier's name (for example "LogonStart") rather than the localized message
        /// text that XAF returns.
        /// </summary>
        public string GetLocalizedString(ApplicationStatusMesssageId id) { return id.ToString(); }
    }
    public class UserVisibleExceptionResourceLocalizer { }
    public static class ExceptionLocalizerTemplate<TLocalizer, TId>
    {
        /// <summary>
        /// Gives the identifier's name as the message, where XAF returns the localized exception
        /// text.
        /// </summary>
        public static string GetExceptionMessage(TId id) { return id.ToString(); }
    }
}

namespace DevExpress.ExpressApp.Model.Core
{
    public interface ICurrentAspectProvider { string CurrentAspect { get; } }
    public class CurrentAspectProvider : ICurrentAspectProvider
    {
        public CurrentAspectProvider(string aspect) { CurrentAspect = aspect; }
        public string CurrentAspect { get; private set; }
    }
    public abstract partial class ModelApplicationBase : DevExpress.ExpressApp.Model.IModelApplication
    {
        public string Id { get { return "Application"; } }
        public string Title { get; set; }
        public DevExpress.ExpressApp.Model.IModelViews Views { get; } = new DevExpress.ExpressApp.Model.ModelViews();
        /// <summary>
        /// Returns the model itself, whereas XAF returns the topmost difference layer of a layered
        /// model. Changes made through it therefore land on this same object.
        /// </summary>
        public ModelApplicationBase LastLayer { get { return this; } }
        public ICurrentAspectProvider CurrentAspectProvider { get; set; }
    }
    public abstract class ModelDifferenceStore
    {
        public abstract void SaveDifference(ModelApplicationBase model);
    }
    public class ModelDeserializationException : Exception { }
}

namespace DevExpress.ExpressApp.Validation
{
    /// <summary>
    /// These module stubs are empty and register no controllers, editors, rules or model
    /// extensions, unlike the XAF modules they are named after.
    /// </summary>
    public sealed class ValidationModule : ModuleBase { public bool AllowValidationDetailsAccess { get; set; } }
}
namespace DevExpress.ExpressApp.Validation.Win
{
    public sealed class ValidationWindowsFormsModule : ModuleBase { }
}
namespace DevExpress.Persistent.Validation
{
    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message) { }
        public ValidationException(string message, RuleSetValidationResult result) : base(message) { Result = result; }
        public RuleSetValidationResult Result { get; private set; }
    }
}
namespace DevExpress.ExpressApp.Reports.Win
{
    public sealed class ReportsWindowsFormsModule : ModuleBase { }
}
namespace DevExpress.ExpressApp.ConditionalAppearance
{
    public sealed class ConditionalAppearanceModule : ModuleBase { }
}
namespace DevExpress.ExpressApp.FileAttachments.Win
{
    public sealed class FileAttachmentsWindowsFormsModule : ModuleBase { }
}
namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
}

namespace DevExpress.ExpressApp.Xpo
{
    public interface IXpoDataStoreProvider { string ConnectionString { get; } }
    public class ConnectionStringDataStoreProvider : IXpoDataStoreProvider
    {
        public ConnectionStringDataStoreProvider(string connectionString) { ConnectionString = connectionString; }
        public string ConnectionString { get; private set; }
    }
}

namespace DevExpress.Xpo.DB
{
    public class DataCacheRoot { }
}
namespace DevExpress.Xpo.DB.Exceptions
{
    public class UnableToOpenDatabaseException : Exception { public UnableToOpenDatabaseException(string message, Exception inner) : base(message, inner) { } }
}

namespace DevExpress.ExpressApp.Utils
{
    public class ImageInfo
    {
        public ImageInfo(string name, Image image) { Name = name; Image = image; }
        public string Name { get; private set; }
        public Image Image { get; private set; }
    }
    public abstract class ImageSource
    {
        public abstract Image FindImage(string name);
    }

    /// <summary>Images kept as resources of an assembly, by name; equal for the same assembly.</summary>
    public class AssemblyResourceImageSource : ImageSource
    {
        public AssemblyResourceImageSource(string assemblyName) { AssemblyName = assemblyName; }
        public string AssemblyName { get; private set; }
        public override Image FindImage(string name)
        {
            System.Reflection.Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == AssemblyName);
            // Only a manifest resource ending in "." + name + ".png" (case-insensitive) is found,
            // in the first loaded assembly with that simple name. XAF also accepts other image
            // formats.
            string resource = assembly == null ? null : assembly.GetManifestResourceNames().FirstOrDefault(r => r.EndsWith("." + name + ".png", StringComparison.OrdinalIgnoreCase));
            return resource == null ? null : Image.FromStream(assembly.GetManifestResourceStream(resource));
        }
        public override bool Equals(object obj) { AssemblyResourceImageSource o = obj as AssemblyResourceImageSource; return o != null && o.AssemblyName == AssemblyName; }
        public override int GetHashCode() { return AssemblyName.GetHashCode(); }
    }

    public class ImageLoader
    {
        static ImageLoader instance;
        public static ImageLoader Instance { get { return instance ?? (instance = new ImageLoader(new ImageSource[0])); } }
        ImageLoader(ImageSource[] sources) { ImageSources = sources; }
        public ImageSource[] ImageSources { get; private set; }
        public static void Reset() { instance = null; }
        public static void Init(params ImageSource[] sources) { instance = new ImageLoader(sources); }
        /// <summary>An enum value's image is named after the enum and the value, as "Type_Value".</summary>
        public string GetEnumValueImageName(object value) { return value.GetType().Name + "_" + value; }
        public ImageInfo GetImageInfo(string name) { return new ImageInfo(name, ImageSources.Select(s => s.FindImage(name)).FirstOrDefault(i => i != null)); }
    }
}

namespace DevExpress.ExpressApp.Win.Templates
{
    /// <summary>A window's form: a toolbar of the frame's active actions over the view's control.</summary>
    public class FormTemplate : Form
    {
        readonly ToolStrip toolbar = new ToolStrip { Dock = DockStyle.Top, LayoutStyle = ToolStripLayoutStyle.Flow, CanOverflow = false };
        readonly Panel content = new Panel { Dock = DockStyle.Fill };
        public FormTemplate()
        {
            Size = new Size(800, 600);
            Controls.Add(content);
            Controls.Add(toolbar);
        }
        public Frame Frame { get; private set; }

        public virtual void SetFrame(Frame frame)
        {
            Frame = frame;
            toolbar.Items.Clear();
            content.Controls.Clear();
            if (frame.View == null) return;
            Text = frame.View.Caption ?? frame.View.Id;
            ActionsToolbar.Fill(toolbar, frame, () => { if (Frame.View != null && !IsDisposed) SetFrame(Frame); });
            content.Controls.Add(ViewControls.Create(frame.View));
            DevExpress.ExpressApp.SystemModule.WindowTemplateController caption = frame.GetController<DevExpress.ExpressApp.SystemModule.WindowTemplateController>();
            if (caption != null) caption.UpdateWindowCaption();
        }
    }

    public class MainForm : FormTemplate { }
    public class DetailViewForm : FormTemplate { }

    /// <summary>A dialog: the view with OK and Cancel of its dialog controller, or of the popup action that opened it.</summary>
    public class PopupForm : FormTemplate
    {
        readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
        public PopupForm()
        {
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK" };
            ok.Click += (s, e) => Accept();
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The dialog controller accepts, then the popup action runs; the window closes unless one of them keeps it.</summary>
        public void Accept()
        {
            DevExpress.ExpressApp.SystemModule.DialogController controller = Frame.Controllers.OfType<DevExpress.ExpressApp.SystemModule.DialogController>().FirstOrDefault();
            object current = Frame.View == null ? null : Frame.View.CurrentObject;
            if (controller != null && !controller.Accept(new SimpleActionExecuteEventArgs(controller.AcceptAction, null) { CurrentObject = current })) return;
            WinWindow window = Frame as WinWindow;
            if (window != null && window.Action != null && !window.Action.DoExecute(window)) return;
            DialogResult = DialogResult.OK;
        }
    }

    public class NestedFrameTemplate : UserControl { }

    /// <summary>The control of a view: a property grid for a detail view, a grid for a list view, the items side by side for a dashboard.</summary>
    public static class ViewControls
    {
        public static Control Create(View view)
        {
            Control control;
            DashboardView dashboard = view as DashboardView;
            ListView list = view as ListView;
            if (dashboard != null)
            {
                TableLayoutPanel panel = new TableLayoutPanel { ColumnCount = dashboard.Items.Count };
                // Every item's frame is made before any list shows, as one item's controllers follow another's list.
                foreach (DashboardViewItem item in dashboard.GetItems<DashboardViewItem>()) item.CreateControl();
                foreach (DashboardViewItem item in dashboard.GetItems<DashboardViewItem>())
                {
                    panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / dashboard.Items.Count));
                    string detailViewId = ApplicationModel.DetailViewId(item.ViewId);
                    panel.Controls.Add(detailViewId == null ? Framed(item.Frame, Create(item.Frame.View)) : WithDetailView(item, detailViewId));
                }
                control = panel;
            }
            else if (list != null)
                control = Grid(list);
            else if (((DetailView)view).Items.Any(i => i is DevExpress.ExpressApp.Win.Editors.StringPropertyEditor || i is DevExpress.ExpressApp.Win.Editors.ControlDetailItem))
            {
                // The items the model lists, one under the other.
                FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false };
                foreach (DevExpress.ExpressApp.Editors.ViewItem item in ((DetailView)view).Items)
                {
                    DevExpress.ExpressApp.Win.Editors.StringPropertyEditor text = item as DevExpress.ExpressApp.Win.Editors.StringPropertyEditor;
                    DevExpress.ExpressApp.Win.Editors.ControlDetailItem button = item as DevExpress.ExpressApp.Win.Editors.ControlDetailItem;
                    if (text != null) text.CreateControl();
                    if (button != null) button.CreateControl();
                    if (item.Control is Control) panel.Controls.Add((Control)item.Control);
                }
                control = panel;
            }
            else
            {
                PropertyGrid properties = new PropertyGrid { SelectedObject = DevExpress.ExpressApp.DC.DcObjectView.For(view.CurrentObject) };
                // A value set may change others (a method clears its program): all are read again.
                properties.PropertyValueChanged += (s, e) => properties.Refresh();
                // Values read again from the store (Cancel) show too.
                if (view.ObjectSpace != null) view.ObjectSpace.Reloaded += (s, e) => { if (!properties.IsDisposed) properties.Refresh(); };
                control = properties;
                DetailView detail = view as DetailView;
                if (detail != null && detail.GetItems<ListPropertyEditor>().Any())
                {
                    // The properties over the lists: half the height, the lists share the rest.
                    TableLayoutPanel panel = new TableLayoutPanel { ColumnCount = 1 };
                    panel.Controls.Add(control);
                    foreach (ListPropertyEditor item in detail.GetItems<ListPropertyEditor>())
                    {
                        item.CreateControl();
                        panel.Controls.Add(Framed(item.Frame, Create(item.ListView)));
                    }
                    foreach (Control row in panel.Controls) { row.Dock = DockStyle.Fill; panel.RowStyles.Add(new RowStyle(SizeType.Percent, row == control ? 50f : 50f / (panel.Controls.Count - 1))); }
                    control = panel;
                }
            }
            control.Dock = DockStyle.Fill;
            view.CreateControls();
            return control;
        }

        /// <summary>A dashboard item's list with the detail view the model names for it below, following the list's current object and its object space's refresh.</summary>
        static Control WithDetailView(DashboardViewItem item, string detailViewId)
        {
            ListView list = (ListView)item.Frame.View;
            WinApplication application = (WinApplication)item.Frame.Application;
            // The list's grid first: it chooses the list's first object, which the detail view then shows.
            Control grid = Framed(item.Frame, Create(list));
            DetailView detail = application.CreateDetailView(list.ObjectSpace, detailViewId, false, list.CurrentObject);
            Frame frame = new NestedFrame(application, TemplateContext.NestedFrame, item, application.CreateControllers(typeof(ViewController)));
            frame.SetView(detail);
            SplitContainer split = new SplitContainer { Orientation = Orientation.Horizontal, Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(grid);
            split.Panel2.Controls.Add(Create(detail));
            Action read = () => { foreach (DevExpress.ExpressApp.Win.Editors.StringPropertyEditor editor in detail.GetItems<DevExpress.ExpressApp.Win.Editors.StringPropertyEditor>()) editor.ReadValue(); };
            list.CurrentObjectChanged += (s, e) =>
            {
                detail.CurrentObject = list.CurrentObject;
                read();
            };
            // Values read again from the store show too.
            detail.ObjectSpace.Reloaded += (s, e) => read();
            return split;
        }

        /// <summary>A nested frame's view under the toolbar of its actions.</summary>
        static Control Framed(Frame frame, Control view)
        {
            ToolStrip toolbar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, LayoutStyle = ToolStripLayoutStyle.Flow, CanOverflow = false };
            ActionsToolbar.Fill(toolbar, frame, null);
            Panel panel = new Panel { Dock = DockStyle.Fill };
            view.Dock = DockStyle.Fill;
            panel.Controls.Add(view);
            panel.Controls.Add(toolbar);
            return panel;
        }

        /// <summary>
        /// A list view's objects in its grid editor's grid, read again whenever its collection reloads; the chosen
        /// row is the view's current object (kept over a reload while it is listed), a double click
        /// processes it as the list's default action. Over it the find panel, shown where the view's
        /// controllers keep it visible (OptionsFind.AlwaysVisible): its text keeps the rows that show it in a cell.
        /// </summary>
        static Control Grid(ListView list)
        {
            // The grid is the list's grid editor's.
            DevExpress.ExpressApp.Win.Editors.GridListEditor editor = new DevExpress.ExpressApp.Win.Editors.GridListEditor();
            list.Editor = editor;
            DataGridView grid = editor.Grid;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
            // Values and references (shown by their text; an aggregated object by its properties' values).
            List<System.ComponentModel.PropertyDescriptor> columns = System.ComponentModel.TypeDescriptor.GetProperties(list.ObjectTypeInfoType).Cast<System.ComponentModel.PropertyDescriptor>()
                .Where(p => p.IsBrowsable && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(string) || p.PropertyType == typeof(DateTime)
                    || typeof(IXPSimpleObject).IsAssignableFrom(p.PropertyType) || p.PropertyType.IsDefined(typeof(DevExpress.ExpressApp.DC.DomainComponentAttribute), false))).ToList();
            foreach (System.ComponentModel.PropertyDescriptor p in columns)
                grid.Columns.Add(p.Name, p.DisplayName);
            Func<System.ComponentModel.PropertyDescriptor, object, object> cell = (p, o) => { object v = p.GetValue(o); return !(v is IXPSimpleObject) ? v : DevExpress.ExpressApp.DC.DcObjectView.IsPart(p) ? DevExpress.ExpressApp.DC.DcObjectView.PartText(v) : DevExpress.ExpressApp.DC.DcObjectView.Text(v); };
            bool filling = false;
            TextBox find = new TextBox { Dock = DockStyle.Top, Visible = false };
            Action fill = () =>
            {
                filling = true;
                grid.Rows.Clear();
                DataGridViewRow current = null;
                foreach (object o in Objects(list))
                {
                    object[] values = columns.Select(p => cell(p, o)).ToArray();
                    if (find.Text.Length > 0 && !values.Any(v => Convert.ToString(v).IndexOf(find.Text, StringComparison.CurrentCultureIgnoreCase) >= 0)) continue;
                    DataGridViewRow row = grid.Rows[grid.Rows.Add(values)];
                    row.Tag = o;
                    if (o == list.CurrentObject) current = row;
                }
                current = current ?? grid.Rows.Cast<DataGridViewRow>().FirstOrDefault();
                grid.ClearSelection();
                if (current != null) { grid.CurrentCell = current.Cells.Cast<DataGridViewCell>().FirstOrDefault(); current.Selected = true; }
                filling = false;
                object chosen = current == null ? null : current.Tag;
                if (chosen != list.CurrentObject) list.CurrentObject = chosen;
            };
            fill();
            list.CollectionSource.CollectionReloaded += (s, e) => { if (!grid.IsDisposed) fill(); };
            grid.SelectionChanged += (s, e) => { if (!filling && grid.CurrentRow != null && grid.CurrentRow.Tag != list.CurrentObject) list.CurrentObject = grid.CurrentRow.Tag; };
            grid.CellDoubleClick += (s, e) =>
            {
                DevExpress.ExpressApp.SystemModule.ListViewProcessCurrentObjectController process = list.Frame == null ? null : list.Frame.GetController<DevExpress.ExpressApp.SystemModule.ListViewProcessCurrentObjectController>();
                if (e.RowIndex >= 0 && process != null) ActionsToolbar.Run(process.ProcessCurrentObjectAction.DoExecute, null);
            };
            list.ControlsCreated += (s, e) => find.Visible = editor.GridView.OptionsFind.AlwaysVisible;
            find.TextChanged += (s, e) => { editor.GridView.FindFilterText = find.Text; fill(); };
            grid.Dock = DockStyle.Fill;
            Panel panel = new Panel();
            panel.Controls.Add(grid);
            panel.Controls.Add(find);
            return panel;
        }

        /// <summary>The objects of a list view's type that meet every criterion of its collection source.</summary>
        public static IList Objects(ListView list)
        {
            CriteriaOperator criteria = list.CollectionSource == null ? null : GroupOperator.And(list.CollectionSource.Criteria.Values.ToArray());
            PropertyCollectionSource property = list.CollectionSource as PropertyCollectionSource;
            if (property != null)
                return ((IEnumerable)DevExpress.Xpo.ObjectValue.Get(property.MasterObject, property.MemberName) ?? new object[0]).Cast<object>().Where(o => CriteriaEvaluator.Fit(criteria, o)).ToList();
            return list.ObjectSpace.GetObjects(list.ObjectTypeInfoType, criteria).Cast<object>().ToList();
        }
    }
}
