// Stand-in for XtraReports/XtraPrinting and XAF's reports controllers: a report keeps its layout bytes; its document lists the rows of its data source, read from the database; the preview is a plain window of those rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraPrinting
{
    /// <summary>Told how far the document is built.</summary>
    public class ProgressReflector
    {
        public virtual int Maximum { get; set; }
        public virtual int Position { get; set; }
    }

    public class PrintingSystemBase
    {
        ProgressReflector reflector;
        public ProgressReflector ProgressReflector { get { return reflector ?? (reflector = new ProgressReflector()); } set { reflector = value; } }
        public void ResetProgressReflector() { reflector = null; }
    }
}

namespace DevExpress.XtraPrinting.Native
{
    /// <summary>The document's progress on a progress bar.</summary>
    public class ReflectorBar : ProgressReflector
    {
        readonly DevExpress.XtraEditors.ProgressBarControl bar;
        public ReflectorBar(DevExpress.XtraEditors.ProgressBarControl bar) { this.bar = bar; }
        public override int Maximum { get { return bar.Maximum; } set { bar.Maximum = value; } }
        public override int Position { get { return bar.Position; } set { bar.Position = value; } }
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XRControl : Component
    {
        public string Name { get; set; }
        public virtual string Text { get; set; }
        public List<XRControl> Controls { get; } = new List<XRControl>();
    }

    public class XRLabel : XRControl
    {
        public bool CanShrink { get; set; }
    }

    public partial class XtraReport
    {
        PrintingSystemBase printingSystem;
        /// <summary>The objects the report lists; none: the report's own data.</summary>
        public object DataSource { get; set; }
        public List<XRControl> Bands { get; } = new List<XRControl>();
        public PrintingSystemBase PrintingSystem { get { return printingSystem ?? (printingSystem = new PrintingSystemBase()); } }
        /// <summary>The rows of the built document.</summary>
        public IList Rows { get; private set; }

        public XRControl FindControl(string name, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            Stack<XRControl> open = new Stack<XRControl>(Bands);
            while (open.Count > 0)
            {
                XRControl control = open.Pop();
                if (string.Equals(control.Name, name, comparison)) return control;
                foreach (XRControl child in control.Controls) open.Push(child);
            }
            return null;
        }

        protected virtual IEnumerable DefaultDataSource() { return new object[0]; }

        /// <summary>
        /// This stub only copies the data source's objects into Rows, moving Position up by one per
        /// object, so with three objects Maximum is 3 and Position ends at 3. Unlike XtraReports,
        /// it lays out no bands and generates no pages.
        /// </summary>
        public void CreateDocument()
        {
            List<object> source = ((DataSource as IEnumerable) ?? DefaultDataSource()).Cast<object>().ToList();
            ProgressReflector progress = PrintingSystem.ProgressReflector;
            progress.Maximum = source.Count;
            List<object> rows = new List<object>();
            foreach (object row in source)
            {
                rows.Add(row);
                progress.Position = rows.Count;
            }
            Rows = rows;
        }

        public void ShowPreviewDialog()
        {
            if (Rows == null) CreateDocument();
            using (ReportPreviewForm form = new ReportPreviewForm(this)) form.ShowDialog();
        }
    }

    /// <summary>The preview: the document's rows in a grid.</summary>
    public class ReportPreviewForm : Form
    {
        public ReportPreviewForm(XtraReport report)
        {
            Report = report;
            Text = report.ReportName;
            Size = new System.Drawing.Size(800, 600);
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            object first = report.Rows.Cast<object>().FirstOrDefault();
            // A domain-component row's columns are its interface's.
            List<PropertyDescriptor> columns = first == null ? new List<PropertyDescriptor>() : TypeDescriptor.GetProperties(DevExpress.ExpressApp.DC.DcRuntime.EntityOf(first.GetType()) ?? first.GetType()).Cast<PropertyDescriptor>()
                .Where(p => p.IsBrowsable && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(string) || p.PropertyType == typeof(DateTime))).ToList();
            foreach (PropertyDescriptor p in columns) grid.Columns.Add(p.Name, p.DisplayName);
            foreach (object row in report.Rows) grid.Rows.Add(columns.Select(p => p.GetValue(row)).ToArray());
            Controls.Add(grid);
        }
        public XtraReport Report { get; private set; }
    }
}

namespace DevExpress.ExpressApp.Reports
{
    /// <summary>A stored report loaded for the object space: with no data source given it lists the objects of its data type.</summary>
    public partial class XafReport
    {
        public Type DataType { get; set; }
        protected override IEnumerable DefaultDataSource() { return DataType == null || ObjectSpace == null ? base.DefaultDataSource() : ObjectSpace.GetObjects(DataType, null); }
    }

    /// <summary>The in-place reports of the view's object type; the one chosen lists the selected objects.</summary>
    public class PrintSelectionBaseController : ViewController<ObjectView>
    {
        public PrintSelectionBaseController()
        {
            ShowInReportAction = new SingleChoiceAction(this, "ShowInReportV2", PredefinedCategory.Reports);
            ShowInReportAction.Execute += (s, e) => ShowInReport(e, (IReportData)e.SelectedChoiceActionItem.Data);
        }
        public SingleChoiceAction ShowInReportAction { get; private set; }

        protected override void OnActivated()
        {
            base.OnActivated();
            ShowInReportAction.Items.Clear();
            foreach (ReportData report in ObjectSpace.GetObjects(typeof(ReportData), null))
                if (report.IsInplaceReport && report.DataType != null && report.DataType.IsAssignableFrom(View.ObjectTypeInfoType))
                    ShowInReportAction.Items.Add(new ChoiceActionItem(report.ReportName, report));
            ShowInReportAction.Active["HasReports"] = ShowInReportAction.Items.Count > 0;
        }

        protected virtual void ShowInReport(SingleChoiceActionExecuteEventArgs e, IReportData reportData)
        {
            using (XtraReport report = ((ReportData)reportData).LoadReport(ObjectSpace))
            {
                report.DataSource = e.SelectedObjects;
                report.ShowPreviewDialog();
            }
        }
    }
}

namespace DevExpress.ExpressApp.Reports.Win
{
    /// <summary>The reports list's action that previews the chosen report.</summary>
    public class ReportsController : ViewController<ListView>
    {
        public ReportsController()
        {
            TargetObjectType = typeof(ReportData);
            ExecuteReportAction = new SimpleAction(this, "ExecuteReport", PredefinedCategory.Reports) { SelectionDependencyType = SelectionDependencyType.RequireSingleObject };
            ExecuteReportAction.Execute += (s, e) => ShowReportPreview(e);
        }
        public SimpleAction ExecuteReportAction { get; private set; }
        protected virtual void ShowReportPreview(SimpleActionExecuteEventArgs args)
        {
            using (XtraReport report = ((ReportData)args.CurrentObject).LoadReport(ObjectSpace)) report.ShowPreviewDialog();
        }
    }
}

namespace DevExpress.Persistent.Base.General
{
    public interface IReportData
    {
        string ReportName { get; }
        Type DataType { get; }
    }
}

namespace DevExpress.Persistent.BaseImpl
{
    public partial class ReportData : IReportData
    {
        /// <summary>The report with the stored layout, for the object space's data.</summary>
        public XtraReport LoadReport(IObjectSpace objectSpace)
        {
            DevExpress.ExpressApp.Reports.XafReport report = new DevExpress.ExpressApp.Reports.XafReport { ObjectSpace = objectSpace, DataType = DataType, ReportName = ReportName };
            report.LoadLayout(new System.IO.MemoryStream(Content ?? new byte[0]));
            return report;
        }
    }
}
