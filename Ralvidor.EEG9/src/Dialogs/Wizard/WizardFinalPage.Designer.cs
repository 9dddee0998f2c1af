namespace Ralvidor.EEG9.Dialogs.Wizard
{
    partial class WizardFinalPage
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
            this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.labelFinalBannerPageCaption = new Elegant.Ui.Label();
            this.separatorPatientInfo = new Elegant.Ui.Separator();
            this.separatorHardwareData = new Elegant.Ui.Separator();
            this.labelPatDataBrief = new Elegant.Ui.Label();
            this.labelResultFormula = new Elegant.Ui.Label();
            this.tableLayoutSettings = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxUseOldCalibration = new Elegant.Ui.CheckBox();
            this.separatorOtherSettings = new Elegant.Ui.Separator();
            this.checkBoxAutoMonitoring = new Elegant.Ui.CheckBox();
            this.tableLayoutMain.SuspendLayout();
            this.tableLayoutSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutMain
            // 
            this.tableLayoutMain.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.tableLayoutMain.ColumnCount = 2;
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 143F));
            this.tableLayoutMain.Controls.Add(this.labelFinalBannerPageCaption, 0, 0);
            this.tableLayoutMain.Controls.Add(this.separatorPatientInfo, 0, 1);
            this.tableLayoutMain.Controls.Add(this.separatorHardwareData, 0, 3);
            this.tableLayoutMain.Controls.Add(this.labelPatDataBrief, 0, 2);
            this.tableLayoutMain.Controls.Add(this.labelResultFormula, 0, 5);
            this.tableLayoutMain.Location = new System.Drawing.Point(40, 12);
            this.tableLayoutMain.Name = "tableLayoutMain";
            this.tableLayoutMain.RowCount = 9;
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 222F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.Size = new System.Drawing.Size(417, 376);
            this.tableLayoutMain.TabIndex = 44;
            // 
            // labelFinalBannerPageCaption
            // 
            this.labelFinalBannerPageCaption.AutoSize = false;
            this.labelFinalBannerPageCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
            this.labelFinalBannerPageCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutMain.SetColumnSpan(this.labelFinalBannerPageCaption, 2);
            this.labelFinalBannerPageCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelFinalBannerPageCaption.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelFinalBannerPageCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.labelFinalBannerPageCaption.ImageToTextSpace = 11;
            this.labelFinalBannerPageCaption.Location = new System.Drawing.Point(0, 0);
            this.labelFinalBannerPageCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelFinalBannerPageCaption.Name = "labelFinalBannerPageCaption";
            this.labelFinalBannerPageCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.labelFinalBannerPageCaption.Size = new System.Drawing.Size(417, 42);
            this.labelFinalBannerPageCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.PatientDatabase_32)});
            this.labelFinalBannerPageCaption.TabIndex = 1;
            this.labelFinalBannerPageCaption.Text = "_Banner FINAL";
            this.labelFinalBannerPageCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelFinalBannerPageCaption.UseVisualThemeForForeground = false;
            // 
            // separatorPatientInfo
            // 
            this.separatorPatientInfo.AutoSize = false;
            this.tableLayoutMain.SetColumnSpan(this.separatorPatientInfo, 2);
            this.separatorPatientInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorPatientInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorPatientInfo.Id = "1f4660d6-97fe-425e-a256-58c09625e2f4";
            this.separatorPatientInfo.Location = new System.Drawing.Point(14, 49);
            this.separatorPatientInfo.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorPatientInfo.Name = "separatorPatientInfo";
            this.separatorPatientInfo.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorPatientInfo.Size = new System.Drawing.Size(389, 22);
            this.separatorPatientInfo.TabIndex = 3;
            this.separatorPatientInfo.Text = "_Patient info";
            // 
            // separatorHardwareData
            // 
            this.separatorHardwareData.AutoSize = false;
            this.tableLayoutMain.SetColumnSpan(this.separatorHardwareData, 2);
            this.separatorHardwareData.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorHardwareData.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorHardwareData.Id = "48556082-734b-4b82-ad76-8cb548c69b65";
            this.separatorHardwareData.Location = new System.Drawing.Point(14, 107);
            this.separatorHardwareData.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorHardwareData.Name = "separatorHardwareData";
            this.separatorHardwareData.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorHardwareData.Size = new System.Drawing.Size(389, 22);
            this.separatorHardwareData.TabIndex = 5;
            this.separatorHardwareData.Text = "_Device Info";
            // 
            // labelPatDataBrief
            // 
            this.labelPatDataBrief.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelPatDataBrief.Location = new System.Drawing.Point(28, 78);
            this.labelPatDataBrief.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
            this.labelPatDataBrief.Name = "labelPatDataBrief";
            this.labelPatDataBrief.Size = new System.Drawing.Size(232, 15);
            this.labelPatDataBrief.TabIndex = 8;
            this.labelPatDataBrief.Text = "_labelPatDataBrief";
            // 
            // labelResultFormula
            // 
            this.labelResultFormula.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelResultFormula.Location = new System.Drawing.Point(28, 162);
            this.labelResultFormula.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
            this.labelResultFormula.Name = "labelResultFormula";
            this.labelResultFormula.Size = new System.Drawing.Size(232, 15);
            this.labelResultFormula.TabIndex = 8;
            this.labelResultFormula.Text = "_Formula";
            this.labelResultFormula.Visible = false;
            // 
            // tableLayoutSettings
            // 
            this.tableLayoutSettings.ColumnCount = 2;
            this.tableLayoutSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutSettings.Controls.Add(this.checkBoxUseOldCalibration, 0, 2);
            this.tableLayoutSettings.Controls.Add(this.separatorOtherSettings, 0, 0);
            this.tableLayoutSettings.Controls.Add(this.checkBoxAutoMonitoring, 0, 1);
            this.tableLayoutSettings.Location = new System.Drawing.Point(19, 415);
            this.tableLayoutSettings.Name = "tableLayoutSettings";
            this.tableLayoutSettings.RowCount = 4;
            this.tableLayoutSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutSettings.Size = new System.Drawing.Size(751, 120);
            this.tableLayoutSettings.TabIndex = 45;
            this.tableLayoutSettings.Visible = false;
            // 
            // checkBoxUseOldCalibration
            // 
            this.tableLayoutSettings.SetColumnSpan(this.checkBoxUseOldCalibration, 2);
            this.checkBoxUseOldCalibration.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkBoxUseOldCalibration.Id = "ef9c2a56-0d27-4806-8f9d-7522f541eb78";
            this.checkBoxUseOldCalibration.Location = new System.Drawing.Point(14, 57);
            this.checkBoxUseOldCalibration.Margin = new System.Windows.Forms.Padding(14, 0, 14, 0);
            this.checkBoxUseOldCalibration.Name = "checkBoxUseOldCalibration";
            this.checkBoxUseOldCalibration.Size = new System.Drawing.Size(223, 20);
            this.checkBoxUseOldCalibration.TabIndex = 7;
            this.checkBoxUseOldCalibration.Text = "_Use Old Calibration";
            this.checkBoxUseOldCalibration.Click += new System.EventHandler(this.checkBoxUseOldCal_Click);
            // 
            // separatorOtherSettings
            // 
            this.separatorOtherSettings.AutoSize = false;
            this.tableLayoutSettings.SetColumnSpan(this.separatorOtherSettings, 2);
            this.separatorOtherSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorOtherSettings.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorOtherSettings.Id = "612ee9a0-a8b7-466c-b2e3-49fb66d053a2";
            this.separatorOtherSettings.Location = new System.Drawing.Point(0, 0);
            this.separatorOtherSettings.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.separatorOtherSettings.Name = "separatorOtherSettings";
            this.separatorOtherSettings.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorOtherSettings.Size = new System.Drawing.Size(751, 22);
            this.separatorOtherSettings.TabIndex = 6;
            this.separatorOtherSettings.Text = "_Other Parameters";
            // 
            // checkBoxAutoMonitoring
            // 
            this.tableLayoutSettings.SetColumnSpan(this.checkBoxAutoMonitoring, 2);
            this.checkBoxAutoMonitoring.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkBoxAutoMonitoring.Id = "09ad4a76-fc26-4673-a654-da2e0d1add75";
            this.checkBoxAutoMonitoring.Location = new System.Drawing.Point(14, 29);
            this.checkBoxAutoMonitoring.Margin = new System.Windows.Forms.Padding(14, 0, 14, 0);
            this.checkBoxAutoMonitoring.Name = "checkBoxAutoMonitoring";
            this.checkBoxAutoMonitoring.Size = new System.Drawing.Size(223, 28);
            this.checkBoxAutoMonitoring.TabIndex = 0;
            this.checkBoxAutoMonitoring.Text = "_Auto Start input";
            this.checkBoxAutoMonitoring.Click += new System.EventHandler(this.checkBoxAutoMonitoring_Click);
            // 
            // WizardFinalPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Blue;
            this.Controls.Add(this.tableLayoutSettings);
            this.Controls.Add(this.tableLayoutMain);
            this.Name = "WizardFinalPage";
            this.Size = new System.Drawing.Size(948, 701);
            this.tableLayoutMain.ResumeLayout(false);
            this.tableLayoutMain.PerformLayout();
            this.tableLayoutSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.TableLayoutPanel tableLayoutMain;
        protected Elegant.Ui.Label labelFinalBannerPageCaption;
        private Elegant.Ui.Separator separatorPatientInfo;
        private Elegant.Ui.Separator separatorHardwareData;
        private Elegant.Ui.Label labelPatDataBrief;
        private Elegant.Ui.Label labelResultFormula;
        protected System.Windows.Forms.TableLayoutPanel tableLayoutSettings;
        protected Elegant.Ui.CheckBox checkBoxUseOldCalibration;
        protected Elegant.Ui.Separator separatorOtherSettings;
        protected Elegant.Ui.CheckBox checkBoxAutoMonitoring;
    }
}
