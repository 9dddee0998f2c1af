/*
 * Replaces the base reports controller's report preview. It takes the selected report record,
 * loads the report through this controller's object space and shows it in a preview dialog. The
 * constructor creates a component container and registers the controller's actions with it.
 * Dispose releases that container before the base cleanup.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Reports.Win;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.BaseImpl;
using TaldaNor.Configuration;
using TaldaNor.Common.Managers;
using TaldaNor.Module.Win.Controllers;
using DevExpress.XtraReports.UI;

namespace TaldaNor.Module.Win.Controllers
{
    public class CustomReportsController : ReportsController
    {
        private System.ComponentModel.IContainer components;

        public CustomReportsController()
        {
            InitializeComponent();
            // RegisterActions receives the container that InitializeComponent has just created, so
            // the two calls must stay in this order.
            RegisterActions(components);
        }
        protected override void ShowReportPreview(SimpleActionExecuteEventArgs args)
        {
            // GetObject returns the selected record as it exists in this controller's ObjectSpace,
            // which is the same space then passed to LoadReport.
            ReportData reportData = ObjectSpace.GetObject((ReportData)args.CurrentObject);
            using (XtraReport report = reportData.LoadReport(this.ObjectSpace))
            {
                // The preview dialog is modal, so the using block disposes the report only after
                // the user closes the preview.
                report.ShowPreviewDialog();
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
