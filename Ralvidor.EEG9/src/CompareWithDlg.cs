/*
 * Lets the user pick one of a set of documents to compare against. Setup fills a bound list with
 * one entry per DocumentForm, labelled with the first-name field and the file name, and preselects
 * the first entry. OK copies the selected entry's form into ResultForm. Setup must run before the
 * dialog is shown, and the list is cleaned up on every close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using GallerySupport = Ralvidor.CommonData.GallerySupport;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Диалог сравнить с ..
    /// </summary>
    internal class CompareWithDlg : Form
    {
        private System.ComponentModel.IContainer components;
        private Elegant.Ui.Panel panel;
        private Ralvidor.EEG9.Controls.TextDropDownGallery gallery;
        private Elegant.Ui.Label labelCompare;
        private Elegant.Ui.Button buttonCancel;
        private Elegant.Ui.Button buttonOK;

        private readonly System.ComponentModel.BindingList<GallerySupport.GalleryValue<DocumentForm>> FormsSelectorSource = new System.ComponentModel.BindingList<GallerySupport.GalleryValue<DocumentForm>>
        {
            AllowEdit = true,
            AllowNew = true,
            AllowRemove = true
        };
        /// <summary>
        /// Check this for null even after DialogResult.OK, because buttonOK_Click leaves it null
        /// when nothing is selected.
        /// </summary>
        internal DocumentForm ResultForm { get; private set; }

        internal CompareWithDlg()
        {
            InitializeComponent();
            gallery.DataSource = FormsSelectorSource;
            gallery.ItemTooltipTextPropertyName = "UserValue";
        }

        public void Setup(IEnumerable<DocumentForm> to_compare)
        {
            Text = Strings.DocumentForm_CompareWithDlg_Caption;
            buttonOK.Text = CommonStrings.Common_OK;
            buttonCancel.Text = CommonStrings.Common_Cancel;
            labelCompare.Text = Strings.DocumentForm_CompareWithDlg_LabelCompare_Text;
            
            // Reset so that a reused dialog does not return the choice from an earlier run.
            ResultForm = null;

            FormsSelectorSource.Populate(() =>
            {
                foreach (var each in to_compare)
                {
                    // For example, a first-name value X and the file rec.eeg give the label "X
                    // [rec.eeg]".
                    var visible_name = each.DocumentFile.GetPatInfoFieldValue(PatInfoID.FirstName) + " [" + each.DocumentFile.DocumentFileName + "]";
                    FormsSelectorSource.Add(new GallerySupport.GalleryValue<DocumentForm>(each, visible_name, null, null, null, GallerySupport.GalleryValueFlags.Expose));
                }
            }, true);
            if (FormsSelectorSource.Count > 0) gallery.SelectedItem = FormsSelectorSource[0];
        }
        
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The selected item is a GalleryValue added in Setup, so the cast holds, and its Value
            // is the original DocumentForm.
            if (gallery.SelectedItem != null) ResultForm = ((GallerySupport.GalleryValue<DocumentForm>) gallery.SelectedItem).Value;
        }
        
        private void CompareWithDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, whether by OK, Cancel or the window's close box.
            FormsSelectorSource.CleanUp(false);
        }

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
            this.panel = new Elegant.Ui.Panel();
            this.gallery = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.labelCompare = new Elegant.Ui.Label();
            this.buttonCancel = new Elegant.Ui.Button();
            this.buttonOK = new Elegant.Ui.Button();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gallery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gallery.Popup)).BeginInit();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.gallery);
            this.panel.Controls.Add(this.labelCompare);
            this.panel.Controls.Add(this.buttonCancel);
            this.panel.Controls.Add(this.buttonOK);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(356, 105);
            this.panel.TabIndex = 0;
            // 
            // gallery
            // 
            this.gallery.AutoEllipsis = true;
            this.gallery.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.gallery.CustomOwnerDraw = true;
            this.gallery.DefaultPreferedSizeMode = true;
            this.gallery.DrawHeaderFromSelected = true;
            this.gallery.ExpandButtonVisible = false;
            this.gallery.ExpandedLayout = false;
            this.gallery.HeaderText = null;
            this.gallery.Id = "0252ace6-7b76-4f64-836f-cc369f807416";
            this.gallery.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.gallery.ImageToTextSpace = 4;
            this.gallery.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.gallery.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.gallery.ItemCategoryFilterDropDownVisible = false;
            this.gallery.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.gallery.ItemHeight = 24;
            this.gallery.ItemWidth = 320;
            this.gallery.Location = new System.Drawing.Point(10, 32);
            this.gallery.Name = "gallery";
            this.gallery.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.gallery.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.gallery.Popup.RedirectKeyboardInputToChild = false;
            this.gallery.Popup.Size = new System.Drawing.Size(100, 100);
            this.gallery.PopupMaximumItemsInRowCount = 1;
            this.gallery.PopupMinimumItemsInRowCount = 1;
            this.gallery.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.gallery.ScaleBounds = false;
            this.gallery.ScaleItemsBounds = true;
            this.gallery.Size = new System.Drawing.Size(335, 24);
            this.gallery.TabIndex = 0;
            this.gallery.Text = "gallery";
            this.gallery.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.gallery.UseMnemonic = false;
            // 
            // labelCompare
            // 
            this.labelCompare.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCompare.Location = new System.Drawing.Point(10, 10);
            this.labelCompare.Name = "labelCompare";
            this.labelCompare.Size = new System.Drawing.Size(186, 21);
            this.labelCompare.TabIndex = 2;
            this.labelCompare.Text = "Compare side by side with:";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonCancel.Id = "d73b3982-e70a-4e56-8893-44f39f322ca1";
            this.buttonCancel.Location = new System.Drawing.Point(255, 69);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(87, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonOK.Id = "2ca9a76d-1118-4f4f-9d1d-5d559b18e2ad";
            this.buttonOK.Location = new System.Drawing.Point(163, 69);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(87, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // CompareWithDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(356, 105);
            this.Controls.Add(this.panel);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CompareWithDlg";
            this.Text = "Compare with";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CompareWithDlg_FormClosing);
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gallery.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gallery)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
