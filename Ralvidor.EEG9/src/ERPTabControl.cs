/*
 * Builds, at construction, an editor with four table panels for stimuli, responses, trials and the
 * scenario. Each panel pairs a full-row-select grid with a strip of up, down and delete buttons.
 * Outer panels are placed and sized in fixed pixels with AutoScaleMode None, while their inner
 * rows and columns size by percent or by content. InitializeComponent attaches no Click handlers;
 * the only event it wires is the scenario grid's DataError.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.Media;
using Elegant.Ui;
using Ralvidor.Essentials;
using Microsoft.Win32;
using Ralvidor.EEG9.Properties;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Editor panel for stimuli, responses, trials and the scenario. All four table panels start
	/// hidden, so something outside InitializeComponent must make them visible before the panel
	/// shows anything.
	/// </summary>
	public class ERPTabControl : System.Windows.Forms.UserControl
	{
		#region Приватные переменные

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Stacked top to bottom in the scenario button strip; the 5 px and 11 px top margins put a
		/// wider gap before the delete button than between the two move buttons.
		/// </summary>
		private Elegant.Ui.Button buttonScenarioUp;
		private Elegant.Ui.Button buttonScenarioDown;
		private Elegant.Ui.Button buttonScenarioDelete;
		/// <summary>
		/// The four grids accept edits only when code starts them, since EditMode is
		/// EditProgrammatically, and users cannot add or delete rows themselves.
		/// </summary>
		private System.Windows.Forms.DataGridView dataGridViewScenario;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
		/// <summary>
		/// Unlike the text columns, this one turns on automatic sorting and lets the user resize
		/// it.
		/// </summary>
		private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
		private Elegant.Ui.Button buttonStimulUp;
		private Elegant.Ui.Button buttonStimulDown;
		private Elegant.Ui.Button buttonStimulDelete;
		/// <summary>
		/// Sits in row 0 of the stimulus table, which splits the height left after the auto-sized
		/// options row 40/60 with the preview area. With 327 px in all and a 33 px options row, 294
		/// × 0.4 ≈ 117, which is this grid's height.
		/// </summary>
		private System.Windows.Forms.DataGridView dataGridViewStimulus;
		private Elegant.Ui.TextBox textBoxNameStimul;
		private Elegant.Ui.Label labelNameStimul;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
		/// <summary>
		/// Opens popupMenu1 from its drop-down part; its own caption is the same as the sound
		/// item's.
		/// </summary>
		private Elegant.Ui.SplitButton splitButtonAddStimul;
		private Elegant.Ui.PopupMenu popupMenu1;
		private Elegant.Ui.Button buttonAddSound;
		private Elegant.Ui.Button buttonAddImage;
		private Elegant.Ui.Button buttonAddText;
		private Elegant.Ui.Button buttonTrialAdd;
		private Elegant.Ui.Button buttonTrialContentUp;
		private Elegant.Ui.Button buttonTrialContentDown;
		private Elegant.Ui.Button buttonTrialContentDelete;
		private Elegant.Ui.Button buttonTrialUp;
		private Elegant.Ui.Button buttonTrialDown;
		private Elegant.Ui.Button buttonTrialDelete;
		private System.Windows.Forms.DataGridView dataGridViewTrialsContent;
		/// <summary>
		/// Spans rows 0 and 1 of the four-column trials table. Each of the two auto columns holds a
		/// 24 px button strip plus 10 px of margin, so 637 − 68 = 569 px is split evenly, giving
		/// about 284 px to this grid and to the trial contents grid.
		/// </summary>
		private System.Windows.Forms.DataGridView dataGridViewTrials;
		private Elegant.Ui.TextBox textBoxTrialName;
		private Elegant.Ui.Button buttonAddTrialCopyToScenario;
		private Elegant.Ui.Button buttonAddTrialToScenario;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelButtonsScenario;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelOptionsScenario;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelButtonsStimulus;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelStimulusOptions;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelButtonsTrial1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelButtonsTrial2;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelTrialOptions;
		private Elegant.Ui.Label labelOptionsTrialName;
		private Elegant.Ui.Label labelCount;
		/// <summary>
		/// Count for trials in the scenario. The designer encodes decimals as four ints, the last
		/// holding the scale in bits 16-23, so Value {50,0,0,65536} is 5.0 and Increment
		/// {5,0,0,65536} is 0.5; Maximum is 1000, with two decimal places shown.
		/// </summary>
		private NumericUpDownExt numericUpDownTrialCount;
		private Elegant.Ui.Button buttonAddPauseToScenario;
		private Elegant.Ui.Button btnAddTask;
		private Elegant.Ui.TextBox textBoxERPTestName;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelStimulus;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelResponse;
		private Elegant.Ui.Button buttonResponseAdd;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelButtonsResponce;
		private Elegant.Ui.Button buttonResponseUp;
		private Elegant.Ui.Button buttonResponseDown;
		private Elegant.Ui.Button buttonResponseDelete;
		private System.Windows.Forms.DataGridView dataGridViewResponse;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelScenario;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelTrials;
		private Elegant.Ui.Button buttonAddStimulToTrial;
		private Elegant.Ui.Panel panelTrialName;
		private Elegant.Ui.Label labelTrialName;
		private Elegant.Ui.Panel panelTestName;
		/// <summary>
		/// Bold label filling a bordered panel under the scenario grid; the text it gets here is
		/// only the designer's initial value.
		/// </summary>
		private Elegant.Ui.Label labelTestTime;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelStimulusControls;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelStimulusControls;
		/// <summary>
		/// Docked in the percent row below the auto-sized controls strip, so it takes whatever
		/// height that strip leaves; Zoom mode fits an image inside the box without changing its
		/// aspect ratio.
		/// </summary>
		private Elegant.Ui.PictureBox pictureBoxStimulus;

		#endregion


		/// <summary>
		/// Every control, every size and the Tag value "ERP" are set by InitializeComponent; the
		/// constructor does nothing else.
		/// </summary>
		public ERPTabControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Has an empty body, so calling it changes nothing.
		/// </summary>
		public void TuneView()
		{

		}

		/// <summary>
		/// components owns only the popup menu; child controls are disposed by the base class
		/// through the Controls collection.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Runs whether or not disposing is true, so the base class's own clean-up is never
			// skipped.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended on every container and BeginInit is called on the grids before their
		/// properties are set, so each must be resumed or ended in the matching block at the end.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tableLayoutPanelStimulus = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanelStimulusOptions = new System.Windows.Forms.FlowLayoutPanel();
			this.labelNameStimul = new Elegant.Ui.Label();
			this.textBoxNameStimul = new Elegant.Ui.TextBox();
			this.splitButtonAddStimul = new Elegant.Ui.SplitButton();
			this.popupMenu1 = new Elegant.Ui.PopupMenu(this.components);
			this.buttonAddSound = new Elegant.Ui.Button();
			this.buttonAddImage = new Elegant.Ui.Button();
			this.buttonAddText = new Elegant.Ui.Button();
			this.flowLayoutPanelButtonsStimulus = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonStimulUp = new Elegant.Ui.Button();
			this.buttonStimulDown = new Elegant.Ui.Button();
			this.buttonStimulDelete = new Elegant.Ui.Button();
			this.dataGridViewStimulus = new System.Windows.Forms.DataGridView();
			this.tableLayoutPanelStimulusControls = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanelStimulusControls = new System.Windows.Forms.FlowLayoutPanel();
			this.pictureBoxStimulus = new Elegant.Ui.PictureBox();
			this.tableLayoutPanelTrials = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanelTrialOptions = new System.Windows.Forms.FlowLayoutPanel();
			this.labelOptionsTrialName = new Elegant.Ui.Label();
			this.textBoxTrialName = new Elegant.Ui.TextBox();
			this.buttonTrialAdd = new Elegant.Ui.Button();
			this.dataGridViewTrialsContent = new System.Windows.Forms.DataGridView();
			this.flowLayoutPanelButtonsTrial2 = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonTrialContentUp = new Elegant.Ui.Button();
			this.buttonTrialContentDown = new Elegant.Ui.Button();
			this.buttonTrialContentDelete = new Elegant.Ui.Button();
			this.buttonAddStimulToTrial = new Elegant.Ui.Button();
			this.panelTrialName = new Elegant.Ui.Panel();
			this.labelTrialName = new Elegant.Ui.Label();
			this.dataGridViewTrials = new System.Windows.Forms.DataGridView();
			this.flowLayoutPanelButtonsTrial1 = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonTrialUp = new Elegant.Ui.Button();
			this.buttonTrialDown = new Elegant.Ui.Button();
			this.buttonTrialDelete = new Elegant.Ui.Button();
			this.tableLayoutPanelResponse = new System.Windows.Forms.TableLayoutPanel();
			this.buttonResponseAdd = new Elegant.Ui.Button();
			this.flowLayoutPanelButtonsResponce = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonResponseUp = new Elegant.Ui.Button();
			this.buttonResponseDown = new Elegant.Ui.Button();
			this.buttonResponseDelete = new Elegant.Ui.Button();
			this.dataGridViewResponse = new System.Windows.Forms.DataGridView();
			this.tableLayoutPanelScenario = new System.Windows.Forms.TableLayoutPanel();
			this.panelTestName = new Elegant.Ui.Panel();
			this.labelTestTime = new Elegant.Ui.Label();
			this.flowLayoutPanelButtonsScenario = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonScenarioUp = new Elegant.Ui.Button();
			this.buttonScenarioDown = new Elegant.Ui.Button();
			this.buttonScenarioDelete = new Elegant.Ui.Button();
			this.dataGridViewScenario = new System.Windows.Forms.DataGridView();
			this.flowLayoutPanelOptionsScenario = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonAddTrialToScenario = new Elegant.Ui.Button();
			this.labelCount = new Elegant.Ui.Label();
			this.buttonAddTrialCopyToScenario = new Elegant.Ui.Button();
			this.buttonAddPauseToScenario = new Elegant.Ui.Button();
			this.btnAddTask = new Elegant.Ui.Button();
			this.textBoxERPTestName = new Elegant.Ui.TextBox();
			this.numericUpDownTrialCount = new NumericUpDownExt();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tableLayoutPanelStimulus.SuspendLayout();
			this.flowLayoutPanelStimulusOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
			this.flowLayoutPanelButtonsStimulus.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewStimulus)).BeginInit();
			this.tableLayoutPanelStimulusControls.SuspendLayout();
			this.tableLayoutPanelTrials.SuspendLayout();
			this.flowLayoutPanelTrialOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewTrialsContent)).BeginInit();
			this.flowLayoutPanelButtonsTrial2.SuspendLayout();
			this.panelTrialName.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewTrials)).BeginInit();
			this.flowLayoutPanelButtonsTrial1.SuspendLayout();
			this.tableLayoutPanelResponse.SuspendLayout();
			this.flowLayoutPanelButtonsResponce.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewResponse)).BeginInit();
			this.tableLayoutPanelScenario.SuspendLayout();
			this.panelTestName.SuspendLayout();
			this.flowLayoutPanelButtonsScenario.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewScenario)).BeginInit();
			this.flowLayoutPanelOptionsScenario.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTrialCount)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutPanelStimulus
			// 
			this.tableLayoutPanelStimulus.ColumnCount = 2;
			this.tableLayoutPanelStimulus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelStimulus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelStimulus.Controls.Add(this.flowLayoutPanelStimulusOptions, 0, 1);
			this.tableLayoutPanelStimulus.Controls.Add(this.flowLayoutPanelButtonsStimulus, 1, 0);
			this.tableLayoutPanelStimulus.Controls.Add(this.dataGridViewStimulus, 0, 0);
			this.tableLayoutPanelStimulus.Controls.Add(this.tableLayoutPanelStimulusControls, 0, 2);
			this.tableLayoutPanelStimulus.Location = new System.Drawing.Point(14, 15);
			this.tableLayoutPanelStimulus.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelStimulus.Name = "tableLayoutPanelStimulus";
			this.tableLayoutPanelStimulus.RowCount = 3;
			this.tableLayoutPanelStimulus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
			this.tableLayoutPanelStimulus.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelStimulus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
			this.tableLayoutPanelStimulus.Size = new System.Drawing.Size(444, 327);
			this.tableLayoutPanelStimulus.TabIndex = 75;
			this.tableLayoutPanelStimulus.Visible = false;
			// 
			// flowLayoutPanelStimulusOptions
			// 
			this.flowLayoutPanelStimulusOptions.AutoSize = true;
			this.tableLayoutPanelStimulus.SetColumnSpan(this.flowLayoutPanelStimulusOptions, 2);
			this.flowLayoutPanelStimulusOptions.Controls.Add(this.labelNameStimul);
			this.flowLayoutPanelStimulusOptions.Controls.Add(this.textBoxNameStimul);
			this.flowLayoutPanelStimulusOptions.Controls.Add(this.splitButtonAddStimul);
			this.flowLayoutPanelStimulusOptions.Location = new System.Drawing.Point(0, 117);
			this.flowLayoutPanelStimulusOptions.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanelStimulusOptions.Name = "flowLayoutPanelStimulusOptions";
			this.flowLayoutPanelStimulusOptions.Size = new System.Drawing.Size(443, 33);
			this.flowLayoutPanelStimulusOptions.TabIndex = 33;
			// 
			// labelNameStimul
			// 
			this.labelNameStimul.Location = new System.Drawing.Point(5, 8);
			this.labelNameStimul.Margin = new System.Windows.Forms.Padding(5, 8, 5, 5);
			this.labelNameStimul.Name = "labelNameStimul";
			this.labelNameStimul.Size = new System.Drawing.Size(32, 15);
			this.labelNameStimul.TabIndex = 29;
			this.labelNameStimul.Text = "Name";
			// 
			// textBoxNameStimul
			// 
			this.textBoxNameStimul.Id = "4f31904e-796a-427c-8669-448da8fa2fd9";
			this.textBoxNameStimul.Location = new System.Drawing.Point(47, 5);
			this.textBoxNameStimul.Margin = new System.Windows.Forms.Padding(5);
			this.textBoxNameStimul.Name = "textBoxNameStimul";
			this.textBoxNameStimul.Size = new System.Drawing.Size(171, 23);
			this.textBoxNameStimul.TabIndex = 30;
			this.textBoxNameStimul.TextEditorWidth = 165;
			// 
			// splitButtonAddStimul
			// 
			this.splitButtonAddStimul.DescriptionText = null;
			this.splitButtonAddStimul.Id = "34bc8619-b739-4f44-b509-ed08ae18cd14";
			this.splitButtonAddStimul.Location = new System.Drawing.Point(228, 5);
			this.splitButtonAddStimul.Margin = new System.Windows.Forms.Padding(5);
			this.splitButtonAddStimul.Name = "splitButtonAddStimul";
			this.splitButtonAddStimul.Popup = this.popupMenu1;
			this.splitButtonAddStimul.Size = new System.Drawing.Size(210, 23);
			this.splitButtonAddStimul.TabIndex = 31;
			this.splitButtonAddStimul.Text = "Add new sound Stimul";
			// 
			// popupMenu1
			// 
			this.popupMenu1.Items.AddRange(new System.Windows.Forms.Control[] {
				this.buttonAddSound,
				this.buttonAddImage,
				this.buttonAddText,
				this.buttonAddSound,
				this.buttonAddImage,
				this.buttonAddText});
			this.popupMenu1.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.popupMenu1.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
			this.popupMenu1.Size = new System.Drawing.Size(100, 100);
			// 
			// buttonAddSound
			// 
			this.buttonAddSound.Id = "a2bb6788-fe1d-45e0-b524-904e083b6c82";
			this.buttonAddSound.Location = new System.Drawing.Point(2, 2);
			this.buttonAddSound.Name = "buttonAddSound";
			this.buttonAddSound.Size = new System.Drawing.Size(179, 23);
			this.buttonAddSound.TabIndex = 5;
			this.buttonAddSound.Text = "Add new sound Stimul";
			// 
			// buttonAddImage
			// 
			this.buttonAddImage.Id = "c959a54b-a6b7-42dd-8fc1-87ed5f9e372c";
			this.buttonAddImage.Location = new System.Drawing.Point(2, 25);
			this.buttonAddImage.Name = "buttonAddImage";
			this.buttonAddImage.Size = new System.Drawing.Size(179, 23);
			this.buttonAddImage.TabIndex = 6;
			this.buttonAddImage.Text = "Add new image Stimul";
			// 
			// buttonAddText
			// 
			this.buttonAddText.Id = "fc3b7031-0d47-457a-a22b-f69289c08664";
			this.buttonAddText.Location = new System.Drawing.Point(2, 48);
			this.buttonAddText.Name = "buttonAddText";
			this.buttonAddText.Size = new System.Drawing.Size(179, 23);
			this.buttonAddText.TabIndex = 7;
			this.buttonAddText.Text = "Add new text Stimul";
			// 
			// flowLayoutPanelButtonsStimulus
			// 
			this.flowLayoutPanelButtonsStimulus.AutoSize = true;
			this.flowLayoutPanelButtonsStimulus.Controls.Add(this.buttonStimulUp);
			this.flowLayoutPanelButtonsStimulus.Controls.Add(this.buttonStimulDown);
			this.flowLayoutPanelButtonsStimulus.Controls.Add(this.buttonStimulDelete);
			this.flowLayoutPanelButtonsStimulus.Location = new System.Drawing.Point(415, 11);
			this.flowLayoutPanelButtonsStimulus.Margin = new System.Windows.Forms.Padding(5, 11, 5, 0);
			this.flowLayoutPanelButtonsStimulus.Name = "flowLayoutPanelButtonsStimulus";
			this.flowLayoutPanelButtonsStimulus.Size = new System.Drawing.Size(24, 87);
			this.flowLayoutPanelButtonsStimulus.TabIndex = 26;
			// 
			// buttonStimulUp
			// 
			this.buttonStimulUp.Id = "256d5ebf-c4ed-4001-b517-ab3a211d481d";
			this.buttonStimulUp.Location = new System.Drawing.Point(0, 0);
			this.buttonStimulUp.Name = "buttonStimulUp";
			this.buttonStimulUp.Size = new System.Drawing.Size(24, 24);
			this.buttonStimulUp.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
			this.buttonStimulUp.TabIndex = 26;
			// 
			// buttonStimulDown
			// 
			this.buttonStimulDown.Id = "1ff3bce3-5b9c-4a82-997d-eca97cf96234";
			this.buttonStimulDown.Location = new System.Drawing.Point(0, 29);
			this.buttonStimulDown.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.buttonStimulDown.Name = "buttonStimulDown";
			this.buttonStimulDown.Size = new System.Drawing.Size(24, 24);
			this.buttonStimulDown.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
			this.buttonStimulDown.TabIndex = 27;
			// 
			// buttonStimulDelete
			// 
			this.buttonStimulDelete.Id = "4f3d7308-8ebd-4b5f-b6d1-4ed1c110100b";
			this.buttonStimulDelete.Location = new System.Drawing.Point(0, 63);
			this.buttonStimulDelete.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.buttonStimulDelete.Name = "buttonStimulDelete";
			this.buttonStimulDelete.Size = new System.Drawing.Size(24, 24);
			this.buttonStimulDelete.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
			this.buttonStimulDelete.TabIndex = 28;
			// 
			// dataGridViewStimulus
			// 
			this.dataGridViewStimulus.AllowUserToAddRows = false;
			this.dataGridViewStimulus.AllowUserToDeleteRows = false;
			this.dataGridViewStimulus.AllowUserToResizeColumns = false;
			this.dataGridViewStimulus.AllowUserToResizeRows = false;
			this.dataGridViewStimulus.BackgroundColor = System.Drawing.Color.White;
			this.dataGridViewStimulus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dataGridViewStimulus.ColumnHeadersHeight = 25;
			this.dataGridViewStimulus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dataGridViewStimulus.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridViewStimulus.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dataGridViewStimulus.GridColor = System.Drawing.Color.LightGray;
			this.dataGridViewStimulus.Location = new System.Drawing.Point(0, 0);
			this.dataGridViewStimulus.Margin = new System.Windows.Forms.Padding(0);
			this.dataGridViewStimulus.Name = "dataGridViewStimulus";
			this.dataGridViewStimulus.RowHeadersVisible = false;
			this.dataGridViewStimulus.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewStimulus.ShowEditingIcon = false;
			this.dataGridViewStimulus.ShowRowErrors = false;
			this.dataGridViewStimulus.Size = new System.Drawing.Size(410, 117);
			this.dataGridViewStimulus.TabIndex = 25;
			// 
			// tableLayoutPanelStimulusControls
			// 
			this.tableLayoutPanelStimulusControls.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanelStimulusControls.ColumnCount = 1;
			this.tableLayoutPanelStimulus.SetColumnSpan(this.tableLayoutPanelStimulusControls, 2);
			this.tableLayoutPanelStimulusControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelStimulusControls.Controls.Add(this.flowLayoutPanelStimulusControls, 0, 0);
			this.tableLayoutPanelStimulusControls.Controls.Add(this.pictureBoxStimulus, 0, 1);
			this.tableLayoutPanelStimulusControls.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelStimulusControls.Location = new System.Drawing.Point(3, 153);
			this.tableLayoutPanelStimulusControls.Name = "tableLayoutPanelStimulusControls";
			this.tableLayoutPanelStimulusControls.RowCount = 2;
			this.tableLayoutPanelStimulusControls.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelStimulusControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelStimulusControls.Size = new System.Drawing.Size(438, 171);
			this.tableLayoutPanelStimulusControls.TabIndex = 34;
			// 
			// flowLayoutPanelStimulusControls
			// 
			this.flowLayoutPanelStimulusControls.AutoSize = true;
			this.flowLayoutPanelStimulusControls.BackColor = System.Drawing.Color.Transparent;
			this.flowLayoutPanelStimulusControls.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanelStimulusControls.Location = new System.Drawing.Point(10, 10);
			this.flowLayoutPanelStimulusControls.Margin = new System.Windows.Forms.Padding(10);
			this.flowLayoutPanelStimulusControls.Name = "flowLayoutPanelStimulusControls";
			this.flowLayoutPanelStimulusControls.Size = new System.Drawing.Size(418, 1);
			this.flowLayoutPanelStimulusControls.TabIndex = 0;
			// 
			// pictureBoxStimulus
			// 
			this.pictureBoxStimulus.BackColor = System.Drawing.Color.Transparent;
			this.pictureBoxStimulus.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxStimulus.Location = new System.Drawing.Point(4, 24);
			this.pictureBoxStimulus.Margin = new System.Windows.Forms.Padding(4);
			this.pictureBoxStimulus.Name = "pictureBoxStimulus";
			this.pictureBoxStimulus.Size = new System.Drawing.Size(430, 143);
			this.pictureBoxStimulus.SizeMode = Elegant.Ui.PictureBoxSizeMode.Zoom;
			this.pictureBoxStimulus.TabIndex = 1;
			this.pictureBoxStimulus.TabStop = false;
			this.pictureBoxStimulus.UseVisualThemeForBackground = false;
			this.pictureBoxStimulus.UseVisualThemeForForeground = false;
			// 
			// tableLayoutPanelTrials
			// 
			this.tableLayoutPanelTrials.ColumnCount = 4;
			this.tableLayoutPanelTrials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelTrials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelTrials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelTrials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelTrials.Controls.Add(this.flowLayoutPanelTrialOptions, 0, 2);
			this.tableLayoutPanelTrials.Controls.Add(this.dataGridViewTrialsContent, 2, 1);
			this.tableLayoutPanelTrials.Controls.Add(this.flowLayoutPanelButtonsTrial2, 3, 1);
			this.tableLayoutPanelTrials.Controls.Add(this.buttonAddStimulToTrial, 2, 2);
			this.tableLayoutPanelTrials.Controls.Add(this.panelTrialName, 2, 0);
			this.tableLayoutPanelTrials.Controls.Add(this.dataGridViewTrials, 0, 0);
			this.tableLayoutPanelTrials.Controls.Add(this.flowLayoutPanelButtonsTrial1, 1, 0);
			this.tableLayoutPanelTrials.Location = new System.Drawing.Point(19, 385);
			this.tableLayoutPanelTrials.Name = "tableLayoutPanelTrials";
			this.tableLayoutPanelTrials.RowCount = 3;
			this.tableLayoutPanelTrials.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelTrials.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelTrials.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelTrials.Size = new System.Drawing.Size(637, 358);
			this.tableLayoutPanelTrials.TabIndex = 75;
			this.tableLayoutPanelTrials.Visible = false;
			// 
			// flowLayoutPanelTrialOptions
			// 
			this.flowLayoutPanelTrialOptions.AutoSize = true;
			this.tableLayoutPanelTrials.SetColumnSpan(this.flowLayoutPanelTrialOptions, 2);
			this.flowLayoutPanelTrialOptions.Controls.Add(this.labelOptionsTrialName);
			this.flowLayoutPanelTrialOptions.Controls.Add(this.textBoxTrialName);
			this.flowLayoutPanelTrialOptions.Controls.Add(this.buttonTrialAdd);
			this.flowLayoutPanelTrialOptions.Location = new System.Drawing.Point(0, 325);
			this.flowLayoutPanelTrialOptions.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanelTrialOptions.Name = "flowLayoutPanelTrialOptions";
			this.flowLayoutPanelTrialOptions.Size = new System.Drawing.Size(283, 33);
			this.flowLayoutPanelTrialOptions.TabIndex = 44;
			// 
			// labelOptionsTrialName
			// 
			this.labelOptionsTrialName.Location = new System.Drawing.Point(5, 8);
			this.labelOptionsTrialName.Margin = new System.Windows.Forms.Padding(5, 8, 5, 5);
			this.labelOptionsTrialName.Name = "labelOptionsTrialName";
			this.labelOptionsTrialName.Size = new System.Drawing.Size(58, 15);
			this.labelOptionsTrialName.TabIndex = 43;
			this.labelOptionsTrialName.Text = "Trial Name";
			// 
			// textBoxTrialName
			// 
			this.textBoxTrialName.Id = "a540e88b-1605-4673-97dd-603afb31dca8";
			this.textBoxTrialName.Location = new System.Drawing.Point(73, 5);
			this.textBoxTrialName.Margin = new System.Windows.Forms.Padding(5);
			this.textBoxTrialName.Name = "textBoxTrialName";
			this.textBoxTrialName.Size = new System.Drawing.Size(75, 23);
			this.textBoxTrialName.TabIndex = 35;
			this.textBoxTrialName.TextEditorWidth = 69;
			// 
			// buttonTrialAdd
			// 
			this.buttonTrialAdd.Id = "ac38ee83-9e9a-447d-ac9f-6a2747367d0f";
			this.buttonTrialAdd.Location = new System.Drawing.Point(158, 5);
			this.buttonTrialAdd.Margin = new System.Windows.Forms.Padding(5);
			this.buttonTrialAdd.Name = "buttonTrialAdd";
			this.buttonTrialAdd.Size = new System.Drawing.Size(120, 23);
			this.buttonTrialAdd.TabIndex = 34;
			this.buttonTrialAdd.Text = "Add New Trial";
			// 
			// dataGridViewTrialsContent
			// 
			this.dataGridViewTrialsContent.AllowUserToAddRows = false;
			this.dataGridViewTrialsContent.AllowUserToDeleteRows = false;
			this.dataGridViewTrialsContent.AllowUserToResizeColumns = false;
			this.dataGridViewTrialsContent.AllowUserToResizeRows = false;
			this.dataGridViewTrialsContent.BackgroundColor = System.Drawing.Color.White;
			this.dataGridViewTrialsContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dataGridViewTrialsContent.ColumnHeadersHeight = 25;
			this.dataGridViewTrialsContent.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dataGridViewTrialsContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridViewTrialsContent.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dataGridViewTrialsContent.GridColor = System.Drawing.Color.LightGray;
			this.dataGridViewTrialsContent.Location = new System.Drawing.Point(319, 38);
			this.dataGridViewTrialsContent.Margin = new System.Windows.Forms.Padding(0);
			this.dataGridViewTrialsContent.Name = "dataGridViewTrialsContent";
			this.dataGridViewTrialsContent.RowHeadersVisible = false;
			this.dataGridViewTrialsContent.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewTrialsContent.ShowEditingIcon = false;
			this.dataGridViewTrialsContent.ShowRowErrors = false;
			this.dataGridViewTrialsContent.Size = new System.Drawing.Size(284, 287);
			this.dataGridViewTrialsContent.TabIndex = 27;
			// 
			// flowLayoutPanelButtonsTrial2
			// 
			this.flowLayoutPanelButtonsTrial2.AutoSize = true;
			this.flowLayoutPanelButtonsTrial2.Controls.Add(this.buttonTrialContentUp);
			this.flowLayoutPanelButtonsTrial2.Controls.Add(this.buttonTrialContentDown);
			this.flowLayoutPanelButtonsTrial2.Controls.Add(this.buttonTrialContentDelete);
			this.flowLayoutPanelButtonsTrial2.Location = new System.Drawing.Point(608, 49);
			this.flowLayoutPanelButtonsTrial2.Margin = new System.Windows.Forms.Padding(5, 11, 5, 0);
			this.flowLayoutPanelButtonsTrial2.Name = "flowLayoutPanelButtonsTrial2";
			this.flowLayoutPanelButtonsTrial2.Size = new System.Drawing.Size(24, 87);
			this.flowLayoutPanelButtonsTrial2.TabIndex = 44;
			// 
			// buttonTrialContentUp
			// 
			this.buttonTrialContentUp.Id = "74ddc6a7-0f00-4ba5-aeef-f70c27adbae3";
			this.buttonTrialContentUp.Location = new System.Drawing.Point(0, 0);
			this.buttonTrialContentUp.Name = "buttonTrialContentUp";
			this.buttonTrialContentUp.Size = new System.Drawing.Size(24, 24);
			this.buttonTrialContentUp.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
			this.buttonTrialContentUp.TabIndex = 31;
			// 
			// buttonTrialContentDown
			// 
			this.buttonTrialContentDown.Id = "ebdb35d9-f00c-479e-afef-71bcfc67fd34";
			this.buttonTrialContentDown.Location = new System.Drawing.Point(0, 29);
			this.buttonTrialContentDown.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.buttonTrialContentDown.Name = "buttonTrialContentDown";
			this.buttonTrialContentDown.Size = new System.Drawing.Size(24, 24);
			this.buttonTrialContentDown.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
			this.buttonTrialContentDown.TabIndex = 32;
			// 
			// buttonTrialContentDelete
			// 
			this.buttonTrialContentDelete.Id = "02125f00-d099-4e9c-b07c-1048502a6087";
			this.buttonTrialContentDelete.Location = new System.Drawing.Point(0, 63);
			this.buttonTrialContentDelete.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.buttonTrialContentDelete.Name = "buttonTrialContentDelete";
			this.buttonTrialContentDelete.Size = new System.Drawing.Size(24, 24);
			this.buttonTrialContentDelete.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
			this.buttonTrialContentDelete.TabIndex = 33;
			// 
			// buttonAddStimulToTrial
			// 
			this.buttonAddStimulToTrial.Id = "64d83fb4-7385-45e0-8031-ba60decc438f";
			this.buttonAddStimulToTrial.Location = new System.Drawing.Point(324, 330);
			this.buttonAddStimulToTrial.Margin = new System.Windows.Forms.Padding(5);
			this.buttonAddStimulToTrial.Name = "buttonAddStimulToTrial";
			this.buttonAddStimulToTrial.Size = new System.Drawing.Size(190, 23);
			this.buttonAddStimulToTrial.TabIndex = 48;
			this.buttonAddStimulToTrial.Text = "Add Stimul";
			// 
			// panelTrialName
			// 
			this.panelTrialName.BackColor = System.Drawing.Color.Transparent;
			this.panelTrialName.BorderStyle = (Elegant.Ui.PanelBorderStyle)1;
			this.panelTrialName.Controls.Add(this.labelTrialName);
			this.panelTrialName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTrialName.Location = new System.Drawing.Point(323, 4);
			this.panelTrialName.Margin = new System.Windows.Forms.Padding(4);
			this.panelTrialName.Name = "panelTrialName";
			this.panelTrialName.Size = new System.Drawing.Size(276, 30);
			this.panelTrialName.TabIndex = 49;
			this.panelTrialName.Text = "panel1";
			// 
			// labelTrialName
			// 
			this.labelTrialName.AutoSize = false;
			this.labelTrialName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelTrialName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelTrialName.Location = new System.Drawing.Point(0, 0);
			this.labelTrialName.Name = "labelTrialName";
			this.labelTrialName.Padding = new System.Windows.Forms.Padding(4);
			this.labelTrialName.Size = new System.Drawing.Size(274, 28);
			this.labelTrialName.TabIndex = 48;
			this.labelTrialName.Text = "labelTrialName";
			// 
			// dataGridViewTrials
			// 
			this.dataGridViewTrials.AllowUserToAddRows = false;
			this.dataGridViewTrials.AllowUserToDeleteRows = false;
			this.dataGridViewTrials.AllowUserToResizeColumns = false;
			this.dataGridViewTrials.AllowUserToResizeRows = false;
			this.dataGridViewTrials.BackgroundColor = System.Drawing.Color.White;
			this.dataGridViewTrials.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dataGridViewTrials.ColumnHeadersHeight = 25;
			this.dataGridViewTrials.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dataGridViewTrials.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridViewTrials.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dataGridViewTrials.GridColor = System.Drawing.Color.LightGray;
			this.dataGridViewTrials.Location = new System.Drawing.Point(0, 0);
			this.dataGridViewTrials.Margin = new System.Windows.Forms.Padding(0);
			this.dataGridViewTrials.Name = "dataGridViewTrials";
			this.dataGridViewTrials.RowHeadersVisible = false;
			this.tableLayoutPanelTrials.SetRowSpan(this.dataGridViewTrials, 2);
			this.dataGridViewTrials.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewTrials.ShowEditingIcon = false;
			this.dataGridViewTrials.ShowRowErrors = false;
			this.dataGridViewTrials.Size = new System.Drawing.Size(284, 325);
			this.dataGridViewTrials.TabIndex = 26;
			// 
			// flowLayoutPanelButtonsTrial1
			// 
			this.flowLayoutPanelButtonsTrial1.AutoSize = true;
			this.flowLayoutPanelButtonsTrial1.Controls.Add(this.buttonTrialUp);
			this.flowLayoutPanelButtonsTrial1.Controls.Add(this.buttonTrialDown);
			this.flowLayoutPanelButtonsTrial1.Controls.Add(this.buttonTrialDelete);
			this.flowLayoutPanelButtonsTrial1.Location = new System.Drawing.Point(289, 11);
			this.flowLayoutPanelButtonsTrial1.Margin = new System.Windows.Forms.Padding(5, 11, 5, 0);
			this.flowLayoutPanelButtonsTrial1.Name = "flowLayoutPanelButtonsTrial1";
			this.tableLayoutPanelTrials.SetRowSpan(this.flowLayoutPanelButtonsTrial1, 2);
			this.flowLayoutPanelButtonsTrial1.Size = new System.Drawing.Size(24, 87);
			this.flowLayoutPanelButtonsTrial1.TabIndex = 44;
			// 
			// buttonTrialUp
			// 
			this.buttonTrialUp.Id = "685f6c3b-4fd4-4863-b7ae-67553934a160";
			this.buttonTrialUp.Location = new System.Drawing.Point(0, 0);
			this.buttonTrialUp.Name = "buttonTrialUp";
			this.buttonTrialUp.Size = new System.Drawing.Size(24, 24);
			this.buttonTrialUp.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
			this.buttonTrialUp.TabIndex = 28;
			// 
			// buttonTrialDown
			// 
			this.buttonTrialDown.Id = "dc3b2b04-c3b6-472d-8dd6-6dda3a427c95";
			this.buttonTrialDown.Location = new System.Drawing.Point(0, 29);
			this.buttonTrialDown.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.buttonTrialDown.Name = "buttonTrialDown";
			this.buttonTrialDown.Size = new System.Drawing.Size(24, 24);
			this.buttonTrialDown.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
			this.buttonTrialDown.TabIndex = 29;
			// 
			// buttonTrialDelete
			// 
			this.buttonTrialDelete.Id = "2d7cf549-13f3-448b-af24-06ed5e4a5b3a";
			this.buttonTrialDelete.Location = new System.Drawing.Point(0, 63);
			this.buttonTrialDelete.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.buttonTrialDelete.Name = "buttonTrialDelete";
			this.buttonTrialDelete.Size = new System.Drawing.Size(24, 24);
			this.buttonTrialDelete.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
			this.buttonTrialDelete.TabIndex = 30;
			// 
			// tableLayoutPanelResponse
			// 
			this.tableLayoutPanelResponse.ColumnCount = 2;
			this.tableLayoutPanelResponse.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelResponse.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelResponse.Controls.Add(this.buttonResponseAdd, 0, 1);
			this.tableLayoutPanelResponse.Controls.Add(this.flowLayoutPanelButtonsResponce, 1, 0);
			this.tableLayoutPanelResponse.Controls.Add(this.dataGridViewResponse, 0, 0);
			this.tableLayoutPanelResponse.Location = new System.Drawing.Point(479, 24);
			this.tableLayoutPanelResponse.Name = "tableLayoutPanelResponse";
			this.tableLayoutPanelResponse.RowCount = 2;
			this.tableLayoutPanelResponse.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelResponse.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelResponse.Size = new System.Drawing.Size(554, 303);
			this.tableLayoutPanelResponse.TabIndex = 76;
			this.tableLayoutPanelResponse.Visible = false;
			// 
			// buttonResponseAdd
			// 
			this.buttonResponseAdd.Id = "ad0a7adb-ef35-45a5-9f87-ab17211574e1";
			this.buttonResponseAdd.Location = new System.Drawing.Point(5, 275);
			this.buttonResponseAdd.Margin = new System.Windows.Forms.Padding(5);
			this.buttonResponseAdd.Name = "buttonResponseAdd";
			this.buttonResponseAdd.Size = new System.Drawing.Size(190, 23);
			this.buttonResponseAdd.TabIndex = 32;
			this.buttonResponseAdd.Text = "Add New Response";
			// 
			// flowLayoutPanelButtonsResponce
			// 
			this.flowLayoutPanelButtonsResponce.AutoSize = true;
			this.flowLayoutPanelButtonsResponce.Controls.Add(this.buttonResponseUp);
			this.flowLayoutPanelButtonsResponce.Controls.Add(this.buttonResponseDown);
			this.flowLayoutPanelButtonsResponce.Controls.Add(this.buttonResponseDelete);
			this.flowLayoutPanelButtonsResponce.Location = new System.Drawing.Point(525, 11);
			this.flowLayoutPanelButtonsResponce.Margin = new System.Windows.Forms.Padding(5, 11, 5, 0);
			this.flowLayoutPanelButtonsResponce.Name = "flowLayoutPanelButtonsResponce";
			this.flowLayoutPanelButtonsResponce.Size = new System.Drawing.Size(24, 87);
			this.flowLayoutPanelButtonsResponce.TabIndex = 43;
			// 
			// buttonResponseUp
			// 
			this.buttonResponseUp.Id = "e56b484d-376d-44d8-9397-8ad1a9cc863a";
			this.buttonResponseUp.Location = new System.Drawing.Point(0, 0);
			this.buttonResponseUp.Name = "buttonResponseUp";
			this.buttonResponseUp.Size = new System.Drawing.Size(24, 24);
			this.buttonResponseUp.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
			this.buttonResponseUp.TabIndex = 29;
			// 
			// buttonResponseDown
			// 
			this.buttonResponseDown.Id = "7974d300-86d1-47f5-8e8c-2ca2eaefde4c";
			this.buttonResponseDown.Location = new System.Drawing.Point(0, 29);
			this.buttonResponseDown.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.buttonResponseDown.Name = "buttonResponseDown";
			this.buttonResponseDown.Size = new System.Drawing.Size(24, 24);
			this.buttonResponseDown.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
			this.buttonResponseDown.TabIndex = 30;
			// 
			// buttonResponseDelete
			// 
			this.buttonResponseDelete.Id = "47963693-c5b5-43ed-8382-88a8c4304134";
			this.buttonResponseDelete.Location = new System.Drawing.Point(0, 63);
			this.buttonResponseDelete.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.buttonResponseDelete.Name = "buttonResponseDelete";
			this.buttonResponseDelete.Size = new System.Drawing.Size(24, 24);
			this.buttonResponseDelete.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
			this.buttonResponseDelete.TabIndex = 31;
			// 
			// dataGridViewResponse
			// 
			this.dataGridViewResponse.AllowUserToAddRows = false;
			this.dataGridViewResponse.AllowUserToDeleteRows = false;
			this.dataGridViewResponse.AllowUserToResizeColumns = false;
			this.dataGridViewResponse.AllowUserToResizeRows = false;
			this.dataGridViewResponse.BackgroundColor = System.Drawing.Color.White;
			this.dataGridViewResponse.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dataGridViewResponse.ColumnHeadersHeight = 25;
			this.dataGridViewResponse.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dataGridViewResponse.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridViewResponse.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dataGridViewResponse.GridColor = System.Drawing.Color.LightGray;
			this.dataGridViewResponse.Location = new System.Drawing.Point(0, 0);
			this.dataGridViewResponse.Margin = new System.Windows.Forms.Padding(0);
			this.dataGridViewResponse.Name = "dataGridViewResponse";
			this.dataGridViewResponse.RowHeadersVisible = false;
			this.dataGridViewResponse.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewResponse.ShowEditingIcon = false;
			this.dataGridViewResponse.ShowRowErrors = false;
			this.dataGridViewResponse.Size = new System.Drawing.Size(520, 270);
			this.dataGridViewResponse.TabIndex = 26;
			// 
			// tableLayoutPanelScenario
			// 
			this.tableLayoutPanelScenario.ColumnCount = 2;
			this.tableLayoutPanelScenario.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelScenario.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelScenario.Controls.Add(this.panelTestName, 0, 1);
			this.tableLayoutPanelScenario.Controls.Add(this.flowLayoutPanelButtonsScenario, 1, 0);
			this.tableLayoutPanelScenario.Controls.Add(this.dataGridViewScenario, 0, 0);
			this.tableLayoutPanelScenario.Controls.Add(this.flowLayoutPanelOptionsScenario, 0, 2);
			this.tableLayoutPanelScenario.Location = new System.Drawing.Point(683, 359);
			this.tableLayoutPanelScenario.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelScenario.Name = "tableLayoutPanelScenario";
			this.tableLayoutPanelScenario.RowCount = 3;
			this.tableLayoutPanelScenario.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelScenario.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelScenario.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelScenario.Size = new System.Drawing.Size(350, 384);
			this.tableLayoutPanelScenario.TabIndex = 75;
			this.tableLayoutPanelScenario.Visible = false;
			// 
			// panelTestName
			// 
			this.panelTestName.BorderStyle = (Elegant.Ui.PanelBorderStyle)1;
			this.panelTestName.Controls.Add(this.labelTestTime);
			this.panelTestName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTestName.Location = new System.Drawing.Point(4, 251);
			this.panelTestName.Margin = new System.Windows.Forms.Padding(4);
			this.panelTestName.Name = "panelTestName";
			this.panelTestName.Padding = new System.Windows.Forms.Padding(4);
			this.panelTestName.Size = new System.Drawing.Size(308, 30);
			this.panelTestName.TabIndex = 77;
			this.panelTestName.Text = "panel1";
			// 
			// labelTestTime
			// 
			this.labelTestTime.AutoSize = false;
			this.labelTestTime.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelTestTime.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelTestTime.Location = new System.Drawing.Point(4, 4);
			this.labelTestTime.Name = "labelTestTime";
			this.labelTestTime.Size = new System.Drawing.Size(298, 20);
			this.labelTestTime.TabIndex = 49;
			this.labelTestTime.Text = "New Test: 16 мин 25 сек";
			// 
			// flowLayoutPanelButtonsScenario
			// 
			this.flowLayoutPanelButtonsScenario.AutoSize = true;
			this.flowLayoutPanelButtonsScenario.Controls.Add(this.buttonScenarioUp);
			this.flowLayoutPanelButtonsScenario.Controls.Add(this.buttonScenarioDown);
			this.flowLayoutPanelButtonsScenario.Controls.Add(this.buttonScenarioDelete);
			this.flowLayoutPanelButtonsScenario.Location = new System.Drawing.Point(321, 11);
			this.flowLayoutPanelButtonsScenario.Margin = new System.Windows.Forms.Padding(5, 11, 5, 0);
			this.flowLayoutPanelButtonsScenario.Name = "flowLayoutPanelButtonsScenario";
			this.flowLayoutPanelButtonsScenario.Size = new System.Drawing.Size(24, 88);
			this.flowLayoutPanelButtonsScenario.TabIndex = 45;
			// 
			// buttonScenarioUp
			// 
			this.buttonScenarioUp.Id = "3604a392-fa39-4f9a-9d7c-5c08b9531107";
			this.buttonScenarioUp.Location = new System.Drawing.Point(0, 0);
			this.buttonScenarioUp.Name = "buttonScenarioUp";
			this.buttonScenarioUp.Size = new System.Drawing.Size(24, 24);
			this.buttonScenarioUp.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
			this.buttonScenarioUp.TabIndex = 5;
			// 
			// buttonScenarioDown
			// 
			this.buttonScenarioDown.Id = "c3f2e841-31df-4ac2-b44b-2210f9e0da46";
			this.buttonScenarioDown.Location = new System.Drawing.Point(0, 29);
			this.buttonScenarioDown.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.buttonScenarioDown.Name = "buttonScenarioDown";
			this.buttonScenarioDown.Size = new System.Drawing.Size(24, 24);
			this.buttonScenarioDown.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
			this.buttonScenarioDown.TabIndex = 6;
			// 
			// buttonScenarioDelete
			// 
			this.buttonScenarioDelete.Id = "0413af47-24fe-4dc2-8d87-c2b4f4be6040";
			this.buttonScenarioDelete.Location = new System.Drawing.Point(0, 64);
			this.buttonScenarioDelete.Margin = new System.Windows.Forms.Padding(0, 11, 0, 0);
			this.buttonScenarioDelete.Name = "buttonScenarioDelete";
			this.buttonScenarioDelete.Size = new System.Drawing.Size(24, 24);
			this.buttonScenarioDelete.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
			this.buttonScenarioDelete.TabIndex = 7;
			// 
			// dataGridViewScenario
			// 
			this.dataGridViewScenario.AllowUserToAddRows = false;
			this.dataGridViewScenario.AllowUserToDeleteRows = false;
			this.dataGridViewScenario.AllowUserToResizeColumns = false;
			this.dataGridViewScenario.AllowUserToResizeRows = false;
			this.dataGridViewScenario.BackgroundColor = System.Drawing.Color.White;
			this.dataGridViewScenario.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dataGridViewScenario.ColumnHeadersHeight = 25;
			this.dataGridViewScenario.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dataGridViewScenario.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridViewScenario.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dataGridViewScenario.GridColor = System.Drawing.Color.LightGray;
			this.dataGridViewScenario.Location = new System.Drawing.Point(0, 0);
			this.dataGridViewScenario.Margin = new System.Windows.Forms.Padding(0);
			this.dataGridViewScenario.Name = "dataGridViewScenario";
			this.dataGridViewScenario.RowHeadersVisible = false;
			this.dataGridViewScenario.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewScenario.ShowEditingIcon = false;
			this.dataGridViewScenario.ShowRowErrors = false;
			this.dataGridViewScenario.Size = new System.Drawing.Size(316, 247);
			this.dataGridViewScenario.TabIndex = 24;
			this.dataGridViewScenario.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewScenario_DataError);
			// 
			// flowLayoutPanelOptionsScenario
			// 
			this.flowLayoutPanelOptionsScenario.AutoSize = true;
			this.tableLayoutPanelScenario.SetColumnSpan(this.flowLayoutPanelOptionsScenario, 2);
			this.flowLayoutPanelOptionsScenario.Controls.Add(this.buttonAddTrialToScenario);
			this.flowLayoutPanelOptionsScenario.Controls.Add(this.labelCount);
			this.flowLayoutPanelOptionsScenario.Controls.Add(this.numericUpDownTrialCount);
			this.flowLayoutPanelOptionsScenario.Controls.Add(this.buttonAddTrialCopyToScenario);
			this.flowLayoutPanelOptionsScenario.Controls.Add(this.buttonAddPauseToScenario);
			this.flowLayoutPanelOptionsScenario.Controls.Add(this.btnAddTask);
			this.flowLayoutPanelOptionsScenario.Location = new System.Drawing.Point(0, 285);
			this.flowLayoutPanelOptionsScenario.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanelOptionsScenario.Name = "flowLayoutPanelOptionsScenario";
			this.flowLayoutPanelOptionsScenario.Size = new System.Drawing.Size(278, 99);
			this.flowLayoutPanelOptionsScenario.TabIndex = 47;
			// 
			// buttonAddTrialToScenario
			// 
			this.buttonAddTrialToScenario.Id = "f3381f83-53de-4959-badc-c47fc070b715";
			this.buttonAddTrialToScenario.Location = new System.Drawing.Point(5, 5);
			this.buttonAddTrialToScenario.Margin = new System.Windows.Forms.Padding(5);
			this.buttonAddTrialToScenario.Name = "buttonAddTrialToScenario";
			this.buttonAddTrialToScenario.Size = new System.Drawing.Size(131, 23);
			this.buttonAddTrialToScenario.TabIndex = 43;
			this.buttonAddTrialToScenario.Text = "Add Trial";
			// 
			// labelCount
			// 
			this.labelCount.Location = new System.Drawing.Point(146, 8);
			this.labelCount.Margin = new System.Windows.Forms.Padding(5, 8, 5, 5);
			this.labelCount.Name = "labelCount";
			this.labelCount.Size = new System.Drawing.Size(33, 15);
			this.labelCount.TabIndex = 49;
			this.labelCount.Text = "Count";
			// 
			// buttonAddTrialCopyToScenario
			// 
			this.buttonAddTrialCopyToScenario.Id = "c9d15a08-5555-4a25-934c-ded9c3251804";
			this.buttonAddTrialCopyToScenario.Location = new System.Drawing.Point(5, 38);
			this.buttonAddTrialCopyToScenario.Margin = new System.Windows.Forms.Padding(5);
			this.buttonAddTrialCopyToScenario.Name = "buttonAddTrialCopyToScenario";
			this.buttonAddTrialCopyToScenario.Size = new System.Drawing.Size(131, 23);
			this.buttonAddTrialCopyToScenario.TabIndex = 44;
			this.buttonAddTrialCopyToScenario.Text = "Add Copy";
			// 
			// buttonAddPauseToScenario
			// 
			this.buttonAddPauseToScenario.Id = "ac8a9581-4f66-4482-b7cc-15058fe694f2";
			this.buttonAddPauseToScenario.Location = new System.Drawing.Point(146, 38);
			this.buttonAddPauseToScenario.Margin = new System.Windows.Forms.Padding(5);
			this.buttonAddPauseToScenario.Name = "buttonAddPauseToScenario";
			this.buttonAddPauseToScenario.Size = new System.Drawing.Size(127, 23);
			this.buttonAddPauseToScenario.TabIndex = 50;
			this.buttonAddPauseToScenario.Text = "Add Pause";
			// 
			// btnAddTask
			// 
			this.btnAddTask.Id = "a4ad6c2d-45ed-42aa-a509-4c2c433e0994";
			this.btnAddTask.Location = new System.Drawing.Point(5, 71);
			this.btnAddTask.Margin = new System.Windows.Forms.Padding(5);
			this.btnAddTask.Name = "btnAddTask";
			this.btnAddTask.Size = new System.Drawing.Size(190, 23);
			this.btnAddTask.TabIndex = 51;
			this.btnAddTask.Text = "Add Task";
			// 
			// textBoxERPTestName
			// 
			this.textBoxERPTestName.Id = "df022d04-7a6a-4fcb-8122-843af7166312";
			this.textBoxERPTestName.Location = new System.Drawing.Point(0, 0);
			this.textBoxERPTestName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this.textBoxERPTestName.Name = "textBoxERPTestName";
			this.textBoxERPTestName.Size = new System.Drawing.Size(126, 0);
			this.textBoxERPTestName.TabIndex = 8;
			this.textBoxERPTestName.TextEditorWidth = 120;
			// 
			// numericUpDownTrialCount
			// 
			this.numericUpDownTrialCount.BannerTextStyle = System.Drawing.FontStyle.Regular;
			this.numericUpDownTrialCount.DecimalPlaces = 2;
			this.flowLayoutPanelOptionsScenario.SetFlowBreak(this.numericUpDownTrialCount, true);
			this.numericUpDownTrialCount.Id = "1b3b2177-6f55-4b79-abdd-65fc7bfc74a9";
			this.numericUpDownTrialCount.Increment = new decimal(new int[] {
				5,
				0,
				0,
				65536});
			this.numericUpDownTrialCount.Location = new System.Drawing.Point(189, 5);
			this.numericUpDownTrialCount.Margin = new System.Windows.Forms.Padding(5);
			this.numericUpDownTrialCount.Maximum = new decimal(new int[] {
				1000,
				0,
				0,
				0});
			this.numericUpDownTrialCount.Name = "numericUpDownTrialCount";
			this.numericUpDownTrialCount.ProcessTabAsKey = false;
			this.numericUpDownTrialCount.Size = new System.Drawing.Size(51, 23);
			this.numericUpDownTrialCount.TabIndex = 48;
			this.numericUpDownTrialCount.TextEditorWidth = 28;
			this.numericUpDownTrialCount.Value = new decimal(new int[] {
				50,
				0,
				0,
				65536});
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.HeaderText = "Name";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.HeaderText = "Name";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.HeaderText = "Trial Time";
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			// 
			// dataGridViewTextBoxColumn4
			// 
			this.dataGridViewTextBoxColumn4.HeaderText = "Time After Trial";
			this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			this.dataGridViewTextBoxColumn4.ReadOnly = true;
			// 
			// dataGridViewComboBoxColumn1
			// 
			this.dataGridViewComboBoxColumn1.HeaderText = "Test Trial";
			this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
			this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewComboBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// dataGridViewTextBoxColumn5
			// 
			this.dataGridViewTextBoxColumn5.HeaderText = "№";
			this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
			this.dataGridViewTextBoxColumn5.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn6
			// 
			this.dataGridViewTextBoxColumn6.HeaderText = "Name";
			this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
			// 
			// dataGridViewTextBoxColumn7
			// 
			this.dataGridViewTextBoxColumn7.HeaderText = "ID";
			this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
			// 
			// dataGridViewTextBoxColumn8
			// 
			this.dataGridViewTextBoxColumn8.HeaderText = "Command Time";
			this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
			// 
			// ERPTabControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.CornflowerBlue;
			this.Controls.Add(this.tableLayoutPanelResponse);
			this.Controls.Add(this.tableLayoutPanelScenario);
			this.Controls.Add(this.tableLayoutPanelStimulus);
			this.Controls.Add(this.tableLayoutPanelTrials);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "ERPTabControl";
			this.Size = new System.Drawing.Size(1056, 784);
			this.Tag = "ERP";
			this.tableLayoutPanelStimulus.ResumeLayout(false);
			this.tableLayoutPanelStimulus.PerformLayout();
			this.flowLayoutPanelStimulusOptions.ResumeLayout(false);
			this.flowLayoutPanelStimulusOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
			this.flowLayoutPanelButtonsStimulus.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewStimulus)).EndInit();
			this.tableLayoutPanelStimulusControls.ResumeLayout(false);
			this.tableLayoutPanelStimulusControls.PerformLayout();
			this.tableLayoutPanelTrials.ResumeLayout(false);
			this.tableLayoutPanelTrials.PerformLayout();
			this.flowLayoutPanelTrialOptions.ResumeLayout(false);
			this.flowLayoutPanelTrialOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewTrialsContent)).EndInit();
			this.flowLayoutPanelButtonsTrial2.ResumeLayout(false);
			this.panelTrialName.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewTrials)).EndInit();
			this.flowLayoutPanelButtonsTrial1.ResumeLayout(false);
			this.tableLayoutPanelResponse.ResumeLayout(false);
			this.tableLayoutPanelResponse.PerformLayout();
			this.flowLayoutPanelButtonsResponce.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewResponse)).EndInit();
			this.tableLayoutPanelScenario.ResumeLayout(false);
			this.tableLayoutPanelScenario.PerformLayout();
			this.panelTestName.ResumeLayout(false);
			this.flowLayoutPanelButtonsScenario.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewScenario)).EndInit();
			this.flowLayoutPanelOptionsScenario.ResumeLayout(false);
			this.flowLayoutPanelOptionsScenario.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTrialCount)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Handling DataError stops the grid from raising its default error dialog when a cell
		/// value cannot be formatted or parsed; the handler does nothing, so such errors pass
		/// without notice.
		/// </summary>
		private void dataGridViewScenario_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}
	}
}
