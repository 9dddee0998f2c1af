/*
 * A user control that leads the user through activation in two steps: register, then choose a key
 * file. SessionStarted stores the shared session data and sets the step-one status from the
 * registration issue id. The Register button opens a registration dialog on the same configuration
 * and refreshes that status if an id is now present. The Key File button passes the chosen path to
 * the owning license page, which does the activation. SessionStarted must run before Register is
 * clicked, since the handler reads the stored data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.EEG9.Properties;
using Ralvidor.SharedTypes;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
    class RegisterAndSelectActivationCodeControl : UserControl
    {
        private ApplOptSessionSharedData sharedData;
        /// <summary>
        /// The owning options page, which supplies the external application mode for the
        /// registration dialog and performs activation from a key file.
        /// </summary>
        private readonly LicenseKeyOptionsPageEx licensePage;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Elegant.Ui.Label labelDescription2;
        private Elegant.Ui.Label labelStep2;
        private Elegant.Ui.Label labelStep1;
        private Elegant.Ui.Label labelDescription1;
        private Elegant.Ui.Label labelStatus1;
        private Elegant.Ui.Button buttonRegister;
        private Elegant.Ui.Label labelStatus2;
        private Elegant.Ui.Button buttonKeyFile;
        private Elegant.Ui.Label label1;

        public RegisterAndSelectActivationCodeControl(LicenseKeyOptionsPageEx page)
        {
            InitializeComponent();

            licensePage = page;
        }

        public void SessionStarted(ApplOptSessionSharedData data)
        {
            sharedData = data;
            // -1 means no registration yet, and it stays -1 when RegistrationPars is null, so step
            // one shows as not configured.
            int issueId = -1;
            if (sharedData.conf.SysPar.RegistrationPars != null)
            {
                issueId = sharedData.conf.SysPar.RegistrationPars.IssueId;
            }
            UpdateStatus1(issueId);
        }

        private void buttonRegister_Click(object sender, EventArgs e)
        {
            ExternalApplicationMode m = licensePage.AppOptionsDlg.ParentDocForm.ExternalAppMode;
            var regDlg = new RegistrationDlg(sharedData.conf, m);
            if (regDlg.ShowDialog() == DialogResult.OK)
            {
                // Read again after the dialog closes with OK. The message and status change follow
                // only if an id of 0 or more now exists, so an OK that leaves no registration
                // parameters shows nothing.
                int issueId = -1;
                if (sharedData.conf.SysPar.RegistrationPars != null)
                {
                    issueId = sharedData.conf.SysPar.RegistrationPars.IssueId;
                }
                if (issueId > -1)
                {
                    MBox.Show(@"Registration successful",
                        "After processing your request, the activation key will be sent to your email address." + Environment.NewLine +
                        "If you did not receive the key within the specified period, please contact us using support@vendor.example",
                        SystemIcons.Information);
                    UpdateStatus1(issueId);
                }
            }
        }

        private void buttonKeyFile_Click(object sender, EventArgs e)
        {
            var openFileDialog1 = new OpenFileDialog { Filter = "Key files (*.key)|*.key|All files (*.*)|*.*" };
            DialogResult dr = openFileDialog1.ShowDialog();
            if (dr == DialogResult.OK)
            {
                string fname = openFileDialog1.FileName;
                // Cancelling the file dialog skips this call.
                licensePage.ActivateWithFile(fname);
            }
        }

        internal void UpdateStatus1(int issueId)
        {
            // Any id of 0 or more counts as complete: 0 shows the OK sign, and -1 shows the info
            // sign.
            if (issueId > -1)
            {
                labelStatus1.DefaultSmallImage = Resources.Sign_Ok;
                labelStatus1.Text = @"_Complete";
            }
            else
            {
                labelStatus1.DefaultSmallImage = Resources.Sign_Info;
                labelStatus1.Text = @"_Not configured";
            }
        }

        internal void UpdateStatus2(string activationCode)
        {
            // Null and empty codes are both shown as not configured.
            if (!string.IsNullOrEmpty(activationCode))
            {
                labelStatus2.DefaultSmallImage = Resources.Sign_Ok;
                labelStatus2.Text = @"_Complete";
            }
            else
            {
                labelStatus2.DefaultSmallImage = Resources.Sign_Info;
                labelStatus2.Text = @"_Not configured";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Seven rows in two equal columns: status labels sit in column 0 and the buttons in column
        /// 1 of rows 3 and 6, while headings and descriptions span both columns.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.labelDescription2 = new Elegant.Ui.Label();
            this.labelStatus2 = new Elegant.Ui.Label();
            this.labelStep2 = new Elegant.Ui.Label();
            this.labelStep1 = new Elegant.Ui.Label();
            this.labelDescription1 = new Elegant.Ui.Label();
            this.labelStatus1 = new Elegant.Ui.Label();
            this.buttonRegister = new Elegant.Ui.Button();
            this.buttonKeyFile = new Elegant.Ui.Button();
            this.label1 = new Elegant.Ui.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.labelDescription2, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelStatus2, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.labelStep2, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelStep1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelDescription1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelStatus1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.buttonRegister, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.buttonKeyFile, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Font = new Font("Segoe UI", 9F);
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(28, 4, 0, 7);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(356, 268);
            this.tableLayoutPanel1.TabIndex = 56;
            // 
            // labelDescription2
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelDescription2, 2);
            this.labelDescription2.Dock = DockStyle.Top;
            this.labelDescription2.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.labelDescription2.Location = new Point(7, 154);
            this.labelDescription2.Margin = new Padding(7, 0, 0, 7);
            this.labelDescription2.Name = "labelDescription2";
            this.labelDescription2.Size = new Size(349, 13);
            this.labelDescription2.TabIndex = 54;
            this.labelDescription2.Text = "_Specify the key file to activate the program";
            // 
            // labelStatus2
            // 
            this.labelStatus2.Dock = DockStyle.Top;
            this.labelStatus2.Location = new Point(7, 177);
            this.labelStatus2.Margin = new Padding(7, 3, 0, 0);
            this.labelStatus2.Name = "labelStatus2";
            this.labelStatus2.Size = new Size(171, 15);
            this.labelStatus2.SmallImages.Images.AddRange(new ControlImage[] {
                new ControlImage("Normal", Resources.Sign_Info)});
            this.labelStatus2.TabIndex = 52;
            this.labelStatus2.Text = "_Not configured";
            // 
            // labelStep2
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelStep2, 2);
            this.labelStep2.Dock = DockStyle.Top;
            this.labelStep2.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.labelStep2.Location = new Point(0, 132);
            this.labelStep2.Margin = new Padding(0, 7, 0, 7);
            this.labelStep2.Name = "labelStep2";
            this.labelStep2.Size = new Size(356, 15);
            this.labelStep2.TabIndex = 50;
            this.labelStep2.Text = "_Step 2: _Specify the key file";
            // 
            // labelStep1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelStep1, 2);
            this.labelStep1.Dock = DockStyle.Top;
            this.labelStep1.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.labelStep1.Location = new Point(0, 27);
            this.labelStep1.Margin = new Padding(0, 7, 0, 7);
            this.labelStep1.Name = "labelStep1";
            this.labelStep1.Size = new Size(356, 15);
            this.labelStep1.TabIndex = 49;
            this.labelStep1.Text = "_Step 1: Send register request ";
            // 
            // labelDescription1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelDescription1, 2);
            this.labelDescription1.Dock = DockStyle.Top;
            this.labelDescription1.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.labelDescription1.Location = new Point(7, 49);
            this.labelDescription1.Margin = new Padding(7, 0, 0, 7);
            this.labelDescription1.Name = "labelDescription1";
            this.labelDescription1.Size = new Size(349, 39);
            this.labelDescription1.TabIndex = 53;
            this.labelDescription1.Text = "_To obtain the  key file, please register. After registration, the response from the support service will arrive within 24 hours. If you already have an key file, go to step 2";
            // 
            // labelStatus1
            // 
            this.labelStatus1.Dock = DockStyle.Top;
            this.labelStatus1.Location = new Point(7, 98);
            this.labelStatus1.Margin = new Padding(7, 3, 0, 0);
            this.labelStatus1.Name = "labelStatus1";
            this.labelStatus1.Size = new Size(171, 15);
            this.labelStatus1.SmallImages.Images.AddRange(new ControlImage[] {
                new ControlImage("Normal", Resources.Sign_Ok)});
            this.labelStatus1.TabIndex = 51;
            this.labelStatus1.Text = "_Success";
            // 
            // buttonRegister
            // 
            this.buttonRegister.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonRegister.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.buttonRegister.Id = "73c29679-b9ab-4a6d-ac48-7930eda1d59a";
            this.buttonRegister.Location = new Point(281, 95);
            this.buttonRegister.Margin = new Padding(7, 0, 0, 7);
            this.buttonRegister.Name = "buttonRegister";
            this.buttonRegister.Size = new Size(75, 23);
            this.buttonRegister.TabIndex = 48;
            this.buttonRegister.Text = "_Register";
            this.buttonRegister.Click += new EventHandler(this.buttonRegister_Click);
            // 
            // buttonKeyFile
            // 
            this.buttonKeyFile.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonKeyFile.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.buttonKeyFile.Id = "9eb18dbb-f519-4783-baac-c030edcb2647";
            this.buttonKeyFile.Location = new Point(281, 174);
            this.buttonKeyFile.Margin = new Padding(7, 0, 0, 7);
            this.buttonKeyFile.Name = "buttonKeyFile";
            this.buttonKeyFile.Size = new Size(75, 23);
            this.buttonKeyFile.TabIndex = 48;
            this.buttonKeyFile.Text = "_Key File";
            this.buttonKeyFile.Click += new EventHandler(this.buttonKeyFile_Click);
            // 
            // label1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 2);
            this.label1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(327, 15);
            this.label1.TabIndex = 55;
            this.label1.Text = "_To activate the program using the key file, follow these steps:";
            // 
            // RegisterAndSelectActivationCodeControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "RegisterAndSelectActivationCodeControl";
            this.Size = new Size(356, 268);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
