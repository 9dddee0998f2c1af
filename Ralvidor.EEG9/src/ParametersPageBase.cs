/*
 * Base user control for option-dialog pages. It applies paint styles and, through the virtual
 * GetTableLayoutPanel and GetMinScrollSize hooks, gives a derived page's layout table scaled
 * scroll and minimum sizes. The owning dialog drives each page through virtual lifecycle hooks
 * that derived pages override. SessionStarted must run first, because it stores the shared session
 * data that InteractionSuspended reads. Edit flags build up by OR-ing until ResetEditLevel clears
 * them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
    internal class ParametersPageBase : UserControl
    {
        /// <summary>
        /// Null until SessionStarted runs, so InteractionSuspended and SaveConfigParameters fail if
        /// called before that.
        /// </summary>
        protected ApplOptSessionSharedData AppSharedData;
        protected bool PageScaled;
        protected bool ControlsUpdating;
        bool SwitchingPage;
        /// <summary>
        /// Counts EditChanged calls since the last ResetEditLevel.
        /// </summary>
        int EditCounts;
        /// <summary>
        /// Bitwise union of every level passed to EditChanged since the last reset.
        /// </summary>
        PageEditLevel _EditLevel;
        private IContainer components;

        internal ParametersPageBase()
        {
            // This virtual call runs a derived GetTableLayoutPanel before the derived constructor
            // body, so an override that returns a field still unset yields null and the table step
            // is skipped.
            SetDefaultPageControlParameters();
        }

        public void SetDefaultPageControlParameters()
        {
            SetStyle(ControlStyles.ResizeRedraw, false);
            // Opaque with AllPaintingInWmPaint skips the separate background erase, so all drawing
            // happens in the paint message.
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            AutoScroll = false;
            AutoSize = false;
            BackColor = Color.Transparent;
            DoubleBuffered = false;
            MinimumSize = new Size(0, 0);
            TableLayoutPanel tableLayoutPanel = GetTableLayoutPanel();
            if (null != tableLayoutPanel)
            {
                tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowOnly;
                tableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;
                tableLayoutPanel.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
                tableLayoutPanel.AutoScroll = true;
                tableLayoutPanel.AutoSize = false;
                tableLayoutPanel.BackgroundImageLayout = ImageLayout.None;
                Size minScrollSize = GetMinScrollSize();
                // The sizes come unscaled from GetMinScrollSize and are converted here, so
                // overrides give design-pixel values.
                tableLayoutPanel.AutoScrollMinSize = new Size(SizingAndSpacing.ScaledPixels(minScrollSize.Width), SizingAndSpacing.ScaledPixels(minScrollSize.Height));
                tableLayoutPanel.MinimumSize = new Size(SizingAndSpacing.ScaledPixels(450), SizingAndSpacing.ScaledPixels(400));
            }
        }

        /// <summary>
        /// Mono's table sizes its auto-size columns before its percent columns, so a control that
        /// spans both gives the auto-size column its whole width (the page's grids and fields would
        /// keep a few pixels or stand past its edge): the spanning controls take the width of their cells.
        /// </summary>
        internal static void FitSpanningControls(params Control[] spanning)
        {
            foreach (Control control in spanning)
            {
                // AutoSize goes off first; otherwise the control would replace the zero width with
                // its preferred size.
                control.AutoSize = false;
                control.Width = 0;
            }
        }

        /// <summary>
        /// The default is 500 by 500 design pixels; pages override it to change when the table's
        /// scroll bars appear.
        /// </summary>
        protected virtual Size GetMinScrollSize()
        {
            return new Size(500, 500);
        }

        #region Page configuration

        public PageID ID { get; private set; }

        public virtual TableLayoutPanel GetTableLayoutPanel() { return null; }
        #endregion

        #region Implement access to this page by owner or others
        internal virtual void SessionStarted(ApplOptSessionSharedData AppSharedData)
        {
            this.AppSharedData = AppSharedData;
        }
        public virtual void SessionOver() { }

        public virtual void InitializePage() { }

        public virtual void BeforePageEnter(bool Initialiation) { }
        public virtual void AfterPageEnter() { }

        public virtual void BeforePageLeave() { }

        /// <summary>
        /// True while controls are being updated, pages are switching, or the options state is
        /// Closing.
        /// </summary>
        protected bool InteractionSuspended
        {
            get {
                return ControlsUpdating || SwitchingPage || AppSharedData.State == AppOptionsState.Closing;
            }
        }

        public virtual void BeginPageSwitch()
        {
            SwitchingPage = true;
        }

        public virtual void EndPageSwitch()
        {
            SwitchingPage = false;
        }

        public virtual void TuneView()
        {
            MessageBox.Show("TuneViewBase");
        }
        public virtual void SaveConfigParameters()
        {
            AppSharedData.ComplexUpdateSelectorScope |= Ralvidor.CommonData.SelectorScope.None;
        }

        public virtual bool CanSave(bool CancelSequence)
        {
            return true;
        }

        public virtual bool CanLeave(bool CancelSequence)
        {
            return true;
        }

        public bool PageInitialized { get; set; }
        public bool PageViewTuned { get; set; }

        public bool ApplyAvailable { get; private set; }

        public PageEditLevel GetEditLevel()
        {
            return _EditLevel;
        }

        public void ResetEditLevel()
        {
            EditCounts = 0;
            _EditLevel = PageEditLevel.None;
        }
        /// <summary>
        /// For example, two calls with different flags leave both flags set and EditCounts at 2.
        /// </summary>
        public void EditChanged(PageEditLevel editLevel)
        {
            _EditLevel |= editLevel;
            EditCounts++;
        }
        #endregion

        public ApplicationOptionsDlg AppOptionsDlg { get; private set; }

        /// <summary>
        /// Unlike the parameterless constructor, this one does not apply
        /// SetDefaultPageControlParameters; ProcessControls does that later. ID comes from the
        /// runtime type, so each derived page maps to its own ID.
        /// </summary>
        internal ParametersPageBase(ApplicationOptionsDlg AppOptionsDlg, bool ApplyAvailable = false)
        {
            ID = ApplicationOptionsDlg.PageTypeToPageID(GetType());
            this.AppOptionsDlg = AppOptionsDlg;
            this.ApplyAvailable = ApplyAvailable;
            ResetEditLevel();
            InitializeComponent();
        }

        protected virtual void ParametersPageBase_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Walks the whole child tree depth-first, so galleries nested at any depth get their
        /// popups adjusted.
        /// </summary>
        public static void ProcessControl(Control control)
        {
            if ((control != null) && (control.Controls != null))
            {
                foreach (Control childControl in control.Controls)
                {
                    Elegant.Ui.Gallery gallery = childControl as Elegant.Ui.Gallery;
                    if (gallery != null)
                    {
                        // The popup closes on a click on its parent control and hides without
                        // animation.
                        gallery.Popup.HideByClickingOnParentControl = true;
                        gallery.Popup.HidingAnimationEnabled = false;
                    }

                    ProcessControl(childControl);
                }
            }
        }

        protected virtual void ProcessControls(Control control)
        {
            // Running the defaults again here lets them reach the derived page's table, which may
            // not have existed when the constructor ran.
            SetDefaultPageControlParameters();
            ProcessControl(control);
        }

        public virtual void UpdateLicenseDependentControls() { }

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
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            Name = "ParametersPageBase";
            Size = new Size(346, 288);
            Resize += new EventHandler(ParametersPageBase_Resize);
            ResumeLayout(false);
        }
    }

}
