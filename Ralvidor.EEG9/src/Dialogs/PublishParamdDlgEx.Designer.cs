namespace Ralvidor.EEG9.Dialogs
{
	partial class PublishParamdDlgEx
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
			this.galleryBands = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
			this.separatorBands = new Elegant.Ui.Separator();
			this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
			this.buttonOK = new Elegant.Ui.Button();
			this.buttonCancel = new Elegant.Ui.Button();
			this.buttonEditBands = new Elegant.Ui.Button();
			this.separatorPublishParameters = new Elegant.Ui.Separator();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.tableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.galleryBands)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryBands.Popup)).BeginInit();
			this.tableLayoutPanelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel.ColumnCount = 2;
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel.Controls.Add(this.galleryBands, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.separatorBands, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.tableLayoutPanelButtons, 0, 4);
			this.tableLayoutPanel.Controls.Add(this.separatorPublishParameters, 0, 2);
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
			this.tableLayoutPanel.Size = new System.Drawing.Size(506, 255);
			this.tableLayoutPanel.TabIndex = 54;
			// 
			// galleryBands
			// 
			this.galleryBands.AutoEllipsis = true;
			this.galleryBands.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.galleryBands.DefaultPreferedSizeMode = true;
			this.galleryBands.DisableInactiveTextStyle = false;
			this.galleryBands.Dock = System.Windows.Forms.DockStyle.Top;
			this.galleryBands.DrawHeaderFromSelected = true;
			this.galleryBands.DrawItemInfoInHeader = true;
			this.galleryBands.ExpandButtonVisible = false;
			this.galleryBands.ExpandedLayout = false;
			this.galleryBands.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.galleryBands.HeaderImage = null;
			this.galleryBands.HeaderText = null;
			this.galleryBands.Id = "9b10bd8c-133f-4ea9-b264-38139790dd01";
			this.galleryBands.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galleryBands.ImageToTextSpace = 8;
			this.galleryBands.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
			this.galleryBands.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			this.galleryBands.ItemCategoryFilterDropDownVisible = false;
			this.galleryBands.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.Image;
			this.galleryBands.ItemHeight = 40;
			this.galleryBands.ItemWidth = 180;
			this.galleryBands.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Transparent_32)});
			this.galleryBands.Location = new System.Drawing.Point(28, 36);
			this.galleryBands.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
			this.galleryBands.MaxInRibbonTextLength = 300;
			this.galleryBands.MinimumItemsInRowCount = 1;
			this.galleryBands.Name = "galleryBands";
			this.galleryBands.Popup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.galleryBands.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.galleryBands.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.ScreenLeft;
			this.galleryBands.Popup.RedirectKeyboardInputToChild = false;
			this.galleryBands.Popup.Size = new System.Drawing.Size(100, 100);
			this.galleryBands.PopupMaximumItemsInRowCount = 1;
			this.galleryBands.PopupMinimumItemsInRowCount = 1;
			this.galleryBands.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.MaximumColumnWidth;
			this.galleryBands.ScaleBounds = false;
			this.galleryBands.ScaleItemsBounds = true;
			this.galleryBands.SelectedIsNullImage = null;
			this.galleryBands.SelectedIsNullText = null;
			this.galleryBands.Size = new System.Drawing.Size(353, 40);
			this.galleryBands.TabIndex = 56;
			this.galleryBands.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galleryBands.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.galleryBands.UseMnemonic = false;
			// 
			// separatorBands
			// 
			this.separatorBands.AutoSize = false;
			this.tableLayoutPanel.SetColumnSpan(this.separatorBands, 2);
			this.separatorBands.Dock = System.Windows.Forms.DockStyle.Fill;
			this.separatorBands.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorBands.Id = "0d3897d9-3c24-4a23-8dc4-a8d224aaea23";
			this.separatorBands.Location = new System.Drawing.Point(14, 7);
			this.separatorBands.Margin = new System.Windows.Forms.Padding(14, 7, 14, 7);
			this.separatorBands.Name = "separatorBands";
			this.separatorBands.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.separatorBands.Size = new System.Drawing.Size(478, 22);
			this.separatorBands.TabIndex = 55;
			this.separatorBands.Text = "_Band set";
			// 
			// tableLayoutPanelButtons
			// 
			this.tableLayoutPanelButtons.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanelButtons.ColumnCount = 3;
			this.tableLayoutPanel.SetColumnSpan(this.tableLayoutPanelButtons, 2);
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.Controls.Add(this.buttonOK, 1, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonCancel, 2, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonEditBands, 0, 0);
			this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelButtons.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 217);
			this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
			this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
			this.tableLayoutPanelButtons.RowCount = 1;
			this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtons.Size = new System.Drawing.Size(492, 38);
			this.tableLayoutPanelButtons.TabIndex = 5;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonOK.Id = "1362f221-0bba-42c1-8a60-d0b4bc15d7ec";
			this.buttonOK.Location = new System.Drawing.Point(335, 0);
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
			this.buttonCancel.Id = "f35ab470-ab01-4765-b544-9687cd324745";
			this.buttonCancel.Location = new System.Drawing.Point(417, 0);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "_Cancel";
			// 
			// buttonEditBands
			// 
			this.buttonEditBands.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.buttonEditBands.Id = "07e0aa7f-4824-4ba3-80b1-14c9e53dfe74";
			this.buttonEditBands.Location = new System.Drawing.Point(7, 8);
			this.buttonEditBands.Margin = new System.Windows.Forms.Padding(7, 8, 14, 0);
			this.buttonEditBands.Name = "buttonEditBands";
			this.buttonEditBands.Size = new System.Drawing.Size(90, 23);
			this.buttonEditBands.TabIndex = 57;
			this.buttonEditBands.Text = "_Edit";
			this.buttonEditBands.Click += new System.EventHandler(this.buttonEditBands_Click);
			// 
			// separatorPublishParameters
			// 
			this.separatorPublishParameters.AutoSize = false;
			this.tableLayoutPanel.SetColumnSpan(this.separatorPublishParameters, 2);
			this.separatorPublishParameters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.separatorPublishParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorPublishParameters.Id = "9ce1fad7-0314-4ffd-a883-b4c77f739a95";
			this.separatorPublishParameters.Location = new System.Drawing.Point(14, 90);
			this.separatorPublishParameters.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorPublishParameters.Name = "separatorPublishParameters";
			this.separatorPublishParameters.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.separatorPublishParameters.Size = new System.Drawing.Size(478, 22);
			this.separatorPublishParameters.TabIndex = 54;
			this.separatorPublishParameters.Text = "_Publish parameters";
			// 
			// PublishParamdDlgEx
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(506, 300);
			this.Controls.Add(this.tableLayoutPanel);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PublishParamdDlgEx";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "_Publish";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PoblishParamdDlg_FormClosing);
			this.Load += new System.EventHandler(this.PublishParamdDlg_Load);
			this.tableLayoutPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.galleryBands.Popup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryBands)).EndInit();
			this.tableLayoutPanelButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
#endregion

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		private Elegant.Ui.Separator separatorPublishParameters;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
		private Elegant.Ui.Button buttonOK;
		private Elegant.Ui.Button buttonCancel;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private Elegant.Ui.Separator separatorBands;
		private Ralvidor.EEG9.Controls.ImageDropDownGallery galleryBands;
		private Elegant.Ui.Button buttonEditBands;
		
	}
}
