/*
 * Styles list views that use a grid editor. Once the view's controls exist, it shows column filter
 * buttons as smart tags, draws the filter panel in bold red, hides the footer and turns off
 * focused-cell appearance. Whenever a column filter changes, it marks each filtered column header
 * bold and red. The handler is attached in OnViewControlsCreated and detached in OnDeactivated,
 * and views whose editor is not a GridListEditor are left untouched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace TaldaNor.Module.Win.Controllers {
    public class ListViewCustomizationController : ViewController<ListView> {
        private IContainer components;

        public ListViewCustomizationController() {
            InitializeComponent();
            RegisterActions(components);
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // The cast yields null for non-grid editors, and then nothing is changed or
            // subscribed.
            GridListEditor listEditor = View.Editor as GridListEditor;
            if(listEditor != null) {
                listEditor.GridView.ColumnFilterChanged += new EventHandler(GridView_ColumnFilterChanged);
                listEditor.GridView.OptionsView.HeaderFilterButtonShowMode = FilterButtonShowMode.SmartTag;
                listEditor.GridView.Appearance.FilterPanel.ForeColor = Color.Red;
                Font filterPanelFont = listEditor.GridView.Appearance.FilterPanel.Font;
                // Font objects cannot be modified, so a new bold font with the same family and
                // size replaces the filter panel font.
                listEditor.GridView.Appearance.FilterPanel.Font = new Font(filterPanelFont.Name, filterPanelFont.Size, FontStyle.Bold);
                listEditor.GridView.OptionsView.ShowFooter = false;
                listEditor.AppearanceFocusedCellMode = AppearanceFocusedCellMode.Disabled;
            }
        }
        protected override void Dispose(bool disposing) {
            if(disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        /// <summary>
        /// Runs for any filter change and restyles every column, not only the one that changed, so
        /// headers stay in step when several filters are cleared at once.
        /// </summary>
        private void GridView_ColumnFilterChanged(object sender,EventArgs e) {
            XafGridView view = sender as XafGridView;
            if(view != null) {
                foreach(GridColumn column in view.Columns) {
                    if(column.FilterInfo != null) {
                        ColumnFilterInfo fi = column.FilterInfo;
                        // Comparing with ColumnFilterInfo.Empty separates columns with an active
                        // filter from cleared ones.
                        if(fi != ColumnFilterInfo.Empty) {
                            Font oldFont = column.AppearanceHeader.Font;
                            // A new Font is made only when the header is not already bold, keeping
                            // the column's family and size and setting only bold.
                            if(!oldFont.Bold) {
                                column.AppearanceHeader.Font = new Font(oldFont.Name, oldFont.Size, FontStyle.Bold);
                            }
                            column.AppearanceHeader.ForeColor = Color.Red;
                        }
                        else {
                            // A cleared column goes back to AppearanceObject.DefaultFont and an
                            // empty color, not to whatever font it had before it was filtered.
                            column.AppearanceHeader.Font = AppearanceObject.DefaultFont;
                            column.AppearanceHeader.ForeColor = Color.Empty;
                        }
                    }
                    
                }
            }
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();

            DevExpress.ExpressApp.Win.Editors.GridListEditor listEditor = View.Editor as GridListEditor;
            if(listEditor != null) {

                // Removing a new delegate for the same method works because delegates compare
                // equal by target and method; without this the grid would keep calling into a
                // deactivated controller.
                listEditor.GridView.ColumnFilterChanged -= new EventHandler(GridView_ColumnFilterChanged);
            }
        }
        #endregion
    }
}
