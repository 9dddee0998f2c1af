namespace Ralvidor.EEG9.Dialogs.Wizard
{
	partial class WizardDlg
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.panelMain = new System.Windows.Forms.Panel();
			this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
			this.buttonPrev = new Elegant.Ui.Button();
			this.buttonFinish = new Elegant.Ui.Button();
			this.buttonNext = new Elegant.Ui.Button();
			this.buttonCancel = new Elegant.Ui.Button();
			this.labelHardwareResource = new Elegant.Ui.Label();
			this.buttonRestart = new Elegant.Ui.Button();
			this.panelPageButtons = new Elegant.Ui.Panel();
			this.panelCategories = new System.Windows.Forms.Panel();
			this.flowLayoutPanelNavigationGroup = new System.Windows.Forms.FlowLayoutPanel();
			this.toggleButtonDummy = new Elegant.Ui.ToggleButton();
			this.flowLayoutPanelOptions = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonOptions = new Elegant.Ui.Button();
			this.tableLayoutPanelButtons.SuspendLayout();
			this.panelPageButtons.SuspendLayout();
			this.panelCategories.SuspendLayout();
			this.flowLayoutPanelNavigationGroup.SuspendLayout();
			this.flowLayoutPanelOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.BackColor = System.Drawing.Color.Yellow;
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(116, 0);
			this.panelMain.Margin = new System.Windows.Forms.Padding(0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Padding = new System.Windows.Forms.Padding(12);
			this.panelMain.Size = new System.Drawing.Size(544, 391);
			this.panelMain.TabIndex = 2;
			// 
			// tableLayoutPanelButtons
			// 
			this.tableLayoutPanelButtons.AutoSize = true;
			this.tableLayoutPanelButtons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
			this.tableLayoutPanelButtons.ColumnCount = 6;
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.Controls.Add(this.buttonPrev, 2, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonFinish, 4, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonNext, 3, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonCancel, 5, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.labelHardwareResource, 1, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonRestart, 0, 0);
			this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tableLayoutPanelButtons.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanelButtons.Location = new System.Drawing.Point(116, 391);
			this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
			this.tableLayoutPanelButtons.RowCount = 1;
			this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtons.Size = new System.Drawing.Size(544, 41);
			this.tableLayoutPanelButtons.TabIndex = 4;
			// 
			// buttonPrev
			// 
			this.buttonPrev.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
			this.buttonPrev.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonPrev.Id = "693db68c-2d8d-40e0-b51c-3fb8fcd989b7";
			this.buttonPrev.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonPrev.Location = new System.Drawing.Point(194, 7);
			this.buttonPrev.Margin = new System.Windows.Forms.Padding(7, 7, 0, 11);
			this.buttonPrev.Name = "buttonPrev";
			this.buttonPrev.Size = new System.Drawing.Size(75, 23);
			this.buttonPrev.TabIndex = 1;
			this.buttonPrev.Text = "_Prev";
			this.buttonPrev.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
			// 
			// buttonFinish
			// 
			this.buttonFinish.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonFinish.Id = "5c2f81c0-4fc6-4f69-bada-9c41beffc433";
			this.buttonFinish.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonFinish.Location = new System.Drawing.Point(365, 7);
			this.buttonFinish.Margin = new System.Windows.Forms.Padding(14, 7, 7, 11);
			this.buttonFinish.Name = "buttonFinish";
			this.buttonFinish.Size = new System.Drawing.Size(85, 23);
			this.buttonFinish.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Record_16)});
			this.buttonFinish.TabIndex = 4;
			this.buttonFinish.Text = "_Finish";
			this.buttonFinish.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonFinish.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonFinish.Click += new System.EventHandler(this.buttonFinish_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonNext.Id = "33a457c1-3966-4e4f-a5e3-eb95ff655776";
			this.buttonNext.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonNext.Location = new System.Drawing.Point(276, 7);
			this.buttonNext.Margin = new System.Windows.Forms.Padding(7, 7, 0, 11);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(75, 23);
			this.buttonNext.TabIndex = 2;
			this.buttonNext.Text = "_Next";
			this.buttonNext.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonCancel.Id = "16bdb058-ab56-4663-b5f9-7e2e71fb7dfd";
			this.buttonCancel.Location = new System.Drawing.Point(461, 7);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(14, 7, 11, 11);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "_Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// labelHardwareResource
			// 
			this.labelHardwareResource.Location = new System.Drawing.Point(111, 7);
			this.labelHardwareResource.Margin = new System.Windows.Forms.Padding(14, 7, 0, 0);
			this.labelHardwareResource.Name = "labelHardwareResource";
			this.labelHardwareResource.Size = new System.Drawing.Size(54, 15);
			this.labelHardwareResource.TabIndex = 5;
			this.labelHardwareResource.Text = "_hardware";
			this.labelHardwareResource.Visible = false;
			// 
			// buttonRestart
			// 
			this.buttonRestart.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonRestart.Id = "0de31e63-e65f-42b4-b7d4-a0bf2e9bd9ba";
			this.buttonRestart.Location = new System.Drawing.Point(14, 7);
			this.buttonRestart.Margin = new System.Windows.Forms.Padding(14, 7, 11, 11);
			this.buttonRestart.Name = "buttonRestart";
			this.buttonRestart.Size = new System.Drawing.Size(72, 23);
			this.buttonRestart.TabIndex = 4;
			this.buttonRestart.Text = "_Restart";
			this.buttonRestart.Click += new System.EventHandler(this.buttonRestart_Click);
			// 
			// panelPageButtons
			// 
			this.panelPageButtons.BackColor = System.Drawing.SystemColors.Control;
			this.panelPageButtons.Controls.Add(this.panelCategories);
			this.panelPageButtons.Controls.Add(this.flowLayoutPanelOptions);
			this.panelPageButtons.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelPageButtons.Location = new System.Drawing.Point(0, 0);
			this.panelPageButtons.Name = "panelPageButtons";
			this.panelPageButtons.Padding = new System.Windows.Forms.Padding(7);
			this.panelPageButtons.Size = new System.Drawing.Size(116, 432);
			this.panelPageButtons.TabIndex = 4;
			this.panelPageButtons.Text = "panel1";
			// 
			// panelCategories
			// 
			this.panelCategories.AutoSize = true;
			this.panelCategories.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
			this.panelCategories.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.panelCategories.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelCategories.Controls.Add(this.flowLayoutPanelNavigationGroup);
			this.panelCategories.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelCategories.Location = new System.Drawing.Point(7, 7);
			this.panelCategories.Margin = new System.Windows.Forms.Padding(5, 5, 5, 23);
			this.panelCategories.Name = "panelCategories";
			this.panelCategories.Padding = new System.Windows.Forms.Padding(1);
			this.panelCategories.Size = new System.Drawing.Size(102, 384);
			this.panelCategories.TabIndex = 0;
			// 
			// flowLayoutPanelNavigationGroup
			// 
			this.flowLayoutPanelNavigationGroup.AutoScroll = true;
			this.flowLayoutPanelNavigationGroup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.flowLayoutPanelNavigationGroup.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonDummy);
			this.flowLayoutPanelNavigationGroup.Dock = System.Windows.Forms.DockStyle.Left;
			this.flowLayoutPanelNavigationGroup.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanelNavigationGroup.Location = new System.Drawing.Point(1, 1);
			this.flowLayoutPanelNavigationGroup.Margin = new System.Windows.Forms.Padding(1);
			this.flowLayoutPanelNavigationGroup.Name = "flowLayoutPanelNavigationGroup";
			this.flowLayoutPanelNavigationGroup.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.flowLayoutPanelNavigationGroup.Size = new System.Drawing.Size(77, 380);
			this.flowLayoutPanelNavigationGroup.TabIndex = 2;
			this.flowLayoutPanelNavigationGroup.WrapContents = false;
			// 
			// toggleButtonDummy
			// 
			this.toggleButtonDummy.DescriptionText = "=";
			this.toggleButtonDummy.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonDummy.Id = "fad14a9f-9c49-44a4-bf51-c635b893eec1";
			this.toggleButtonDummy.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonDummy.ImageToTextSpace = 8;
			this.toggleButtonDummy.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonDummy.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonDummy.Location = new System.Drawing.Point(1, 2);
			this.toggleButtonDummy.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonDummy.Name = "toggleButtonDummy";
			this.toggleButtonDummy.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonDummy.Size = new System.Drawing.Size(46, 23);
			this.toggleButtonDummy.TabIndex = 4;
			this.toggleButtonDummy.Text = "_Dummy";
			this.toggleButtonDummy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonDummy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonDummy.Visible = false;
			// 
			// flowLayoutPanelOptions
			// 
			this.flowLayoutPanelOptions.BackColor = System.Drawing.Color.Transparent;
			this.flowLayoutPanelOptions.Controls.Add(this.buttonOptions);
			this.flowLayoutPanelOptions.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.flowLayoutPanelOptions.Location = new System.Drawing.Point(7, 391);
			this.flowLayoutPanelOptions.Name = "flowLayoutPanelOptions";
			this.flowLayoutPanelOptions.Size = new System.Drawing.Size(102, 34);
			this.flowLayoutPanelOptions.TabIndex = 1;
			// 
			// buttonOptions
			// 
			this.buttonOptions.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonOptions.Id = "b3cdcde9-fc09-44db-92b0-4796390c49ba";
			this.buttonOptions.Location = new System.Drawing.Point(0, 7);
			this.buttonOptions.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
			this.buttonOptions.Name = "buttonOptions";
			this.buttonOptions.Size = new System.Drawing.Size(93, 23);
			this.buttonOptions.TabIndex = 4;
			this.buttonOptions.Text = "_Options...";
			this.buttonOptions.Click += new System.EventHandler(this.buttonOptions_Click);
			// 
			// WizardDlg
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(660, 432);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.tableLayoutPanelButtons);
			this.Controls.Add(this.panelPageButtons);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(500, 300);
			this.Name = "WizardDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Create Exam";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.Shown += new System.EventHandler(this.OnShown);
			this.tableLayoutPanelButtons.ResumeLayout(false);
			this.tableLayoutPanelButtons.PerformLayout();
			this.panelPageButtons.ResumeLayout(false);
			this.panelPageButtons.PerformLayout();
			this.panelCategories.ResumeLayout(false);
			this.flowLayoutPanelNavigationGroup.ResumeLayout(false);
			this.flowLayoutPanelOptions.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
		private Elegant.Ui.Button buttonPrev;
		private Elegant.Ui.Button buttonFinish;
		private Elegant.Ui.Button buttonNext;
		private Elegant.Ui.Panel panelPageButtons;
		private System.Windows.Forms.Panel panelCategories;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelNavigationGroup;
		private Elegant.Ui.ToggleButton toggleButtonDummy;
		private Elegant.Ui.Label labelHardwareResource;
		private Elegant.Ui.Button buttonCancel;
		private Elegant.Ui.Button buttonRestart;
		private Elegant.Ui.Button buttonOptions;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelOptions;
	}
}
