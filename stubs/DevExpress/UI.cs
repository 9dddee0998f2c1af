// Stand-in for XAF actions, view items and editors, the application model, updaters and utilities (CaptionHelper, Guard, Tracing): plain objects that let the callers run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.ExpressApp.Actions
{
    public enum SelectionDependencyType { Independent, RequireSingleObject, RequireMultipleObjects }

    public abstract class ActionBase : Component
    {
        protected ActionBase(Controller owner, string id, string category)
        {
            Id = id; Category = category; Active = new BoolList(); Enabled = new BoolList();
            if (owner != null) owner.AddAction(this);
        }
        protected ActionBase() : this(null, null, null) { }
        public string Id { get; set; }
        public string Caption { get; set; }
        public string Category { get; set; }
        public string ToolTip { get; set; }
        public string ImageName { get; set; }
        public string ConfirmationMessage { get; set; }
        public object Tag { get; set; }
        public Type TypeOfView { get; set; }
        public string TargetObjectsCriteria { get; set; }
        public Type TargetObjectType { get; set; }
        public ViewType TargetViewType { get; set; }
        public string TargetViewId { get; set; }
        public Nesting TargetViewNesting { get; set; }
        public SelectionDependencyType SelectionDependencyType { get; set; }
        public DevExpress.ExpressApp.Templates.ActionItemPaintStyle PaintStyle { get; set; }
        public object Shortcut { get; set; }
        public Controller Controller { get; internal set; }
        public BoolList Active { get; private set; }
        public BoolList Enabled { get; private set; }
        public bool QuickAccess { get; set; }
        public View SelectionContext { get; set; }
        public event EventHandler<EventArgs> Executed;
        public event CancelEventHandler Executing;
        protected bool OnExecuting() { CancelEventArgs e = new CancelEventArgs(); if (Executing != null) Executing(this, e); return !e.Cancel; }
        protected void OnExecuted() { if (Executed != null) Executed(this, EventArgs.Empty); }

        /// <summary>The handlers get the selection of the view the action works in; a view they create is shown then.</summary>
        protected void Run<T>(T args, Action<T> handlers) where T : ActionBaseEventArgs
        {
            View view = SelectionContext ?? (Controller == null || Controller.Frame == null ? null : Controller.Frame.View);
            if (view != null) { args.CurrentObject = view.CurrentObject; args.SelectedObjects = view.SelectedObjects; }
            if (handlers != null) handlers(args);
            if (args.ShowViewParameters.CreatedView != null && Controller != null && Controller.Application != null)
                Controller.Application.ShowViewStrategy.ShowView(args.ShowViewParameters, new ShowViewSource(Controller.Frame, this));
        }
    }

    public class ActionBaseEventArgs : EventArgs
    {
        public ActionBaseEventArgs(ActionBase action) { Action = action; ShowViewParameters = new ShowViewParameters(); }
        public ActionBase Action { get; private set; }
        public ShowViewParameters ShowViewParameters { get; private set; }
        public IList SelectedObjects { get; set; }
        public object CurrentObject { get; set; }
    }

    public class SimpleActionExecuteEventArgs : ActionBaseEventArgs
    {
        /// <summary>
        /// The selectionContext argument is ignored in this stub, while XAF takes the selection
        /// from it. Here Run fills CurrentObject and SelectedObjects from the action's
        /// SelectionContext, or else from its frame's view.
        /// </summary>
        public SimpleActionExecuteEventArgs(ActionBase action, object selectionContext) : base(action) { }
    }
    public delegate void SimpleActionExecuteEventHandler(object sender, SimpleActionExecuteEventArgs e);

    public class SimpleAction : ActionBase
    {
        public SimpleAction() { }
        public SimpleAction(IContainer container) { if (container != null) container.Add(this); }
        public SimpleAction(Controller owner, string id, string category) : base(owner, id, category) { }
        public SimpleAction(Controller owner, string id, object category) : base(owner, id, Convert.ToString(category)) { }
        public event SimpleActionExecuteEventHandler Execute;
        public void DoExecute()
        {
            if (!OnExecuting()) return;
            Run(new SimpleActionExecuteEventArgs(this, null), a => { if (Execute != null) Execute(this, a); });
            OnExecuted();
        }
    }

    public class ChoiceActionItemCollection : List<ChoiceActionItem>
    {
        public ChoiceActionItem FindItemByID(string id) { return this.FirstOrDefault(i => i.Id == id); }
        /// <summary>The item with the id, among these items or (recursive) theirs too, a leaf or group as asked.</summary>
        public ChoiceActionItem Find(string id, ChoiceActionItemFindType findType, ChoiceActionItemFindTarget findTarget)
        {
            foreach (ChoiceActionItem item in this)
            {
                if (item.Id == id && (findTarget == ChoiceActionItemFindTarget.Any || (findTarget == ChoiceActionItemFindTarget.Leaf) == (item.Items.Count == 0))) return item;
                ChoiceActionItem found = findType == ChoiceActionItemFindType.Recursive ? item.Items.Find(id, findType, findTarget) : null;
                if (found != null) return found;
            }
            return null;
        }
    }

    public class ChoiceActionItem
    {
        public ChoiceActionItem() { Items = new ChoiceActionItemCollection(); }
        public ChoiceActionItem(string id, string caption, object data) : this() { Id = id; Caption = caption; Data = data; }
        public ChoiceActionItem(string caption, object data) : this(caption, caption, data) { }
        public string Id { get; set; }
        public string Caption { get; set; }
        public object Data { get; set; }
        public string ImageName { get; set; }
        public DevExpress.ExpressApp.Model.IModelNode Model { get; set; }
        public ChoiceActionItemCollection Items { get; private set; }
        /// <summary>The item whose Items hold this one (set as it is found under a parent).</summary>
        public ChoiceActionItem ParentItem { get; set; }
        public BoolList Active { get; } = new BoolList();
        public BoolList Enabled { get; } = new BoolList();
    }

    public class SingleChoiceActionExecuteEventArgs : ActionBaseEventArgs
    {
        /// <summary>
        /// As with SimpleActionExecuteEventArgs, this stub ignores the selectionContext argument,
        /// where XAF reads the selection from it. The selection comes from Run instead.
        /// </summary>
        public SingleChoiceActionExecuteEventArgs(ActionBase action, object selectionContext, ChoiceActionItem selectedChoiceActionItem) : base(action) { SelectedChoiceActionItem = selectedChoiceActionItem; }
        public ChoiceActionItem SelectedChoiceActionItem { get; private set; }
    }
    public delegate void SingleChoiceActionExecuteEventHandler(object sender, SingleChoiceActionExecuteEventArgs e);

    public class SingleChoiceAction : ActionBase
    {
        public SingleChoiceAction() { Items = new ChoiceActionItemCollection(); }
        public SingleChoiceAction(IContainer container) : this() { if (container != null) container.Add(this); }
        public SingleChoiceAction(Controller owner, string id, string category) : base(owner, id, category) { Items = new ChoiceActionItemCollection(); }
        public SingleChoiceAction(Controller owner, string id, object category) : this(owner, id, Convert.ToString(category)) { }
        public ChoiceActionItemCollection Items { get; private set; }
        public ChoiceActionItem SelectedItem { get; set; }
        public int SelectedIndex { get { return SelectedItem == null ? -1 : Items.IndexOf(SelectedItem); } set { SelectedItem = value < 0 || value >= Items.Count ? null : Items[value]; } }
        public object ItemType { get; set; }
        public bool ShowItemsOnClick { get; set; }
        public event SingleChoiceActionExecuteEventHandler Execute;
        public void DoExecute(ChoiceActionItem item)
        {
            if (!OnExecuting()) return;
            SelectedItem = item;
            Run(new SingleChoiceActionExecuteEventArgs(this, null, item), a => { if (Execute != null) Execute(this, a); });
            OnExecuted();
        }
    }

    public class CustomizePopupWindowParamsEventArgs : EventArgs
    {
        public CustomizePopupWindowParamsEventArgs(XafApplication application) { Application = application; DialogController = new DevExpress.ExpressApp.SystemModule.DialogController(); }
        public XafApplication Application { get; private set; }
        public View View { get; set; }
        public DevExpress.ExpressApp.SystemModule.DialogController DialogController { get; set; }
        public bool IsSizeable { get; set; }
        public TargetWindow Context { get; set; }
    }
    public class PopupWindowShowActionExecuteEventArgs : ActionBaseEventArgs
    {
        public PopupWindowShowActionExecuteEventArgs(ActionBase action, Window popupWindow) : base(action) { PopupWindow = popupWindow; }
        public Window PopupWindow { get; private set; }
        public bool CanCloseWindow { get; set; } = true;
        public View PopupWindowView { get { return PopupWindow == null ? null : PopupWindow.View; } }
        public IList PopupWindowViewSelectedObjects { get { return PopupWindowView == null ? new object[0] : PopupWindowView.SelectedObjects; } }
        public object PopupWindowViewCurrentObject { get { return PopupWindowView == null ? null : PopupWindowView.CurrentObject; } }
    }
    public delegate void CustomizePopupWindowParamsEventHandler(object sender, CustomizePopupWindowParamsEventArgs e);
    public delegate void PopupWindowShowActionExecuteEventHandler(object sender, PopupWindowShowActionExecuteEventArgs e);

    public class PopupWindowShowAction : ActionBase
    {
        public PopupWindowShowAction() { }
        public PopupWindowShowAction(Controller owner, string id, string category) : base(owner, id, category) { }
        public PopupWindowShowAction(Controller owner, string id, object category) : base(owner, id, Convert.ToString(category)) { }
        public string AcceptButtonCaption { get; set; }
        public string CancelButtonCaption { get; set; }
        public event CustomizePopupWindowParamsEventHandler CustomizePopupWindowParams;
        public event PopupWindowShowActionExecuteEventHandler Execute;
        public event EventHandler Cancel;
        public CustomizePopupWindowParamsEventArgs GetPopupWindowParams(XafApplication application)
        {
            CustomizePopupWindowParamsEventArgs args = new CustomizePopupWindowParamsEventArgs(application);
            if (CustomizePopupWindowParams != null) CustomizePopupWindowParams(this, args);
            return args;
        }
        /// <summary>False when a handler keeps the window open.</summary>
        public bool DoExecute(Window window)
        {
            PopupWindowShowActionExecuteEventArgs args = new PopupWindowShowActionExecuteEventArgs(this, window) { CurrentObject = window == null || window.View == null ? null : window.View.CurrentObject };
            if (Execute != null) Execute(this, args);
            OnExecuted();
            return args.CanCloseWindow;
        }
    }
}

namespace DevExpress.ExpressApp.Editors
{
    public abstract class ViewItem : IDisposable
    {
        protected ViewItem(Type objectType, string id) { ObjectType = objectType; Id = id; }
        public string Id { get; private set; }
        public Type ObjectType { get; private set; }
        public object Control { get; protected set; }
        public virtual object CurrentObject { get; set; }
        public string Caption { get; set; }
        public CompositeView View { get; set; }
        public event EventHandler<EventArgs> ControlCreated;
        protected void OnControlCreated() { if (ControlCreated != null) ControlCreated(this, EventArgs.Empty); }
        public virtual void Refresh() { }
        public virtual void Dispose() { }
    }

    public abstract class PropertyEditor : ViewItem
    {
        protected PropertyEditor(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model == null ? null : model.Id) { Model = model; }
        public DevExpress.ExpressApp.Model.IModelMemberViewItem Model { get; private set; }
        public string PropertyName { get { return Id; } }
        public object PropertyValue { get; set; }
        public bool AllowEdit { get; set; }
        public event EventHandler ValueStored;
        protected void OnValueStored() { if (ValueStored != null) ValueStored(this, EventArgs.Empty); }
    }

    /// <summary>A view item showing a view in a nested frame.</summary>
    public interface IFrameContainer
    {
        Frame Frame { get; }
    }

    public class ListPropertyEditor : PropertyEditor, IFrameContainer
    {
        public ListPropertyEditor(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model) { }
        public Frame Frame { get; set; }
        public ListView ListView { get { return Frame == null ? null : Frame.View as ListView; } }
        /// <summary>The application that makes the nested frame, the list view's id and the type of the list's objects.</summary>
        public DevExpress.ExpressApp.Win.WinApplication Application { get; set; }
        public string ListViewId { get; set; }
        public Type ListElementType { get; set; }

        /// <summary>Makes the nested frame with its controllers and the list view of the property's objects.</summary>
        public void CreateControl()
        {
            ListView list = Application.CreateListView(View.ObjectSpace, ListElementType, false);
            list.Id = ListViewId;
            list.CollectionSource = new PropertyCollectionSource { MasterObject = View.CurrentObject, MemberName = PropertyName };
            Frame = new NestedFrame(Application, TemplateContext.NestedFrame, this, Application.CreateControllers(typeof(ViewController)));
            Frame.SetView(list);
            Control = list;
            OnControlCreated();
        }
    }

    public abstract class ListEditor : IDisposable
    {
        public object Control { get; protected set; }
        public IList SelectedObjects { get; protected set; }
        public object FocusedObject { get; set; }
        public virtual void Refresh() { }
        public virtual void Dispose() { }
    }
}

namespace DevExpress.ExpressApp.Model
{
    public interface IModelNode { string Id { get; } }
    public partial interface IModelApplication : IModelNode { string Title { get; set; } IModelViews Views { get; } }
    public interface IModelMemberViewItem : IModelNode { }
    public class ModelInterfaceExtenders
    {
        /// <summary>
        /// The body is empty in this stub, so nothing is added to the model. In XAF this registers
        /// TExtension so that TTarget model nodes get its properties.
        /// </summary>
        public void Add<TTarget, TExtension>() { }
    }
}

namespace DevExpress.ExpressApp.Updating
{
    public class CompatibilityError
    {
        public CompatibilityError(string message, Exception exception) { Message = message; Exception = exception; }
        public string Message { get; private set; }
        public Exception Exception { get; private set; }
    }

    public class CompatibilityUnableToOpenDatabaseError : CompatibilityError
    {
        public CompatibilityUnableToOpenDatabaseError(Exception exception) : base(exception.Message, exception) { }
    }

    /// <summary>Runs the module updaters of every module over the database.</summary>
    public class DatabaseUpdater
    {
        readonly IObjectSpaceProvider provider;
        readonly IList<ModuleBase> modules;
        readonly string applicationName;
        public DatabaseUpdater(IObjectSpaceProvider provider, IList<ModuleBase> modules, string applicationName) { this.provider = provider; this.modules = modules; this.applicationName = applicationName; }

        public bool ForceUpdateDatabase { get; set; }

        /// <summary>Null when the database can be opened; a database file that is not there cannot be.</summary>
        public virtual CompatibilityError CheckCompatibility()
        {
            // This stub only checks whether the database file exists and opens. XAF also compares
            // the module versions stored in the database with those of the application, and
            // reports a database that is older or newer.
            string file = DevExpress.Xpo.DataStore.FileOf(provider.ConnectionString);
            if (file.Length > 0 && !System.IO.File.Exists(file)) return new CompatibilityUnableToOpenDatabaseError(new System.IO.FileNotFoundException("Could not find file '" + file + "'.", file));
            try { using (IObjectSpace os = provider.CreateObjectSpace()) os.GetObjects<object>(); }
            catch (Exception e) { return new CompatibilityUnableToOpenDatabaseError(e); }
            return null;
        }

        /// <summary>The version each module updated the database with, as the program reads it back.</summary>
        static void WriteModuleInfo(IObjectSpace os, string name, string fileName, string version, bool isMain)
        {
            IModuleInfo info = (IModuleInfo)os.FindObject(typeof(DevExpress.ExpressApp.Xpo.Updating.ModuleInfo), new DevExpress.Data.Filtering.BinaryOperator("Name", name));
            if (info == null) { info = (IModuleInfo)os.CreateObject(typeof(DevExpress.ExpressApp.Xpo.Updating.ModuleInfo)); info.Name = name; info.IsMain = isMain; }
            info.AssemblyFileName = fileName;
            info.Version = version;
        }

        public virtual void Update()
        {
            using (IObjectSpace os = provider.CreateUpdatingObjectSpace(true))
            {
                // In this stub every updater gets version 0.0, and no schema update runs between
                // the Before and After passes. XAF passes the version the database last recorded
                // for the module and updates the schema between the two passes.
                List<ModuleUpdater> updaters = modules.SelectMany(m => m.GetModuleUpdaters(os, new Version(0, 0))).ToList();
                foreach (ModuleUpdater u in updaters) u.UpdateDatabaseBeforeUpdateSchema();
                foreach (ModuleUpdater u in updaters) u.UpdateDatabaseAfterUpdateSchema();
                foreach (ModuleBase m in modules) WriteModuleInfo(os, m.Name, System.IO.Path.GetFileName(m.GetType().Assembly.Location), m.Version.ToString(), false);
                if (!string.IsNullOrEmpty(applicationName)) WriteModuleInfo(os, applicationName, string.Empty, string.Empty, true);
                os.CommitChanges();
            }
        }
    }

    public abstract class ModuleUpdater
    {
        protected ModuleUpdater(IObjectSpace objectSpace, Version currentDBVersion) { ObjectSpace = objectSpace; CurrentDBVersion = currentDBVersion; }
        public IObjectSpace ObjectSpace { get; private set; }
        public Version CurrentDBVersion { get; private set; }
        public virtual void UpdateDatabaseBeforeUpdateSchema() { }
        public virtual void UpdateDatabaseAfterUpdateSchema() { }
    }
}

namespace DevExpress.ExpressApp.Utils
{
    /// <summary>Texts of the application model by group and name (those set, then the model files' Localization node); the name itself where none is given.</summary>
    public static class CaptionHelper
    {
        static readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        public static void SetLocalizedText(string group, string name, string text) { texts[group + "/" + name] = text; }
        static Dictionary<string, string> modelTexts;
        public static string GetLocalizedText(string group, string name)
        {
            string text;
            if (texts.TryGetValue(group + "/" + name, out text)) return text;
            if (modelTexts == null) modelTexts = DevExpress.ExpressApp.ApplicationModel.LocalizedTexts();
            return modelTexts.TryGetValue(group + "/" + name, out text) ? text : name;
        }
        public static string GetLocalizedText(string group, string name, params object[] args) { return string.Format(GetLocalizedText(group, name), args); }
        public static string GetClassCaption(string className)
        {
            string text;
            if (texts.TryGetValue("Classes/" + className, out text)) return text;
            return className == null ? string.Empty : className.Substring(className.LastIndexOf('.') + 1);
        }
        /// <summary>
        /// This stub returns the member name as it is. XAF takes the caption from the application
        /// model, which by default splits the name into words.
        /// </summary>
        public static string GetMemberCaption(Type type, string memberName) { return memberName; }
        public static DevExpress.ExpressApp.Model.IModelApplication ApplicationModel { get; set; } = new DevExpress.ExpressApp.Model.Core.ModelApplication();
        public static string GetDisplayText(object obj) { return Convert.ToString(obj); }
    }

    /// <summary>Enumeration captions: the value's name where the model gives none.</summary>
    public class EnumDescriptor
    {
        readonly Type type;
        public EnumDescriptor(Type enumType) { type = enumType; }
        /// <summary>The caption of the first member declared with this value (later members may share it).</summary>
        public string GetCaption(object value)
        {
            System.Reflection.FieldInfo field = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                .FirstOrDefault(f => Equals(f.GetValue(null), value));
            return DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Enums/" + type.FullName, field == null ? Convert.ToString(value) : field.Name);
        }
        public Array Values { get { return Enum.GetValues(type); } }
    }

    public static class Guard
    {
        public static void ArgumentNotNull(object value, string name) { if (value == null) throw new ArgumentNullException(name); }
        public static void ArgumentNotNullOrEmpty(string value, string name) { if (string.IsNullOrEmpty(value)) throw new ArgumentException(name + " is null or empty", name); }
    }
}

namespace DevExpress.Persistent.Base
{
    /// <summary>Writes to the trace.</summary>
    public class Tracing
    {
        public static readonly Tracing Tracer = new Tracing();
        public void LogError(Exception e) { System.Diagnostics.Trace.WriteLine(e); }
        public void LogError(string text, params object[] args) { LogText(text, args); }
        public void LogWarning(string text, params object[] args) { LogText(text, args); }
        public void LogSeparator(string text) { LogText("==== " + text); }
        public void LogSubSeparator(string text) { LogText("---- " + text); }
        public void LogText(string text, params object[] args) { System.Diagnostics.Trace.WriteLine(args.Length == 0 ? text : string.Format(text, args)); }
    }

    public interface IFileData
    {
        string FileName { get; set; }
        int Size { get; }
        void LoadFromStream(string fileName, System.IO.Stream stream);
        void SaveToStream(System.IO.Stream destination);
        void Clear();
    }
    public interface IEmptyCheckable { bool IsEmpty { get; } }
    public static class FileDataHelper
    {
        public static bool IsFileDataEmpty(IFileData fileData) { return fileData == null || string.IsNullOrEmpty(fileData.FileName); }
    }
}

namespace DevExpress.ExpressApp.Templates
{
    public enum ActionItemPaintStyle { Default, Caption, Image, CaptionAndImage }
}
