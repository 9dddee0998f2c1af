/*
 * Base WinForms dialog for editing a presenter's media-switcher settings through up to two
 * PresenterMediaSwitcherControl instances: a primary one in row 0 of the main table and a
 * secondary one in row 3 that is set up as Rest. The constructor decides which controls exist.
 * Setup then clones the incoming parameter objects, binds them to the controls, fixes row heights
 * and localizes. OK and Apply run SaveParameters and then the AcceptAction callback, and callers
 * read results with GetResultPars and GetResultCommonPars. Callers must call Setup before showing
 * the dialog, then Destroy and Dispose afterwards, as ShowRestSettingsDialog does. Window bounds
 * are restored on Load and stored on FormClosing under a key chosen from the presenter type.
 */
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.Parameters;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
	public abstract class PresenterSettingsDlg : Form, IPresenterParametersDlg
	{
		/// <summary>
		/// Builds only the designer controls; no switcher control is created, and PType keeps its
		/// default value.
		/// </summary>
		internal PresenterSettingsDlg()
		{
			InitializeComponent();
		}

        /// <summary>
        /// The fields are set before CreateControls because it reads them, and InitializeComponent
        /// runs first because CreateControls adds the switchers to tableLayoutPanelMain.
        /// </summary>
        internal PresenterSettingsDlg(BioFeedbackPresenterType PType, BioFeedbackPresenterType MasterPType, Boolean PrimaryEnabled, Boolean SecondaryEnabled)
        {
            this.PType = PType;
            this.PrimaryEnabled = PrimaryEnabled;
            this.SecondaryEnabled = SecondaryEnabled;

            InitializeComponent();

            // Replaces the designer minimum of 500x200 with 550x450 for dialogs that carry
            // switcher controls.
            MinimumSize = new Size(550, 450);

            CreateControls(MasterPType);
        }

        /// <summary>
        /// Virtual hook; by default it builds the controls from the flags given to the constructor.
        /// </summary>
        protected virtual void CreateControls(BioFeedbackPresenterType MasterPType)
        {
            CreateControls(PrimaryEnabled, SecondaryEnabled, MasterPType);
        }

        /// <summary>
        /// A disabled control's field stays null, and every later method checks for null before
        /// using it.
        /// </summary>
        protected void CreateControls(Boolean PrimaryEnabled, Boolean SecondaryEnabled, BioFeedbackPresenterType MasterPType)
        {
            if (PrimaryEnabled)
            {
                switcherControl = new PresenterMediaSwitcherControl();
            }

            if (SecondaryEnabled)
            {
                switcherControlRest = new PresenterMediaSwitcherControl();
                // The secondary control gets the presenter type of the dialog that opened it;
                // ShowRestSettingsDialog passes its own PType here.
                switcherControlRest.MasterPType = MasterPType;
            }

            // see: http://stackoverflow.com/questions/7310407/displaying-and-removing-a-usercontrol-error/7310505#7310505

            // Создаем дополнительные управляющие элементы без отрисовки и обновления.
            // Иначе есть шанс, что будут видны промежуточные элементы, - их параметры еще не установлены.
            // Также возможны артефакты масштабирования.

            try
            {
                SuspendLayout();
                tableLayoutPanelMain.SuspendLayout();

                if (switcherControl != null)
                {
                    switcherControl.tableLayoutPanelMain.SuspendLayout();
                    switcherControl.SuspendLayout();
                    switcherControl.Dock = DockStyle.Top;
                    // The primary switcher fills row 0 and the secondary fills row 3, each
                    // spanning both columns. The button panel stays in row 6.
                    tableLayoutPanelMain.Controls.Add(switcherControl, 0, 0);
                    tableLayoutPanelMain.SetColumnSpan(switcherControl, 2);
                }

                if (switcherControlRest != null)
                {
                    switcherControlRest.tableLayoutPanelMain.SuspendLayout();
                    switcherControlRest.SuspendLayout();
                    switcherControlRest.Dock = DockStyle.Top;
                    tableLayoutPanelMain.Controls.Add(switcherControlRest, 0, 3);
                    tableLayoutPanelMain.SetColumnSpan(switcherControlRest, 2);
                }
            }
            finally
            {
                // Runs in finally so that layout is turned back on even if adding a control
                // throws; passing true runs the deferred layout at once.
                ResumeLayout(true);
                tableLayoutPanelMain.ResumeLayout(true);

                if (switcherControl != null)
                {
                    switcherControl.tableLayoutPanelMain.ResumeLayout(true);
                    switcherControl.ResumeLayout(true);
                }

                if (switcherControlRest != null)
                {
                    switcherControlRest.tableLayoutPanelMain.ResumeLayout(true);
                    switcherControlRest.ResumeLayout(true);
                }
            }
        }

        /// <summary>
        /// Kept separate from Dispose; ShowRestSettingsDialog calls Destroy first and Dispose after
        /// it.
        /// </summary>
        public virtual void Destroy()
        {
            if (switcherControl != null)
            {
                switcherControl.Destroy();
            }

            if (switcherControlRest != null)
            {
                switcherControlRest.Destroy();
            }
        }

        /// <summary>
        /// Returns a new clone on each call, so later edits in the dialog don't change what the
        /// caller got. It throws if Setup never stored Pars.
        /// </summary>
        public PresenterParametersMediaSwitcher GetResultPars()
        {
            return Pars.Clone() as PresenterParametersMediaSwitcher;
        }

        public PresenterParametersCommon GetResultCommonPars()
        {
            return CommonPars.Clone() as PresenterParametersCommon;
        }

        /// <summary>
        /// Description is stored first, so a false return for a null Pars or CommonPars still
        /// leaves Description set, while the controls stay unbound. Both inputs are cloned, so
        /// edits touch only the dialog's copies until AcceptAction hands them back.
        /// </summary>
        public virtual Boolean Setup(PresenterDescription Description, PresenterParametersMediaSwitcher Pars, PresenterParametersCommon CommonPars, Action AcceptAction)
        {
            this.Description = Description;

            if (Pars != null)
            {
                this.Pars = Pars.Clone() as PresenterParametersMediaSwitcher;
            }
            else
            {
                return false;
            }

            if (CommonPars != null)
            {
                this.CommonPars = CommonPars.Clone() as PresenterParametersCommon;
            }
            else
            {
                return false;
            }

            // Works on the two clones, so the objects the caller passed in are not given to this
            // call.
            this.CommonPars.InheritSecondaryPlayLists(this.Pars);

            this.AcceptAction = AcceptAction;

            // Must come before the row-style changes and TuneView, because it runs
            // switcherControl.Setup, which fills the controls those steps size.
            InitControls();

            if (switcherControl != null)
            {
                // сбросить как-нибудь вот этот бардак

                for (Int32 RI = 0; RI < 17; RI++)
                {
                    switcherControl.tableLayoutPanelMain.RowStyles[RI].SizeType = SizeType.AutoSize;
                    switcherControl.tableLayoutPanelMain.RowStyles[RI].Height = 0;
                }

                // For example, a MusicFilter dialog whose options are hidden ends with row 0 fixed
                // at 7 px, row 7 fixed at 14 px and every other row auto-sized.
                if (PType == BioFeedbackPresenterType.CognitiveStimulation)
                {
                    if (switcherControl.OptionsVisible == false)
                    {
                        // там глюк с пустым контролом, заставю сжиматься до минимума
                        switcherControl.tableLayoutPanelMain.RowStyles[7].Height = 14;
                        switcherControl.tableLayoutPanelMain.RowStyles[7].SizeType = SizeType.Absolute;
                    }
                }
                else if (PType == BioFeedbackPresenterType.MusicFilter)
                {
                    switcherControl.tableLayoutPanelMain.RowStyles[0].Height = 7;
                    switcherControl.tableLayoutPanelMain.RowStyles[0].SizeType = SizeType.Absolute;

                    if (switcherControl.OptionsVisible == false)
                    {
                        // там глюк с пустым контролом, заставлю сжиматься до минимума
                        switcherControl.tableLayoutPanelMain.RowStyles[7].Height = 14;
                        switcherControl.tableLayoutPanelMain.RowStyles[7].SizeType = SizeType.Absolute;
                    }
                }
                else if ((PType == BioFeedbackPresenterType.eLORETA) || (PType == BioFeedbackPresenterType.SpecificEEGNeuroFeedback))
                {
                    // глюк с пустыми контрола убираем
                    switcherControl.tableLayoutPanelMain.RowStyles[0].Height = 7;
                    switcherControl.tableLayoutPanelMain.RowStyles[0].SizeType = SizeType.Absolute;
                    switcherControl.tableLayoutPanelMain.RowStyles[7].Height = 28;
                    switcherControl.tableLayoutPanelMain.RowStyles[7].SizeType = SizeType.Absolute;
                }
                else
                {
                    // все остальные глюки убираем
                    switcherControl.tableLayoutPanelMain.RowStyles[0].Height = 7;
                    switcherControl.tableLayoutPanelMain.RowStyles[0].SizeType = SizeType.Absolute;
                }
            }

            if (switcherControlRest != null)
            {
                // сбросить как-нибудь вот этот бардак

                for (Int32 RI = 0; RI < 17; RI++)
                {
                    switcherControlRest.tableLayoutPanelMain.RowStyles[RI].SizeType = SizeType.AutoSize;
                    switcherControlRest.tableLayoutPanelMain.RowStyles[RI].Height = 0;
                }

                // The secondary control's top row is fixed at 7 px in a Rest dialog and at 12 px
                // in any other.
                if (PType == BioFeedbackPresenterType.Rest)
                {
                    // глюк с пустыми контрола убираем

                    switcherControlRest.tableLayoutPanelMain.RowStyles[0].SizeType = SizeType.Absolute;
                    switcherControlRest.tableLayoutPanelMain.RowStyles[0].Height = 7;
                }
                else
                {
                    // глюк с пустыми контрола убираем

                    switcherControlRest.tableLayoutPanelMain.RowStyles[0].SizeType = SizeType.Absolute;
                    switcherControlRest.tableLayoutPanelMain.RowStyles[0].Height = 12;
                }
            }

            TuneView();
            UpdateButtons();

            // The rest-parameters button shows only in a non-Rest dialog that has no secondary
            // control of its own. The nested dialog that ShowRestSettingsDialog opens (Rest,
            // secondary on) therefore hides it.
            buttonRestParams.Visible = ((PType != BioFeedbackPresenterType.Rest) && (SecondaryEnabled == false));
            // Cleared so the dialog opens with no result, whatever a designer button or an earlier
            // run left.
            DialogResult = DialogResult.None;

            return true;
        }

        /// <summary>
        /// The primary control is bound to Pars with the audio and picture flags from Pars.Flags.
        /// The secondary control is always bound as Rest to CommonPars, but its flags come from
        /// Pars.SecondaryFlags.
        /// </summary>
        public virtual void InitControls()
        {
            if (switcherControl != null)
            {
                switcherControl.Setup(PType, Pars, Pars.Flags.AudioEnabled(), Pars.Flags.PictureEnabled());
            }

            if (switcherControlRest != null)
            {
                switcherControlRest.Setup(BioFeedbackPresenterType.Rest, CommonPars, Pars.SecondaryFlags.AudioEnabled(), Pars.SecondaryFlags.PictureEnabled());
            }

            // Puts the rest button first in tab order with OK, Cancel and Apply after it, and
            // gives OK the initial focus.
            buttonRestParams.TabIndex = 0;
            buttonSave.TabIndex = 2;
            buttonCancel.TabIndex = 3;
            buttonApply.TabIndex = 4;

            buttonSave.Select();
        }

        protected virtual void UpdateButtons()
        {
        }

        /// <summary>
        /// Setup calls this on every run, so PageScaled makes the DPI scaling happen only once per
        /// form. Localize runs before ResizeControls, so sizing sees the final texts.
        /// </summary>
        protected virtual void TuneView()
        {
            try
            {
                SuspendLayout();
                if (PageScaled == false)
                {
                    // учитываем масштабирование при подстройке интерфейса
                    SizingAndSpacing.ScaleFormDpi(this);
                    PageScaled = true;
                }

                Localize();

                tableLayoutPanelMain.BackColor = Color.Transparent;
                tableLayoutPanelButtons.BackColor = Color.Transparent;
                BackColor = Skin.GetPanelBackColor();

                ResizeControls();
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Picks the title in this order: test mode, then Rest, then the item's name, then the type
        /// name. For example, a name of "Alpha" gives "Title (Alpha)", and an empty name for
        /// MusicFilter gives "Title [MusicFilter]". Description must already be set unless one of
        /// the first two branches returns.
        /// </summary>
        protected virtual void LocalizeTitle()
        {
            if (Program.TestModeEnabled)
            {
                Text = Strings.Biofeedback_SettingsDlg_Title + " [" + PType.ToString() + "]";
                return;
            }

            if (PType == BioFeedbackPresenterType.Rest)
            {
                Text = Strings.Biofeedback_SettingsDlgRest_Title;
                return;
            }

            var ItemName = Description.Parameters.Name;
            if (String.IsNullOrEmpty(ItemName) == false)
            {
                Text = $"{Strings.Biofeedback_SettingsDlg_Title} ({ItemName})";
            }
            else
            {
                Text = Strings.Biofeedback_SettingsDlg_Title + " [" + PType.ToString() + "]";
            }
        }

        protected virtual void Localize()
        {
            if (switcherControl != null)
            {
                switcherControl.Localize();
            }

            if (switcherControlRest != null)
            {
                switcherControlRest.Localize();
            }

            LocalizeTitle();

            buttonRestParams.Text = Strings.Biofeedback_SettingsDlg_buttonRestSettings_Text;
            buttonRestParams.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_buttonRestSettings_Tip;

            buttonSave.Text = CommonStrings.Common_OK;
            buttonCancel.Text = CommonStrings.Common_Cancel;
            buttonApply.Text = CommonStrings.Common_Apply;

            buttonSave.ScreenTip.Text = Strings.ApplicationOptionsDlg_buttonOK_Tip;
            buttonCancel.ScreenTip.Text = Strings.ApplicationOptionsDlg_buttonCancel_Tip;
            buttonApply.ScreenTip.Text = Strings.ApplicationOptionsDlg_ButtonApplyElements_Tip;
        }

        protected virtual void ResizeControls()
        {
            if (switcherControl != null)
            {
                switcherControl.ResizeControls();
            }

            if (switcherControlRest != null)
            {
                switcherControlRest.ResizeControls();
            }

            SizingAndSpacing.SetButtonBaseWidth(buttonRestParams, false, 75);
        }

        /// <summary>
        /// Maps the presenter type to the key under which the window bounds are saved. Every type
        /// not listed shares DlgBioFeedbackSettings.
        /// </summary>
        protected WindowsBoundsType GetWindowType()
        {
            switch (PType)
            {
                case BioFeedbackPresenterType.CognitiveStimulation:
                    return WindowsBoundsType.DlgSourceLocalizationSettings;

                case BioFeedbackPresenterType.MusicFilter:
                    return WindowsBoundsType.DlgArtifactActionSettings;

                case BioFeedbackPresenterType.Rest:
                    return WindowsBoundsType.DlgBioFeedbackRestSettings;

                default:
                    return WindowsBoundsType.DlgBioFeedbackSettings;
            }
        }

        private void MediaSwitcherSettingsDlg_Load(object sender, EventArgs e)
        {
            var WindowType = GetWindowType();
            // Used when no bounds are saved for this key; it is passed along with the system scale
            // factor.
            var DefaultBounds = new Rectangle(0, 0, 700, 430);

            Config.Data.LayoutPar.ApplyWindowsBoundsAttributes(this, WindowType, DefaultBounds, SizingAndSpacing.systemScaleFactor);
        }

        private void MediaSwitcherSettingsDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            var WindowType = GetWindowType();
            Config.Data.LayoutPar.StoreWindowsBoundsAttributes(this, WindowType, false);
        }

        /// <summary>
        /// The base keeps nothing and returns true; derived dialogs override it to write their
        /// controls into Pars and CommonPars.
        /// </summary>
        protected virtual Boolean SaveParameters()
        {
            return true;
        }

        protected void ApplySettings()
        {
            // Parameters are saved before AcceptAction runs, so the callback sees the updated
            // state.
            SaveParameters();

            if (AcceptAction != null)
            {
                AcceptAction();
            }
        }

        /// <summary>
        /// The designer also gives this button DialogResult.OK, so the modal caller sees OK after
        /// Close.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            ApplySettings();
            Close();
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            ApplySettings();
        }

        private void buttonRestParams_Click(object sender, EventArgs e)
        {
            ShowRestSettingsDialog();
        }

        /// <summary>
        /// Opens a nested Rest dialog with only the secondary control, passing this dialog's PType
        /// as the master. It works on the current Pars and CommonPars, which its own Setup clones
        /// again.
        /// </summary>
        private void ShowRestSettingsDialog()
        {
            // Returns before the nested dialog is built.
            if (CommonPars == null)
            {
                return;
            }

            var restdescription = Program.PresDescriptionList.GetItem(BioFeedbackPresenterType.Rest);
            var dlg = new MediaSwitcherSettingsDlg(BioFeedbackPresenterType.Rest, PType, false, true);
            // Can run more than once while the nested dialog is open, since Apply calls it as well
            // as OK. Each run replaces this dialog's Pars and CommonPars with fresh clones of the
            // nested results, marks both library items Modified and refreshes the secondary
            // control.
            Action AcceptAction = () =>
            {
                Pars = dlg.GetResultPars();
                Description.Parameters.Status = LibraryItemStatus.Modified;

                CommonPars = dlg.GetResultCommonPars();
                restdescription.Parameters.Status = LibraryItemStatus.Modified;

                if (switcherControlRest != null)
                {
                    switcherControlRest.UpdateControls(CommonPars);
                }
            };

            try
            {
                // If Setup returns false, the dialog is not shown, but the finally block still
                // cleans it up.
                if (dlg.Setup(restdescription, Pars, CommonPars, AcceptAction))
                {
                    dlg.ShowDialog();
                }
            }
            finally
            {
                // Destroy runs even if Setup or ShowDialog throws. The dialog is then disposed
                // here.
                dlg.Destroy();
                dlg.Dispose();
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

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Builds the fixed layout: a seven-row main table whose row 5 takes the spare height and
		/// whose auto-sized row 6 holds the button panel. The Cyan back color set here is replaced
		/// with Transparent in the constructor of the derived dialog and again in TuneView.
		/// </summary>
		private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.buttonRestParams = new Elegant.Ui.Button();
            this.buttonSave = new Elegant.Ui.Button();
            this.buttonCancel = new Elegant.Ui.Button();
            this.buttonApply = new Elegant.Ui.Button();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tableLayoutPanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Cyan;
            this.tableLayoutPanelMain.ColumnCount = 2;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelButtons, 0, 6);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 7;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(534, 165);
            this.tableLayoutPanelMain.TabIndex = 53;
            // 
            // tableLayoutPanelButtons
            // 
            this.tableLayoutPanelButtons.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.SetColumnSpan(this.tableLayoutPanelButtons, 2);
            this.tableLayoutPanelButtons.ColumnCount = 5;
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.Controls.Add(this.buttonRestParams, 0, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonSave, 2, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonCancel, 3, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonApply, 4, 0);
            this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanelButtons.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 130);
            this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
            this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            this.tableLayoutPanelButtons.RowCount = 1;
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelButtons.Size = new System.Drawing.Size(520, 35);
            this.tableLayoutPanelButtons.TabIndex = 0;
            // 
            // buttonRestParams
            // 
            this.buttonRestParams.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buttonRestParams.Id = "20ce60e4-2623-433b-a3fe-65ffb4d9d1b1";
            this.buttonRestParams.Location = new System.Drawing.Point(14, 0);
            this.buttonRestParams.Margin = new System.Windows.Forms.Padding(14, 0, 0, 11);
            this.buttonRestParams.Name = "buttonRestParams";
            this.buttonRestParams.Size = new System.Drawing.Size(121, 23);
            this.buttonRestParams.TabIndex = 6;
            this.buttonRestParams.Text = "_Rest Params...";
            this.buttonRestParams.Click += new System.EventHandler(this.buttonRestParams_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSave.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buttonSave.Id = "833928d3-e4a7-401e-9e53-35f12b13fbfc";
            this.buttonSave.Location = new System.Drawing.Point(281, 0);
            this.buttonSave.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 3;
            this.buttonSave.Text = "_OK";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buttonCancel.Id = "c50ef53a-8dcc-4d81-8569-ba1a61a9d193";
            this.buttonCancel.Location = new System.Drawing.Point(363, 0);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "_Cancel";
            // 
            // buttonApply
            // 
            this.buttonApply.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buttonApply.Id = "64af5cf3-8c0b-4bf4-881a-18caa15bc542";
            this.buttonApply.Location = new System.Drawing.Point(445, 0);
            this.buttonApply.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 5;
            this.buttonApply.Text = "_Apply";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // PresenterSettingsDlg
            // 
            this.AcceptButton = this.buttonSave;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(534, 165);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 200);
            this.Name = "PresenterSettingsDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "EEG Studio";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MediaSwitcherSettingsDlg_FormClosing);
            this.Load += new System.EventHandler(this.MediaSwitcherSettingsDlg_Load);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Copied from the constructor; they decide whether switcherControl and switcherControlRest
        /// are created.
        /// </summary>
        protected Boolean PrimaryEnabled;
        protected Boolean SecondaryEnabled;
        protected BioFeedbackPresenterType PType;
        protected PresenterMediaSwitcherControl switcherControl;
        protected PresenterMediaSwitcherControl switcherControlRest;
        /// <summary>
        /// May be null; ApplySettings checks for it before calling.
        /// </summary>
        protected Action AcceptAction;
        /// <summary>
        /// Working copies owned by the dialog; they are replaced on Setup and by the nested Rest
        /// dialog's accept callback.
        /// </summary>
        protected PresenterParametersMediaSwitcher Pars;
        protected PresenterParametersCommon CommonPars;
        protected PresenterDescription Description;
        /// <summary>
        /// Set once the DPI scaling has run, so that later TuneView calls skip it.
        /// </summary>
        private Boolean PageScaled;
        protected TableLayoutPanel tableLayoutPanelMain;
        protected TableLayoutPanel tableLayoutPanelButtons;
        protected Elegant.Ui.Button buttonSave;
        protected Elegant.Ui.Button buttonCancel;
        protected Elegant.Ui.Button buttonApply;
        protected Elegant.Ui.Button buttonRestParams;
    }
}
