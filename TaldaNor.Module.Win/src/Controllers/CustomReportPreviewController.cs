/*
 * Changes how reports are shown from a view. In list views, the report's data source is the grid's
 * objects in their displayed order. In detail views, the data source is a query for only the
 * current object. Any other view falls back to the base behaviour. Report items run as direct
 * operations that open a preview dialog.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.Controls;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Reports.Win;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Validation;
using TaldaNor.Module.DC;


namespace TaldaNor.Module.Win.Controllers
{
	public class CustomReportPreviewController : PrintSelectionBaseController
	{
		private System.ComponentModel.IContainer components;
		public CustomReportPreviewController()
			: base()
		{
			this.InitializeComponent();
			this.RegisterActions(this.components);
		}

		protected override void OnActivated()
		{
			base.OnActivated();
			// Items are treated as operations, so choosing a report runs it straight away.
			// ShowItemsOnClick makes the button open the list of reports.
			ShowInReportAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
			ShowInReportAction.ShowItemsOnClick = true;
		}

		protected override void ShowInReport(SingleChoiceActionExecuteEventArgs e, IReportData reportData)
		{
			if (View is ListView)
			{
				// The report definition is loaded through this controller's object space, and the
				// report is disposed once the preview dialog closes.
				ReportData rdata = ObjectSpace.GetObject((ReportData)reportData);
				using (XtraReport report = rdata.LoadReport(ObjectSpace))
				{
					string dataFilterName = string.Empty;
					CustomFilterController filterController = Frame.GetController<CustomFilterController>();
					if (filterController != null)
					{
						ChoiceActionItem filterItem = filterController.SetFilterAction.SelectedItem;
						if (filterItem != null)
						{
							dataFilterName = filterItem.Caption;
						}
					}
					string gridFilterName = string.Empty;
					ListView listView = View as ListView;
					if (listView != null)
					{
						GridListEditor editor = listView.Editor as GridListEditor;
						if (editor != null)
						{
							gridFilterName = editor.GridView.FilterPanelText;
							// The data source is set only when the list uses a grid editor. Other
							// list editors leave the report with the data source it loaded with.
							report.DataSource = editor.GetOrderedObjects();
						}
					}
					report.ShowPreviewDialog();
				}
			}
			else if (View is DetailView)
			{
				ReportData rdata = ObjectSpace.GetObject((ReportData)reportData);
				using (XtraReport report = rdata.LoadReport(ObjectSpace))
				{
					// The current object's key is bound as a parameter, so the query returns at
					// most that one object.
					CriteriaOperator criteria = CriteriaOperator.Parse("Oid = ?", View.ObjectSpace.GetKeyValue(View.CurrentObject));
					report.DataSource = View.ObjectSpace.GetObjects(View.ObjectTypeInfo.Type, criteria);
					report.ShowPreviewDialog();
				}
			}
			else
			{
				base.ShowInReport(e, reportData);
			}
		}
		/// <summary>
		/// Disposes the components container created in InitializeComponent, then lets the base
		/// class clean up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
