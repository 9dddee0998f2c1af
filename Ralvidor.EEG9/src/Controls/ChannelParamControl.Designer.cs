using System;

namespace Ralvidor.EEG9.Controls
{
	partial class ChannelParamControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tableLayoutPanelChannels = new System.Windows.Forms.TableLayoutPanel();
            this.labelSensitivity = new Elegant.Ui.Label();
            this.labelHighPass = new Elegant.Ui.Label();
            this.labelLowPass = new Elegant.Ui.Label();
            this.labelNotch = new Elegant.Ui.Label();
            this.gallerySensitivity = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.galleryHighPassFilters = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.galleryLowPassFilters = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.galleryNotchFilters = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.tableLayoutPanelChannels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gallerySensitivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gallerySensitivity.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryHighPassFilters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryHighPassFilters.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLowPassFilters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLowPassFilters.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryNotchFilters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryNotchFilters.Popup)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelChannels
            // 
            this.tableLayoutPanelChannels.AutoSize = true;
            this.tableLayoutPanelChannels.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelChannels.ColumnCount = 2;
            this.tableLayoutPanelChannels.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelChannels.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelChannels.Controls.Add(this.labelSensitivity, 0, 0);
            this.tableLayoutPanelChannels.Controls.Add(this.labelHighPass, 0, 1);
            this.tableLayoutPanelChannels.Controls.Add(this.labelLowPass, 0, 2);
            this.tableLayoutPanelChannels.Controls.Add(this.labelNotch, 0, 3);
            this.tableLayoutPanelChannels.Controls.Add(this.gallerySensitivity, 1, 0);
            this.tableLayoutPanelChannels.Controls.Add(this.galleryHighPassFilters, 1, 1);
            this.tableLayoutPanelChannels.Controls.Add(this.galleryLowPassFilters, 1, 2);
            this.tableLayoutPanelChannels.Controls.Add(this.galleryNotchFilters, 1, 3);
            this.tableLayoutPanelChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelChannels.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelChannels.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
            this.tableLayoutPanelChannels.Name = "tableLayoutPanelChannels";
            this.tableLayoutPanelChannels.RowCount = 5;
            this.tableLayoutPanelChannels.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelChannels.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelChannels.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelChannels.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelChannels.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanelChannels.Size = new System.Drawing.Size(375, 130);
            this.tableLayoutPanelChannels.TabIndex = 5;
            // 
            // labelSensitivity
            // 
            this.labelSensitivity.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelSensitivity.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSensitivity.Location = new System.Drawing.Point(0, 0);
            this.labelSensitivity.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
            this.labelSensitivity.Name = "labelSensitivity";
            this.labelSensitivity.Size = new System.Drawing.Size(61, 28);
            this.labelSensitivity.TabIndex = 0;
            this.labelSensitivity.Text = "_Sensitivity:";
            this.labelSensitivity.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelHighPass
            // 
            this.labelHighPass.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelHighPass.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelHighPass.Location = new System.Drawing.Point(0, 28);
            this.labelHighPass.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
            this.labelHighPass.Name = "labelHighPass";
            this.labelHighPass.Size = new System.Drawing.Size(61, 28);
            this.labelHighPass.TabIndex = 2;
            this.labelHighPass.Text = "_HighPass:";
            this.labelHighPass.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelLowPass
            // 
            this.labelLowPass.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelLowPass.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelLowPass.Location = new System.Drawing.Point(0, 56);
            this.labelLowPass.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
            this.labelLowPass.Name = "labelLowPass";
            this.labelLowPass.Size = new System.Drawing.Size(61, 28);
            this.labelLowPass.TabIndex = 4;
            this.labelLowPass.Text = "_LowPass:";
            this.labelLowPass.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelNotch
            // 
            this.labelNotch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelNotch.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelNotch.Location = new System.Drawing.Point(0, 84);
            this.labelNotch.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
            this.labelNotch.Name = "labelNotch";
            this.labelNotch.Size = new System.Drawing.Size(61, 28);
            this.labelNotch.TabIndex = 6;
            this.labelNotch.Text = "_Notch:";
            this.labelNotch.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gallerySensitivity
            // 
            this.gallerySensitivity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.gallerySensitivity.AutoEllipsis = true;
            this.gallerySensitivity.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.gallerySensitivity.CustomOwnerDraw = true;
            this.gallerySensitivity.DefaultPreferedSizeMode = true;
            this.gallerySensitivity.DrawHeaderFromSelected = true;
            this.gallerySensitivity.ExpandButtonVisible = false;
            this.gallerySensitivity.ExpandedLayout = false;
            this.gallerySensitivity.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gallerySensitivity.HeaderText = null;
            this.gallerySensitivity.Id = "76eb2ec7-7a9f-4869-a386-7ac872d82c47";
            this.gallerySensitivity.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.gallerySensitivity.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.gallerySensitivity.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.gallerySensitivity.ItemCategoryFilterDropDownVisible = false;
            this.gallerySensitivity.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.Vertical;
            this.gallerySensitivity.ItemHeight = 24;
            this.gallerySensitivity.ItemWidth = 80;
            this.gallerySensitivity.Location = new System.Drawing.Point(73, 0);
            this.gallerySensitivity.Margin = new System.Windows.Forms.Padding(5, 0, 0, 4);
            this.gallerySensitivity.MaximumItemsInRowCount = 3;
            this.gallerySensitivity.Name = "gallerySensitivity";
            this.gallerySensitivity.Popup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gallerySensitivity.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.gallerySensitivity.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BelowOrAboveAvoidArea;
            this.gallerySensitivity.Popup.RedirectKeyboardInputToChild = false;
            this.gallerySensitivity.Popup.Size = new System.Drawing.Size(100, 100);
            this.gallerySensitivity.PopupMaximumItemsInRowCount = 3;
            this.gallerySensitivity.PopupMinimumItemsInRowCount = 3;
            this.gallerySensitivity.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.Disable;
            this.gallerySensitivity.ScaleBounds = false;
            this.gallerySensitivity.ScaleItemsBounds = true;
            this.gallerySensitivity.Size = new System.Drawing.Size(196, 24);
            this.gallerySensitivity.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Sens_16)});
            this.gallerySensitivity.TabIndex = 0;
            this.gallerySensitivity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.gallerySensitivity.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.gallerySensitivity.UseMnemonic = false;
            // 
            // galleryHighPassFilters
            // 
            this.galleryHighPassFilters.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.galleryHighPassFilters.AutoEllipsis = true;
            this.galleryHighPassFilters.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryHighPassFilters.CustomOwnerDraw = true;
            this.galleryHighPassFilters.DefaultPreferedSizeMode = true;
            this.galleryHighPassFilters.DrawHeaderFromSelected = true;
            this.galleryHighPassFilters.ExpandButtonVisible = false;
            this.galleryHighPassFilters.ExpandedLayout = false;
            this.galleryHighPassFilters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryHighPassFilters.HeaderText = null;
            this.galleryHighPassFilters.Id = "079da3d8-c197-4395-993b-3978f75fb327";
            this.galleryHighPassFilters.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryHighPassFilters.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryHighPassFilters.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryHighPassFilters.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.Vertical;
            this.galleryHighPassFilters.ItemHeight = 24;
            this.galleryHighPassFilters.ItemWidth = 105;
            this.galleryHighPassFilters.Location = new System.Drawing.Point(73, 28);
            this.galleryHighPassFilters.Margin = new System.Windows.Forms.Padding(5, 0, 0, 4);
            this.galleryHighPassFilters.MinimumItemsInRowCount = 1;
            this.galleryHighPassFilters.Name = "galleryHighPassFilters";
            this.galleryHighPassFilters.Popup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryHighPassFilters.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryHighPassFilters.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BelowOrAboveAvoidArea;
            this.galleryHighPassFilters.Popup.RedirectKeyboardInputToChild = false;
            this.galleryHighPassFilters.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryHighPassFilters.PopupMaximumItemsInRowCount = 1;
            this.galleryHighPassFilters.PopupMinimumItemsInRowCount = 1;
            this.galleryHighPassFilters.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.Disable;
            this.galleryHighPassFilters.ScaleBounds = false;
            this.galleryHighPassFilters.ScaleItemsBounds = true;
            this.galleryHighPassFilters.Size = new System.Drawing.Size(196, 24);
            this.galleryHighPassFilters.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.FilterHighPass_16)});
            this.galleryHighPassFilters.TabIndex = 1;
            this.galleryHighPassFilters.Text = "Choose HighPass";
            this.galleryHighPassFilters.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryHighPassFilters.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryHighPassFilters.UseMnemonic = false;
            // 
            // galleryLowPassFilters
            // 
            this.galleryLowPassFilters.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.galleryLowPassFilters.AutoEllipsis = true;
            this.galleryLowPassFilters.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryLowPassFilters.CustomOwnerDraw = true;
            this.galleryLowPassFilters.DefaultPreferedSizeMode = true;
            this.galleryLowPassFilters.DrawHeaderFromSelected = true;
            this.galleryLowPassFilters.ExpandButtonVisible = false;
            this.galleryLowPassFilters.ExpandedLayout = false;
            this.galleryLowPassFilters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryLowPassFilters.HeaderText = null;
            this.galleryLowPassFilters.Id = "e783b85f-7e1d-4f83-b336-afb80ecff577";
            this.galleryLowPassFilters.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryLowPassFilters.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryLowPassFilters.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryLowPassFilters.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.Vertical;
            this.galleryLowPassFilters.ItemHeight = 24;
            this.galleryLowPassFilters.ItemWidth = 105;
            this.galleryLowPassFilters.Location = new System.Drawing.Point(73, 56);
            this.galleryLowPassFilters.Margin = new System.Windows.Forms.Padding(5, 0, 0, 4);
            this.galleryLowPassFilters.Name = "galleryLowPassFilters";
            this.galleryLowPassFilters.Popup.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryLowPassFilters.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryLowPassFilters.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BelowOrAboveAvoidArea;
            this.galleryLowPassFilters.Popup.RedirectKeyboardInputToChild = false;
            this.galleryLowPassFilters.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryLowPassFilters.PopupMaximumItemsInRowCount = 1;
            this.galleryLowPassFilters.PopupMinimumItemsInRowCount = 1;
            this.galleryLowPassFilters.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.Disable;
            this.galleryLowPassFilters.ScaleBounds = false;
            this.galleryLowPassFilters.ScaleItemsBounds = true;
            this.galleryLowPassFilters.Size = new System.Drawing.Size(196, 24);
            this.galleryLowPassFilters.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.FilterLowPass_16)});
            this.galleryLowPassFilters.TabIndex = 2;
            this.galleryLowPassFilters.Text = "Choose LowPass";
            this.galleryLowPassFilters.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryLowPassFilters.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryLowPassFilters.UseMnemonic = false;
            // 
            // galleryNotchFilters
            // 
            this.galleryNotchFilters.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.galleryNotchFilters.AutoEllipsis = true;
            this.galleryNotchFilters.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryNotchFilters.CustomOwnerDraw = true;
            this.galleryNotchFilters.DefaultPreferedSizeMode = true;
            this.galleryNotchFilters.DrawHeaderFromSelected = true;
            this.galleryNotchFilters.ExpandButtonVisible = false;
            this.galleryNotchFilters.ExpandedLayout = false;
            this.galleryNotchFilters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryNotchFilters.HeaderText = null;
            this.galleryNotchFilters.Id = "b30a72e5-3f95-4d79-9253-4b993d5743c0";
            this.galleryNotchFilters.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryNotchFilters.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryNotchFilters.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryNotchFilters.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.Vertical;
            this.galleryNotchFilters.ItemHeight = 24;
            this.galleryNotchFilters.ItemWidth = 105;
            this.galleryNotchFilters.Location = new System.Drawing.Point(73, 84);
            this.galleryNotchFilters.Margin = new System.Windows.Forms.Padding(5, 0, 0, 4);
            this.galleryNotchFilters.Name = "galleryNotchFilters";
            this.galleryNotchFilters.Popup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryNotchFilters.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryNotchFilters.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BelowOrAboveAvoidArea;
            this.galleryNotchFilters.Popup.RedirectKeyboardInputToChild = false;
            this.galleryNotchFilters.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryNotchFilters.PopupMaximumItemsInRowCount = 2;
            this.galleryNotchFilters.PopupMinimumItemsInRowCount = 2;
            this.galleryNotchFilters.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.Disable;
            this.galleryNotchFilters.ScaleBounds = false;
            this.galleryNotchFilters.ScaleItemsBounds = true;
            this.galleryNotchFilters.Size = new System.Drawing.Size(196, 24);
            this.galleryNotchFilters.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.FilterNotch_16)});
            this.galleryNotchFilters.TabIndex = 3;
            this.galleryNotchFilters.Text = "Choose Notch";
            this.galleryNotchFilters.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryNotchFilters.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryNotchFilters.UseMnemonic = false;
            this.galleryNotchFilters.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryNotchFilters_SelectedItemChanged);
            // 
            // ChannelParamControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanelChannels);
            this.Name = "ChannelParamControl";
            this.Size = new System.Drawing.Size(375, 130);
            this.tableLayoutPanelChannels.ResumeLayout(false);
            this.tableLayoutPanelChannels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gallerySensitivity.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gallerySensitivity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryHighPassFilters.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryHighPassFilters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLowPassFilters.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLowPassFilters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryNotchFilters.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryNotchFilters)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelChannels;
        private Elegant.Ui.Label labelSensitivity;
        private Elegant.Ui.Label labelHighPass;
        private Elegant.Ui.Label labelLowPass;
        private Elegant.Ui.Label labelNotch;
        private Ralvidor.EEG9.Controls.TextDropDownGallery gallerySensitivity;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryHighPassFilters;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryLowPassFilters;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryNotchFilters;
    }
}
