/*
 * Builds a media control bar with mute, volume, frame-step, speed, play, fullscreen and settings
 * buttons, a position slider and two time labels, and gives callers the buttons and sliders as
 * read-only properties. InitializeComponent creates the layout. The constructor then assigns the
 * run-time images and tooltips, so it must run after that call. When the panel is narrower than
 * the table's 395-pixel minimum, the table keeps that width and is shifted sideways through
 * AutoScrollPosition. The two arrow buttons and the mouse wheel move it by ScrollStep, and
 * OnResize turns this scroll mode on or off and uses prevSize to keep the offset consistent as the
 * width changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Ralvidor.EEG9.Properties;
using WeifenLuo.WinFormsUI.Docking;
using System.Reflection;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9.Controls.Media
{
    public partial class PlaybackPanel : UserControl
    {
        /// <summary>
        /// Released in Dispose, which checks it for null first.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The container that scrolls. It has seven columns and is docked to fill, so its width
        /// follows the panel down to its MinimumSize, and its AutoScrollPosition is the value the
        /// arrows and wheel change.
        /// </summary>
        System.Windows.Forms.TableLayoutPanel playbackTableLayout;

        /// <summary>
        /// Sits in table column 3, between two 50 percent columns, so it stays centred. It holds
        /// the frame-step and speed buttons on either side of play.
        /// </summary>
        System.Windows.Forms.FlowLayoutPanel centerLayoutPanel;
        MediaButton prevFrameButton;
        MediaButton speedDownButton;

        MediaButton playButton;

        MediaButton speedUpButton;
        MediaButton nextFrameButton;

        /// <summary>
        /// Holds the fullscreen and settings buttons in table column 5.
        /// </summary>
        System.Windows.Forms.FlowLayoutPanel rightLayoutPanel;
        MediaButton fullscreenButton;
        MediaButton settingsButton;

        /// <summary>
        /// Spans five columns of table row 0, whose height is set to an absolute 0. It holds the
        /// position slider, with a time label docked on each side.
        /// </summary>
        System.Windows.Forms.Panel playbackScrollPanel;
        SliderControl playbackSlider;
        /// <summary>
        /// Both arrows are children of the panel, not the table, and are docked to its left and
        /// right edges. OnResize, ScrollRight and ScrollLeft show and hide them.
        /// </summary>
        private System.Windows.Forms.Button leftScrollButton;
        private System.Windows.Forms.Button rightScrollButton;
       

        /// <summary>
        /// Pixels moved per arrow click or wheel notch.
        /// </summary>
        private const int ScrollStep = 10;
        /// <summary>
        /// Holds the mute button and the volume slider in table column 1.
        /// </summary>
        System.Windows.Forms.FlowLayoutPanel leftLayoutPanel;
        MediaButton muteButton;
        VolumeSlider volumeSlider;
        /// <summary>
        /// Public fields, so other code can write the time text directly. Both start as 00:00:00.
        /// </summary>
        public Elegant.Ui.Label currentTimeLabel;
        public Elegant.Ui.Label totalTimeLabel;

        public PlaybackPanel()
        {
            // Every later step uses the controls created here.
            InitializeComponent();
            try
            {
                // Widens the table's private scroll area to 1500 px at the current height so that
                // AutoScrollPosition can move it sideways. If the field lookup or assignment
                // throws, the exception is swallowed and the table keeps its default scroll area.
                FieldInfo displayRectFieldInfo = typeof(ScrollableControl).GetField("displayRect", BindingFlags.NonPublic | BindingFlags.Instance);
                displayRectFieldInfo.SetValue(playbackTableLayout, new Rectangle(0, 0, 1500, Height));
            }
            catch (Exception)
            {
            }

            // The designer sets each button's Image directly and leaves the Default and Checked
            // image properties null, so those properties get their values only here.
            playButton.IsCheckable = false;
            playButton.DefaultImage = Resources.PlaybackPanel_run;
            playButton.DefaultDisabledImage = Resources.PlaybackPanel_run_unav;
            playButton.CheckedImage = Resources.PlaybackPanel_pause;
            playButton.CheckedDisabledImage = Resources.PlaybackPanel_run_unav;

            // The frame and speed buttons get no checked images, only normal and disabled ones.
            nextFrameButton.DefaultImage = Resources.PlaybackPanel_frame_next;
            nextFrameButton.DefaultDisabledImage = Resources.PlaybackPanel_frame_next_unav;

            prevFrameButton.DefaultImage = Resources.PlaybackPanel_frame_prev;
            prevFrameButton.DefaultDisabledImage = Resources.PlaybackPanel_frame_prev_unav;

            speedUpButton.DefaultImage = Resources.PlaybackPanel_speed_right;
            speedUpButton.DefaultDisabledImage = Resources.PlaybackPanel_speed_right_unav;

            speedDownButton.DefaultImage = Resources.PlaybackPanel_speed_left;
            speedDownButton.DefaultDisabledImage = Resources.PlaybackPanel_speed_left_unav;

            muteButton.IsCheckable = false;
            muteButton.DefaultImage = Resources.MediaSettings_sound;
            muteButton.DefaultDisabledImage = Resources.MediaSettings_sound_unav;
            muteButton.CheckedImage = Resources.MediaSettings_soundless;
            muteButton.CheckedDisabledImage = Resources.MediaSettings_soundless_unav;

            fullscreenButton.IsCheckable = false;
            fullscreenButton.DefaultImage = Resources.MediaSettings_full_screen;
            // Fullscreen and settings use the same image for the enabled and disabled states.
            fullscreenButton.DefaultDisabledImage = Resources.MediaSettings_full_screen;
            fullscreenButton.CheckedImage = Resources.MediaSettings_full_screen_exit;
            fullscreenButton.CheckedDisabledImage = Resources.MediaSettings_full_screen_exit;

            settingsButton.DefaultImage = Resources.MediaSettings_pref;
            settingsButton.DefaultDisabledImage = Resources.MediaSettings_pref;

            // Fills in the tooltip text after the images are set.
            UpdateText();

            // The arrows pass false to CommonProc.SetStyleSelectable, the same setting this
            // control gives itself through SetStyle just below.
            CommonProc.SetStyleSelectable(this.rightScrollButton, false);
            CommonProc.SetStyleSelectable(this.leftScrollButton, false);
            // The panel itself cannot take focus. The scroll buttons and layout containers are set
            // the same way just above and below.
            this.SetStyle(ControlStyles.Selectable, false);

            CommonProc.SetStyleSelectable(playbackTableLayout, false);
            CommonProc.SetStyleSelectable(leftLayoutPanel, false);
            CommonProc.SetStyleSelectable(centerLayoutPanel, false);
            CommonProc.SetStyleSelectable(rightLayoutPanel, false);

        }

        /// <summary>
        /// Re-reads every tooltip from Strings. It runs once from the constructor and can be called
        /// again to pick up changed resource strings.
        /// </summary>
        internal void UpdateText()
        {
            // Mute and play each have a checked tooltip to go with their checked image, and the
            // other buttons have only a default one.
            muteButton.DefaultToolTip = Strings.PlaybackPanel_MuteButton_Tip;
            muteButton.CheckedToolTip = Strings.PlaybackPanel_MuteButton_Checked_Tip;
            volumeSlider.ToolTip = Strings.PlaybackPanel_VolumeSlider_Tip;

            playButton.DefaultToolTip = Strings.PlaybackPanel_PlayButton_Tip;
            playButton.CheckedToolTip = Strings.PlaybackPanel_PlayButton_Checked_Tip;

            nextFrameButton.DefaultToolTip = Strings.PlaybackPanel_NextFrameButton_Tip;
            prevFrameButton.DefaultToolTip = Strings.PlaybackPanel_PrevFrameButton_Tip;

            speedUpButton.DefaultToolTip = Strings.PlaybackPanel_SpeedUpButton_Tip;
            speedDownButton.DefaultToolTip = Strings.PlaybackPanel_SpeedDownButton_Tip;

            fullscreenButton.DefaultToolTip = Strings.PlaybackPanel_FullScreenButton_Tip;
            fullscreenButton.CheckedToolTip = Strings.PlaybackPanel_FullScreenButton_Checked_Tip;

            settingsButton.DefaultToolTip = Strings.PlaybackPanel_SettingsButton_Tip;
        }

        /// <summary>
        /// Buttons are exposed only through IMediaButton, so callers work through that interface
        /// rather than the concrete MediaButton.
        /// </summary>
        public IMediaButton MuteButton
        {
            get { return muteButton; }
        }

        public IMediaButton SpeedDownButton
        {
            get { return speedDownButton; }
        }

        public IMediaButton SpeedUpButton
        {
            get { return speedUpButton; }
        }

        public IMediaButton PrevFrameButton
        {
            get { return prevFrameButton; }
        }

        public IMediaButton NextFrameButton
        {
            get { return nextFrameButton; }
        }

        public IMediaButton PlayButton
        {
            get { return playButton; }
        }

        public IMediaButton FullScreenButton
        {
            get { return fullscreenButton; }
        }

        public IMediaButton SettingsButton
        {
            get { return settingsButton; }
        }

        /// <summary>
        /// Unlike the buttons and the volume slider, the position slider is returned as its
        /// concrete SliderControl type.
        /// </summary>
        public SliderControl PlaybackSlider
        {
            get { return playbackSlider; }
        }

        /// <summary>
        /// The volume slider is returned through IVolumeSlider. Its designer range is 0 to 100,
        /// starting at 30.
        /// </summary>
        public IVolumeSlider VolumeSlider
        {
            get { return volumeSlider; }
        }
        /// <summary>
        /// Starts empty, so the first resize to a non-zero width always runs the scroll logic.
        /// </summary>
        Size prevSize = Size.Empty;

        protected override void OnResize(EventArgs e)
        {
            // The base call runs first, so the Resize event and docking have run before the table
            // width is read below.
            base.OnResize(e);
            // Only width changes affect scrolling. prevSize is still updated below for height-only
            // changes.
            if (this.Width != prevSize.Width)
            {
                try
                {
                    // All containers are suspended so that toggling arrow visibility and scroll
                    // position triggers a single layout pass.
                    this.leftLayoutPanel.SuspendLayout();
                    this.centerLayoutPanel.SuspendLayout();
                    this.rightLayoutPanel.SuspendLayout();
                    this.playbackScrollPanel.SuspendLayout();
                    this.playbackTableLayout.SuspendLayout();
                    this.SuspendLayout();

                    // Captured before any change in this pass. The getter gives zero or a negative
                    // value, and the branches below test its sign.
                    Point autoScrollPos = this.playbackTableLayout.AutoScrollPosition;
                    // MinimumSize stops the table from going below 395, so this is zero in scroll
                    // mode and positive otherwise.
                    var tLayoutParentDiff = this.playbackTableLayout.Width - this.playbackTableLayout.MinimumSize.Width;
                    // The table is docked to fill, so its width follows the panel until it reaches
                    // MinimumSize (395). A difference of zero means the panel is narrower than the
                    // content and scroll mode is on.
                    if (tLayoutParentDiff == 0)
                    {
                        // The left arrow is shown here but is hidden again just below when the
                        // offset is 0.
                        if (!leftScrollButton.Visible)
                        {
                            leftScrollButton.Visible = true;
                        }
                        // Shows the right arrow while part of the content still lies past the
                        // panel's right edge.
                        if(playbackTableLayout.AutoScrollPosition.X + playbackTableLayout.Width >= Width && !rightScrollButton.Visible)
                        {
                            rightScrollButton.Visible = true;
                        }
                        // At the left edge there is nothing to scroll back to, so the left arrow
                        // is hidden.
                        if (autoScrollPos.X == 0)
                        {
                            // At the origin, the right arrow is enabled. Its visibility is left to
                            // the check above.
                            this.leftScrollButton.Enabled = false;
                            this.leftScrollButton.Visible = false;
                            this.rightScrollButton.Enabled = true;
                        }
                        else if (autoScrollPos.X < 0)
                        {
                            // The AutoScrollPosition getter returns a negative offset but the
                            // setter takes a positive one, hence Math.Abs. The offset is then cut
                            // by the width gained, so the right edge stays put. For example, -40
                            // with width 300 → 320 gives 40 - 20 = 20.
                            int xValue = Math.Abs(autoScrollPos.X);
                            // Narrowing gives a negative width change, so the offset grows. For
                            // example, -40 with width 320 → 300 gives 40 + 20 = 60.
                            xValue -= Width - this.prevSize.Width;
                            autoScrollPos.X = xValue;
                            // The setter takes the positive value computed above.
                            this.playbackTableLayout.AutoScrollPosition = autoScrollPos;
                            this.leftScrollButton.Enabled = true;
                        }
                    }
                    else
                    {
                        // Everything fits, so scrolling is reset to the origin and both arrows are
                        // hidden.
                        if (this.playbackTableLayout.AutoScrollPosition.X != 0)
                        this.playbackTableLayout.AutoScrollPosition = new Point(0, 0);
                        // Both arrows are disabled as well as hidden, so a stray click does
                        // nothing.
                        this.rightScrollButton.Enabled = false;
                        this.leftScrollButton.Enabled = false;
                        this.rightScrollButton.Visible = false;
                        this.leftScrollButton.Visible = false;
                    }
                }
                finally
                {
                    // Inner panels resume without layout. Only the outer ResumeLayout(true) lays
                    // everything out once.
                    this.playbackScrollPanel.ResumeLayout(false);
                    this.leftLayoutPanel.ResumeLayout(false);
                    this.centerLayoutPanel.ResumeLayout(false);
                    this.rightLayoutPanel.ResumeLayout(false);
                    this.playbackTableLayout.ResumeLayout(false);
                    this.ResumeLayout(true);
                }
            }
            // This runs on every resize, so the next width comparison and the correction in the
            // scroll branch always measure against the last size seen.
            prevSize = this.Size;
        }

        /// <summary>
        /// Moves the content left by up to ScrollStep pixels, for the right arrow and for a
        /// positive wheel delta. When nothing is hidden on the right, it hides the right arrow and
        /// does not move.
        /// </summary>
        private void ScrollRight()
        {
            // Because MinimumSize clamps the width, this is zero in scroll mode, and the check
            // treats any value at or below zero the same way.
            int parentTableDiff = this.playbackTableLayout.Width - this.playbackTableLayout.MinimumSize.Width;
            // Scrolling applies only while the table is clamped at its minimum width.
            if (parentTableDiff <= 0)
            {
                // The left arrow is shown before the hidden width is checked, so it also becomes
                // visible on a click that does not move.
                this.leftScrollButton.Enabled = true;
                this.leftScrollButton.Visible = true;
                var autoScrollPosition = this.playbackTableLayout.AutoScrollPosition;
                // Width still hidden past the right edge. For example, at X = -90, a table of 395
                // and a panel of 300 give -90 + 395 - 300 = 5.
                int xValue = this.playbackTableLayout.AutoScrollPosition.X +
                      this.playbackTableLayout.Width - this.Width;

                if (xValue > 0)
                {
                    // The step is capped at the hidden width. In the example above the position
                    // becomes 90 + 5 = 95 rather than 100.
                    int parentScrollStep = xValue > ScrollStep ? Math.Abs(autoScrollPosition.X) + ScrollStep : Math.Abs(autoScrollPosition.X) + xValue;
                    autoScrollPosition.X = parentScrollStep;
                }
                else
                {
                    // Nothing is left to the right, so the right arrow is hidden and the position
                    // is left untouched.
                    this.rightScrollButton.Enabled = false;
                    this.rightScrollButton.Visible = false;
                    return;
                }
                // Reached only when a move was computed, because the other branch returns first.
                this.playbackTableLayout.AutoScrollPosition = autoScrollPosition;
            }
        }
        /// <summary>
        /// Moves the content right by ScrollStep, for the left arrow and for a zero or negative
        /// wheel delta. Outside scroll mode, or when already at the origin, it changes nothing.
        /// </summary>
        private void ScrollLeft()
        {
            int parentTableDiff = this.playbackTableLayout.Width - this.playbackTableLayout.MinimumSize.Width;
            if (parentTableDiff <= 0)
            {
                var autoScrollPosition = this.playbackTableLayout.AutoScrollPosition;
                // At X = 0 there is nothing to the left, so neither the arrows nor the position
                // change.
                if (autoScrollPosition.X < 0)
                {
                    // Any move to the left uncovers content on the right, so the right arrow is
                    // restored.
                    this.rightScrollButton.Enabled = true;
                    this.rightScrollButton.Visible = true;
                    // Steps back by ScrollStep from the positive form of the current offset.
                    autoScrollPosition.X = Math.Abs(autoScrollPosition.X) - ScrollStep;
                    this.playbackTableLayout.AutoScrollPosition = autoScrollPosition;
                    // Uses the position read back after the set, so the left arrow hides only once
                    // the content is actually at its left edge.
                    if (this.playbackTableLayout.AutoScrollPosition.X == 0)
                    {
                        this.leftScrollButton.Enabled = false;
                        this.leftScrollButton.Visible = false;
                    }
                }
            }
        }
        /// <summary>
        /// Both click handlers are attached in InitializeComponent and only forward to the scroll
        /// methods.
        /// </summary>
        private void rightScrollButton_Click(object sender, EventArgs e)
        {
            ScrollRight();
        }

        private void leftScrollButton_Click(object sender, EventArgs e)
        {
            ScrollLeft();
        }


        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // A positive delta scrolls right. Zero or a negative delta scrolls left.
            if (e.Delta > 0)
            {
                ScrollRight();
            }
            else
            {
                ScrollLeft();
            }
            // The base call comes after scrolling, so MouseWheel subscribers see the position
            // after the move.
            base.OnMouseWheel(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The child controls are not handled here and are left to base.Dispose.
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
            this.playbackTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.leftLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.muteButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.volumeSlider = new Ralvidor.EEG9.Controls.Media.VolumeSlider();
            this.centerLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.prevFrameButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.speedDownButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.playButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.speedUpButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.nextFrameButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.rightLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.fullscreenButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.settingsButton = new Ralvidor.EEG9.Controls.Media.MediaButton();
            this.playbackScrollPanel = new System.Windows.Forms.Panel();
            this.playbackSlider = new SliderControl();
            this.currentTimeLabel = new Elegant.Ui.Label();
            this.totalTimeLabel = new Elegant.Ui.Label();
            this.leftScrollButton = new System.Windows.Forms.Button();
            this.rightScrollButton = new System.Windows.Forms.Button();
            this.playbackTableLayout.SuspendLayout();
            this.leftLayoutPanel.SuspendLayout();
            this.centerLayoutPanel.SuspendLayout();
            this.rightLayoutPanel.SuspendLayout();
            this.playbackScrollPanel.SuspendLayout();
            this.SuspendLayout();
            this.playbackTableLayout.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.playbackTableLayout.ColumnCount = 7;
            this.playbackTableLayout.ColumnStyles.Add(
            new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 14));
            this.playbackTableLayout.ColumnStyles.Add(
            new System.Windows.Forms.ColumnStyle());
            this.playbackTableLayout.ColumnStyles.Add(
            new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50));
            this.playbackTableLayout.ColumnStyles.Add(
            new System.Windows.Forms.ColumnStyle());
            this.playbackTableLayout.ColumnStyles.Add(
            new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50));
            this.playbackTableLayout.ColumnStyles.Add(
            new System.Windows.Forms.ColumnStyle());
            this.playbackTableLayout.ColumnStyles.Add(
            new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15));
            this.playbackTableLayout.Controls.Add(this.leftLayoutPanel, 1, 1);
            this.playbackTableLayout.Controls.Add(this.centerLayoutPanel, 3, 1);
            this.playbackTableLayout.Controls.Add(this.rightLayoutPanel, 5, 1);
            this.playbackTableLayout.Controls.Add(this.playbackScrollPanel, 1, 0);
            this.playbackTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.playbackTableLayout.Location = new System.Drawing.Point(0, 0);
            this.playbackTableLayout.Margin = new System.Windows.Forms.Padding(1);
            this.playbackTableLayout.MinimumSize = new System.Drawing.Size(395, 36);
            this.playbackTableLayout.Name = "playbackTableLayout";
            this.playbackTableLayout.RowCount = 2;
            this.playbackTableLayout.RowStyles.Add(
            new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.playbackTableLayout.RowStyles.Add(
            new System.Windows.Forms.RowStyle());
            this.playbackTableLayout.Size = new System.Drawing.Size(519, 41);
            this.playbackTableLayout.TabIndex = 69;

            this.leftLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.leftLayoutPanel.AutoSize = true;
            this.leftLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.leftLayoutPanel.Controls.Add(this.muteButton);
            this.leftLayoutPanel.Controls.Add(this.volumeSlider);
            this.leftLayoutPanel.Location = new System.Drawing.Point(15, 3);
            this.leftLayoutPanel.Margin = new System.Windows.Forms.Padding(1);
            this.leftLayoutPanel.Name = "leftLayoutPanel";
            this.leftLayoutPanel.Size = new System.Drawing.Size(136, 34);
            this.leftLayoutPanel.TabIndex = 83;
            this.leftLayoutPanel.WrapContents = false;

            this.muteButton.Checked = false;
            this.muteButton.CheckedDisabledImage = null;
            this.muteButton.CheckedImage = null;
            this.muteButton.CheckedToolTip = "";
            this.muteButton.DefaultDisabledImage = null;
            this.muteButton.DefaultImage = null;
            this.muteButton.DefaultToolTip = "";
            this.muteButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.muteButton.FlatAppearance.BorderSize = 0;
            this.muteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.muteButton.Image = global::Ralvidor.EEG9.Properties.Resources.MediaSettings_sound;
            this.muteButton.IsCheckable = false;
            this.muteButton.Location = new System.Drawing.Point(1, 1);
            this.muteButton.Margin = new System.Windows.Forms.Padding(1);
            this.muteButton.Name = "muteButton";
            this.muteButton.Size = new System.Drawing.Size(32, 32);
            this.muteButton.TabIndex = 0;
            this.muteButton.UseVisualStyleBackColor = true;

            this.volumeSlider.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.volumeSlider.Direction = SlideDirection.LeftToRight;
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
            this.volumeSlider.Volume = 0.3F;

            this.centerLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.centerLayoutPanel.AutoSize = true;
            this.centerLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.centerLayoutPanel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.centerLayoutPanel.Controls.Add(this.prevFrameButton);
            this.centerLayoutPanel.Controls.Add(this.speedDownButton);
            this.centerLayoutPanel.Controls.Add(this.playButton);
            this.centerLayoutPanel.Controls.Add(this.speedUpButton);
            this.centerLayoutPanel.Controls.Add(this.nextFrameButton);
            this.centerLayoutPanel.Location = new System.Drawing.Point(218, 1);
            this.centerLayoutPanel.Margin = new System.Windows.Forms.Padding(1);
            this.centerLayoutPanel.Name = "centerLayoutPanel";
            this.centerLayoutPanel.Size = new System.Drawing.Size(150, 38);
            this.centerLayoutPanel.TabIndex = 57;
            this.centerLayoutPanel.WrapContents = false;
            this.prevFrameButton.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.prevFrameButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.prevFrameButton.Checked = false;
            this.prevFrameButton.CheckedDisabledImage = null;
            this.prevFrameButton.CheckedImage = null;
            this.prevFrameButton.CheckedToolTip = "";
            this.prevFrameButton.DefaultDisabledImage = null;
            this.prevFrameButton.DefaultImage = null;
            this.prevFrameButton.DefaultToolTip = "";
            this.prevFrameButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.prevFrameButton.FlatAppearance.BorderSize = 0;
            this.prevFrameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.prevFrameButton.Image = global::Ralvidor.EEG9.Properties.Resources.PlaybackPanel_frame_prev;
            this.prevFrameButton.IsCheckable = false;
            this.prevFrameButton.Location = new System.Drawing.Point(3, 8);
            this.prevFrameButton.Name = "prevFrameButton";
            this.prevFrameButton.Size = new System.Drawing.Size(22, 22);
            this.prevFrameButton.TabIndex = 2;
            this.prevFrameButton.UseVisualStyleBackColor = true;
            this.speedDownButton.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.speedDownButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.speedDownButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.speedDownButton.Checked = false;
            this.speedDownButton.CheckedDisabledImage = null;
            this.speedDownButton.CheckedImage = null;
            this.speedDownButton.CheckedToolTip = "";
            this.speedDownButton.DefaultDisabledImage = null;
            this.speedDownButton.DefaultImage = null;
            this.speedDownButton.DefaultToolTip = "";
            this.speedDownButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.speedDownButton.FlatAppearance.BorderSize = 0;
            this.speedDownButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.speedDownButton.Image = global::Ralvidor.EEG9.Properties.Resources.PlaybackPanel_speed_left;
            this.speedDownButton.IsCheckable = false;
            this.speedDownButton.Location = new System.Drawing.Point(31, 8);
            this.speedDownButton.Name = "speedDownButton";
            this.speedDownButton.Size = new System.Drawing.Size(22, 22);
            this.speedDownButton.TabIndex = 3;
            this.speedDownButton.UseVisualStyleBackColor = false;
            this.playButton.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.playButton.Checked = false;
            this.playButton.CheckedDisabledImage = null;
            this.playButton.CheckedImage = null;
            this.playButton.CheckedToolTip = "";
            this.playButton.DefaultDisabledImage = null;
            this.playButton.DefaultImage = null;
            this.playButton.DefaultToolTip = "";
            this.playButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.playButton.FlatAppearance.BorderSize = 0;
            this.playButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.playButton.Image = global::Ralvidor.EEG9.Properties.Resources.PlaybackPanel_run;
            this.playButton.IsCheckable = false;
            this.playButton.Location = new System.Drawing.Point(59, 3);
            this.playButton.Name = "playButton";
            this.playButton.Size = new System.Drawing.Size(32, 32);
            this.playButton.TabIndex = 4;
            this.playButton.UseVisualStyleBackColor = true;
            this.speedUpButton.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.speedUpButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.speedUpButton.Checked = false;
            this.speedUpButton.CheckedDisabledImage = null;
            this.speedUpButton.CheckedImage = null;
            this.speedUpButton.CheckedToolTip = "";
            this.speedUpButton.DefaultDisabledImage = null;
            this.speedUpButton.DefaultImage = null;
            this.speedUpButton.DefaultToolTip = "";
            this.speedUpButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.speedUpButton.FlatAppearance.BorderSize = 0;
            this.speedUpButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.speedUpButton.Image = global::Ralvidor.EEG9.Properties.Resources.PlaybackPanel_speed_right;
            this.speedUpButton.IsCheckable = false;
            this.speedUpButton.Location = new System.Drawing.Point(97, 8);
            this.speedUpButton.Name = "speedUpButton";
            this.speedUpButton.Size = new System.Drawing.Size(22, 22);
            this.speedUpButton.TabIndex = 5;
            this.speedUpButton.UseVisualStyleBackColor = true;
            this.nextFrameButton.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.nextFrameButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.nextFrameButton.Checked = false;
            this.nextFrameButton.CheckedDisabledImage = null;
            this.nextFrameButton.CheckedImage = null;
            this.nextFrameButton.CheckedToolTip = "";
            this.nextFrameButton.DefaultDisabledImage = null;
            this.nextFrameButton.DefaultImage = null;
            this.nextFrameButton.DefaultToolTip = "";
            this.nextFrameButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.nextFrameButton.FlatAppearance.BorderSize = 0;
            this.nextFrameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nextFrameButton.Image = global::Ralvidor.EEG9.Properties.Resources.PlaybackPanel_frame_next;
            this.nextFrameButton.IsCheckable = false;
            this.nextFrameButton.Location = new System.Drawing.Point(125, 8);
            this.nextFrameButton.Name = "nextFrameButton";
            this.nextFrameButton.Size = new System.Drawing.Size(22, 22);
            this.nextFrameButton.TabIndex = 6;
            this.nextFrameButton.UseVisualStyleBackColor = true;
            this.rightLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.rightLayoutPanel.AutoSize = true;
            this.rightLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.rightLayoutPanel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.rightLayoutPanel.Controls.Add(this.fullscreenButton);
            this.rightLayoutPanel.Controls.Add(this.settingsButton);
            this.rightLayoutPanel.Location = new System.Drawing.Point(435, 3);
            this.rightLayoutPanel.Margin = new System.Windows.Forms.Padding(1);
            this.rightLayoutPanel.Name = "rightLayoutPanel";
            this.rightLayoutPanel.Size = new System.Drawing.Size(68, 34);
            this.rightLayoutPanel.TabIndex = 58;
            this.rightLayoutPanel.WrapContents = false;
            this.fullscreenButton.Checked = false;
            this.fullscreenButton.CheckedDisabledImage = null;
            this.fullscreenButton.CheckedImage = null;
            this.fullscreenButton.CheckedToolTip = "";
            this.fullscreenButton.DefaultDisabledImage = null;
            this.fullscreenButton.DefaultImage = null;
            this.fullscreenButton.DefaultToolTip = "";
            this.fullscreenButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.fullscreenButton.FlatAppearance.BorderSize = 0;
            this.fullscreenButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fullscreenButton.Image = global::Ralvidor.EEG9.Properties.Resources.MediaSettings_full_screen;
            this.fullscreenButton.IsCheckable = false;
            this.fullscreenButton.Location = new System.Drawing.Point(1, 1);
            this.fullscreenButton.Margin = new System.Windows.Forms.Padding(1);
            this.fullscreenButton.Name = "fullscreenButton";
            this.fullscreenButton.Size = new System.Drawing.Size(32, 32);
            this.fullscreenButton.TabIndex = 7;
            this.fullscreenButton.UseVisualStyleBackColor = true;
            this.settingsButton.Checked = false;
            this.settingsButton.CheckedDisabledImage = null;
            this.settingsButton.CheckedImage = null;
            this.settingsButton.CheckedToolTip = "";
            this.settingsButton.DefaultDisabledImage = null;
            this.settingsButton.DefaultImage = null;
            this.settingsButton.DefaultToolTip = "";
            this.settingsButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.settingsButton.FlatAppearance.BorderSize = 0;
            this.settingsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.settingsButton.Image = global::Ralvidor.EEG9.Properties.Resources.MediaSettings_pref;
            this.settingsButton.IsCheckable = false;
            this.settingsButton.Location = new System.Drawing.Point(35, 1);
            this.settingsButton.Margin = new System.Windows.Forms.Padding(1);
            this.settingsButton.Name = "settingsButton";
            this.settingsButton.Size = new System.Drawing.Size(32, 32);
            this.settingsButton.TabIndex = 8;
            this.settingsButton.UseVisualStyleBackColor = true;
            this.playbackScrollPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.playbackTableLayout.SetColumnSpan(this.playbackScrollPanel, 5);
            this.playbackScrollPanel.Controls.Add(this.playbackSlider);
            this.playbackScrollPanel.Controls.Add(this.currentTimeLabel);
            this.playbackScrollPanel.Controls.Add(this.totalTimeLabel);
            this.playbackScrollPanel.Location = new System.Drawing.Point(17, 3);
            this.playbackScrollPanel.Name = "playbackScrollPanel";
            this.playbackScrollPanel.Size = new System.Drawing.Size(484, 1);
            this.playbackScrollPanel.TabIndex = 59;
            this.playbackSlider.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.playbackSlider.Direction = SlideDirection.LeftToRight;
            this.playbackSlider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.playbackSlider.HidePointer = false;
            this.playbackSlider.Location = new System.Drawing.Point(48, 0);
            this.playbackSlider.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.playbackSlider.MaxValue = 1000;
            this.playbackSlider.MinimumSize = new System.Drawing.Size(229, 17);
            this.playbackSlider.MinValue = 0;
            this.playbackSlider.Name = "playbackSlider";
            this.playbackSlider.Size = new System.Drawing.Size(388, 17);
            this.playbackSlider.TabIndex = 53;
            this.playbackSlider.ToolTip = null;
            this.playbackSlider.Value = 100;
            this.currentTimeLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.currentTimeLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.currentTimeLabel.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.currentTimeLabel.Location = new System.Drawing.Point(0, 0);
            this.currentTimeLabel.Name = "currentTimeLabel";
            this.currentTimeLabel.Size = new System.Drawing.Size(48, 1);
            this.currentTimeLabel.TabIndex = 54;
            this.currentTimeLabel.Text = "00:00:00";
            this.currentTimeLabel.UseVisualThemeForBackground = false;
            this.currentTimeLabel.UseVisualThemeForForeground = false;
            this.totalTimeLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.totalTimeLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.totalTimeLabel.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.totalTimeLabel.Location = new System.Drawing.Point(436, 0);
            this.totalTimeLabel.Name = "totalTimeLabel";
            this.totalTimeLabel.Size = new System.Drawing.Size(48, 1);
            this.totalTimeLabel.TabIndex = 55;
            this.totalTimeLabel.Text = "00:00:00";
            this.totalTimeLabel.UseVisualThemeForBackground = false;
            this.totalTimeLabel.UseVisualThemeForForeground = false;

            this.leftScrollButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(58)), ((System.Byte)(58)), ((System.Byte)(58)));
            this.leftScrollButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftScrollButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(170)), ((System.Byte)(173)));
            this.leftScrollButton.FlatAppearance.BorderSize = 0;
            this.leftScrollButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.leftScrollButton.Image = global::Ralvidor.EEG9.Properties.Resources.VideoScrollLeft;
            this.leftScrollButton.Location = new System.Drawing.Point(0, 0);
            this.leftScrollButton.Margin = new System.Windows.Forms.Padding(0);
            this.leftScrollButton.MinimumSize = new System.Drawing.Size(14, 0);
            this.leftScrollButton.Name = "leftScrollButton";
            this.leftScrollButton.Size = new System.Drawing.Size(14, 41);
            this.leftScrollButton.TabIndex = 81;
            this.leftScrollButton.UseVisualStyleBackColor = false;
            this.leftScrollButton.Click += new System.EventHandler(this.leftScrollButton_Click);

            this.rightScrollButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(58)), ((System.Byte)(58)), ((System.Byte)(58)));
            this.rightScrollButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightScrollButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(170)), ((System.Byte)(173)));
            this.rightScrollButton.FlatAppearance.BorderSize = 0;
            this.rightScrollButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rightScrollButton.Image = global::Ralvidor.EEG9.Properties.Resources.VidoeScrollRight;
            this.rightScrollButton.Location = new System.Drawing.Point(505, 0);
            this.rightScrollButton.Margin = new System.Windows.Forms.Padding(0);
            this.rightScrollButton.Name = "rightScrollButton";
            this.rightScrollButton.Size = new System.Drawing.Size(14, 41);
            this.rightScrollButton.TabIndex = 82;
            this.rightScrollButton.UseVisualStyleBackColor = false;
            this.rightScrollButton.Click += new System.EventHandler(this.rightScrollButton_Click);

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(74)), ((System.Byte)(77)), ((System.Byte)(78)));
            this.Controls.Add(this.leftScrollButton);
            this.Controls.Add(this.rightScrollButton);
            this.Controls.Add(this.playbackTableLayout);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Name = "PlaybackPanel";
            this.Size = new System.Drawing.Size(519, 41);
            this.playbackTableLayout.ResumeLayout(false);
            this.playbackTableLayout.PerformLayout();
            this.leftLayoutPanel.ResumeLayout(false);
            this.centerLayoutPanel.ResumeLayout(false);
            this.rightLayoutPanel.ResumeLayout(false);
            this.playbackScrollPanel.ResumeLayout(false);
            this.playbackScrollPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
