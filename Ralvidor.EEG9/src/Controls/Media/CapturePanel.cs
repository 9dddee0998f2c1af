/*
 * Builds a media toolbar in which a table holds three flow groups: mute and volume on the left;
 * record, zoom, PTZ and IR in the middle; full screen and settings on the right. The constructor
 * gives the buttons their images and tooltips. Callers reach the buttons and slider only through
 * the interface-typed properties. When the panel is narrower than the table's 460-pixel minimum,
 * the table overflows, and the scroll buttons or the mouse wheel shift it in steps of up to 10
 * pixels through AutoScrollPosition. OnResize, ScrollRight and ScrollLeft share that offset and
 * the scroll buttons' visibility, and _prevSize lets OnResize measure how much the width changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Reflection;

namespace Ralvidor.EEG9.Controls.Media
{
    public class CapturePanel : UserControl
    {
        /// <summary>
        /// Pixels moved per scroll-button click or wheel notch; ScrollRight moves less when fewer
        /// pixels remain hidden.
        /// </summary>
        private const int ScrollStep = 10;

        private System.Windows.Forms.Button leftScrollButton;
        private System.Windows.Forms.Button rightScrollButton;
        private VolumeSlider volumeSlider;
        private System.Windows.Forms.FlowLayoutPanel rightLayoutPanel;
        private MediaButton fullscreenButton;
        private MediaButton settingsButton;
        private System.Windows.Forms.FlowLayoutPanel leftLayoutPanel;
        private MediaButton muteButton;
        private System.Windows.Forms.FlowLayoutPanel centerLayoutPanel;
        private MediaButton recordButton;
        private MediaButton zoomInButton;
        private MediaButton zoomOutButton;
        private MediaButton ptzButton;
        private IrButton irButton;
        /// <summary>
        /// Holds the three flow groups and is docked to fill the panel; it is internal, so other
        /// code in the assembly can reach the table directly.
        /// </summary>
        internal TableLayoutPanel recordTableLayout;

        /// <summary>
        /// Size seen at the previous OnResize; it starts Empty, so the first resize to any non-zero
        /// width runs the scroll logic.
        /// </summary>
        private Size _prevSize = Size.Empty;
        private Point _startPoint = Point.Empty;

        public CapturePanel()
        {
            InitializeComponent();

            // Writes a 1500-pixel-wide rectangle into the private ScrollableControl field
            // displayRect of the table by reflection, before AutoScroll is switched off; if the
            // lookup returns null, SetValue throws and the empty catch skips the step.
            try {
                FieldInfo fi = typeof(ScrollableControl).GetField("displayRect",
                    BindingFlags.NonPublic | BindingFlags.Instance);
                fi.SetValue(recordTableLayout, new Rectangle(0, 0, 1500, Height));
            } catch (Exception) { }
            _startPoint = recordTableLayout.Location;
            // Scrolling is driven by hand through AutoScrollPosition, so the built-in scroll bars
            // are turned off and hidden and the offset starts at zero.
            recordTableLayout.AutoScroll = false;
            recordTableLayout.AutoScrollPosition = new Point(0, 0);
            recordTableLayout.HorizontalScroll.Visible = false;
            recordTableLayout.HorizontalScroll.Enabled = false;

            muteButton.IsCheckable = false;
            muteButton.DefaultImage = Ralvidor.EEG9.Properties.Resources.MediaSettings_sound;
            muteButton.DefaultDisabledImage = Ralvidor.EEG9.Properties.Resources.MediaSettings_sound_unav;
            muteButton.CheckedImage = Ralvidor.EEG9.Properties.Resources.MediaSettings_soundless;
            muteButton.CheckedDisabledImage = Ralvidor.EEG9.Properties.Resources.MediaSettings_soundless_unav;

            // Record is the only button made checkable here; the designer sets IsCheckable false
            // on every button.
            recordButton.IsCheckable = true;
            recordButton.DefaultImage = Ralvidor.EEG9.Properties.Resources.CapturePanel_rec;
            recordButton.DefaultDisabledImage = Ralvidor.EEG9.Properties.Resources.CapturePanel_rec_unav;
            recordButton.CheckedImage = Ralvidor.EEG9.Properties.Resources.CapturePanel_rec_act;
            recordButton.CheckedDisabledImage = Ralvidor.EEG9.Properties.Resources.CapturePanel_rec_unav;

            zoomInButton.DefaultImage = Ralvidor.EEG9.Properties.Resources.PTZControl_zoom_plus;
            zoomInButton.DefaultDisabledImage = Ralvidor.EEG9.Properties.Resources.PTZControl_zoom_plus_unav;

            zoomOutButton.DefaultImage = Ralvidor.EEG9.Properties.Resources.PTZControl_zoom_minus;
            zoomOutButton.DefaultDisabledImage = Ralvidor.EEG9.Properties.Resources.PTZControl_zoom_minus_unav;

            ptzButton.DefaultImage = Ralvidor.EEG9.Properties.Resources.CapturePanel_camera1a;
            ptzButton.DefaultDisabledImage = Ralvidor.EEG9.Properties.Resources.CapturePanel_camera1a_unav;

            irButton.DefaultImage = Ralvidor.EEG9.Properties.Resources.CapturePanel_ir;
            irButton.DefaultDisabledImage = Ralvidor.EEG9.Properties.Resources.CapturePanel_ir_unav;

            fullscreenButton.IsCheckable = false;
            fullscreenButton.DefaultImage = Ralvidor.EEG9.Properties.Resources.MediaSettings_full_screen;
            // Full screen and settings reuse their enabled images for the disabled state.
            fullscreenButton.DefaultDisabledImage = Ralvidor.EEG9.Properties.Resources.MediaSettings_full_screen;
            fullscreenButton.CheckedImage = Ralvidor.EEG9.Properties.Resources.MediaSettings_full_screen_exit;
            fullscreenButton.CheckedDisabledImage = Ralvidor.EEG9.Properties.Resources.MediaSettings_full_screen_exit;

            settingsButton.DefaultImage = Ralvidor.EEG9.Properties.Resources.MediaSettings_pref;
            settingsButton.DefaultDisabledImage = Ralvidor.EEG9.Properties.Resources.MediaSettings_pref;

            // UpdateText is internal, so the tooltips can be reassigned from Strings again after
            // construction.
            UpdateText();

            CommonData.CommonProc.SetStyleSelectable(rightScrollButton, false);
            CommonData.CommonProc.SetStyleSelectable(leftScrollButton, false);
            CommonData.CommonProc.SetStyleSelectable(leftLayoutPanel, false);
            CommonData.CommonProc.SetStyleSelectable(centerLayoutPanel, false);
            CommonData.CommonProc.SetStyleSelectable(rightLayoutPanel, false);
            // Clearing Selectable keeps the panel itself from taking focus.
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Copies tooltip text from the Strings resources onto each media button and the slider;
        /// mute, record and full screen also get a separate checked-state text.
        /// </summary>
        internal void UpdateText()
        {
            muteButton.DefaultToolTip = Strings.CapturePanel_MuteButton_Tip;
            muteButton.CheckedToolTip = Strings.CapturePanel_MuteButton_Checked_Tip;
            volumeSlider.ToolTip = Strings.CapturePanel_VolumeSlider_Tip;
            recordButton.DefaultToolTip = Strings.CapturePanel_RecordButton_Tip;
            recordButton.CheckedToolTip = Strings.CapturePanel_RecordButton_Checked_Tip;
            ptzButton.DefaultToolTip = Strings.CapturePanel_PtzButton_Tip;
            irButton.DefaultToolTip = Strings.CapturePanel_IrButton_Tip;
            zoomOutButton.DefaultToolTip = Strings.CapturePanel_ZoomOutButton_Tip;
            zoomInButton.DefaultToolTip = Strings.CapturePanel_ZoomInButton_Tip;
            fullscreenButton.DefaultToolTip = Strings.CapturePanel_FullScreenButton_Tip;
            fullscreenButton.CheckedToolTip = Strings.CapturePanel_FullScreenButton_Checked_Tip;
            settingsButton.DefaultToolTip = Strings.CapturePanel_SettingsButton_Tip;
        }

        /// <summary>
        /// Buttons and the slider are exposed only as IMediaButton and IVolumeSlider, so callers
        /// work against those interfaces rather than the concrete controls.
        /// </summary>
        public IMediaButton MuteButton { get { return muteButton; } }
        public IMediaButton RecordButton { get { return recordButton; } }
        public IMediaButton ZoomInButton { get { return zoomInButton; } }
        public IMediaButton ZoomOutButton { get { return zoomOutButton; } }
        public IMediaButton PtzButton { get { return ptzButton; } }
        public IMediaButton IrModeButton { get { return irButton; } }
        public IMediaButton FullScreenButton { get { return fullscreenButton; } }
        public IMediaButton SettingsButton { get { return settingsButton; } }
        public IVolumeSlider VolumeSlider { get { return volumeSlider; } }

        /// <summary>
        /// Re-evaluates the scroll state when the width changes. With the table clamped at its
        /// minimum, it shows the scroll buttons and keeps the offset in step with the new width;
        /// otherwise it resets the offset and hides both buttons.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (this.Width != _prevSize.Width) {
                try {
                    // Layout is suspended on the panel, the table and all three groups while
                    // visibility and offset change. The finally block resumes them even if a step
                    // throws, and only the panel performs layout.
                    this.SuspendLayout();
                    this.recordTableLayout.SuspendLayout();
                    this.leftLayoutPanel.SuspendLayout();
                    this.centerLayoutPanel.SuspendLayout();
                    this.rightLayoutPanel.SuspendLayout();
                    Point pt = this.recordTableLayout.AutoScrollPosition;
                    // Zero means the panel is no wider than the table's 460-pixel MinimumSize, so
                    // the docked table is held at 460 and overflows; any positive value means
                    // everything fits.
                    int difWidht = recordTableLayout.Width - recordTableLayout.MinimumSize.Width;
                    if (difWidht == 0) {
                        if (this.leftScrollButton.Visible == false)
                            this.leftScrollButton.Visible = true;
                        // AutoScrollPosition.X is zero or negative, so adding the table width
                        // gives where the table's right edge now sits; if that is at or beyond the
                        // panel's right edge, there is still content to scroll to.
                        if (this.recordTableLayout.AutoScrollPosition.X + this.recordTableLayout.Width >= this.Width && this.rightScrollButton.Visible == false)
                            this.rightScrollButton.Visible = true;
                        // At offset 0 nothing is hidden on the left, so the left button that was
                        // just shown is hidden again.
                        if (pt.X == 0) {
                            this.leftScrollButton.Enabled = false;
                            this.leftScrollButton.Visible = false;
                            this.rightScrollButton.Enabled = true;
                        }
                        else if (pt.X < 0) {
                            // Shifts the offset back by the width gained, so the right edge stays
                            // in place: offset -50 with the panel growing from 400 to 420 gives 50
                            // - 20 = 30. The value is set as a positive number because the
                            // AutoScrollPosition setter takes positive coordinates while the
                            // getter returns negative ones.
                            int val = -pt.X;
                            val -= (this.Width - _prevSize.Width);
                            pt.X = val;
                            recordTableLayout.AutoScrollPosition = pt;
                            this.leftScrollButton.Enabled = true;
                        }
                    }
                    else {
                        // The table fits, so any offset is cleared and both scroll buttons are
                        // disabled and hidden.
                        if (this.recordTableLayout.AutoScrollPosition.X != 0) recordTableLayout.AutoScrollPosition = new Point(0, 0);
                        rightScrollButton.Enabled = false;
                        leftScrollButton.Enabled = false;
                        rightScrollButton.Visible = false;
                        leftScrollButton.Visible = false;
                    }
                }
                finally {
                    this.leftLayoutPanel.ResumeLayout(false);
                    this.centerLayoutPanel.ResumeLayout(false);
                    this.rightLayoutPanel.ResumeLayout(false);
                    this.recordTableLayout.ResumeLayout(false);
                    this.ResumeLayout(true);
                }
            }
            // Recorded on every resize, including height-only ones, so the next width change is
            // measured from the latest size.
            _prevSize = this.Size;
        }

        /// <summary>
        /// Moves the table left by up to ScrollStep pixels while it is held at its minimum width.
        /// With a 400-pixel panel the hidden part is 460 - 400 = 60, so offsets go 0, -10, and so
        /// on to -50; the next click moves by the remaining 10 to -60, and the click after that
        /// finds nothing left and hides the right button.
        /// </summary>
        private void ScrollRight()
        {
            if (this.recordTableLayout.Width <= recordTableLayout.MinimumSize.Width) {
                this.leftScrollButton.Enabled = true;
                this.leftScrollButton.Visible = true;
                Point pt = this.recordTableLayout.AutoScrollPosition;
                // Pixels of the table still hidden past the panel's right edge.
                int res = (this.recordTableLayout.AutoScrollPosition.X + this.recordTableLayout.Width - this.Width);
                if (res > 0) {
                    // The getter's negative X is made positive before adding, because the setter
                    // takes a positive offset.
                    pt.X = (res > ScrollStep) ? System.Math.Abs(pt.X) + ScrollStep : System.Math.Abs(pt.X) + res;
                }
                else {
                    this.rightScrollButton.Enabled = false;
                    this.rightScrollButton.Visible = false;
                    return;
                }
                recordTableLayout.AutoScrollPosition = pt;
            }
        }

        /// <summary>
        /// Moves the table back right by ScrollStep when it has been scrolled: offset -60 becomes a
        /// positive 50, read back as -50. The right button is shown again because content is now
        /// hidden on the right, and the left button is hidden once the offset reaches 0.
        /// </summary>
        private void ScrollLeft()
        {
            if (this.recordTableLayout.Width <= recordTableLayout.MinimumSize.Width) {
                Point pt = this.recordTableLayout.AutoScrollPosition;
                if (pt.X < 0) {
                    this.rightScrollButton.Enabled = true;
                    this.rightScrollButton.Visible = true;
                    pt.X = System.Math.Abs(pt.X) - ScrollStep;
                    recordTableLayout.AutoScrollPosition = pt;
                    if (this.recordTableLayout.AutoScrollPosition.X == 0) {
                        this.leftScrollButton.Enabled = false;
                        this.leftScrollButton.Visible = false;
                    }
                }
            }
        }

        private void rightScrollButton_Click(object sender, EventArgs e)
        {
            ScrollRight();
        }

        private void leftScrollButton_Click(object sender, EventArgs e)
        {
            ScrollLeft();
        }

        /// <summary>
        /// Wheel movement away from the user (positive Delta) scrolls right and any other delta
        /// scrolls left; both do nothing unless the table is at its minimum width.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (e.Delta > 0) {
                ScrollRight();
            }
            else {
                ScrollLeft();
            }

            base.OnMouseWheel(e);
        }

        #region Controls.Code generated by Windows Form Designer
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Button for IrMode button
        /// </summary>
        private sealed class IrButton : MediaButton
        {
            /// <summary>
            /// Paints the IR button by hand: a state-dependent background, the image near the left
            /// edge, then the text after it on one line, trimmed with an ellipsis.
            /// </summary>
            protected override void OnPaint(PaintEventArgs pevent)
            {
                Color backColor = this.BackColor;
                // Pressed takes priority over hover; otherwise the plain BackColor is used. Only
                // the clip rectangle is filled.
                if (mouseDown)
                    backColor = base.SelectionColor;
                else if (mouseEnter)
                    backColor = base.HoverColor;

                Graphics gs = pevent.Graphics;
                using (SolidBrush fB = new SolidBrush(backColor))
                    gs.FillRectangle(fB, pevent.ClipRectangle);

                // Image is used unless both DefaultImage and DefaultDisabledImage are set, in
                // which case Enabled picks between them; the constructor sets both for this
                // button.
                Image image = this.Image;
                if (this.DefaultImage != null && this.DefaultDisabledImage != null)
                    image = this.Enabled ? this.DefaultImage : this.DefaultDisabledImage;

                Rectangle imageRect = Rectangle.Empty;
                if (image != null) {
                    imageRect = new Rectangle(0, 0, image.Width, image.Height);
                    imageRect.X = 5;
                    // The image sits 5 pixels from the left and is centred vertically: a 24-pixel
                    // image in a 32-pixel button lands at Y = 4.
                    imageRect.Y = (this.Height - imageRect.Height) / 2;
                    gs.DrawImage(image, imageRect);
                }
                using (StringFormat sf = new StringFormat()) {
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;
                    sf.FormatFlags = StringFormatFlags.NoWrap;

                    int gap = 3;
                    int right = 5;

                    SizeF size = gs.MeasureString(this.Text, this.Font, this.Width, sf);

                    // Text starts 3 pixels after the image and stops 5 pixels before the right
                    // edge. With a 24-pixel image in the 76-pixel button, left = 29 + 3 = 32 and
                    // width = 76 - 32 - 5 = 39. Without an image, imageRect stays Empty and the
                    // text starts at 3.
                    float left = imageRect.Right + gap;
                    float top = (this.Height - size.Height) / 2f;
                    float width = this.Width - left - right;
                    float height = size.Height;
                    RectangleF textRect = new RectangleF(left, top, width, height);

                    // Disabled text is drawn in a fixed grey instead of ForeColor.
                    Color clr = this.Enabled ?
                        this.ForeColor : Color.FromArgb(101, 104, 104);

                    using (SolidBrush sB = new SolidBrush(clr))
                        gs.DrawString(this.Text, this.Font, sB, textRect, sf);
                }
            }
        }
        #endregion

        /// <summary>
        /// Designer layout: 14-pixel edge columns frame three auto-sized groups at columns 1, 3 and
        /// 5, and two equal 50% fillers share the spare width between them. The scroll buttons dock
        /// to the panel's left and right edges, and their Click handlers call ScrollLeft and
        /// ScrollRight.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CapturePanel));
            this.recordTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.rightLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.fullscreenButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.settingsButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.leftLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.muteButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.volumeSlider = new Ralvidor.EEG9.Controls.Media.VolumeSlider();
            this.centerLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.recordButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.zoomInButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.zoomOutButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.ptzButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.irButton = new Ralvidor.EEG9.Controls.Media.CapturePanel.IrButton();
            this.leftScrollButton = new System.Windows.Forms.Button();
            this.rightScrollButton = new System.Windows.Forms.Button();
            this.recordTableLayout.SuspendLayout();
            this.rightLayoutPanel.SuspendLayout();
            this.leftLayoutPanel.SuspendLayout();
            this.centerLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // recordTableLayout
            // 
            this.recordTableLayout.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.recordTableLayout.ColumnCount = 7;
            this.recordTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 14F));
            this.recordTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.recordTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.recordTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.recordTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.recordTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.recordTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 14F));
            this.recordTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.recordTableLayout.Controls.Add(this.rightLayoutPanel, 5, 0);
            this.recordTableLayout.Controls.Add(this.leftLayoutPanel, 1, 0);
            this.recordTableLayout.Controls.Add(this.centerLayoutPanel, 3, 0);
            this.recordTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recordTableLayout.Location = new System.Drawing.Point(0, 0);
            this.recordTableLayout.Margin = new System.Windows.Forms.Padding(1);
            this.recordTableLayout.MinimumSize = new System.Drawing.Size(460, 36);
            this.recordTableLayout.Name = "recordTableLayout";
            this.recordTableLayout.RowCount = 1;
            this.recordTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.recordTableLayout.Size = new System.Drawing.Size(536, 41);
            this.recordTableLayout.TabIndex = 77;
            // 
            // rightLayoutPanel
            // 
            this.rightLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rightLayoutPanel.AutoSize = true;
            this.rightLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.rightLayoutPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.rightLayoutPanel.Controls.Add(this.fullscreenButton);
            this.rightLayoutPanel.Controls.Add(this.settingsButton);
            this.rightLayoutPanel.Location = new System.Drawing.Point(453, 3);
            this.rightLayoutPanel.Margin = new System.Windows.Forms.Padding(1);
            this.rightLayoutPanel.Name = "rightLayoutPanel";
            this.rightLayoutPanel.Size = new System.Drawing.Size(68, 34);
            this.rightLayoutPanel.TabIndex = 76;
            this.rightLayoutPanel.WrapContents = false;
            // 
            // fullscreenButton
            // 
            this.fullscreenButton.Checked = false;
            this.fullscreenButton.CheckedDisabledImage = null;
            this.fullscreenButton.CheckedImage = null;
            this.fullscreenButton.CheckedToolTip = "";
            this.fullscreenButton.DefaultDisabledImage = null;
            this.fullscreenButton.DefaultImage = null;
            this.fullscreenButton.DefaultToolTip = "";
            this.fullscreenButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.fullscreenButton.FlatAppearance.BorderSize = 0;
            this.fullscreenButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fullscreenButton.Image = ((System.Drawing.Image)(resources.GetObject("fullscreenButton.Image")));
            this.fullscreenButton.IsCheckable = false;
            this.fullscreenButton.Location = new System.Drawing.Point(1, 1);
            this.fullscreenButton.Margin = new System.Windows.Forms.Padding(1);
            this.fullscreenButton.Name = "fullscreenButton";
            this.fullscreenButton.Size = new System.Drawing.Size(32, 32);
            this.fullscreenButton.TabIndex = 7;
            this.fullscreenButton.UseVisualStyleBackColor = true;
            // 
            // settingsButton
            // 
            this.settingsButton.Checked = false;
            this.settingsButton.CheckedDisabledImage = null;
            this.settingsButton.CheckedImage = null;
            this.settingsButton.CheckedToolTip = "";
            this.settingsButton.DefaultDisabledImage = null;
            this.settingsButton.DefaultImage = null;
            this.settingsButton.DefaultToolTip = "";
            this.settingsButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.settingsButton.FlatAppearance.BorderSize = 0;
            this.settingsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.settingsButton.Image = ((System.Drawing.Image)(resources.GetObject("settingsButton.Image")));
            this.settingsButton.IsCheckable = false;
            this.settingsButton.Location = new System.Drawing.Point(35, 1);
            this.settingsButton.Margin = new System.Windows.Forms.Padding(1);
            this.settingsButton.Name = "settingsButton";
            this.settingsButton.Size = new System.Drawing.Size(32, 32);
            this.settingsButton.TabIndex = 8;
            this.settingsButton.UseVisualStyleBackColor = true;
            // 
            // leftLayoutPanel
            // 
            this.leftLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.leftLayoutPanel.AutoSize = true;
            this.leftLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.leftLayoutPanel.Controls.Add(this.muteButton);
            this.leftLayoutPanel.Controls.Add(this.volumeSlider);
            this.leftLayoutPanel.Location = new System.Drawing.Point(15, 3);
            this.leftLayoutPanel.Margin = new System.Windows.Forms.Padding(1);
            this.leftLayoutPanel.Name = "leftLayoutPanel";
            this.leftLayoutPanel.Size = new System.Drawing.Size(136, 34);
            this.leftLayoutPanel.TabIndex = 73;
            this.leftLayoutPanel.WrapContents = false;
            // 
            // muteButton
            // 
            this.muteButton.Checked = false;
            this.muteButton.CheckedDisabledImage = null;
            this.muteButton.CheckedImage = null;
            this.muteButton.CheckedToolTip = "";
            this.muteButton.DefaultDisabledImage = null;
            this.muteButton.DefaultImage = null;
            this.muteButton.DefaultToolTip = "";
            this.muteButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.muteButton.FlatAppearance.BorderSize = 0;
            this.muteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.muteButton.Image = ((System.Drawing.Image)(resources.GetObject("muteButton.Image")));
            this.muteButton.IsCheckable = false;
            this.muteButton.Location = new System.Drawing.Point(1, 1);
            this.muteButton.Margin = new System.Windows.Forms.Padding(1);
            this.muteButton.Name = "muteButton";
            this.muteButton.Size = new System.Drawing.Size(32, 32);
            this.muteButton.TabIndex = 0;
            this.muteButton.UseVisualStyleBackColor = true;
            // 
            // volumeSlider
            // 
            this.volumeSlider.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.volumeSlider.Direction = Ralvidor.EEG9.Controls.Media.SlideDirection.LeftToRight;
            this.volumeSlider.HidePointer = false;
            this.volumeSlider.Location = new System.Drawing.Point(35, 1);
            this.volumeSlider.Margin = new System.Windows.Forms.Padding(1);
            this.volumeSlider.MaximumSize = new System.Drawing.Size(198, 32);
            this.volumeSlider.MaxValue = 100;
            this.volumeSlider.MinimumSize = new System.Drawing.Size(100, 0);
            this.volumeSlider.MinValue = 0;
            this.volumeSlider.Name = "volumeSlider";
            this.volumeSlider.Size = new System.Drawing.Size(100, 32);
            this.volumeSlider.TabIndex = 1;
            this.volumeSlider.ToolTip = null;
            this.volumeSlider.Value = 30;
            this.volumeSlider.Volume = ((float)(0.3F));
            // 
            // centerLayoutPanel
            // 
            this.centerLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.centerLayoutPanel.AutoSize = true;
            this.centerLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.centerLayoutPanel.Controls.Add(this.recordButton);
            this.centerLayoutPanel.Controls.Add(this.zoomInButton);
            this.centerLayoutPanel.Controls.Add(this.zoomOutButton);
            this.centerLayoutPanel.Controls.Add(this.ptzButton);
            this.centerLayoutPanel.Controls.Add(this.irButton);
            this.centerLayoutPanel.Location = new System.Drawing.Point(195, 3);
            this.centerLayoutPanel.Margin = new System.Windows.Forms.Padding(1);
            this.centerLayoutPanel.Name = "centerLayoutPanel";
            this.centerLayoutPanel.Size = new System.Drawing.Size(214, 34);
            this.centerLayoutPanel.TabIndex = 75;
            this.centerLayoutPanel.WrapContents = false;
            // 
            // recordButton
            // 
            this.recordButton.Checked = false;
            this.recordButton.CheckedDisabledImage = null;
            this.recordButton.CheckedImage = null;
            this.recordButton.CheckedToolTip = "";
            this.recordButton.DefaultDisabledImage = null;
            this.recordButton.DefaultImage = null;
            this.recordButton.DefaultToolTip = "";
            this.recordButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.recordButton.FlatAppearance.BorderSize = 0;
            this.recordButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.recordButton.Image = ((System.Drawing.Image)(resources.GetObject("recordButton.Image")));
            this.recordButton.IsCheckable = false;
            this.recordButton.Location = new System.Drawing.Point(1, 1);
            this.recordButton.Margin = new System.Windows.Forms.Padding(1);
            this.recordButton.Name = "recordButton";
            this.recordButton.Size = new System.Drawing.Size(32, 32);
            this.recordButton.TabIndex = 2;
            this.recordButton.UseVisualStyleBackColor = true;
            // 
            // zoomInButton
            // 
            this.zoomInButton.Checked = false;
            this.zoomInButton.CheckedDisabledImage = null;
            this.zoomInButton.CheckedImage = null;
            this.zoomInButton.CheckedToolTip = "";
            this.zoomInButton.DefaultDisabledImage = null;
            this.zoomInButton.DefaultImage = null;
            this.zoomInButton.DefaultToolTip = "";
            this.zoomInButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.zoomInButton.FlatAppearance.BorderSize = 0;
            this.zoomInButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.zoomInButton.Image = ((System.Drawing.Image)(resources.GetObject("zoomInButton.Image")));
            this.zoomInButton.IsCheckable = false;
            this.zoomInButton.Location = new System.Drawing.Point(35, 1);
            this.zoomInButton.Margin = new System.Windows.Forms.Padding(1);
            this.zoomInButton.Name = "zoomInButton";
            this.zoomInButton.Size = new System.Drawing.Size(32, 32);
            this.zoomInButton.TabIndex = 3;
            this.zoomInButton.UseVisualStyleBackColor = true;
            // 
            // zoomOutButton
            // 
            this.zoomOutButton.Checked = false;
            this.zoomOutButton.CheckedDisabledImage = null;
            this.zoomOutButton.CheckedImage = null;
            this.zoomOutButton.CheckedToolTip = "";
            this.zoomOutButton.DefaultDisabledImage = null;
            this.zoomOutButton.DefaultImage = null;
            this.zoomOutButton.DefaultToolTip = "";
            this.zoomOutButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.zoomOutButton.FlatAppearance.BorderSize = 0;
            this.zoomOutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.zoomOutButton.Image = ((System.Drawing.Image)(resources.GetObject("zoomOutButton.Image")));
            this.zoomOutButton.IsCheckable = false;
            this.zoomOutButton.Location = new System.Drawing.Point(69, 1);
            this.zoomOutButton.Margin = new System.Windows.Forms.Padding(1);
            this.zoomOutButton.Name = "zoomOutButton";
            this.zoomOutButton.Size = new System.Drawing.Size(32, 32);
            this.zoomOutButton.TabIndex = 4;
            this.zoomOutButton.UseVisualStyleBackColor = true;
            // 
            // ptzButton
            // 
            this.ptzButton.Checked = false;
            this.ptzButton.CheckedDisabledImage = null;
            this.ptzButton.CheckedImage = null;
            this.ptzButton.CheckedToolTip = "";
            this.ptzButton.DefaultDisabledImage = null;
            this.ptzButton.DefaultImage = null;
            this.ptzButton.DefaultToolTip = "";
            this.ptzButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.ptzButton.FlatAppearance.BorderSize = 0;
            this.ptzButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ptzButton.Image = ((System.Drawing.Image)(resources.GetObject("ptzButton.Image")));
            this.ptzButton.IsCheckable = false;
            this.ptzButton.Location = new System.Drawing.Point(103, 1);
            this.ptzButton.Margin = new System.Windows.Forms.Padding(1);
            this.ptzButton.Name = "ptzButton";
            this.ptzButton.Size = new System.Drawing.Size(32, 32);
            this.ptzButton.TabIndex = 5;
            this.ptzButton.UseVisualStyleBackColor = true;
            // 
            // irButton
            // 
            this.irButton.Checked = false;
            this.irButton.CheckedDisabledImage = null;
            this.irButton.CheckedImage = null;
            this.irButton.CheckedToolTip = "";
            this.irButton.DefaultDisabledImage = null;
            this.irButton.DefaultImage = null;
            this.irButton.DefaultToolTip = "";
            this.irButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.irButton.FlatAppearance.BorderSize = 0;
            this.irButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.irButton.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.irButton.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.irButton.Image = ((System.Drawing.Image)(resources.GetObject("irButton.Image")));
            this.irButton.IsCheckable = false;
            this.irButton.Location = new System.Drawing.Point(137, 1);
            this.irButton.Margin = new System.Windows.Forms.Padding(1);
            this.irButton.Name = "irButton";
            this.irButton.Size = new System.Drawing.Size(76, 32);
            this.irButton.TabIndex = 6;
            this.irButton.Text = "День";
            this.irButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.irButton.UseVisualStyleBackColor = false;
            // 
            // leftScrollButton
            // 
            this.leftScrollButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(58)))), ((int)(((byte)(58)))));
            this.leftScrollButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.leftScrollButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftScrollButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(170)))), ((int)(((byte)(173)))));
            this.leftScrollButton.FlatAppearance.BorderSize = 0;
            this.leftScrollButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.leftScrollButton.Image = global::Ralvidor.EEG9.Properties.Resources.VideoScrollLeft;
            this.leftScrollButton.Location = new System.Drawing.Point(0, 0);
            this.leftScrollButton.Margin = new System.Windows.Forms.Padding(0);
            this.leftScrollButton.Name = "leftScrollButton";
            this.leftScrollButton.Size = new System.Drawing.Size(14, 41);
            this.leftScrollButton.TabIndex = 79;
            this.leftScrollButton.UseVisualStyleBackColor = false;
            this.leftScrollButton.Click += new System.EventHandler(this.leftScrollButton_Click);
            // 
            // rightScrollButton
            // 
            this.rightScrollButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(58)))), ((int)(((byte)(58)))));
            this.rightScrollButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.rightScrollButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightScrollButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(170)))), ((int)(((byte)(173)))));
            this.rightScrollButton.FlatAppearance.BorderSize = 0;
            this.rightScrollButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rightScrollButton.Image = global::Ralvidor.EEG9.Properties.Resources.VidoeScrollRight;
            this.rightScrollButton.Location = new System.Drawing.Point(522, 0);
            this.rightScrollButton.Margin = new System.Windows.Forms.Padding(1);
            this.rightScrollButton.Name = "rightScrollButton";
            this.rightScrollButton.Size = new System.Drawing.Size(14, 41);
            this.rightScrollButton.TabIndex = 78;
            this.rightScrollButton.UseVisualStyleBackColor = false;
            this.rightScrollButton.Click += new System.EventHandler(this.rightScrollButton_Click);
            // 
            // CapturePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(78)))));
            this.Controls.Add(this.leftScrollButton);
            this.Controls.Add(this.rightScrollButton);
            this.Controls.Add(this.recordTableLayout);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "CapturePanel";
            this.Size = new System.Drawing.Size(536, 41);
            this.recordTableLayout.ResumeLayout(false);
            this.recordTableLayout.PerformLayout();
            this.rightLayoutPanel.ResumeLayout(false);
            this.leftLayoutPanel.ResumeLayout(false);
            this.centerLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
