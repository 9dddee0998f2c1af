namespace Ralvidor.EEG9.Dialogs
{
    partial class ComputerWizardDlgEx
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelTreeView = new Elegant.Ui.Panel();
            this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.buttonParameters = new Elegant.Ui.Button();
            this.buttonOK = new Elegant.Ui.Button();
            this.buttonCancel = new Elegant.Ui.Button();
            this.labelHeader = new Elegant.Ui.Label();
            this.separatorAnalysisSelection = new Elegant.Ui.Separator();
            this.separatorIntervalSelection = new Elegant.Ui.Separator();
            this.galleryProcessings = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProcessings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProcessings.Popup)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65F));
            this.tableLayoutPanel.Controls.Add(this.panelTreeView, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.tableLayoutPanelButtons, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.galleryProcessings, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.labelHeader, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.separatorAnalysisSelection, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.separatorIntervalSelection, 1, 1);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 5;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.Size = new System.Drawing.Size(567, 470);
            this.tableLayoutPanel.TabIndex = 54;
            // 
            // panelTreeView
            // 
            this.panelTreeView.BorderStyle = Elegant.Ui.PanelBorderStyle.FixedSingle;
            this.panelTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTreeView.Location = new System.Drawing.Point(226, 77);
            this.panelTreeView.Margin = new System.Windows.Forms.Padding(28, 0, 14, 11);
            this.panelTreeView.Name = "panelTreeView";
            this.tableLayoutPanel.SetRowSpan(this.panelTreeView, 2);
            this.panelTreeView.Size = new System.Drawing.Size(327, 348);
            this.panelTreeView.TabIndex = 1;
            this.panelTreeView.Text = "panel1";
            // 
            // tableLayoutPanelButtons
            // 
            this.tableLayoutPanelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelButtons.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelButtons.ColumnCount = 3;
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.Controls.Add(this.buttonParameters, 0, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonOK, 1, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonCancel, 2, 0);
            this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelButtons.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelButtons.Location = new System.Drawing.Point(198, 436);
            this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
            this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            this.tableLayoutPanelButtons.RowCount = 1;
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelButtons.Size = new System.Drawing.Size(355, 34);
            this.tableLayoutPanelButtons.TabIndex = 2;
            // 
            // buttonParameters
            // 
            this.buttonParameters.Id = "26a3caa5-cde4-40bd-8d5a-019c977a7a59";
            this.buttonParameters.Location = new System.Drawing.Point(14, 0);
            this.buttonParameters.Margin = new System.Windows.Forms.Padding(14, 0, 0, 0);
            this.buttonParameters.Name = "buttonParameters";
            this.buttonParameters.Size = new System.Drawing.Size(120, 23);
            this.buttonParameters.TabIndex = 0;
            this.buttonParameters.Text = "_Parameters";
            this.buttonParameters.Visible = false;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buttonOK.Id = "6088fcc9-3f9d-485d-9765-c9f69abd3357";
            this.buttonOK.Location = new System.Drawing.Point(198, 0);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "_OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buttonCancel.Id = "b625b13d-fbca-40b9-b2fa-d72924171f52";
            this.buttonCancel.Location = new System.Drawing.Point(280, 0);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "_Cancel";
            // 
            // labelHeader
            // 
            this.labelHeader.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
            this.labelHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanel.SetColumnSpan(this.labelHeader, 2);
            this.labelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelHeader.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(204)));
            this.labelHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.labelHeader.ImageToTextSpace = 11;
            this.labelHeader.Location = new System.Drawing.Point(1, 1);
            this.labelHeader.Margin = new System.Windows.Forms.Padding(1);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.labelHeader.Size = new System.Drawing.Size(565, 42);
            this.labelHeader.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ProcessingWizard_32)});
            this.labelHeader.TabIndex = 1;
            this.labelHeader.Text = "_Analysis Wizard";
            this.labelHeader.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelHeader.UseVisualThemeForForeground = false;
            // 
            // separatorAnalysisSelection
            // 
            this.separatorAnalysisSelection.AutoSize = false;
            this.separatorAnalysisSelection.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorAnalysisSelection.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                ((byte)(204)));
            this.separatorAnalysisSelection.Id = "059d6ae3-b510-4f12-b3ad-e88d860aea51";
            this.separatorAnalysisSelection.Location = new System.Drawing.Point(14, 44);
            this.separatorAnalysisSelection.Margin = new System.Windows.Forms.Padding(14, 0, 0, 11);
            this.separatorAnalysisSelection.Name = "separatorAnalysisSelection";
            this.separatorAnalysisSelection.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorAnalysisSelection.Size = new System.Drawing.Size(184, 22);
            this.separatorAnalysisSelection.TabIndex = 54;
            this.separatorAnalysisSelection.Text = "_Analysis selection";
            // 
            // separatorIntervalSelection
            // 
            this.separatorIntervalSelection.AutoSize = false;
            this.separatorIntervalSelection.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorIntervalSelection.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                ((byte)(204)));
            this.separatorIntervalSelection.Id = "5a53a29b-c240-4f24-8feb-721ff0b3b71e";
            this.separatorIntervalSelection.Location = new System.Drawing.Point(212, 44);
            this.separatorIntervalSelection.Margin = new System.Windows.Forms.Padding(14, 0, 14, 11);
            this.separatorIntervalSelection.Name = "separatorIntervalSelection";
            this.separatorIntervalSelection.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorIntervalSelection.Size = new System.Drawing.Size(341, 22);
            this.separatorIntervalSelection.TabIndex = 55;
            this.separatorIntervalSelection.Text = "_Interval selection";
            // 
            // galleryProcessings
            // 
            this.galleryProcessings.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryProcessings.DefaultPreferedSizeMode = true;
            this.galleryProcessings.DisableInactiveTextStyle = false;
            this.galleryProcessings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryProcessings.DrawHeaderFromSelected = false;
            this.galleryProcessings.DrawItemInfoInHeader = false;
            this.galleryProcessings.ExpandButtonVisible = false;
            this.galleryProcessings.ExpandedLayout = false;
            this.galleryProcessings.HeaderImage = null;
            this.galleryProcessings.HeaderText = null;
            this.galleryProcessings.Id = "417c559a-a0de-41d9-82a0-fae8c1ea6730";
            this.galleryProcessings.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            this.galleryProcessings.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.Text;
            this.galleryProcessings.ItemHeight = 36;
            this.galleryProcessings.ItemWidth = 270;
            this.galleryProcessings.Location = new System.Drawing.Point(28, 77);
            this.galleryProcessings.Margin = new System.Windows.Forms.Padding(28, 0, 0, 11);
            this.galleryProcessings.MaximumItemsInRowCount = 1;
            this.galleryProcessings.MaxInRibbonTextLength = 270;
            this.galleryProcessings.MinimumItemsInRowCount = 1;
            this.galleryProcessings.Name = "galleryProcessings";
            this.galleryProcessings.Popup.AllowShadow = false;
            this.galleryProcessings.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryProcessings.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Manual;
            this.galleryProcessings.Popup.RedirectKeyboardInputToChild = false;
            this.galleryProcessings.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryProcessings.PopupMaximumItemsInRowCount = 1;
            this.galleryProcessings.PopupMinimumItemsInRowCount = 1;
            this.galleryProcessings.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.Disabled;
            this.tableLayoutPanel.SetRowSpan(this.galleryProcessings, 2);
            this.galleryProcessings.ScaleBounds = true;
            this.galleryProcessings.ScaleItemsBounds = true;
            this.galleryProcessings.SelectedIsNullImage = null;
            this.galleryProcessings.SelectedIsNullText = null;
            this.galleryProcessings.Size = new System.Drawing.Size(170, 348);
            this.galleryProcessings.TabIndex = 0;
            this.galleryProcessings.Text = "Processings";
            this.galleryProcessings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryProcessings.UseMnemonic = false;
            this.galleryProcessings.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryProcessings_SelectedItemChanged);
            this.galleryProcessings.SizeChanged += new System.EventHandler(this.galleryProcessings_SizeChanged);
            // 
            // ComputerWizardDlgEx
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(567, 470);
            this.Controls.Add(this.tableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(480, 400);
            this.Name = "ComputerWizardDlgEx";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ComputerWizardDlg";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ComputerWizardDlg_FormClosing);
            this.Load += new System.EventHandler(this.ComputerWizardDlg_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.tableLayoutPanelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryProcessings.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProcessings)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private Elegant.Ui.Panel panelTreeView;
        private Elegant.Ui.Label labelHeader;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
        private Elegant.Ui.Button buttonParameters;
        private Elegant.Ui.Button buttonOK;
        private Elegant.Ui.Button buttonCancel;
        private Elegant.Ui.Separator separatorAnalysisSelection;
        private Elegant.Ui.Separator separatorIntervalSelection;
        private Controls.ImageDropDownGallery galleryProcessings;
    }
}
