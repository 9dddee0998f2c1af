/*
 * Lets the user edit two amplitude-map calculation settings in the options dialog: a time step in
 * samples and a number of maps. InitializePage copies both values from the shared configuration
 * into the spin controls, clamping them into range, and SaveConfigParameters writes them back and
 * flags the amplitude-map scope for update. TuneView applies DPI scaling once, loads the localized
 * texts and sizes the labels. Each change to the step spin runs UpdateMs, which turns samples into
 * milliseconds using the loaded session's sampling frequency and hides that label when no session
 * is loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;
using ElegantUi = Elegant.Ui;


#pragma warning disable CA1416

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Represents options page for amplitude mapping settings (EEG9 project)
	/// </summary>
	internal class AmpMappingOptionsPage : ParametersPageBase
	{
		private System.ComponentModel.IContainer components;
		private Elegant.Ui.Label labelMappingHeader;
		private Elegant.Ui.Label labelTimeStep;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		/// <summary>
		/// Step spin, in samples; its ValueChanged event is wired to
		/// numericUpDownTimeStep_ValueChanged, which refreshes labelTimeStepMs.
		/// </summary>
		private NumericUpDownExt numericUpDownTimeStep;
		private Elegant.Ui.Label labelCount;
		/// <summary>
		/// Count spin; InitializePage replaces its designer bounds with 1 and the configured
		/// maximum.
		/// </summary>
		private NumericUpDownExt numericUpDownCount;
		private Elegant.Ui.Label labelTimeStepHint;
		/// <summary>
		/// Shows the step in milliseconds and is hidden when no session is loaded.
		/// </summary>
		private Elegant.Ui.Label labelTimeStepMs;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;

		private Elegant.Ui.Separator separatorMappingSettings;
		/// <summary>
		/// Returns table layout panel to scroll options dialog
		/// </summary>
		/// <returns></returns>
		public override System.Windows.Forms.TableLayoutPanel GetTableLayoutPanel()
		{
			return this.tableLayoutPanelMain;
		}
#pragma warning disable IDE0051 // Remove unused private members
		internal AmpMappingOptionsPage(ApplicationOptionsDlg AppOptDlg) : base(AppOptDlg, false)
		{
			// The controls must exist before the page is passed to ProcessControls, so
			// InitializeComponent has to run first.
			this.InitializeComponent();
			this.ProcessControls(this);
		}
#pragma warning restore IDE0051 // Remove unused private members


		/// <summary>
		/// Initializes options page
		/// </summary>
		public override void InitializePage()  
		{
			// A stored step outside the spin range (1 to 1000 by default) is clamped rather than
			// assigned as is.
			int timeStep = AppSharedData.conf.ProcCalcPar.AmpMappingCalc.Step;
			// For example, a stored step of 0 becomes 1, and 5000 becomes 1000.
			if(timeStep < this.numericUpDownTimeStep.Minimum) timeStep = (int)numericUpDownTimeStep.Minimum;
			if (timeStep > this.numericUpDownTimeStep.Maximum) timeStep = (int)numericUpDownTimeStep.Maximum;
			numericUpDownTimeStep.Value = timeStep;

			int count = AppSharedData.conf.ProcCalcPar.AmpMappingCalc.TotalCount;
			// This replaces the designer minimum of 20 on every call, so a count of 1 is allowed.
			// Set both bounds before clamping so the Value assignment below falls inside them.
			numericUpDownCount.Minimum = 1;
			// The upper bound comes from configuration each time the page is initialized, not from
			// the designer value.
			numericUpDownCount.Maximum = AppSharedData.conf.ProcCalcPar.AmpMappingCalc.TotalCountMax;
			// For example, with TotalCountMax 500, a stored count of 800 is shown as 500 and 0 is
			// shown as 1.
			if (count < this.numericUpDownCount.Minimum) count = (int)numericUpDownCount.Minimum;
			if (count > this.numericUpDownCount.Maximum) count = (int)numericUpDownCount.Maximum;
			numericUpDownCount.Value = count;

			return;
		}

		/// <summary>
		/// Saves options page parameters to configuration
		/// </summary>
		public override void SaveConfigParameters()
		{
			// No range check is done here; the values can only be as wide as the spin bounds set
			// in InitializePage.
			AppSharedData.conf.ProcCalcPar.AmpMappingCalc.Step = (int)this.numericUpDownTimeStep.Value;
			AppSharedData.conf.ProcCalcPar.AmpMappingCalc.TotalCount = (int)numericUpDownCount.Value;

			// The flag is OR-ed in so that scopes already set elsewhere are kept.
			AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.AMPMAP_CALC;
			return;
		}

		/// <summary>
		/// Called by options dialog when controls scaling by screen DPI is needed
		/// </summary>
		/// <remarks>PageParent is normally a ApplicationOptionsDlg to be always valid</remarks>
		public override void TuneView()
		{
			this.SuspendLayout();
			try
			{
				// PageScaled makes DPI scaling happen only once, even when TuneView is called
				// again.
				if (!PageScaled)
				{
					// Scales this page's controls for the screen DPI.
					SizingAndSpacing.ScaleFormDpi(this);
					PageScaled = true;
				}
				// These assignments run on every TuneView call and replace the designer texts with
				// resource strings.
				this.labelMappingHeader.Text = Strings.AmplitudeMapsOptionsPage_Caption;
				this.separatorMappingSettings.Text = Strings.AmplitudeMapsOptionsPage_Settings_Text;
				this.labelTimeStep.Text = Strings.AmplitudeMapsOptionsPage_labelTimeStep_Text;
				this.labelTimeStepHint.ScreenTip.Text = Strings.AmplitudeMapsOptionsPage_labelTimeStepHint_Text;
				this.labelCount.Text = Strings.AmplitudeMapsOptionsPage_labelCount_Text;
				this.numericUpDownTimeStep.ScreenTip.Text = Strings.AmplitudeMapsOptionsPage_spinStep_Tip;
				this.numericUpDownCount.ScreenTip.Text = Strings.AmplitudeMapsOptionsPage_spinCount_Tip;
				// Refresh the ms label here because its text prefix was just reloaded.
				this.UpdateMs((int)numericUpDownTimeStep.Value);

				// Each label is sized to its own text first, so EqualizeControlsWidth then works
				// on current widths.
				SizingAndSpacing.SetLabelWidth(this.labelTimeStep, true);
				SizingAndSpacing.SetLabelWidth(this.labelCount, true);

				SizingAndSpacing.EqualizeControlsWidth(new Elegant.Ui.Control[] { this.labelTimeStep, this.labelCount }, includeHints: true);

			}
			finally
			{
				// Passing false skips an immediate layout pass and leaves it to the dialog.
				this.ResumeLayout(false);
			}
			return;
		}

		/// <summary>
		/// Returns false when no session is loaded. The out value is then a placeholder of 500 that
		/// callers ignore.
		/// </summary>
		private bool GetSamplingFrequency(out int samplingFrequency)
		{
			samplingFrequency = 500;
			bool res = false;
			// The session reference decides both the result and whether the out value is real.
			if (AppSharedData.ResMan.session != null)
			{
				// The master sampling frequency of the loaded session, in hertz, is the divisor
				// used by UpdateMs.
				samplingFrequency = AppSharedData.ResMan.session.Parameters.MasterSamplingFrequency;
				res = true;
			}
			return res;
		}
		
		private void UpdateMs(int value)
		{
			// Recomputes the millisecond label from a step in samples; both InitializePage and
			// TuneView reach it, so the label follows the stored value and the current texts.
			if (this.GetSamplingFrequency(out int sampFreq))
			{
				//unit conversion
				//samples * 1000 / frequency = milliseconds
				this.labelTimeStepMs.Visible = true;
				// Casting to float avoids integer division. For example, a step of 10 samples at
				// 500 Hz gives 10 * 1000 / 500 = 20.0 ms, shown with one decimal.
				this.labelTimeStepMs.Text = Strings.AmplitudeMapsOptionsPage_labelTimeStepMs_Text + " " + ((float)(1000 * value)/ (float)sampFreq).ToString("f1");
			}
			else
			{
				// Without a session's sampling rate there is no ms value to show, so the label is
				// hidden.
				this.labelTimeStepMs.Visible = false;
				// The prefix is still assigned while hidden, so the text carries no stale number
				// when a later call shows the label.
				this.labelTimeStepMs.Text = Strings.AmplitudeMapsOptionsPage_labelTimeStepMs_Text;
			}
			// The label text length changes with the value, so its width is recomputed after each
			// update.
			SizingAndSpacing.SetLabelWidth(this.labelTimeStepMs, true);
		}

		/// <summary>
		/// Wired to ValueChanged in InitializeComponent.
		/// </summary>
		private void numericUpDownTimeStep_ValueChanged(object sender, EventArgs e)
		{
			// This also runs when InitializePage assigns Value, which keeps the ms label in step
			// with the loaded setting.
			this.UpdateMs((int)numericUpDownTimeStep.Value);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so it can be null here and the check
			// guards the Dispose call.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			// The base page disposes its own resources after this page's container.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelMappingHeader = new Elegant.Ui.Label();
			this.labelTimeStep = new Elegant.Ui.Label();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.numericUpDownTimeStep = new EEG9.NumericUpDownExt();
			this.labelTimeStepMs = new Elegant.Ui.Label();
			this.labelTimeStepHint = new Elegant.Ui.Label();
			this.labelCount = new Elegant.Ui.Label();
			this.numericUpDownCount = new EEG9.NumericUpDownExt();
			this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.separatorMappingSettings = new Elegant.Ui.Separator();
			this.flowLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeStep)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownCount)).BeginInit();
			this.tableLayoutPanelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelMappingHeader
			// 
			this.labelMappingHeader.AutoSize = false;
			this.labelMappingHeader.BackgroundImage = Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
			this.labelMappingHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.labelMappingHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelMappingHeader.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelMappingHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
			this.labelMappingHeader.ImageToTextSpace = 11;
			this.labelMappingHeader.Location = new System.Drawing.Point(0, 0);
			this.labelMappingHeader.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
			this.labelMappingHeader.Name = "labelMappingHeader";
			this.labelMappingHeader.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
			this.labelMappingHeader.Size = new System.Drawing.Size(487, 42);
			this.labelMappingHeader.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageAmpMapping_32)});
			this.labelMappingHeader.TabIndex = 2;
			this.labelMappingHeader.Text = "Amplitude maps calculation settings";
			this.labelMappingHeader.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTimeStep
			// 
			this.labelTimeStep.AutoSize = false;
			this.labelTimeStep.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelTimeStep.Location = new System.Drawing.Point(0, 0);
			this.labelTimeStep.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.labelTimeStep.Name = "labelTimeStep";
			this.labelTimeStep.Size = new System.Drawing.Size(114, 23);
			this.labelTimeStep.TabIndex = 3;
			this.labelTimeStep.Text = "Time step";
			this.labelTimeStep.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.flowLayoutPanel1.Controls.Add(this.labelTimeStep);
			this.flowLayoutPanel1.Controls.Add(this.numericUpDownTimeStep);
			this.flowLayoutPanel1.Controls.Add(this.labelTimeStepMs);
			this.flowLayoutPanel1.Controls.Add(this.labelTimeStepHint);
			this.flowLayoutPanel1.Controls.Add(this.labelCount);
			this.flowLayoutPanel1.Controls.Add(this.numericUpDownCount);
			this.flowLayoutPanel1.Location = new System.Drawing.Point(28, 78);
			this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(408, 54);
			this.flowLayoutPanel1.TabIndex = 0;
			// 
			// numericUpDownTimeStep
			// 
			this.numericUpDownTimeStep.BannerTextStyle = System.Drawing.FontStyle.Regular;
			this.numericUpDownTimeStep.Id = "622ab995-69b2-40a1-b6c6-26a1f72fcc60";
			this.numericUpDownTimeStep.Location = new System.Drawing.Point(114, 0);
			this.numericUpDownTimeStep.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.numericUpDownTimeStep.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.numericUpDownTimeStep.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownTimeStep.Name = "numericUpDownTimeStep";
			this.numericUpDownTimeStep.ProcessTabAsKey = false;
			this.numericUpDownTimeStep.Size = new System.Drawing.Size(75, 23);
			this.numericUpDownTimeStep.TabIndex = 0;
			this.numericUpDownTimeStep.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownTimeStep.ValueChanged += new System.EventHandler(this.numericUpDownTimeStep_ValueChanged);
			// 
			// labelTimeStepMs
			//
			this.labelTimeStepMs.AutoSize = false;
			this.labelTimeStepMs.Location = new System.Drawing.Point(196, 0);
			this.labelTimeStepMs.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
			this.labelTimeStepMs.Name = "labelTimeStepMs";
			this.labelTimeStepMs.Size = new System.Drawing.Size(89, 23);
			this.labelTimeStepMs.TabIndex = 8;
			this.labelTimeStepMs.Text = "Time step, ms";
			this.labelTimeStepMs.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTimeStepHint
			//
			this.labelTimeStepHint.AutoSize = false;
			this.flowLayoutPanel1.SetFlowBreak(this.labelTimeStepHint, true);
			this.labelTimeStepHint.Location = new System.Drawing.Point(294, 0);
			this.labelTimeStepHint.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
			this.labelTimeStepHint.Name = "labelTimeStepHint";
			this.labelTimeStepHint.Size = new System.Drawing.Size(45, 23);
			this.labelTimeStepHint.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Sign_Info)});
			this.labelTimeStepHint.TabIndex = 7;
			// 
			// labelCount
			// 
			this.labelCount.AutoSize = false;
			this.labelCount.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelCount.Location = new System.Drawing.Point(0, 27);
			this.labelCount.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.labelCount.Name = "labelCount";
			this.labelCount.Size = new System.Drawing.Size(333, 23);
			this.labelCount.TabIndex = 5;
			this.labelCount.Text = "Number of maps";
			this.labelCount.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericUpDownCount
			// 
			this.numericUpDownCount.BannerTextStyle = System.Drawing.FontStyle.Regular;
			this.numericUpDownCount.Id = "b3782441-e813-4a9e-8c63-08b744fa8753";
			this.numericUpDownCount.Increment = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.numericUpDownCount.Location = new System.Drawing.Point(333, 27);
			this.numericUpDownCount.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.numericUpDownCount.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.numericUpDownCount.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.numericUpDownCount.Name = "numericUpDownCount";
			this.numericUpDownCount.ProcessTabAsKey = false;
			this.numericUpDownCount.Size = new System.Drawing.Size(75, 23);
			this.numericUpDownCount.TabIndex = 1;
			this.numericUpDownCount.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			// 
			// tableLayoutPanelMain
			// 
			this.tableLayoutPanelMain.AutoScroll = true;
			this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanelMain.ColumnCount = 1;

			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.Controls.Add(this.separatorMappingSettings, 0, 1);
			this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel1, 0, 2);
			this.tableLayoutPanelMain.Controls.Add(this.labelMappingHeader, 0, 0);
			
			this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			this.tableLayoutPanelMain.RowCount = 3;
			
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));

			this.tableLayoutPanelMain.Size = new System.Drawing.Size(487, 219);
			this.tableLayoutPanelMain.TabIndex = 5;
			// 
			// separatorMappingSettings
			// 
			this.separatorMappingSettings.AutoSize = false;
			this.separatorMappingSettings.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorMappingSettings.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorMappingSettings.Id = "dadac208-d841-4cad-9e27-b00c001213f1";
			this.separatorMappingSettings.Location = new System.Drawing.Point(14, 49);
			this.separatorMappingSettings.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorMappingSettings.Name = "separatorMappingSettings";
			this.separatorMappingSettings.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorMappingSettings.Size = new System.Drawing.Size(459, 22);
			this.separatorMappingSettings.TabIndex = 71;
			this.separatorMappingSettings.Text = "_Amplitude maps settings";
			// 
			// AmpMappingOptionsPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayoutPanelMain);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "AmpMappingOptionsPage";
			this.Size = new System.Drawing.Size(487, 219);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeStep)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownCount)).EndInit();
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanelMain.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

	}
}
