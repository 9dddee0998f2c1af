/*
 * Caption strip for the head diagram, showing the current commutation (a painted icon and its
 * name) and up to two referent panels. SetParameters stores the resource manager, the first two
 * referent scopes of the kit and the commutation, then calls UpdateControls. UpdateControls
 * rebuilds the texts, tooltips, fixed height and panel visibility while layout is suspended. The
 * icon is drawn in the paint handler from the commutation thumbnail, with a sign overlaid when
 * impedance is disabled. UpdateControls reads ResMan when a commutation or referent scope is
 * present, so SetParameters must set it before such data is shown.
 */
namespace Ralvidor.EEG9.Controls.HeadControl_
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Ralvidor.CommonData;
    using Ralvidor.EEG9.Managers;
    using Ralvidor.EEG9.Properties;
    using Ralvidor.Essentials;
    using Ralvidor.ObsaNor;

    /// <summary>
    /// Шапка головной диаграммы.
    /// </summary>
    /// <seealso cref="HeadControl"/>
    public partial class HeadCaptionControl : UserControl
    {
        #region Fields (9)

        private CommutationProfile commutation;
        private ReferentScope refscope1;
        private ReferentScope refscope2;
        private ResourceManager ResMan;
        /// <summary>
        /// Only changes the caption text, and only in test mode, where it appends " (S)" or " (F)".
        /// </summary>
        private bool InputSecured = false;
        #endregion

        #region Constructors (1)

        public HeadCaptionControl() : base()
        {
            InitializeComponent();
            // Colours from InitializeComponent are replaced here by theme backgrounds and
            // transparency, so the caption takes the look of its parent.
            this.labelCommutation.UseVisualThemeForBackground = true;
            this.labelRef1.UseVisualThemeForBackground = true;
            this.labelRef2.UseVisualThemeForBackground = true;
            this.panelRef1.BackColor = Color.Transparent;
            this.panelRef2.BackColor = Color.Transparent;
            pictureBoxCommutation.BackColor = Color.Transparent;
            this.BackColor = Color.Transparent;
            this.TabStop = false;

            // With no scopes, UpdateReferentPanel hides both referent panels until SetParameters
            // supplies a kit.
            refscope1 = null;
            refscope2 = null;
        }

        #endregion

        #region Properties (2)

        /// <summary>
        /// Current commutation.
        /// </summary>
        public CommutationProfile Commutation
        {
            get { return commutation; }
        }

        #endregion

        #region Methods (7)

        // Public Methods (2)

        public void SetParameters(ResourceManager ResMan, ReferentKit refkit, CommutationProfile commutation, bool InputSecured = false)
        {
            this.ResMan = ResMan;

            // Both scopes are cleared first so a smaller kit leaves no stale referent; only
            // indices 0 and 1 are used. For example, a kit with one scope leaves refscope2 null
            // and panelRef2 hidden.
            refscope1 = null;
            refscope2 = null;
            if (refkit != null)
            {
                for (int i = 0; i < refkit.Count; i++)
                {
                    switch (i)
                    {
                        case 0:
                            refscope1 = refkit.GetReferentScope(i);
                            break;
                        case 1:
                            refscope2 = refkit.GetReferentScope(i);
                            break;
                    }
                }
            }

            this.commutation = commutation;
            this.InputSecured = InputSecured;
            UpdateControls();
        }

        public void UpdateControls()
        {
            try
            {
                SuspendLayout();
                panelRef1.SuspendLayout();
                panelRef2.SuspendLayout();

                // A thumbnail exists only for a non-null commutation that returns one; it selects
                // a base height of 32 instead of 20.
                bool isImgView = false;
                if (commutation!=null)
                {
                    Image thumbnail = commutation.GetThumbnail(LibraryItemThumbnailSizeMode.Exact);
                    isImgView = thumbnail!=null;
                }

                int h = isImgView ? 32 : 20;
                // Minimum and maximum heights are both s, so the control height is locked to s;
                // width 0 in MaximumSize leaves the width unlimited. The icon panel is made
                // square, s by s.
                int s = SizingAndSpacing.ScaledPixels(h);
                MinimumSize = new Size(s, s);
                MaximumSize = new Size(0, s);
                panelCommutationIcon.Size = new Size(s, s);

                // Stays empty without a commutation; otherwise the library name is preferred,
                // falling back to the profile's own Parameters.Name when no library is loaded.
                string commuText = "";
                if (commutation != null)
                {
                    if (ResMan.CommutationLibrary!=null)
                    {
                        commuText = ResMan.CommutationLibrary.GetProfileName(commutation);
                    } else
                    {
                        commuText = commutation.Parameters.Name;
                    }
                }

                if (Program.TestModeEnabled)
                {
                    labelCommutation.Text = commuText + (InputSecured ? " (S)" : " (F)");
                } else
                {
                    labelCommutation.Text = commuText;
                }

                SizingAndSpacing.SetLabelWidth(labelCommutation, true);

                // The tooltip is shown only when there is a non-empty name, and is cleared
                // otherwise.
                if (commutation != null && !String.IsNullOrEmpty(commuText))
                {
                    panelCommutationIcon.ScreenTip.Text = labelCommutation.ScreenTip.Text = String.Format("{0}:\n{1}", Strings.CommutationsOptionsPage_CommConfigTitle_Tip, commuText);
                }
                else
                {
                    panelCommutationIcon.ScreenTip.Text = labelCommutation.ScreenTip.Text = "";
                }

                // Each referent panel is refreshed on its own; a null scope hides its panel.
                UpdateReferentPanel(panelRef1, labelRef1, refscope1);
                UpdateReferentPanel(panelRef2, labelRef2, refscope2);
            }
            finally
            {
                // Layout is resumed in the reverse order of suspension, inside finally so it
                // resumes even if a step throws; PerformLayout then forces one pass.
                panelRef2.ResumeLayout();
                panelRef1.ResumeLayout();
                ResumeLayout();
                PerformLayout();
            }

        }

        /// <summary>
        /// Shows the panel only for a non-null scope whose mode is not Unknown; otherwise the panel
        /// is hidden and the label keeps its previous text.
        /// </summary>
        private void UpdateReferentPanel(Elegant.Ui.Panel panel, Elegant.Ui.Label label, ReferentScope scope)
        {
            bool visible = false;
            if (scope != null)
            {
                ReferentOperationMode modeId = scope.RefMode;
                if (modeId !=  ReferentOperationMode.Unknown)
                {
                    label.Text = modeId.GetReferentModeName(ResMan.EngagedInput, true);
                    string referentTip = modeId.GetReferentModeNameTip(ResMan.EngagedInput);
                    SizingAndSpacing.SetLabelWidth(label, false);
                    // The label is first sized to its text, then the panel takes the same width.
                    panel.Width = label.Width;
                    // Theme foreground is used only for a valid scope; ForeColor is set to red in
                    // both cases, and the icon switches to the invalid variant for an invalid
                    // scope.
                    label.UseVisualThemeForForeground = scope.Valid;
                    label.ForeColor = Color.Red;
                    label.DefaultSmallImage = scope.Valid ? Resources.Ref_16 : Resources.Ref_Invalid_16;

                    // An empty tip sets both tooltips to null.
                    if (!String.IsNullOrEmpty(referentTip))
                    {
                        label.ScreenTip.Text = panel.ScreenTip.Text = referentTip;
                    } else
                    {
                        label.ScreenTip.Text = panel.ScreenTip.Text = null;
                    }

                    visible = true;
                }
            }

            panel.Visible = visible;
        }

        /// <summary>
        /// Refits the labels with layout suspended; ResumeLayout(false) skips an immediate layout
        /// pass.
        /// </summary>
        public void TuneView()
        {
            try
            {
                SuspendLayout();
                ResizeControls();
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        //-------------------------------------------------

        public void ResizeControls()
        {
            // Refits all three labels with the second argument true, whereas UpdateReferentPanel
            // sizes referent labels with false.
            SizingAndSpacing.SetLabelWidth(labelCommutation, true);
            SizingAndSpacing.SetLabelWidth(labelRef1, true);
            SizingAndSpacing.SetLabelWidth(labelRef2, true);
        }


        //-------------------------------------------------

        // Private Methods (4)
        private void pictureBoxReferent_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pictureBoxCommutation_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is painted without a commutation.
            if (commutation == null)
            {
                return;
            }

            // Without a thumbnail a 1x1 transparent resource is drawn instead.
            Image Img = commutation.GetThumbnail(LibraryItemThumbnailSizeMode.Exact);
            // The thumbnail is cloned and each read of a resource gives a new copy, so the overlay
            // drawn below never alters the profile's cached thumbnail or the shared resource.
            Image IImg = (Img == null) ? Resources.Transparent1x1 : (Image)Img.Clone();

            if (IImg != null)
            {
                // When impedance is disabled the restriction sign is combined onto the copy at (0,
                // 16), and the sign image is disposed right after.
                if (!commutation.GetImpedanceEnabled())
                {
                    int height = 16;
                    using (Image sign = Resources.Sign_ImpRestricted)
                        GraphicUtility.CombineImages((Bitmap)IImg, sign, new Point(0, height));
                }
                (IImg as Bitmap).SetResolution(96, 96);
                // The resolution is set to 96 dpi before the unscaled draw, so the drawn size does
                // not depend on the resolution stored in the source image.
                e.Graphics.DrawImageUnscaled(IImg, 0, 0);
                // Only the copy is disposed; the profile's thumbnail is left alone.
                IImg.Dispose();
            }
        }

        //-------------------------------------------------
        #endregion

    }
}
