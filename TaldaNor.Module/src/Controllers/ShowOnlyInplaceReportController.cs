using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;


using DevExpress.Data.Filtering;

using TaldaNor.Module.Reports;

namespace TaldaNor.Module.Controllers {
    /// <summary>
    /// Limits report list views to entries with ShowInView set.
    /// </summary>
    public class ShowOnlyInplaceReportController : ViewController {
        private System.ComponentModel.IContainer components = null;

        public ShowOnlyInplaceReportController()
        {
            InitializeComponent();
            RegisterActions(components);
            TargetObjectType = typeof(CustomReportData);
            // The target view type is ListView, matching the filter in OnActivated, which applies
            // only to a ListView.
            TargetViewType = ViewType.ListView;
            // Target required Views (via the TargetXXX properties) and create their Actions.
        }
        protected override void OnActivated() {
            base.OnActivated();
            // The criterion is stored under the key "ShowOnlyInplaceReport". Setting it again
            // replaces the earlier entry instead of adding a duplicate.
            if (View is ListView && View.ObjectTypeInfo.Type == typeof(CustomReportData))
            {
              ((ListView)View).CollectionSource.Criteria["ShowOnlyInplaceReport"] = CriteriaOperator.Parse("[ShowInView] = true");
            }
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
    }
}
