namespace Ralvidor.EEG9
{
	partial class ChannelMenuEx
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tabControlChannels = new Elegant.Ui.TabControl();
			this.tabChannel = new Elegant.Ui.TabPage();
			this.separatorOffset = new Elegant.Ui.Separator();
			this.dropDownOffsetSlider = new Elegant.Ui.DropDown();
			this.buttonDown = new Elegant.Ui.Button();
			this.buttonUp = new Elegant.Ui.Button();
			this.buttonResetOffset = new Elegant.Ui.Button();
			this.labelOffset = new Elegant.Ui.Label();
			this.checkBoxHide = new Elegant.Ui.CheckBox();
			this.tabAll = new Elegant.Ui.TabPage();
			this.buttonAllToMasterLeads = new Elegant.Ui.Button();
			this.buttonHideAllLeads = new Elegant.Ui.Button();
			this.buttonShowMasterLeads = new Elegant.Ui.Button();
			this.buttonShowAllLeads = new Elegant.Ui.Button();
			this.panelMain = new Elegant.Ui.Panel();
			this.buttonClose = new Elegant.Ui.Button();
			this.numericUpDownOffset = new NumericUpDownExt();
			((System.ComponentModel.ISupportInitialize)(this.tabControlChannels)).BeginInit();
			this.tabChannel.SuspendLayout();
			this.tabAll.SuspendLayout();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownOffset)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControlChannels
			// 
			this.tabControlChannels.BackColor = System.Drawing.Color.Transparent;
			this.tabControlChannels.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.tabControlChannels.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlChannels.EqualTabHeight = true;
			this.tabControlChannels.EqualTabWidth = true;
			this.tabControlChannels.ForeColor = System.Drawing.SystemColors.ControlText;
			this.tabControlChannels.Location = new System.Drawing.Point(0, 0);
			this.tabControlChannels.Name = "tabControlChannels";
			this.tabControlChannels.Padding = new System.Windows.Forms.Padding(0, 22, 0, 0);
			this.tabControlChannels.SelectedTabPage = this.tabChannel;
			this.tabControlChannels.Size = new System.Drawing.Size(380, 710);
			this.tabControlChannels.TabIndex = 1;
			this.tabControlChannels.TabPages.AddRange(new Elegant.Ui.TabPage[] {
            this.tabChannel,
            this.tabAll});
			this.tabControlChannels.Text = "tabChannels";
			this.tabControlChannels.UseVisualThemeForBackground = false;
			// 
			// tabChannel
			// 
			this.tabChannel.ActiveControl = null;
			this.tabChannel.Controls.Add(this.separatorOffset);
			this.tabChannel.Controls.Add(this.dropDownOffsetSlider);
			this.tabChannel.Controls.Add(this.buttonDown);
			this.tabChannel.Controls.Add(this.buttonUp);
			this.tabChannel.Controls.Add(this.buttonResetOffset);
			this.tabChannel.Controls.Add(this.labelOffset);
			this.tabChannel.Controls.Add(this.numericUpDownOffset);
			this.tabChannel.Controls.Add(this.checkBoxHide);
			this.tabChannel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.tabChannel.KeyTip = null;
			this.tabChannel.Name = "tabChannel";
			this.tabChannel.Size = new System.Drawing.Size(378, 663);
			this.tabChannel.TabIndex = 2;
			this.tabChannel.Text = "Channel";
			// 
			// separatorOffset
			// 
			this.separatorOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.separatorOffset.Id = "3e4ada08-abba-4a9d-b5fd-13edd5213f5d";
			this.separatorOffset.Location = new System.Drawing.Point(0, 38);
			this.separatorOffset.Name = "separatorOffset";
			this.separatorOffset.Size = new System.Drawing.Size(378, 22);
			this.separatorOffset.TabIndex = 98;
			this.separatorOffset.Text = "_Offset:";
			// 
			// dropDownOffsetSlider
			// 
			this.dropDownOffsetSlider.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.dropDownOffsetSlider.Id = "60535696-c613-45f8-9032-82cf746c4f3a";
			this.dropDownOffsetSlider.Location = new System.Drawing.Point(322, 67);
			this.dropDownOffsetSlider.Name = "dropDownOffsetSlider";
			this.dropDownOffsetSlider.Size = new System.Drawing.Size(25, 25);
			this.dropDownOffsetSlider.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OffsetSlider_16)});
			this.dropDownOffsetSlider.TabIndex = 2;
			// 
			// buttonDown
			// 
			this.buttonDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDown.Id = "411d6669-e708-4497-8e64-2c9c7edb76bc";
			this.buttonDown.Location = new System.Drawing.Point(352, 0);
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Size = new System.Drawing.Size(25, 25);
			this.buttonDown.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
			this.buttonDown.TabIndex = 3;
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			// 
			// buttonUp
			// 
			this.buttonUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonUp.Id = "73590ae7-941b-4c54-8989-442539fa7b99";
			this.buttonUp.Location = new System.Drawing.Point(322, 0);
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Size = new System.Drawing.Size(25, 25);
			this.buttonUp.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
			this.buttonUp.TabIndex = 3;
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			// 
			// buttonResetOffset
			// 
			this.buttonResetOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonResetOffset.Id = "42d1e298-0895-4f67-9f92-08444efb941d";
			this.buttonResetOffset.Location = new System.Drawing.Point(352, 67);
			this.buttonResetOffset.Name = "buttonResetOffset";
			this.buttonResetOffset.Size = new System.Drawing.Size(25, 25);
			this.buttonResetOffset.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.DerivationResetOffset_16)});
			this.buttonResetOffset.TabIndex = 3;
			this.buttonResetOffset.Click += new System.EventHandler(this.buttonResetOffset_Click);
			// 
			// labelOffset
			// 
			this.labelOffset.Location = new System.Drawing.Point(14, 72);
			this.labelOffset.Name = "labelOffset";
			this.labelOffset.Size = new System.Drawing.Size(71, 21);
			this.labelOffset.TabIndex = 91;
			this.labelOffset.Text = "Offset, uV:";
			// 
			// checkBoxHide
			// 
			this.checkBoxHide.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxHide.Id = "03be88c2-36b1-40b1-a98d-8ec9b63201e9";
			this.checkBoxHide.Location = new System.Drawing.Point(7, 4);
			this.checkBoxHide.Name = "checkBoxHide";
			this.checkBoxHide.Size = new System.Drawing.Size(295, 18);
			this.checkBoxHide.TabIndex = 0;
			this.checkBoxHide.Text = "Hide";
			this.checkBoxHide.Click += new System.EventHandler(this.checkBoxHide_Click);
			// 
			// tabAll
			// 
			this.tabAll.ActiveControl = null;
			this.tabAll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabAll.Controls.Add(this.buttonAllToMasterLeads);
			this.tabAll.Controls.Add(this.buttonHideAllLeads);
			this.tabAll.Controls.Add(this.buttonShowMasterLeads);
			this.tabAll.Controls.Add(this.buttonShowAllLeads);
			this.tabAll.KeyTip = null;
			this.tabAll.Margin = new System.Windows.Forms.Padding(4);
			this.tabAll.Name = "tabAll";
			this.tabAll.Size = new System.Drawing.Size(323, 390);
			this.tabAll.TabIndex = 3;
			this.tabAll.Text = "All Channels";
			this.tabAll.UseVisualThemeForBackground = false;
			// 
			// buttonAllToMasterLeads
			// 
			this.buttonAllToMasterLeads.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonAllToMasterLeads.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.buttonAllToMasterLeads.Id = "8e258609-32df-4016-a206-8fb69ac634ef";
			this.buttonAllToMasterLeads.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonAllToMasterLeads.ImageToTextSpace = 8;
			this.buttonAllToMasterLeads.Location = new System.Drawing.Point(13, 176);
			this.buttonAllToMasterLeads.Name = "buttonAllToMasterLeads";
			this.buttonAllToMasterLeads.Size = new System.Drawing.Size(299, 43);
			this.buttonAllToMasterLeads.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ChannelsGroupAll_16)});
			this.buttonAllToMasterLeads.TabIndex = 3;
			this.buttonAllToMasterLeads.Text = "buttonAllToMaster";
			this.buttonAllToMasterLeads.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonAllToMasterLeads.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonAllToMasterLeads.WordWrap = true;
			// 
			// buttonHideAllLeads
			// 
			this.buttonHideAllLeads.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonHideAllLeads.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.buttonHideAllLeads.Id = "d654ef22-787b-49b4-8121-ca529438ce06";
			this.buttonHideAllLeads.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonHideAllLeads.ImageToTextSpace = 8;
			this.buttonHideAllLeads.Location = new System.Drawing.Point(13, 122);
			this.buttonHideAllLeads.Name = "buttonHideAllLeads";
			this.buttonHideAllLeads.Size = new System.Drawing.Size(299, 43);
			this.buttonHideAllLeads.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ChannelsHideAll_16)});
			this.buttonHideAllLeads.TabIndex = 2;
			this.buttonHideAllLeads.Text = "buttonHideAll";
			this.buttonHideAllLeads.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonHideAllLeads.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonHideAllLeads.WordWrap = true;
			// 
			// buttonShowMasterLeads
			// 
			this.buttonShowMasterLeads.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonShowMasterLeads.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.buttonShowMasterLeads.Id = "a4eb6aa0-9170-416a-a598-7e4bfc665605";
			this.buttonShowMasterLeads.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonShowMasterLeads.ImageToTextSpace = 8;
			this.buttonShowMasterLeads.Location = new System.Drawing.Point(13, 68);
			this.buttonShowMasterLeads.Name = "buttonShowMasterLeads";
			this.buttonShowMasterLeads.Size = new System.Drawing.Size(299, 43);
			this.buttonShowMasterLeads.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ChannelsShowEEG_16)});
			this.buttonShowMasterLeads.TabIndex = 1;
			this.buttonShowMasterLeads.Text = "buttonShowMaster";
			this.buttonShowMasterLeads.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonShowMasterLeads.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonShowMasterLeads.WordWrap = true;
			// 
			// buttonShowAllLeads
			// 
			this.buttonShowAllLeads.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonShowAllLeads.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.buttonShowAllLeads.Id = "f2ae25da-0c73-45a0-931c-dd963c3e4b06";
			this.buttonShowAllLeads.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonShowAllLeads.ImageToTextSpace = 8;
			this.buttonShowAllLeads.Location = new System.Drawing.Point(13, 14);
			this.buttonShowAllLeads.Name = "buttonShowAllLeads";
			this.buttonShowAllLeads.Size = new System.Drawing.Size(299, 43);
			this.buttonShowAllLeads.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ChannelsShowAll_16)});
			this.buttonShowAllLeads.TabIndex = 0;
			this.buttonShowAllLeads.Text = "buttonShowAll";
			this.buttonShowAllLeads.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonShowAllLeads.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonShowAllLeads.WordWrap = true;
			// 
			// panelMain
			// 
			this.panelMain.BackColor = System.Drawing.Color.Transparent;
			this.panelMain.Controls.Add(this.buttonClose);
			this.panelMain.Controls.Add(this.tabControlChannels);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(380, 710);
			this.panelMain.TabIndex = 93;
			this.panelMain.Text = "panel1";
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.buttonClose.Id = "364c86e3-f6ba-450a-b032-38d2389336d2";
			this.buttonClose.Location = new System.Drawing.Point(359, 0);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(19, 19);
			this.buttonClose.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ButtonClose_7)});
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// numericUpDownOffset
			// 
			this.numericUpDownOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.numericUpDownOffset.BannerTextStyle = System.Drawing.FontStyle.Regular;
			this.numericUpDownOffset.Id = "96247b05-de03-411e-9052-9a4c00b2e542";
			this.numericUpDownOffset.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.numericUpDownOffset.Location = new System.Drawing.Point(98, 68);
			this.numericUpDownOffset.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.numericUpDownOffset.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
			this.numericUpDownOffset.Name = "numericUpDownOffset";
			this.numericUpDownOffset.ProcessTabAsKey = false;
			this.numericUpDownOffset.Size = new System.Drawing.Size(211, 25);
			this.numericUpDownOffset.TabIndex = 1;
			this.numericUpDownOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numericUpDownOffset.TextEditorWidth = 119;
			this.numericUpDownOffset.ValueChanged += new System.EventHandler(this.numericUpDownOffset_ValueChanged);
			// 
			// ChannelMenuEx
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(105F, 105F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.panelMain);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "ChannelMenuEx";
			this.Size = new System.Drawing.Size(380, 710);
			((System.ComponentModel.ISupportInitialize)(this.tabControlChannels)).EndInit();
			this.tabChannel.ResumeLayout(false);
			this.tabChannel.PerformLayout();
			this.tabAll.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownOffset)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private Elegant.Ui.TabControl tabControlChannels;
		private Elegant.Ui.TabPage tabAll;
		private Elegant.Ui.TabPage tabChannel;
		private Elegant.Ui.CheckBox checkBoxHide;
		private Elegant.Ui.Panel panelMain;
		internal Elegant.Ui.Button buttonHideAllLeads;
		internal Elegant.Ui.Button buttonShowMasterLeads;
		internal Elegant.Ui.Button buttonShowAllLeads;
		internal Elegant.Ui.Button buttonAllToMasterLeads;
		private Elegant.Ui.Button buttonClose;
		private Elegant.Ui.Label labelOffset;
		private NumericUpDownExt numericUpDownOffset;
		private Elegant.Ui.Button buttonResetOffset;
		private Elegant.Ui.DropDown dropDownOffsetSlider;
		private Elegant.Ui.Separator separatorOffset;
		private Elegant.Ui.Button buttonDown;
		private Elegant.Ui.Button buttonUp;
	}
}
