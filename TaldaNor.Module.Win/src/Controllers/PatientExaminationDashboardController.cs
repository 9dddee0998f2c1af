/*
 * Links the patient and exam lists on the Workspace dashboard so the exam list shows only the
 * selected patient's exams. On activation it hooks ControlCreated of every dashboard item. Once
 * the patient item's control exists, it keeps that list view and follows its current object. Once
 * the exam item's control exists, it keeps that list view, commits pending changes and applies the
 * first filter. Each patient change rewrites one named criterion on the exam list and switches the
 * new-exam actions on or off.
 */
using System;
using System.Diagnostics;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Model;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.SystemModule;

using TaldaNor.Module.DC;
using TaldaNor.Module.Controllers;
using DevExpress.ExpressApp.Actions;

namespace TaldaNor.Module.Win.Controllers
{
    /// <summary>
    /// Activates only for dashboard views, and its handlers act only on the one with Id Workspace.
    /// </summary>
    public class PatientExaminationDashboardController : ViewController<DashboardView>
    {        
        private NewExaminationController newExaminationController;  
        private PatientViewController patientViewController;
        private System.ComponentModel.IContainer components;

        Stopwatch sw = new Stopwatch();

        public PatientExaminationDashboardController()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        /// <summary>
        /// Null until the matching dashboard item's control has been created.
        /// </summary>
        public ListView wsPatientsView { get; private set;}
        public ListView wsExaminationsView { get; private set; }

        protected override void OnActivated()
        {               
            base.OnActivated();      

            if (this.View.Id == "Workspace")
            {
                foreach (DashboardViewItem viewItem in this.View.GetItems<DashboardViewItem>())
                {
                    viewItem.ControlCreated += new EventHandler<EventArgs>(viewItem_ControlCreated);
                }
            }
        }

        protected override void OnDeactivated()
        {
            // Mirrors OnActivated: only the Workspace dashboard had handlers attached.
            if (this.View.Id == "Workspace")
            {
                foreach (DashboardViewItem viewItem in this.View.GetItems<DashboardViewItem>())
                {
                    viewItem.ControlCreated -= new EventHandler<EventArgs>(viewItem_ControlCreated);
                }

                if (wsPatientsView != null)
                {
                    wsPatientsView.CurrentObjectChanged -= new EventHandler(wsPatientsView_CurrentObjectChanged);
                }
            }

            base.OnDeactivated();
        }
        /// <summary>
        /// Occurs when child view items (examinations, patients)
        /// were created and initialized in the main view.
        /// For further information see this website:
        /// http://documentation.devexpress.com/#Xaf/CustomDocument3072
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void viewItem_ControlCreated(object sender, EventArgs e)
        {
            DashboardViewItem item = (DashboardViewItem)sender;

            if (item.Id == "wsPatients")
            {
                wsPatientsView = (ListView)item.Frame.View;
                patientViewController = item.Frame.GetController<PatientViewController>();
                // subscribe to the events
                wsPatientsView.CurrentObjectChanged += new EventHandler(wsPatientsView_CurrentObjectChanged);
            }
            if (item.Id == "wsExaminations")
            {
                wsExaminationsView = (ListView)item.Frame.View;
                // Unsaved changes in the exam list's object space are committed before the filter
                // is replaced.
                if (wsExaminationsView.ObjectSpace.IsModified)
                {
                    wsExaminationsView.ObjectSpace.CommitChanges();
                }
                newExaminationController = item.Frame.GetController<NewExaminationController>();

                // Needs wsPatientsView and the new-exam controller to be set already, so the
                // patient item's control must be created before the exam item's.
                UpdateExaminations();

                // subscribe to the events
                wsExaminationsView.CurrentObjectChanged += new EventHandler(wsExaminationsView_CurrentObjectChanged);
            }
        }

        private void wsExaminationsView_CurrentObjectChanged(object sender, EventArgs e)
        {
        }

        private void wsPatientsView_SelectionChanged(object sender, EventArgs e)
        {
            UpdateExaminations();
        }

        private void wsPatientsView_CurrentObjectChanged(object sender, EventArgs e)
        {            
            UpdateExaminations();
        }
        
        /// <summary>
        /// Example: a patient whose key is 42 yields [Patient.Oid] = 42, passes true under
        /// HasPatient to the new-exam controller's EnableActions and puts 42 in the exam list's
        /// Tag. With no current patient, Tag gets null and EnableActions gets false.
        /// </summary>
        private void UpdateExaminations()
        {
            IPatient patient = wsPatientsView.CurrentObject as IPatient;
            object _id = null;
            if (patient != null)
            {
                // The key is read through the dashboard's own object space rather than the patient
                // list's.
                _id = View.ObjectSpace.GetKeyValue(patient);
            }

            wsExaminationsView.Tag = _id;
            
            newExaminationController.EnableActions("HasPatient", _id != null);            

            // With no patient, a criterion that is never true is used, so
            // the exam list shows no rows.
            FilterExaminationListView(_id != null ? CriteriaOperator.Parse("[Patient.Oid] = ?", _id) : CriteriaOperator.Parse("1 = 0"));
        }

        private void FilterExaminationListView(CriteriaOperator criteria)
        {
            sw.Restart();
 
            if(wsExaminationsView != null && wsExaminationsView.CollectionSource != null)
            {                
                // Writing to the same named key replaces the previous patient filter instead of
                // adding another, while other criteria on the collection stay.
                wsExaminationsView.CollectionSource.Criteria["ExaminationByPatientOid"] = criteria;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent leaves components null here, so this guard skips it and only the
            // base is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
        }

        #endregion
    }
}
