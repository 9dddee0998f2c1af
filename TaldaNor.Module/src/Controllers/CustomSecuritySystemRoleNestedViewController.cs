/*
 * Keeps a nested list of security roles from opening the selected role when the list processes its
 * current object. On activation it looks up the frame's ListViewProcessCurrentObjectController and
 * hooks its CustomProcessSelectedItem event. On deactivation it unhooks the event, so the handler
 * is attached only while the view is active.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win.Controls;
using DevExpress.XtraBars;
using TaldaNor.Module.BusinessObjects;

namespace TaldaNor.Module.Controllers {
    public class CustomSecuritySystemRoleNestedViewController : ViewController {
        /// <summary>
        /// Holds the controller between OnActivated and OnDeactivated, so the instance that was
        /// subscribed is the one unsubscribed. It stays null when the frame has no such controller.
        /// </summary>
        ListViewProcessCurrentObjectController controller;
        BarManager WorkspaceBarManager;
        private IContainer components;

        public CustomSecuritySystemRoleNestedViewController() {
            InitializeComponent();
            RegisterActions(components);
            // Activation is limited to nested views whose object type is SecuritySystemRole, so
            // root role lists keep the default behaviour.
            TargetViewNesting = Nesting.Nested;
            TargetObjectType = typeof(SecuritySystemRole);
        }

        protected override void OnActivated() {
            controller = Frame.GetController<ListViewProcessCurrentObjectController>();
            // When the frame lacks the processing controller, nothing is hooked and this
            // controller still activates without error.
            if (controller != null) {
                controller.CustomProcessSelectedItem += controller_CustomProcessSelectedItem;
            }
            base.OnActivated();
        }

        void controller_CustomProcessSelectedItem(object sender, CustomProcessListViewSelectedItemEventArgs e) {
            // Marking the event handled suppresses the default processing, so choosing an item in
            // the nested role list opens nothing.
            e.Handled = true;
        }

        protected override void OnDeactivated() {
            // Unsubscribing here keeps the handler from outliving this view when the same frame is
            // reused for another view.
            if (controller != null) {
                controller.CustomProcessSelectedItem -= controller_CustomProcessSelectedItem;
            }
            base.OnDeactivated();
        }

  #region Disable Buttons for decencies objects

        void Frame_TemplateChanged(object sender, EventArgs e) {
            if (Frame.Template != null) {
                IBarManagerHolder template = Frame.Template as IBarManagerHolder;
                if (template != null) {
                    WorkspaceBarManager = template.BarManager;
                    Employee employee = View.CurrentObject as Employee;
                    if (employee != null && !employee.AllowToDelete) {
                        SetMainToolBarVisibility(WorkspaceBarManager, false);
                        return; 
                    }
                    SetMainToolBarVisibility(WorkspaceBarManager, true);
                }
            }
        }

        void SetMainToolBarVisibility(BarManager manager, bool visible) {
            if (manager == null) return;
            if (manager.Bars == null) return;
            foreach (DevExpress.XtraBars.Bar bar in manager.Bars) {
                if (bar.BarName == "ListView Toolbar") {
                    bar.Visible = visible;
                    break;
                }
            }
        }
        #endregion  

        protected override void Dispose(bool disposing) {
            // Disposes the container created in InitializeComponent, which the constructor also
            // passed to RegisterActions.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
        }
    }
}
