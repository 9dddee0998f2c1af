// Stand-in for XAF's Windows Forms application (DevExpress.ExpressApp.Win): plain WinForms windows show each view, its actions on a toolbar.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.ExpressApp.Xpo;

namespace DevExpress.ExpressApp.Win
{
    /// <summary>Message boxes of the application; a test may put its own in place.</summary>
    public class Messaging
    {
        public virtual DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(message, caption, buttons, icon); }
        public DialogResult Show(string caption, string message) { return Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information); }
    }

    public interface ISplash
    {
        void Start();
        void Stop();
        void SetDisplayText(string displayText);
        bool IsStarted { get; }
    }

    public class CustomHandleExceptionEventArgs : HandledEventArgs
    {
        public CustomHandleExceptionEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; private set; }
    }

    /// <summary>The Windows application: connects, sets up, logs on through a popup window and runs the main window.</summary>
    public class WinApplication : XafApplication, ISupportInitialize
    {
        public static Messaging Messaging { get; set; } = new Messaging();
        protected bool ignoreUserModelDiffs;
        protected Type moduleInfoType = typeof(DevExpress.ExpressApp.Xpo.Updating.ModuleInfo);
        public bool DelayedViewItemsInitialization { get; set; }
        public ISplash SplashScreen { get; set; }
        /// <summary>The folder of the user's model differences (Model.User.xafml); the application's folder unless set.</summary>
        public string UserModelDifferenceFilePath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
        string UserDifferencesFile { get { return Path.Combine(UserModelDifferenceFilePath, "Model.User.xafml"); } }

        public event EventHandler<CustomHandleExceptionEventArgs> CustomHandleException;
        public event EventHandler<DatabaseVersionMismatchEventArgs> DatabaseVersionMismatch;
        public event EventHandler<CustomizeLanguagesListEventArgs> CustomizeLanguagesList;
        public event EventHandler<CreateCustomTemplateEventArgs> CreateCustomTemplate;
        public event EventHandler<LastLogonParametersReadEventArgs> LastLogonParametersRead;
        public event EventHandler<LastLogonParametersWritingEventArgs> LastLogonParametersWriting;
        public event EventHandler<LastLogonParametersReadingEventArgs> LastLogonParametersReading;
        public event EventHandler<LoggingOffEventArgs> LoggingOff;

        void ISupportInitialize.BeginInit() { OnInitializing(); }
        void ISupportInitialize.EndInit() { OnInitialized(); }
        protected virtual void OnInitializing() { }
        protected virtual void OnInitialized() { }

        public override void Setup()
        {
            SecuritySystem.SetInstance(Security);
            base.Setup();
        }

        /// <summary>A new connection string points the object space provider at the new database.</summary>
        public override string ConnectionString
        {
            get { return base.ConnectionString; }
            set
            {
                base.ConnectionString = value;
                if (ObjectSpaceProvider != null)
                {
                    CreateCustomObjectSpaceProviderEventArgs args = new CreateCustomObjectSpaceProviderEventArgs(value);
                    OnCreateCustomObjectSpaceProvider(args);
                    ObjectSpaceProvider = args.ObjectSpaceProvider ?? new XPObjectSpaceProvider(value, null);
                }
            }
        }

        public void HandleException(Exception e)
        {
            CustomHandleExceptionEventArgs args = new CustomHandleExceptionEventArgs(e);
            if (CustomHandleException != null) CustomHandleException(this, args);
            if (args.Handled) return;
            // A validation error shows the broken rules' messages, one a line.
            DevExpress.Persistent.Validation.ValidationException validation = e as DevExpress.Persistent.Validation.ValidationException;
            string message = validation != null && validation.Result != null ? string.Join(Environment.NewLine, validation.Result.Results.Select(r => r.ErrorMessage)) : e.Message;
            Messaging.Show(message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public virtual void StartSplash() { if (SplashScreen != null && !SplashScreen.IsStarted) SplashScreen.Start(); }
        public virtual void StopSplash() { if (SplashScreen != null && SplashScreen.IsStarted) SplashScreen.Stop(); }
        public void RemoveSplash() { StopSplash(); SplashScreen = null; }
        public virtual void UpdateSplash(string context, string caption, string description, params object[] additionalParams)
        {
            if (SplashScreen != null) SplashScreen.SetDisplayText(caption);
        }

        protected virtual void OnDatabaseVersionMismatch(DatabaseVersionMismatchEventArgs args) { if (DatabaseVersionMismatch != null) DatabaseVersionMismatch(this, args); }
        protected virtual IApplicationUpdater CreateApplicationUpdater() { return null; }
        protected virtual void OnLoggingOn(LogonEventArgs args) { }
        protected virtual void OnLoggingOff(LoggingOffEventArgs args) { if (LoggingOff != null) LoggingOff(this, args); }
        protected virtual void OnLoggedOff() { }
        protected virtual bool OnLogonFailed(object logonParameters, Exception exception) { return false; }
        protected void EnsureShowViewStrategy() { ShowViewStrategy.GetType(); }

        /// <summary>The model's preferred language; the interface's culture while the model names none.</summary>
        public string GetPreferredLanguage()
        {
            string language = Model.PreferredLanguage;
            return string.IsNullOrEmpty(language) ? System.Threading.Thread.CurrentThread.CurrentUICulture.Name : language;
        }
        protected void InitializeLanguage()
        {
            List<string> languages = new List<string> { "en-US" };
            if (CustomizeLanguagesList != null) CustomizeLanguagesList(this, new CustomizeLanguagesListEventArgs(languages));
            SetLanguageCore(GetPreferredLanguage());
        }

        /// <summary>Keeps the user's model differences (the preferred language) in the user differences file.</summary>
        public virtual void SaveModelChanges()
        {
            // Only PreferredLanguage is written, and the file is replaced as a whole, so nothing
            // else the user changes in the model is kept; XAF's WinApplication saves all of the
            // user's model differences to Model.User.xafml.
            if (!string.IsNullOrEmpty(Model.PreferredLanguage))
                new System.Xml.Linq.XElement("Application", new System.Xml.Linq.XAttribute("PreferredLanguage", Model.PreferredLanguage)).Save(UserDifferencesFile);
        }
        /// <summary>Reads back the differences SaveModelChanges kept.</summary>
        protected virtual void LoadUserDifferences()
        {
            if (!File.Exists(UserDifferencesFile)) return;
            System.Xml.Linq.XAttribute language = System.Xml.Linq.XElement.Load(UserDifferencesFile).Attribute("PreferredLanguage");
            if (language != null) Model.PreferredLanguage = language.Value;
        }
        protected void DropModel() { }
        protected DevExpress.ExpressApp.Model.Core.ModelDifferenceStore CreateUserModelDifferenceStore() { return null; }
        /// <summary>
        /// This gives an empty form titled Model Editor, unlike XAF, whose form holds the Model
        /// Editor for the application's model.
        /// </summary>
        protected Form CreateModelEditorForm() { return new Form { Text = "Model Editor" }; }

        SettingsStorage LogonSettings { get { return new SettingsStorage(Path.Combine(TaldaNorSettingsFolder, "LogonParameters")); } }
        static string TaldaNorSettingsFolder { get { return Path.GetDirectoryName(Path.GetFullPath(Application.LocalUserAppDataPath)); } }

        /// <summary>The action whose popup window asks for the logon parameters and logs on with them.</summary>
        protected PopupWindowShowAction CreateLogonAction()
        {
            WindowController owner = new WindowController();
            new Window(this, TemplateContext.PopupWindow, new[] { owner }, false);
            PopupWindowShowAction action = new PopupWindowShowAction(owner, "Logon", "PopupActions");
            action.CustomizePopupWindowParams += (s, e) =>
            {
                object parameters = SecuritySystem.LogonParameters;
                IObjectSpace os = CreateLogonWindowObjectSpace(parameters);
                // Both events are only raised, and nothing is loaded from LogonSettings even when
                // no handler sets Handled; XAF's WinApplication reads the last logon parameters
                // from its settings storage into the logon object in that case.
                if (LastLogonParametersReading != null) LastLogonParametersReading(this, new LastLogonParametersReadingEventArgs(parameters, LogonSettings));
                if (LastLogonParametersRead != null) LastLogonParametersRead(this, new LastLogonParametersReadEventArgs(parameters, LogonSettings));
                e.View = CreateDetailView(os, parameters.GetType().Name + "_DetailView", true, parameters);
            };
            action.Execute += (s, e) => Logon(e);
            return action;
        }

        internal List<Controller> LogonWindowControllers { get { return CreateLogonWindowControllers(); } }

        protected void WriteLastLogonParameters(DetailView view, object logonObject)
        {
            // The event is only raised, and nothing is written to LogonSettings even when no
            // handler sets Handled; XAF's WinApplication saves the logon object's parameters to
            // its settings storage in that case.
            LastLogonParametersWritingEventArgs args = new LastLogonParametersWritingEventArgs(logonObject, LogonSettings);
            if (LastLogonParametersWriting != null) LastLogonParametersWriting(this, args);
        }

        /// <summary>Shows each module's startup action in a popup window, one after the other.</summary>
        protected void ProcessStartupActions()
        {
            foreach (ModuleBase module in Modules.ToList())
                foreach (PopupWindowShowAction action in module.GetStartupActions())
                    using (WinWindow window = new PopupWindowShowActionHelper(action).CreatePopupWindow(this, false))
                        window.ShowDialog();
        }

        /// <summary>The main window: all window controllers, the startup view of the model.</summary>
        protected internal void ShowStartupWindow()
        {
            WinWindow window = (WinWindow)CreateWindow(TemplateContext.ApplicationWindow, CreateControllers(typeof(Controller)), true);
            MainWindow = window;
            ShowViewStrategy.MainWindow = window;
            if (runContext != null) runContext.MainForm = window.Form;
            View view = CreateStartupView();
            if (view != null) window.SetView(view);
            window.Show();
        }

        /// <summary>The startup view: the dashboard the model names, else none.</summary>
        protected virtual View CreateStartupView()
        {
            string id = ApplicationModel.StartupViewId;
            return id == null ? null : CreateDashboardView(CreateObjectSpace(), id, true);
        }

        public DashboardView CreateDashboardView(IObjectSpace objectSpace, string viewId, bool isRoot)
        {
            DashboardView view = new DashboardView(viewId, objectSpace, isRoot);
            foreach (KeyValuePair<string, string> item in ApplicationModel.DashboardItems(viewId))
                view.Items.Add(new DashboardViewItem(item.Key, item.Value, this));
            return view;
        }

        /// <summary>Runs until the main window closes and no other main window has opened in its place (as after a change of language).</summary>
        /// <summary>An error of a window's message (an action's) goes to HandleException, and the program goes on.</summary>
        protected void DoApplicationRun()
        {
            // Not the toolkit's own refusal to make a window (Mono makes a tool strip's overflow late) for a form already closed.
            System.Threading.ThreadExceptionEventHandler handler = (s, e) =>
            {
                if (!(e.Exception is ObjectDisposedException && e.Exception.TargetSite != null && e.Exception.TargetSite.DeclaringType.Assembly == typeof(Form).Assembly)) HandleException(e.Exception);
            };
            System.Windows.Forms.Application.ThreadException += handler;
            try
            {
                Form form;
                while (MainWindow != null && !(form = ((WinWindow)MainWindow).Form).IsDisposed && form.Visible) System.Windows.Forms.Application.Run(runContext = new ApplicationContext(form));
            }
            finally
            {
                System.Windows.Forms.Application.ThreadException -= handler;
                // The loop's context stays the thread's: a drop-down made later (in a dialog) must not look for the closed main form.
                if (runContext != null) runContext.MainForm = null;
                runContext = null;
            }
        }
        /// <summary>The message loop's context: its main form is the main window's (a new main window takes the place of the one it replaces).</summary>
        internal ApplicationContext runContext;

        public override Window CreateWindow(TemplateContext context, ICollection<Controller> controllers, bool isMain) { return new WinWindow(this, context, controllers, isMain); }

        /// <summary>One new controller of each public controller class of the modules that derives from the given kind; a class another one derives from is replaced by it.</summary>
        public List<Controller> CreateControllers(Type kind)
        {
            List<Type> types = Modules.Select(m => m.GetType().Assembly).Distinct().SelectMany(a => a.GetExportedTypes())
                .Where(t => kind.IsAssignableFrom(t) && !typeof(DevExpress.ExpressApp.SystemModule.DialogController).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null).ToList();
            return types.Where(t => !types.Any(d => d != t && t.IsAssignableFrom(d))).Select(t => (Controller)Activator.CreateInstance(t)).ToList();
        }

        internal Form CreateTemplate(TemplateContext context)
        {
            CreateCustomTemplateEventArgs args = new CreateCustomTemplateEventArgs(this, context);
            if (CreateCustomTemplate != null) CreateCustomTemplate(this, args);
            return args.Template as Form ?? (context == TemplateContext.ApplicationWindow ? new MainForm() : context == TemplateContext.View ? new DetailViewForm() : (Form)new PopupForm());
        }

        public override DetailView CreateDetailView(IObjectSpace objectSpace, object obj, bool isRoot = true) { return AddListEditors(base.CreateDetailView(objectSpace, obj, isRoot)); }
        public override DetailView CreateDetailView(IObjectSpace objectSpace, string viewId, bool isRoot, object obj)
        {
            DetailView view = base.CreateDetailView(objectSpace, viewId, isRoot, obj);
            foreach (System.Xml.Linq.XElement item in ApplicationModel.DetailItems(viewId))
                view.Items.Add(item.Name == "ControlDetailItem"
                    ? (DevExpress.ExpressApp.Editors.ViewItem)new DevExpress.ExpressApp.Win.Editors.ControlDetailItem(view.ObjectTypeInfoType, (string)item.Attribute("Id"), (string)item.Attribute("Caption"), (string)item.Attribute("ControlTypeName"))
                    : new DevExpress.ExpressApp.Win.Editors.StringPropertyEditor(view.ObjectTypeInfoType, (string)item.Attribute("Id"), (string)item.Attribute("PropertyName")));
            return AddListEditors(view);
        }

        /// <summary>Each browsable list property of the object becomes an item with a nested list view (the model's, else "Type_Property_ListView").</summary>
        DetailView AddListEditors(DetailView view)
        {
            if (view.CurrentObject == null || view.Items.Count > 0) return view;
            DevExpress.ExpressApp.DC.ITypeInfo info = XafTypesInfo.Instance.FindTypeInfo(view.ObjectTypeInfoType);
            foreach (DevExpress.ExpressApp.DC.IMemberInfo member in info.Members.Where(m => m.IsList && m.MemberType.IsGenericType))
            {
                BrowsableAttribute browsable = member.FindAttribute<BrowsableAttribute>();
                if (browsable != null && !browsable.Browsable) continue;
                view.Items.Add(new DevExpress.ExpressApp.Editors.ListPropertyEditor(view.ObjectTypeInfoType, new ModelItem(member.Name))
                {
                    Application = this,
                    ListElementType = member.MemberType.GetGenericArguments()[0],
                    ListViewId = ApplicationModel.ListViewId(view.Id, member.Name) ?? info.Name + "_" + member.Name + "_ListView"
                });
            }
            return view;
        }

        class ModelItem : DevExpress.ExpressApp.Model.IModelMemberViewItem
        {
            public ModelItem(string id) { Id = id; }
            public string Id { get; private set; }
        }

        protected override ShowViewStrategyBase CreateShowViewStrategy() { return new ShowInMultipleWindowsStrategy(this); }
        public new WinShowViewStrategyBase ShowViewStrategy { get { return (WinShowViewStrategyBase)base.ShowViewStrategy; } set { base.ShowViewStrategy = value; } }
        public void Exit(bool quiet) { ExitCore(); }
        protected override void ExitCore() { System.Windows.Forms.Application.Exit(); }
    }

    /// <summary>Key/value options kept one a line in a file.</summary>
    public class SettingsStorage
    {
        readonly string file;
        public SettingsStorage(string file) { this.file = file; }
        Dictionary<string, string> Read()
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) d[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            return d;
        }
        public string LoadOption(string path, string name)
        {
            string v;
            return Read().TryGetValue(path + "/" + name, out v) ? v : null;
        }
        public void SaveOption(string path, string name, string value)
        {
            Dictionary<string, string> d = Read();
            d[path + "/" + name] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, d.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class CreateCustomTemplateEventArgs : EventArgs
    {
        public CreateCustomTemplateEventArgs(XafApplication application, TemplateContext context) { Application = application; Context = context; }
        public XafApplication Application { get; private set; }
        public TemplateContext Context { get; private set; }
        public object Template { get; set; }
    }

    public class CustomizeLanguagesListEventArgs : EventArgs
    {
        public CustomizeLanguagesListEventArgs(List<string> languages) { Languages = languages; }
        public List<string> Languages { get; private set; }
    }

    public class LastLogonParametersReadingEventArgs : HandledEventArgs
    {
        public LastLogonParametersReadingEventArgs(object logonObject, SettingsStorage storage) { LogonObject = logonObject; SettingsStorage = storage; }
        public object LogonObject { get; private set; }
        public SettingsStorage SettingsStorage { get; private set; }
    }

    public class LastLogonParametersReadEventArgs : EventArgs
    {
        public LastLogonParametersReadEventArgs(object logonObject, SettingsStorage storage) { LogonObject = logonObject; SettingsStorage = storage; }
        public object LogonObject { get; private set; }
        public SettingsStorage SettingsStorage { get; private set; }
    }

    public class LastLogonParametersWritingEventArgs : HandledEventArgs
    {
        public LastLogonParametersWritingEventArgs(object logonObject, SettingsStorage storage) { LogonObject = logonObject; SettingsStorage = storage; }
        public object LogonObject { get; private set; }
        public SettingsStorage SettingsStorage { get; private set; }
    }

    public class LoggingOffEventArgs : CancelEventArgs
    {
        public LoggingOffEventArgs(object logonParameters, bool canCancel) { LogonParameters = logonParameters; CanCancel = canCancel; }
        public object LogonParameters { get; private set; }
        public bool CanCancel { get; private set; }
    }

    /// <summary>A window of the application: a form made from the template of its context, showing its view.</summary>
    public class WinWindow : Window
    {
        Form form;
        public WinWindow(XafApplication application, TemplateContext context, ICollection<Controller> controllers, bool isMain) : base(application, context, controllers, isMain) { }
        public PopupWindowShowAction Action { get; set; }
        public event CancelEventHandler Closing;
        public event EventHandler Closed;
        public Form Form
        {
            get
            {
                if (form == null)
                {
                    form = ((WinApplication)Application).CreateTemplate(Context);
                    form.FormClosing += (s, e) => { if (Closing != null) Closing(this, e); };
                    form.FormClosed += (s, e) => { if (Closed != null) Closed(this, e); };
                    Template = form;
                    FormTemplate template = form as FormTemplate;
                    if (template != null) template.SetFrame(this);
                }
                return form;
            }
        }
        public override bool SetView(View view)
        {
            base.SetView(view);
            FormTemplate template = form as FormTemplate;
            if (template != null) template.SetFrame(this);
            return true;
        }
        public void Show() { Form.Show(); }
        public DialogResult ShowDialog() { return Form.ShowDialog(); }
        public override void Close() { if (form != null) form.Close(); }
        public override void Dispose() { if (form != null && !IsMain) form.Dispose(); }
    }

    /// <summary>Makes the popup window of a popup window show action, its view and dialog controller from the action's parameters.</summary>
    public class PopupWindowShowActionHelper
    {
        readonly PopupWindowShowAction action;
        public PopupWindowShowActionHelper(PopupWindowShowAction action) { this.action = action; }
        public WinWindow CreatePopupWindow(bool isSizeable) { return CreatePopupWindow(action.Controller.Application, isSizeable); }
        public WinWindow CreatePopupWindow(XafApplication application, bool isSizeable)
        {
            CustomizePopupWindowParamsEventArgs args = action.GetPopupWindowParams(application);
            List<Controller> controllers = new List<Controller> { args.DialogController };
            if (action.Id == "Logon") controllers.AddRange(((WinApplication)application).LogonWindowControllers);
            else controllers.AddRange(((WinApplication)application).CreateControllers(typeof(ViewController)));
            WinWindow window = (WinWindow)application.CreateWindow(TemplateContext.PopupWindow, controllers, false);
            window.Action = action;
            window.SetView(args.View);
            window.Form.FormBorderStyle = isSizeable || args.IsSizeable ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
            return window;
        }
    }

    public class WinShowViewStrategyBase : ShowViewStrategyBase
    {
        readonly List<WinWindow> windows = new List<WinWindow>();
        public WinShowViewStrategyBase(XafApplication application) { Application = application; }
        public XafApplication Application { get; private set; }
        public IList<WinWindow> Windows { get { return windows; } }
        /// <summary>The open windows that show the application's views, the main one among them.</summary>
        public IList<WinWindow> Explorers { get { return windows.Concat(MainWindow == null ? new WinWindow[0] : new[] { (WinWindow)MainWindow }).ToList(); } }
        public override void ShowView(ShowViewParameters parameters, ShowViewSource showViewSource) { ShowViewCore(parameters, showViewSource); }
        protected virtual void ShowViewCore(ShowViewParameters parameters, ShowViewSource showViewSource) { ShowViewInNewWindow(parameters, showViewSource); }
        protected virtual Window ShowViewInNewWindow(ShowViewParameters parameters, ShowViewSource showViewSource) { return null; }

        /// <summary>Closes every window; false when one of them stays open.</summary>
        public override bool CloseAllWindows()
        {
            foreach (WinWindow w in windows.ToList()) { w.Close(); windows.Remove(w); }
            if (MainWindow != null)
            {
                // The main window closed here ends no message loop: the program goes on (another main window may follow).
                Form form = ((WinWindow)MainWindow).Form;
                ApplicationContext context = ((WinApplication)Application).runContext;
                if (context != null && context.MainForm == form) context.MainForm = null;
                if (!form.IsDisposed) form.Close();
                if (!form.IsDisposed && form.Visible)
                {
                    if (context != null) context.MainForm = form;
                    return false;
                }
                MainWindow = null;
            }
            return true;
        }
        public void ShowStartupWindow() { ((WinApplication)Application).ShowStartupWindow(); }
        protected virtual void ShowDialogWindow(WinWindow window) { window.ShowDialog(); }
        protected virtual void ShowWindow(WinWindow window) { windows.Add(window); window.Show(); }
    }

    /// <summary>Each view in a window of its own; a modal one for a new modal window.</summary>
    public class ShowInMultipleWindowsStrategy : WinShowViewStrategyBase
    {
        public ShowInMultipleWindowsStrategy(XafApplication application) : base(application) { }
        protected override Window ShowViewInNewWindow(ShowViewParameters parameters, ShowViewSource showViewSource)
        {
            bool modal = parameters.TargetWindow == TargetWindow.NewModalWindow;
            List<Controller> controllers = new List<Controller>(parameters.Controllers);
            if (parameters.CreateAllControllers) controllers.AddRange(((WinApplication)Application).CreateControllers(typeof(ViewController)));
            bool dialog = controllers.OfType<DevExpress.ExpressApp.SystemModule.DialogController>().Any();
            WinWindow window = (WinWindow)Application.CreateWindow(modal || dialog ? (dialog ? TemplateContext.PopupWindow : TemplateContext.View) : TemplateContext.View, controllers, false);
            window.SetView(parameters.CreatedView);
            // The list the view was opened from reads its objects again once the view's own object space has saved.
            View source = showViewSource == null || showViewSource.SourceFrame == null ? null : showViewSource.SourceFrame.View;
            IObjectSpace shown = parameters.CreatedView.ObjectSpace;
            if (source is ListView && shown != null && shown != source.ObjectSpace)
                shown.Committed += (s, e) => { if (!source.IsDisposed) source.ObjectSpace.Refresh(); };
            if (modal || dialog) ShowDialogWindow(window); else ShowWindow(window);
            return window;
        }
    }
}

namespace DevExpress.ExpressApp.Win.SystemModule
{
    public sealed class SystemWindowsFormsModule : ModuleBase { }
    /// <summary>
    /// The class body is empty, so nothing is focused when a detail view opens; in XAF this
    /// controller focuses the detail view's default item.
    /// </summary>
    public class WinFocusDefaultDetailViewItemController : ViewController<DetailView> { }
    public class WinNewObjectViewController : DevExpress.ExpressApp.SystemModule.NewObjectViewController { }

    /// <summary>A root detail window with unsaved changes asks whether to save them as it closes, unless that is suppressed.</summary>
    public class WinDetailViewController : DevExpress.ExpressApp.SystemModule.DetailViewController
    {
        public bool SuppressConfirmation { get; set; }
        protected override void OnActivated()
        {
            base.OnActivated();
            WinWindow window = Frame as WinWindow;
            if (window != null) window.Closing += Window_Closing;
        }
        protected override void OnDeactivated()
        {
            WinWindow window = Frame as WinWindow;
            if (window != null) window.Closing -= Window_Closing;
            base.OnDeactivated();
        }
        void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (SuppressConfirmation || View == null || !View.ObjectSpace.IsModified) return;
            DialogResult answer = WinApplication.Messaging.Show("Do you want to save changes?", Application.Title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Yes) View.ObjectSpace.CommitChanges();
            else if (answer == DialogResult.Cancel) e.Cancel = true;
        }
    }
}

namespace DevExpress.ExpressApp.Win.Core.ModelEditor
{
    public interface IModelEditorSettings { }
}
