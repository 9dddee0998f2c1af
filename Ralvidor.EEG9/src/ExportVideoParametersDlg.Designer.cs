namespace Ralvidor.EEG9
{
  partial class ExportVideoParametersDlg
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
      this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
      this.groupMuxingProfile = new Elegant.Ui.GroupBox();
      this.highVideoRadioButton = new Elegant.Ui.RadioButton();
      this.lowVideoRadioButton = new Elegant.Ui.RadioButton();
      this.encodingSeparator = new Elegant.Ui.Separator();
      this.additionalsSeparator = new Elegant.Ui.Separator();
      this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
      this.buttonOK = new Elegant.Ui.Button();
      this.buttonCancel = new Elegant.Ui.Button();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.headerTextLabel = new Elegant.Ui.Label();
      this.textEditHeader = new Elegant.Ui.TextBox();
      this.buttonAddPatInfo = new Elegant.Ui.Button();
      this.excludeVideoCheckBox = new Elegant.Ui.CheckBox();
      this.excludeVideo2CheckBox = new Elegant.Ui.CheckBox();
      this.showLogoCheckBox = new Elegant.Ui.CheckBox();
      this.debugInfoCheckBox = new Elegant.Ui.CheckBox();
      this.tableLayoutPanelMain.SuspendLayout();
      this.groupMuxingProfile.SuspendLayout();
      this.tableLayoutPanelButtons.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // tableLayoutPanelMain
      // 
      this.tableLayoutPanelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanelMain.ColumnCount = 1;
      this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanelMain.Controls.Add(this.groupMuxingProfile, 0, 1);
      this.tableLayoutPanelMain.Controls.Add(this.encodingSeparator, 0, 0);
      this.tableLayoutPanelMain.Controls.Add(this.additionalsSeparator, 0, 2);
      this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelButtons, 0, 5);
      this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel1, 0, 3);
      this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
      this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
      this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
      this.tableLayoutPanelMain.RowCount = 6;
      this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelMain.Size = new System.Drawing.Size(493, 423);
      this.tableLayoutPanelMain.TabIndex = 54;
      // 
      // groupMuxingProfile
      // 
      this.groupMuxingProfile.Controls.Add(this.highVideoRadioButton);
      this.groupMuxingProfile.Controls.Add(this.lowVideoRadioButton);
      this.groupMuxingProfile.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupMuxingProfile.Id = "03872f0e-a6ac-4ef1-b0f3-170c01e3aa4b";
      this.groupMuxingProfile.Location = new System.Drawing.Point(28, 36);
      this.groupMuxingProfile.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
      this.groupMuxingProfile.Name = "groupMuxingProfile";
      this.groupMuxingProfile.Size = new System.Drawing.Size(454, 79);
      this.groupMuxingProfile.TabIndex = 0;
      this.groupMuxingProfile.Text = "_Video options";
      // 
      // highVideoRadioButton
      // 
      this.highVideoRadioButton.Checked = true;
      this.highVideoRadioButton.Id = "bf70c6fe-202c-4aa2-8575-80798f4d3894";
      this.highVideoRadioButton.Location = new System.Drawing.Point(16, 43);
      this.highVideoRadioButton.Name = "highVideoRadioButton";
      this.highVideoRadioButton.RadioGroupName = "VideoOpts";
      this.highVideoRadioButton.Size = new System.Drawing.Size(203, 24);
      this.highVideoRadioButton.TabIndex = 2;
      this.highVideoRadioButton.Text = "_high";
      // 
      // lowVideoRadioButton
      // 
      this.lowVideoRadioButton.Id = "f9c3157e-5b19-482e-8937-68be66398a3f";
      this.lowVideoRadioButton.Location = new System.Drawing.Point(16, 19);
      this.lowVideoRadioButton.Name = "lowVideoRadioButton";
      this.lowVideoRadioButton.RadioGroupName = "VideoOpts";
      this.lowVideoRadioButton.Size = new System.Drawing.Size(166, 24);
      this.lowVideoRadioButton.TabIndex = 0;
      this.lowVideoRadioButton.Text = "_low";
      // 
      // encodingSeparator
      // 
      this.encodingSeparator.AutoSize = false;
      this.encodingSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
      this.encodingSeparator.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.encodingSeparator.Id = "66ae95a8-5f15-4fa4-b81e-5ab437616e6b";
      this.encodingSeparator.Location = new System.Drawing.Point(14, 7);
      this.encodingSeparator.Margin = new System.Windows.Forms.Padding(14, 7, 14, 7);
      this.encodingSeparator.Name = "encodingSeparator";
      this.encodingSeparator.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
      this.encodingSeparator.Size = new System.Drawing.Size(468, 22);
      this.encodingSeparator.TabIndex = 55;
      this.encodingSeparator.Text = "_Encoding Selection";
      // 
      // additionalsSeparator
      // 
      this.additionalsSeparator.AutoSize = false;
      this.additionalsSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
      this.additionalsSeparator.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.additionalsSeparator.Id = "7d417f3b-e8ea-4454-9b3b-9c63b286f707";
      this.additionalsSeparator.Location = new System.Drawing.Point(14, 129);
      this.additionalsSeparator.Margin = new System.Windows.Forms.Padding(14, 0, 14, 11);
      this.additionalsSeparator.Name = "additionalsSeparator";
      this.additionalsSeparator.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
      this.additionalsSeparator.Size = new System.Drawing.Size(468, 22);
      this.additionalsSeparator.TabIndex = 59;
      this.additionalsSeparator.Text = "_Additionals";
      // 
      // tableLayoutPanelButtons
      // 
      this.tableLayoutPanelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanelButtons.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanelButtons.ColumnCount = 3;
      this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanelButtons.Controls.Add(this.buttonOK, 1, 0);
      this.tableLayoutPanelButtons.Controls.Add(this.buttonCancel, 2, 0);
      this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanelButtons.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
      this.tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 385);
      this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
      this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
      this.tableLayoutPanelButtons.RowCount = 1;
      this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelButtons.Size = new System.Drawing.Size(482, 38);
      this.tableLayoutPanelButtons.TabIndex = 2;
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.buttonOK.Id = "74b00c81-7737-4836-8212-82d8d9fea0a5";
      this.buttonOK.Location = new System.Drawing.Point(325, 0);
      this.buttonOK.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 1;
      this.buttonOK.Text = "_Apply";
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.buttonCancel.Id = "f66bc7c1-e829-429a-a5b6-8e21a24e75e2";
      this.buttonCancel.Location = new System.Drawing.Point(407, 0);
      this.buttonCancel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 2;
      this.buttonCancel.Text = "_Cancel";
      // 
      // flowLayoutPanel1
      // 
      this.flowLayoutPanel1.AutoSize = true;
      this.flowLayoutPanel1.Controls.Add(this.headerTextLabel);
      this.flowLayoutPanel1.Controls.Add(this.textEditHeader);
      this.flowLayoutPanel1.Controls.Add(this.buttonAddPatInfo);
      this.flowLayoutPanel1.Controls.Add(this.excludeVideoCheckBox);
      this.flowLayoutPanel1.Controls.Add(this.excludeVideo2CheckBox);
      this.flowLayoutPanel1.Controls.Add(this.showLogoCheckBox);
      this.flowLayoutPanel1.Controls.Add(this.debugInfoCheckBox);
      this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flowLayoutPanel1.Location = new System.Drawing.Point(28, 162);
      this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      this.flowLayoutPanel1.Size = new System.Drawing.Size(454, 186);
      this.flowLayoutPanel1.TabIndex = 60;
      // 
      // headerTextLabel
      // 
      this.headerTextLabel.AutoSize = false;
      this.flowLayoutPanel1.SetFlowBreak(this.headerTextLabel, true);
      this.headerTextLabel.Location = new System.Drawing.Point(0, 0);
      this.headerTextLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
      this.headerTextLabel.Name = "headerTextLabel";
      this.headerTextLabel.Size = new System.Drawing.Size(82, 23);
      this.headerTextLabel.TabIndex = 8;
      this.headerTextLabel.Text = "_HeaderText:";
      this.headerTextLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // textEditHeader
      // 
      this.textEditHeader.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.flowLayoutPanel1.SetFlowBreak(this.textEditHeader, true);
      this.textEditHeader.Id = "68f51ab5-103d-46ad-ab99-9ee7535bd0d8";
      this.textEditHeader.Location = new System.Drawing.Point(1, 30);
      this.textEditHeader.Margin = new System.Windows.Forms.Padding(1, 0, 1, 7);
      this.textEditHeader.Name = "textEditHeader";
      this.textEditHeader.Size = new System.Drawing.Size(227, 23);
      this.textEditHeader.TabIndex = 0;
      this.textEditHeader.Text = "__HEADER_TEXT___";
      this.textEditHeader.TextEditorWidth = 299;
      // 
      // buttonAddPatInfo
      // 
      this.buttonAddPatInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.flowLayoutPanel1.SetFlowBreak(this.buttonAddPatInfo, true);
      this.buttonAddPatInfo.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.buttonAddPatInfo.Id = "b401d2aa-0432-4773-8ecf-d969439ff406";
      this.buttonAddPatInfo.Location = new System.Drawing.Point(0, 60);
      this.buttonAddPatInfo.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
      this.buttonAddPatInfo.Name = "buttonAddPatInfo";
      this.buttonAddPatInfo.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.buttonAddPatInfo.Size = new System.Drawing.Size(173, 23);
      this.buttonAddPatInfo.TabIndex = 1;
      this.buttonAddPatInfo.Text = "_Add patient information";
      this.buttonAddPatInfo.Click += new System.EventHandler(this.addPatInfoButton_Click);
      // 
      // excludeVideoCheckBox
      // 
      this.flowLayoutPanel1.SetFlowBreak(this.excludeVideoCheckBox, true);
      this.excludeVideoCheckBox.Id = "886d764a-3d58-4fe8-a64d-0ec36699fb44";
      this.excludeVideoCheckBox.Location = new System.Drawing.Point(0, 90);
      this.excludeVideoCheckBox.Name = "excludeVideoCheckBox";
      this.excludeVideoCheckBox.Size = new System.Drawing.Size(199, 24);
      this.excludeVideoCheckBox.TabIndex = 2;
      this.excludeVideoCheckBox.Text = "_ExcludePatientVideo";
      this.excludeVideoCheckBox.CheckedChanged += new System.EventHandler(this.excludeVideoCheckBox_CheckedChanged);
      // 
      // excludeVideo2CheckBox
      // 
      this.flowLayoutPanel1.SetFlowBreak(this.excludeVideo2CheckBox, true);
      this.excludeVideo2CheckBox.Id = "a982c216-7a1f-4653-9d0b-af21decc27e5";
      this.excludeVideo2CheckBox.Location = new System.Drawing.Point(0, 114);
      this.excludeVideo2CheckBox.Name = "excludeVideo2CheckBox";
      this.excludeVideo2CheckBox.Size = new System.Drawing.Size(199, 24);
      this.excludeVideo2CheckBox.TabIndex = 9;
      this.excludeVideo2CheckBox.Text = "_ExcludePatientVideo2";
      this.excludeVideo2CheckBox.CheckedChanged += new System.EventHandler(this.excludeVideo2CheckBox_CheckedChanged);
      // 
      // showLogoCheckBox
      // 
      this.flowLayoutPanel1.SetFlowBreak(this.showLogoCheckBox, true);
      this.showLogoCheckBox.Id = "1c6805ae-80e2-4d7c-b30d-d564c401a54b";
      this.showLogoCheckBox.Location = new System.Drawing.Point(0, 138);
      this.showLogoCheckBox.Name = "showLogoCheckBox";
      this.showLogoCheckBox.Size = new System.Drawing.Size(199, 24);
      this.showLogoCheckBox.TabIndex = 3;
      this.showLogoCheckBox.Text = "_ShowLogo";
      this.showLogoCheckBox.Visible = false;
      this.showLogoCheckBox.CheckedChanged += new System.EventHandler(this.showLogoCheckBox_CheckedChanged);
      // 
      // debugInfoCheckBox
      // 
      this.flowLayoutPanel1.SetFlowBreak(this.debugInfoCheckBox, true);
      this.debugInfoCheckBox.Id = "bc912e7c-e0eb-4ae4-a3b4-89e13eacaa5f";
      this.debugInfoCheckBox.Location = new System.Drawing.Point(0, 162);
      this.debugInfoCheckBox.Name = "debugInfoCheckBox";
      this.debugInfoCheckBox.Size = new System.Drawing.Size(199, 24);
      this.debugInfoCheckBox.TabIndex = 4;
      this.debugInfoCheckBox.Text = "_ShowDebugInfo";
      this.debugInfoCheckBox.Visible = false;
      this.debugInfoCheckBox.CheckedChanged += new System.EventHandler(this.checkBoxSound_CheckedChanged);
      // 
      // ExportVideoParametersDlg
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(493, 423);
      this.Controls.Add(this.tableLayoutPanelMain);
      this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(257, 113);
      this.Name = "ExportVideoParametersDlg";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "_Video export parameters";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CompareWithDlg_FormClosing);
      this.tableLayoutPanelMain.ResumeLayout(false);
      this.tableLayoutPanelMain.PerformLayout();
      this.groupMuxingProfile.ResumeLayout(false);
      this.tableLayoutPanelButtons.ResumeLayout(false);
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
    private Elegant.Ui.Button buttonOK;
    private Elegant.Ui.Button buttonCancel;
    private Elegant.Ui.GroupBox groupMuxingProfile;
    private Elegant.Ui.RadioButton lowVideoRadioButton;
    private Elegant.Ui.RadioButton highVideoRadioButton;
    private Elegant.Ui.Separator encodingSeparator;
    private Elegant.Ui.CheckBox debugInfoCheckBox;
    private Elegant.Ui.Label headerTextLabel;
    private Elegant.Ui.Button buttonAddPatInfo;
    private Elegant.Ui.TextBox textEditHeader;
    private Elegant.Ui.Separator additionalsSeparator;
    private Elegant.Ui.CheckBox showLogoCheckBox;
    private Elegant.Ui.CheckBox excludeVideoCheckBox;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private Elegant.Ui.CheckBox excludeVideo2CheckBox;
  }
}
