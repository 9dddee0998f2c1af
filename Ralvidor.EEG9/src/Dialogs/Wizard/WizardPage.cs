/*
 * Base class for the pages of a wizard dialog. A page is built with its parameters. Initialize
 * then binds it to the owning WizardDlg, and most context properties (mode, resources, document
 * form, synchronization context, patient data, debug flag) are read through that dialog. Before
 * binding or after Destroy these properties give Empty, null or false. TuneView scales the page
 * once and then runs the TuneViewInternal, Localize and ResizeControls hooks in that order. The
 * transition hooks (BeforeEnter, CanSwitchTo, BeforeLeave, GetFollowingPage) are virtual so
 * derived pages can take part in page switching.
 */
namespace Ralvidor.EEG9.Dialogs.Wizard
{
    using System;
    using System.Drawing;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows.Forms;
    using System.Linq;

    class WizardPage : UserControl
    {
        /// <summary>
        /// Disposed in Dispose(bool) only when it is non-null.
        /// </summary>
        private IContainer components = null;

        public WizardPage()
        {
            InitializeComponent();
        }

        public WizardPageParameters Pars { get; private set; }
        /// <summary>
        /// Pars is left null by the parameterless constructor, and this overload calls it first,
        /// so the Segoe UI font, name and default size are applied here too.
        /// </summary>
        public WizardPage(WizardPageParameters Pars) : this() { this.Pars = Pars; }

        private WizardDlg _ParentDlg = null;
        /// <summary>
        /// Only Initialize assigns this and only Destroy clears it, so every property that reads
        /// through the dialog depends on where the page is in that lifecycle.
        /// </summary>
        protected WizardDlg ParentDlg
        {
            get
            {
                return _ParentDlg;
            }

            private set
            {
                _ParentDlg = value;
            }
        }

        public WizardGlobalMode GlobalMode
        {
            get
            {
                return (null == ParentDlg) ? (WizardGlobalMode.Empty) : (ParentDlg.GlobalMode);
            }
        }

        public Ralvidor.EEG9.Managers.ResourceManager ResMan
        {
            get
            {
                return (null == ParentDlg) ? (null) : (ParentDlg.ResMan);
            }
        }

        internal DocumentForm ParentDocForm
        {
            get
            {
                return (null == ParentDlg) ? (null) : (ParentDlg.ParentDocForm);
            }
        }

        /// <summary>
        /// Gives the dialog's context field, or null while the page is unbound.
        /// </summary>
        public SynchronizationContext SyncContext // for invokes from background threads
        {
            get
            {
                return (null == ParentDlg) ? (null) : (ParentDlg.context);
            }
        }

        public Ralvidor.ObsaNor.PatientInformation patInfo
        {
            get
            {
                return (null == ParentDlg) ? (null) : (ParentDlg.patInfo);
            }
        }

        /// <summary>
        /// False while the page is unbound, so debug styling cannot apply before Initialize.
        /// </summary>
        internal bool DebugMode
        {
            get
            {
                return (null != ParentDlg) && (ParentDlg._DebugMode);
            }
        }

        internal virtual void Initialize(WizardDlg ParentDlg)
        {
            if (DebugMode) { }

            // Must come before InitControlProperties, which reads DebugMode through ParentDlg; in
            // the other order the debug colours and borders would never be applied.
            this.ParentDlg = ParentDlg;
            InitControlProperties();
        }

        /// <summary>
        /// Unscaled size; InitControlProperties passes each dimension through
        /// SizingAndSpacing.ScaledPixels to set layoutPanel.AutoScrollMinSize, and an override
        /// changes the minimum scroll area.
        /// </summary>
        protected virtual Size GetAutoScrollSize()
        {
            return new Size(600, 570);
        }

        internal virtual void Deinitialize(bool CancelMode)
        {
        }

        /// <summary>
        /// Disposes each child of layoutPanel and then the panel, then clears Pars and ParentDlg;
        /// after that, ToString gives the no-Pars text and the context properties give null or
        /// Empty.
        /// </summary>
        public virtual void Destroy()
        {
            if (DebugMode) { }
            if (null != layoutPanel)
            {
                foreach (Control Ctrl in layoutPanel.Controls)
                {
                    IDisposable DispCtrl = Ctrl as IDisposable;
                    if (null != DispCtrl)
                    {
                        DispCtrl.Dispose();
                    }
                }
                layoutPanel.Dispose();
            }

            this.Pars = null;
            this.ParentDlg = null;
        }

        /// <summary>
        /// Styled by InitControlProperties only if a derived page has assigned it before Initialize
        /// runs.
        /// </summary>
        public TableLayoutPanel layoutPanel { get; protected set; }
        public Elegant.Ui.ToggleButton Button { get; set; }

        protected virtual void InitControlProperties()
        {
            this.AutoScroll = false;
            this.AutoSize = false;
            this.Dock = DockStyle.Fill;
            // The page starts hidden; this method never makes it visible.
            this.Visible = false;
            this.BackColor = Color.Transparent;

            if (null != layoutPanel)
            {
                layoutPanel.AutoScroll = true;
                layoutPanel.AutoSize = false;
                layoutPanel.Dock = DockStyle.Fill;
                layoutPanel.Visible = true;

                Color color = Skin.GetPanelBackColor();
                layoutPanel.BackColor = color;

                // In debug mode the skin colour is replaced by Aqua and the cells get single
                // borders, which makes the table layout visible.
                if (DebugMode)
                {
                    layoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
                    layoutPanel.BackColor = Color.Aqua;
                }

                var AutoScrollSizeX = GetAutoScrollSize();
                layoutPanel.AutoScrollMinSize = new Size(
                    SizingAndSpacing.ScaledPixels(AutoScrollSizeX.Width),
                    SizingAndSpacing.ScaledPixels(AutoScrollSizeX.Height));
            }
        }

        /// <summary>
        /// ResumeLayout runs in finally, so layout is resumed even if a hook throws; passing false
        /// skips an immediate layout pass.
        /// </summary>
        public virtual void TuneView()
        {
            if (DebugMode) { }
            try
            {
                SuspendLayout();

                // PageScaled means that repeated TuneView calls apply DPI scaling only once, while
                // the three hooks run on every call.
                if (!PageScaled)
                {
                    SizingAndSpacing.ScaleFormDpi(this);
                    PageScaled = true;
                }

                TuneViewInternal();
                Localize();
                ResizeControls();
            }
            finally { ResumeLayout(false); }
        }

        protected bool PageScaled = false;

        /// <summary>
        /// With DataIndex 0 and caption "Electrode" the result is "Electrode #1"; with a null Pars
        /// or a DataIndex of -1 the caption is returned unchanged.
        /// </summary>
        public string GetCaption(string caption)
        {
            if (Pars != null && Pars.PageKind.DataIndex != -1)
                return string.Format("{0} #{1}", caption, Pars.PageKind.DataIndex + 1);
            else
                return caption;
        }

        public virtual void TuneViewInternal()
        {
            if (DebugMode) { }
        }

        protected virtual void Localize()
        {
        }

        protected virtual void ResizeControls()
        {
            if (DebugMode) { }
        }

        #region Transition between wizard pages

        public virtual void BeforeEnter()
        {
            if (DebugMode) { }
        }

        public virtual void AfterEnter()
        {
        }

        /// <summary>
        /// The page's own kind and Quit are always allowed, and other kinds are decided by the
        /// dialog; this needs a non-null Pars and a bound ParentDlg.
        /// </summary>
        public virtual bool CanSwitchTo(WizardPageKind _Kind)
        {
            if (_Kind == Pars.PageKind) { return true; }
            if (_Kind == WizardPageKind.Quit) { return true; }

            return ParentDlg.GetPageAvailableState(_Kind);
        }

        public virtual void TransferSettingFromControls()
        {
            if (DebugMode) { }
        }

        public virtual bool CheckSettings(bool ShowMessagesEnabled)
        {
            if (DebugMode) { }
            return true;
        }

        public virtual void BeforeLeave(WizardPageKind NextPageKind, SwitchPageMode Mode)
        {
            if (DebugMode) { }
            // On Cancel the control values are not written back to the settings; an override
            // should call base to keep this behaviour.
            if (Mode != SwitchPageMode.Cancel) { TransferSettingFromControls(); }
        }

        /// <summary>
        /// The base version keeps the requested page; derived pages can override it to send the
        /// wizard somewhere else.
        /// </summary>
        public virtual WizardPageKind GetFollowingPage(
            WizardPageKind OldPageKind,
            WizardPageKind NewPageKind,
            SwitchPageMode Mode)
        {
            if (DebugMode) { }
            return NewPageKind;
        }
        #endregion

        /// <summary>
        /// The getter is private, so derived pages can only set this flag and can read it only
        /// through InteractionSuspended.
        /// </summary>
        protected bool ControlsUpdating { private get; set; }

        /// <summary>
        /// True while any of the three flags is set, so handlers can ignore control changes that
        /// the code makes itself.
        /// </summary>
        protected bool InteractionSuspended
        {
            get
            {
                return ControlsUpdating || SwitchingPage || Closing;
            }
        }

        private bool Closing = false;

        bool SwitchingPage = false;

        public virtual void UpdateButtons()
        {
            if (DebugMode) { }

            // ControlsUpdating is cleared in finally, so the flag cannot stay set if an override's
            // update code throws.
            try
            {
                ControlsUpdating = true;

            }
            finally
            {
                ControlsUpdating = false;
            }
        }

        /// <summary>
        /// At runtime base background painting is skipped; in the designer it draws as usual.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (this.DesignMode)
            {
                base.OnPaintBackground(pevent);
            }
        }

        /// <summary>
        /// Null until PrepareBriefPatData runs; each call builds a new list.
        /// </summary>
        protected List<uint> PatInfoBriefCodeList;
        protected void PrepareBriefPatData()
        {
            PatInfoBriefCodeList = new List<uint>();

            // The codes are added in a fixed order: name, gender, birth date.
            PatInfoBriefCodeList.Add((uint)Ralvidor.CommonData.PatInfoID.Name);
            PatInfoBriefCodeList.Add((uint)Ralvidor.CommonData.PatInfoID.Gender);
            PatInfoBriefCodeList.Add((uint)Ralvidor.CommonData.PatInfoID.BirthDate);
        }

        /// <summary>
        /// Makes the grid read-only with single full-row selection, no user-added rows and
        /// clipboard copy disabled, so cells change only through code.
        /// </summary>
        protected void SetGridOptions(DataGridView grid)
        {
            grid.Dock = DockStyle.Fill;
            grid.Margin = new Padding(28, 0, 14, 7);
            grid.CellBorderStyle = DataGridViewCellBorderStyle.Single;
            grid.GridColor = Color.LightGray;
            grid.BorderStyle = BorderStyle.Fixed3D;
            grid.ColumnHeadersVisible = true;
            grid.BackgroundColor = Color.White;
            grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            grid.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToOrderColumns = false;
            grid.AllowUserToResizeRows = false;
            grid.AllowUserToResizeColumns = true;
            grid.RowHeadersVisible = false;
            grid.MultiSelect = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.ReadOnly = true;
            grid.EditMode = DataGridViewEditMode.EditProgrammatically;
        }

        public override string ToString()
        {
            // With no parameters it returns "- no Pars", which keeps ToString usable after
            // Destroy.
            return (null != Pars) ? (Pars.ToString()) : ("- no Pars");
        }

        /// <summary>
        /// Releases the components container when disposing, then defers to the base UserControl.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Name = "WizardPage";
            this.Size = new Size(469, 385);
            this.ResumeLayout(false);
        }
    }
}
