namespace Ralvidor.EEG9
{
	partial class IndexOptionsPage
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelCaption = new Elegant.Ui.Label();
			this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.separatorCalcMode = new Elegant.Ui.Separator();
			this.flowLayoutPanelCalcMode = new System.Windows.Forms.FlowLayoutPanel();
			this.labelZeroCrossMode = new Elegant.Ui.Label();
			this.labelZeroCrossSens = new Elegant.Ui.Label();
			this.numericUpDownZeroCross = new Ralvidor.EEG9.NumericUpDownExt();
			this.labelExtremumsMode = new Elegant.Ui.Label();
			this.labelExtremumsSens = new Elegant.Ui.Label();
			this.numericUpDownExtremums = new Ralvidor.EEG9.NumericUpDownExt();
			this.tableLayoutPanelMain.SuspendLayout();
			this.flowLayoutPanelCalcMode.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownZeroCross)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownExtremums)).BeginInit();
			this.SuspendLayout();
			// 
			// labelCaption
			// 
			this.labelCaption.AutoSize = false;
			this.labelCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
			this.labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))),((int)(((byte)(51)))),((int)(((byte)(153)))));
			this.labelCaption.ImageToTextSpace = 11;
			this.labelCaption.Location = new System.Drawing.Point(0, 0);
			this.labelCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
			this.labelCaption.Size = new System.Drawing.Size(614, 42);
			this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageIndices_32)});
			this.labelCaption.TabIndex = 1;
			this.labelCaption.Text = "_Index calculation settings";
			this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tableLayoutPanelMain
			// 
			this.tableLayoutPanelMain.AutoScroll = true;
			this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanelMain.ColumnCount = 1;
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.separatorCalcMode, 0, 1);
			this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelCalcMode, 0, 2);
			this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelMain.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			this.tableLayoutPanelMain.RowCount = 5;
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelMain.Size = new System.Drawing.Size(614, 493);
			this.tableLayoutPanelMain.TabIndex = 2;
			// 
			// separatorCalcMode
			// 
			this.separatorCalcMode.AutoSize = false;
			this.separatorCalcMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorCalcMode.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorCalcMode.Id = "2fefe342-8de1-417f-bbf0-c22e0a22e04a";
			this.separatorCalcMode.Location = new System.Drawing.Point(14, 49);
			this.separatorCalcMode.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorCalcMode.Name = "separatorCalcMode";
			this.separatorCalcMode.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorCalcMode.Size = new System.Drawing.Size(586, 22);
			this.separatorCalcMode.TabIndex = 0;
			this.separatorCalcMode.Text = "Calculation mode";
			// 
			// flowLayoutPanelCalcMode
			// 
			this.flowLayoutPanelCalcMode.AutoSize = true;
			this.flowLayoutPanelCalcMode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanelCalcMode.Controls.Add(this.labelZeroCrossMode);
            this.flowLayoutPanelCalcMode.Controls.Add(this.labelZeroCrossSens);
            this.flowLayoutPanelCalcMode.Controls.Add(this.numericUpDownZeroCross);
            this.flowLayoutPanelCalcMode.Controls.Add(this.labelExtremumsMode);
            this.flowLayoutPanelCalcMode.Controls.Add(this.labelExtremumsSens);
            this.flowLayoutPanelCalcMode.Controls.Add(this.numericUpDownExtremums);
			this.flowLayoutPanelCalcMode.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanelCalcMode.Location = new System.Drawing.Point(28, 78);
			this.flowLayoutPanelCalcMode.Margin = new System.Windows.Forms.Padding(28, 0, 20, 10);
			this.flowLayoutPanelCalcMode.Name = "flowLayoutPanelCalcMode";
			this.flowLayoutPanelCalcMode.Size = new System.Drawing.Size(566, 92);
			this.flowLayoutPanelCalcMode.TabIndex = 2;
			// 
			// labelZeroCrossMode
			// 
			this.flowLayoutPanelCalcMode.SetFlowBreak(this.labelZeroCrossMode, true);
			this.labelZeroCrossMode.Location = new System.Drawing.Point(0, 0);
			this.labelZeroCrossMode.Name = "labelZeroCrossMode";
			this.labelZeroCrossMode.Size = new System.Drawing.Size(71, 15);
			this.labelZeroCrossMode.TabIndex = 0;
			this.labelZeroCrossMode.Text = "Zero crossing";
			// 
			// labelZeroCrossSens
			// 
			this.labelZeroCrossSens.AutoSize = false;
			this.labelZeroCrossSens.Location = new System.Drawing.Point(28, 23);
			this.labelZeroCrossSens.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
			this.labelZeroCrossSens.Name = "labelZeroCrossSens";
			this.labelZeroCrossSens.Size = new System.Drawing.Size(85, 23);
			this.labelZeroCrossSens.TabIndex = 6;
			this.labelZeroCrossSens.Text = "Sensivity, uV:";
			this.labelZeroCrossSens.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericUpDownZeroCross
			// 
            this.numericUpDownZeroCross.BannerTextStyle = System.Drawing.FontStyle.Regular;
			this.numericUpDownZeroCross.DecimalPlaces = 2;
			this.flowLayoutPanelCalcMode.SetFlowBreak(this.numericUpDownZeroCross, true);
			this.numericUpDownZeroCross.Id = "3dc80a44-2a06-452a-8b04-4ec92f90f3e6";
			this.numericUpDownZeroCross.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
			this.numericUpDownZeroCross.Location = new System.Drawing.Point(113, 23);
			this.numericUpDownZeroCross.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
			this.numericUpDownZeroCross.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.numericUpDownZeroCross.Name = "numericUpDownZeroCross";
			this.numericUpDownZeroCross.ProcessTabAsKey = false;
			this.numericUpDownZeroCross.Size = new System.Drawing.Size(88, 23);
			this.numericUpDownZeroCross.TabIndex = 0;
			this.numericUpDownZeroCross.TextEditorWidth = 65;
			this.numericUpDownZeroCross.Value = new decimal(new int[] {
            50,
            0,
            0,
            65536});
			// 
			// labelExtremumsMode
			// 
			this.flowLayoutPanelCalcMode.SetFlowBreak(this.labelExtremumsMode, true);
			this.labelExtremumsMode.Location = new System.Drawing.Point(0, 46);
			this.labelExtremumsMode.Name = "labelExtremumsMode";
			this.labelExtremumsMode.Size = new System.Drawing.Size(86, 15);
			this.labelExtremumsMode.TabIndex = 1;
			this.labelExtremumsMode.Text = "Local extremum";
			// 
			// labelExtremumsSens
			// 
			this.labelExtremumsSens.AutoSize = false;
			this.labelExtremumsSens.Location = new System.Drawing.Point(28, 69);
			this.labelExtremumsSens.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
			this.labelExtremumsSens.Name = "labelExtremumsSens";
			this.labelExtremumsSens.Size = new System.Drawing.Size(85, 23);
			this.labelExtremumsSens.TabIndex = 7;
			this.labelExtremumsSens.Text = "Sensivity, uV:";
			this.labelExtremumsSens.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericUpDownExtremums
			// 
            this.numericUpDownExtremums.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numericUpDownExtremums.DecimalPlaces = 2;
			this.numericUpDownExtremums.Id = "f0241abd-5cb3-4018-a898-84c4a1587211";
			this.numericUpDownExtremums.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
			this.numericUpDownExtremums.Location = new System.Drawing.Point(113, 69);
			this.numericUpDownExtremums.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
			this.numericUpDownExtremums.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.numericUpDownExtremums.Name = "numericUpDownExtremums";
			this.numericUpDownExtremums.ProcessTabAsKey = false;
			this.numericUpDownExtremums.Size = new System.Drawing.Size(88, 23);
			this.numericUpDownExtremums.TabIndex = 1;
			this.numericUpDownExtremums.TextEditorWidth = 65;
			this.numericUpDownExtremums.Value = new decimal(new int[] {
            50,
            0,
            0,
            65536});
			// 
			// IndexOptionsPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayoutPanelMain);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "IndexOptionsPage";
			this.Size = new System.Drawing.Size(614, 493);
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanelMain.PerformLayout();
			this.flowLayoutPanelCalcMode.ResumeLayout(false);
			this.flowLayoutPanelCalcMode.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownZeroCross)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownExtremums)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private Elegant.Ui.Label labelCaption;
		private Elegant.Ui.Separator separatorCalcMode;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelCalcMode;
		private Elegant.Ui.Label labelZeroCrossMode;
		private Elegant.Ui.Label labelExtremumsMode;
        private Elegant.Ui.Label labelZeroCrossSens;
        private Elegant.Ui.Label labelExtremumsSens;
        private NumericUpDownExt numericUpDownZeroCross;
	    private NumericUpDownExt numericUpDownExtremums;

		public override System.Windows.Forms.TableLayoutPanel GetTableLayoutPanel()
		{
			return tableLayoutPanelMain;
		}
	}
}
