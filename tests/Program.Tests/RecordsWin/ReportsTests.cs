/*
 * Opens report previews from the records program and checks what they list. One test uses a stored
 * report, one uses the patients list's in-place print action, and one uses a report made in the
 * reports list. Each test reaches a list through MainWindowTests.Navigation and queues a handler
 * for the list window. That handler queues the ReportPreviewForm handler before it runs the report
 * action, so the preview's name and rows can be caught. Both previewing tests expect the rows to
 * hold the single patient that the database has after a first start.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.XtraReports.UI;
using TaldaNor.Module.DC;
using TaldaNor.Module.Reports;
using TaldaNor.Module.Win.Controllers;
using TaldaNor.Module.Win.Templates;
using Xunit;

namespace Program.Tests.RecordsWin
{
    /// <summary>
    /// Sharing the "Records" collection with the other test classes makes xUnit run these tests one
    /// after another. This matters because each RecordsProgram changes process-wide state: the
    /// configuration, an environment variable and the thread's synchronization context.
    /// </summary>
    [Collection("Records")]
    public class ReportsTests
    {
        /// <summary>A stored report chosen in the reports list is previewed with the patients of the database.</summary>
        [Fact]
        public void StoredReportPreviewListsThePatientsOfTheDatabase()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                List<object> rows = null;
                string name = null;
                StartTests.FirstStart(program, main =>
                {
                    using (IObjectSpace os = program.Application.CreateObjectSpace())
                    {
                        // The report is committed through its own object space before the reports
                        // list opens, so the list loads it from the database.
                        CustomReportData report = os.CreateObject<CustomReportData>();
                        report.ReportName = "Patients";
                        report.DataType = typeof(IPatient);
                        report.Content = new byte[] { 1, 2, 3 };
                        os.CommitChanges();
                    }
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        // Queued inside the list's handler, before the report runs, so the preview
                        // that ExecuteReportAction opens goes to this handler.
                        program.OnWindow<ReportPreviewForm>(p =>
                        {
                            name = p.Report.ReportName;
                            rows = p.Report.Rows.Cast<object>().ToList();
                            p.Close();
                        });
                        // The report action works on the current object, so the single listed
                        // report is made current first.
                        f.Frame.View.CurrentObject = MainWindowTests.Listed((ListView)f.Frame.View).Single();
                        f.Frame.GetController<CustomReportsController>().ExecuteReportAction.DoExecute();
                        f.Close();
                    });
                    MainWindowTests.Navigation(main, typeof(CustomReportData)).DoExecute();
                });
                Assert.Equal("Patients", name);
                Assert.Single(rows.OfType<IPatient>());
            }
        }

        /// <summary>The patients list prints in the in-place reports of patients: the chosen one lists the patients of the database.</summary>
        [Fact]
        public void PatientsListPrintsInItsInplaceReport()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                List<object> rows = null;
                List<string> reports = null;
                StartTests.FirstStart(program, main =>
                {
                    using (IObjectSpace os = program.Application.CreateObjectSpace())
                    {
                        CustomReportData report = os.CreateObject<CustomReportData>();
                        report.ReportName = "Patients";
                        report.DataType = typeof(IPatient);
                        // Marked as in-place, which makes it appear among the print items of the
                        // patients list instead of only in the reports list.
                        report.IsInplaceReport = true;
                        os.CommitChanges();
                    }
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        program.OnWindow<ReportPreviewForm>(p =>
                        {
                            rows = p.Report.Rows.Cast<object>().ToList();
                            p.Close();
                        });
                        DevExpress.ExpressApp.Actions.SingleChoiceAction print = f.Frame.GetController<CustomReportPreviewController>().ShowInReportAction;
                        // Captions are kept so the assertion can show that this report is the only
                        // print item offered.
                        reports = print.Items.Select(i => i.Caption).ToList();
                        // Items.Single throws unless exactly one in-place report is offered.
                        print.DoExecute(print.Items.Single());
                        f.Close();
                    });
                    MainWindowTests.Navigation(main, typeof(IPatient)).DoExecute();
                });
                Assert.Equal(new[] { "Patients" }, reports);
                Assert.Single(rows.OfType<IPatient>());
            }
        }

        /// <summary>
        /// A new report made in the reports list: its data type chosen from the classes visible in
        /// reports; saved, it is listed, and its preview lists the patients of the database.
        /// </summary>
        [Fact]
        public void NewReportOfPatientsPreviewsItsRows()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                List<object> rows = null;
                List<string> types = null;
                StartTests.FirstStart(program, main =>
                {
                    // List views also open in the detail-view template type, so this handler takes
                    // the reports list window.
                    program.OnWindow<DetailViewFormTemplate>(list =>
                    {
                        // The outer handler was taken off the list before it ran, so this second
                        // handler of the same type gets the next such window: the new report's
                        // detail window.
                        program.OnWindow<DetailViewFormTemplate>(f =>
                        {
                            object report = f.Frame.View.CurrentObject;
                            // Properties are set through TypeDescriptor, so the report's type is
                            // never named here.
                            System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(report);
                            properties["ReportName"].SetValue(report, "Patients");
                            System.ComponentModel.PropertyDescriptor dataType = properties["DataType"];
                            // The data type's converter offers the classes visible in reports as
                            // standard values; their display strings are kept for the assertion.
                            types = dataType.Converter.GetStandardValues().Cast<object>().Select(dataType.Converter.ConvertToString).ToList();
                            // The type is picked by its display string, the way a user picks it
                            // from the list.
                            dataType.SetValue(report, dataType.Converter.ConvertFromString("IPatient"));
                            ((System.Windows.Forms.ToolStripButton)WorkspaceTests.ToolbarItem(f, f.Frame.GetController<DevExpress.ExpressApp.SystemModule.DetailViewController>().SaveAndCloseAction)).PerformClick();
                        });
                        // Executing the single new-object item opens the detail window that the
                        // inner handler fills in and saves.
                        NewObjectViewControllerOf(list).NewObjectAction.DoExecute(NewObjectViewControllerOf(list).NewObjectAction.Items.Single());
                        // Queued only after the new report is saved, so nothing else can take it
                        // before the report runs.
                        program.OnWindow<ReportPreviewForm>(p =>
                        {
                            rows = p.Report.Rows.Cast<object>().ToList();
                            p.Close();
                        });
                        ((DevExpress.ExpressApp.ListView)list.Frame.View).CurrentObject = WorkspaceTests.Shown(list.Frame.View).Single();
                        // Clicking the toolbar button runs the report through the user interface
                        // rather than calling the action directly.
                        WorkspaceTests.ToolbarItem(list, list.Frame.GetController<CustomReportsController>().ExecuteReportAction).PerformClick();
                        list.Close();
                    });
                    MainWindowTests.Navigation(main, typeof(CustomReportData)).DoExecute();
                });
                Assert.Contains("IPatient", types);
                Assert.Single(rows.OfType<IPatient>());
            }
        }

        /// <summary>
        /// Finds the standard new-object controller on the reports list window's frame; both the
        /// action and its single item are taken from it.
        /// </summary>
        static DevExpress.ExpressApp.SystemModule.NewObjectViewController NewObjectViewControllerOf(DetailViewFormTemplate window)
        {
            return window.Frame.GetController<DevExpress.ExpressApp.SystemModule.NewObjectViewController>();
        }
    }
}
