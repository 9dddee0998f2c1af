namespace Ralvidor.EEG9 {
  partial class PrintDlgEx {
    /// <summary>
    /// Заполняемые конструктором объекты хранятся в этом списке.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Освободить все ресурсы.
    /// </summary>
    /// <param name="disposing">Истина, если управляемый ресурс должен быть удален; иначе ложь.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
        }
      base.Dispose(disposing);
      }

    #region Код, автоматически созданный конструктором форм

    /// <summary>
    /// Обязательный метод поддержки конструктора - не изменяйте
    /// его содержимое в редакторе кода.
    /// </summary>
    private void InitializeComponent() {
			this.buttonParameters = new Elegant.Ui.Button();
			this.labelPrinterName = new Elegant.Ui.Label();
			this.buttonPrinterProperties = new Elegant.Ui.Button();
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.separatorIntervalSelection = new Elegant.Ui.Separator();
			this.separatorPrinterSelection = new Elegant.Ui.Separator();
			this.labelHeader = new Elegant.Ui.Label();
			this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
			this.buttonPrint = new Elegant.Ui.Button();
			this.buttonCancel = new Elegant.Ui.Button();
			this.tableLayoutPanelPrinterSelection = new System.Windows.Forms.TableLayoutPanel();
			this.galleryPrinters = new Ralvidor.EEG9.Controls.TextDropDownGallery();
			this.panelTreeView = new Elegant.Ui.Panel();
			this.tableLayoutPanel.SuspendLayout();
			this.tableLayoutPanelButtons.SuspendLayout();
			this.tableLayoutPanelPrinterSelection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.galleryPrinters)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryPrinters.Popup)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonParameters
			// 
			this.buttonParameters.Id = "231db381-92e4-430f-bdbf-793336594140";
			this.buttonParameters.Location = new System.Drawing.Point(14, 0);
			this.buttonParameters.Margin = new System.Windows.Forms.Padding(14, 0, 0, 0);
			this.buttonParameters.Name = "buttonParameters";
			this.buttonParameters.Size = new System.Drawing.Size(120, 23);
			this.buttonParameters.TabIndex = 0;
			this.buttonParameters.Text = "_Parameters";
			this.buttonParameters.Click += new System.EventHandler(this.buttonParameters_Click);
			// 
			// labelPrinterName
			// 
			this.labelPrinterName.AutoSize = false;
			this.labelPrinterName.Location = new System.Drawing.Point(0, 0);
			this.labelPrinterName.Name = "labelPrinterName";
			this.labelPrinterName.Size = new System.Drawing.Size(55, 23);
			this.labelPrinterName.TabIndex = 52;
			this.labelPrinterName.Text = "Printer:";
			this.labelPrinterName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonPrinterProperties
			// 
			this.buttonPrinterProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonPrinterProperties.Id = "3c301f2b-d979-4c08-a6cc-d4b9846f22e7";
			this.buttonPrinterProperties.Location = new System.Drawing.Point(283, 0);
			this.buttonPrinterProperties.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
			this.buttonPrinterProperties.Name = "buttonPrinterProperties";
			this.buttonPrinterProperties.Size = new System.Drawing.Size(120, 23);
			this.buttonPrinterProperties.TabIndex = 1;
			this.buttonPrinterProperties.Text = "_Properties";
			this.buttonPrinterProperties.Click += new System.EventHandler(this.buttonPrinterProperties_Click);
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.AutoSize = true;
			this.tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel.ColumnCount = 1;
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel.Controls.Add(this.separatorIntervalSelection, 0, 3);
			this.tableLayoutPanel.Controls.Add(this.separatorPrinterSelection, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.labelHeader, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.tableLayoutPanelButtons, 0, 6);
			this.tableLayoutPanel.Controls.Add(this.tableLayoutPanelPrinterSelection, 0, 2);
			this.tableLayoutPanel.Controls.Add(this.panelTreeView, 0, 4);
			this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 7;
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 83F));
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.Size = new System.Drawing.Size(444, 338);
			this.tableLayoutPanel.TabIndex = 53;
			// 
			// separatorIntervalSelection
			// 
			this.separatorIntervalSelection.AutoSize = false;
			this.separatorIntervalSelection.Dock = System.Windows.Forms.DockStyle.Fill;
			this.separatorIntervalSelection.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorIntervalSelection.Id = "4f01bbbe-7c07-4552-8cc5-d3460bbdaf46";
			this.separatorIntervalSelection.Location = new System.Drawing.Point(14, 111);
			this.separatorIntervalSelection.Margin = new System.Windows.Forms.Padding(14, 0, 14, 11);
			this.separatorIntervalSelection.Name = "separatorIntervalSelection";
			this.separatorIntervalSelection.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorIntervalSelection.Size = new System.Drawing.Size(417, 22);
			this.separatorIntervalSelection.TabIndex = 55;
			this.separatorIntervalSelection.Text = "_Interval selection";
			// 
			// separatorPrinterSelection
			// 
			this.separatorPrinterSelection.AutoSize = false;
			this.separatorPrinterSelection.Dock = System.Windows.Forms.DockStyle.Fill;
			this.separatorPrinterSelection.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorPrinterSelection.Id = "d6ea32b8-b8b3-48ae-bfab-4c5a9ff90797";
			this.separatorPrinterSelection.Location = new System.Drawing.Point(14, 44);
			this.separatorPrinterSelection.Margin = new System.Windows.Forms.Padding(14, 0, 14, 11);
			this.separatorPrinterSelection.Name = "separatorPrinterSelection";
			this.separatorPrinterSelection.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorPrinterSelection.Size = new System.Drawing.Size(417, 22);
			this.separatorPrinterSelection.TabIndex = 54;
			this.separatorPrinterSelection.Text = "_Printer selection";
			// 
			// labelHeader
			// 
			this.labelHeader.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
			this.labelHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.labelHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelHeader.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
			this.labelHeader.ImageToTextSpace = 11;
			this.labelHeader.Location = new System.Drawing.Point(1, 1);
			this.labelHeader.Margin = new System.Windows.Forms.Padding(1);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
			this.labelHeader.Size = new System.Drawing.Size(443, 42);
			this.labelHeader.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPagePrint_32)});
			this.labelHeader.TabIndex = 1;
			this.labelHeader.Text = "_Print settings";
			this.labelHeader.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelHeader.UseVisualThemeForForeground = false;
			// 
			// tableLayoutPanelButtons
			// 
			this.tableLayoutPanelButtons.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanelButtons.ColumnCount = 3;
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.Controls.Add(this.buttonParameters, 0, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonPrint, 1, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonCancel, 2, 0);
			this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tableLayoutPanelButtons.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 304);
			this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
			this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
			this.tableLayoutPanelButtons.RowCount = 1;
			this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtons.Size = new System.Drawing.Size(431, 34);
			this.tableLayoutPanelButtons.TabIndex = 2;
			// 
			// buttonPrint
			// 
			this.buttonPrint.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonPrint.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonPrint.Id = "851b0bbe-4a1b-4a7c-9bc2-fc6f48c84f51";
			this.buttonPrint.Location = new System.Drawing.Point(274, 0);
			this.buttonPrint.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
			this.buttonPrint.Name = "buttonPrint";
			this.buttonPrint.Size = new System.Drawing.Size(75, 23);
			this.buttonPrint.TabIndex = 1;
			this.buttonPrint.Text = "_Print";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonCancel.Id = "4ef6e89a-6535-4f59-bc5d-fd15d45892e1";
			this.buttonCancel.Location = new System.Drawing.Point(356, 0);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "_Cancel";
			// 
			// tableLayoutPanelPrinterSelection
			// 
			this.tableLayoutPanelPrinterSelection.AutoSize = true;
			this.tableLayoutPanelPrinterSelection.ColumnCount = 3;
			this.tableLayoutPanelPrinterSelection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelPrinterSelection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelPrinterSelection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelPrinterSelection.Controls.Add(this.labelPrinterName, 0, 0);
			this.tableLayoutPanelPrinterSelection.Controls.Add(this.buttonPrinterProperties, 2, 0);
			this.tableLayoutPanelPrinterSelection.Controls.Add(this.galleryPrinters, 1, 0);
			this.tableLayoutPanelPrinterSelection.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelPrinterSelection.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanelPrinterSelection.Location = new System.Drawing.Point(28, 77);
			this.tableLayoutPanelPrinterSelection.Margin = new System.Windows.Forms.Padding(28, 0, 14, 0);
			this.tableLayoutPanelPrinterSelection.Name = "tableLayoutPanelPrinterSelection";
			this.tableLayoutPanelPrinterSelection.RowCount = 1;
			this.tableLayoutPanelPrinterSelection.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelPrinterSelection.Size = new System.Drawing.Size(403, 34);
			this.tableLayoutPanelPrinterSelection.TabIndex = 0;
			this.tableLayoutPanelPrinterSelection.TabStop = true;
			// 
			// galleryPrinters
			// 
			this.galleryPrinters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.galleryPrinters.AutoEllipsis = true;
			this.galleryPrinters.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.galleryPrinters.CustomOwnerDraw = true;
			this.galleryPrinters.DefaultPreferedSizeMode = true;
			this.galleryPrinters.DrawHeaderFromSelected = true;
			this.galleryPrinters.ExpandButtonVisible = false;
			this.galleryPrinters.ExpandedLayout = false;
			this.galleryPrinters.HeaderText = null;
			this.galleryPrinters.Id = "ec353793-3abd-4c4f-9a0b-a5f56cf3d932";
			this.galleryPrinters.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galleryPrinters.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			this.galleryPrinters.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			this.galleryPrinters.ItemCategoryFilterDropDownVisible = false;
			this.galleryPrinters.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.SmallImageAndText;
			this.galleryPrinters.ItemHeight = 24;
			this.galleryPrinters.ItemWidth = 260;
			this.galleryPrinters.Location = new System.Drawing.Point(62, 0);
			this.galleryPrinters.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
			this.galleryPrinters.Name = "galleryPrinters";
			this.galleryPrinters.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.galleryPrinters.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Top;
			this.galleryPrinters.Popup.RedirectKeyboardInputToChild = false;
			this.galleryPrinters.Popup.Size = new System.Drawing.Size(100, 100);
			this.galleryPrinters.PopupMaximumItemsInRowCount = 1;
			this.galleryPrinters.PopupMinimumItemsInRowCount = 1;
			this.galleryPrinters.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
			this.galleryPrinters.ScaleBounds = false;
			this.galleryPrinters.ScaleItemsBounds = true;
			this.galleryPrinters.Size = new System.Drawing.Size(214, 23);
			this.galleryPrinters.TabIndex = 0;
			this.galleryPrinters.Text = "galleryPrinters";
			this.galleryPrinters.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galleryPrinters.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.galleryPrinters.UseMnemonic = false;
			// 
			// panelTreeView
			// 
			this.panelTreeView.BorderStyle = Elegant.Ui.PanelBorderStyle.Bordered;
			this.panelTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTreeView.Location = new System.Drawing.Point(28, 144);
			this.panelTreeView.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
			this.panelTreeView.Name = "panelTreeView";
			this.tableLayoutPanel.SetRowSpan(this.panelTreeView, 2);
			this.panelTreeView.Size = new System.Drawing.Size(403, 146);
			this.panelTreeView.TabIndex = 1;
			this.panelTreeView.Text = "panel1";
			// 
			// PrintDlgEx
			// 
			this.AcceptButton = this.buttonPrint;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(444, 338);
			this.Controls.Add(this.tableLayoutPanel);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(459, 298);
			this.Name = "PrintDlgEx";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "EEG Studio";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PrintDlg_FormClosing);
			this.Load += new System.EventHandler(this.PrintDlg_Load);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.tableLayoutPanelButtons.ResumeLayout(false);
			this.tableLayoutPanelPrinterSelection.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.galleryPrinters.Popup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryPrinters)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

			}

		#endregion
		private Elegant.Ui.Button buttonParameters;
		private Elegant.Ui.Label labelPrinterName;
		private Controls.TextDropDownGallery galleryPrinters;
		private Elegant.Ui.Button buttonPrinterProperties;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		private Elegant.Ui.Label labelHeader;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
		private Elegant.Ui.Button buttonPrint;
		private Elegant.Ui.Button buttonCancel;
		private Elegant.Ui.Separator separatorIntervalSelection;
		private Elegant.Ui.Separator separatorPrinterSelection;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPrinterSelection;
		private Elegant.Ui.Panel panelTreeView;
		}
	}
