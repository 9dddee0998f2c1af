/*
 * Shows a play-list player as a custom progress bar, play, previous and next buttons and a
 * file-name label, all bound to one MediaPlayerDispatcher. In InternalAdvanced mode SetFileList
 * creates and owns the dispatcher and Destroy closes it; in External mode SetMediaDispatcher takes
 * one from outside and Destroy leaves it open. LinkPlayer routes the player's state and position
 * events into UpdateButtons and UpdateProgress, and routes this control's IndexChangedEvent to the
 * dispatcher. Clicks on the bar come back through ProgressChangedEvent and either move the player
 * position or store a pending PreCurrentProgress for a player that is not yet valid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Timers;
using Ralvidor.CommonData;
using Ralvidor.CommonData.PlayList;
using Ralvidor.EEG9.Media;
using Ralvidor.EEG9.Properties;
using Ralvidor.Media.Player;

namespace Ralvidor.EEG9.Dialogs.PlayList
{
    public class PlayerControl : UserControl
    {
        /// <summary>
        /// Draws the bar into the off-screen bitmap shadow in Render and only copies that bitmap in
        /// OnPaint. A click is turned into a percentage on mouse down and committed on mouse up
        /// through ProgressChangedEvent.
        /// </summary>
        public class PlayerProgressBar : UserControl
        {
            /// <summary>
            /// Off-screen image drawn by Render and blitted by OnPaint; null until the first Render
            /// and again after Destroy.
            /// </summary>
            Bitmap shadow;

            double progress;
            /// <summary>
            /// Set by a mouse down while enabled, so a mouse up that started elsewhere or on a
            /// disabled bar raises no event.
            /// </summary>
            bool captured;
            /// <summary>
            /// Percentage taken at mouse down and committed unchanged at mouse up; OnMouseMove does
            /// nothing, so dragging does not change it.
            /// </summary>
            double newProgress;

            /// <summary>
            /// Centred caption, set by PlayerControl from GetInnerText before each Render.
            /// </summary>
            public string InnterText = "";

            public PlayerProgressBar()
            {
            }

            /// <summary>
            /// Frees the off-screen bitmap; OnPaint checks for null and then draws nothing.
            /// </summary>
            public void Destroy()
            {
                GraphicUtility.DestroyBitmapDelicate(ref shadow);
            }

            /// <summary>
            /// Clamps every assignment to 0..100, for example 120 becomes 100 and -5 becomes 0.
            /// </summary>
            public double Progress
            {
                get
                {
                    return progress;
                }
                set
                {
                    progress = value;

                    if (progress < 0) progress = 0;
                    if (progress > 100) progress = 100;
                }
            }

            /// <summary>
            /// With FullRedraw the whole client area is filled with the panel colour and the border
            /// lines are drawn; without it only the inner rectangle r1, text and fill are drawn in
            /// this pass. OnResize asks for a full pass, progress updates for a partial one.
            /// </summary>
            public void Render(bool FullRedraw)
            {
                Rectangle r0 = ClientRectangle;
                int offset = 1;
                Rectangle r1 = Rectangle.Inflate(r0, -offset, -offset);

                // r0 is the full client rectangle and r1 is r0 shrunk by one pixel on each side,
                // leaving a one-pixel ring for the border.
                GraphicUtility.CreateBitmapDelicate(ref shadow, r0.Width, r0.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb, false);

                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(shadow))
                {
                    // Disabled bars get r1 filled with the panel colour and show neither text nor
                    // fill.
                    if (Enabled)
                    {
                        if (FullRedraw)
                            using (SolidBrush b = new SolidBrush(Skin.GetPanelBackColor()))
                                g.FillRectangle(b, r0);

                        g.FillRectangle(Brushes.White, r1);
                    }
                    else
                    {
                        System.Drawing.Color backColor = Skin.GetPanelBackColor();
                        using (SolidBrush br = new SolidBrush(backColor))
                            g.FillRectangle(br, r1);
                    }

                    // Innter Text
                    if (Enabled)
                        using (Font f = new Font("SegoeUI", 9.0f))
                        {
                            var sz = g.MeasureString(InnterText, f);
                            // Centres the caption inside r1's size; the extra pixel on ty moves
                            // the text one pixel down.
                            float tx = (r1.Width - sz.Width) / 2;
                            float ty = (r1.Height - sz.Height) / 2;

                            g.DrawString(InnterText, f, Brushes.Black, tx, ty + 1);
                        }

                    // Bounds Rect
                    if (progress >= 0)
                    {
                        // Each of the four lines stops one pixel short of both ends, so the corner
                        // pixels are not drawn.
                        if (FullRedraw)
                            using (Pen p = new Pen(Color.FromArgb(255, 255, 0xc7, 0x63)))
                            {
                                g.DrawLine(p, 0, 1, 0, r0.Height - 2);
                                g.DrawLine(p, r0.Width - 1, 1, r0.Width - 1, r0.Height - 2);
                                g.DrawLine(p, 1, 0, r0.Width - 2, 0);
                                g.DrawLine(p, 1, r0.Height - 1, r0.Width - 2, r0.Height - 1);
                            }

                        if (this.Enabled)
                        {
                            // The width passed here is r1.Width and the fill starts at r1.Left,
                            // so at 100 the fill ends at the right of r1. For example, 50% of a
                            // 100 px bar gives 49 px.
                            double dx = this.ProgressToX(progress, r1.Width);
                            using (var b = new SolidBrush(Color.FromArgb(128, Color.Orange)))
                                g.FillRectangle(b, (float)r1.Left, (float)r1.Top, (float)dx, (float)r1.Height);
                        }
                    }
                }

                // Refresh makes the control repaint at once, and OnPaint then copies the new
                // bitmap.
                Refresh();
            }

            /// <summary>
            /// X is divided by the whole client width, so on a 200 px bar a click at x = 50 gives
            /// 25.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (Enabled)
                {
                    captured = true;
                    newProgress = this.XtoProgres(e.X, this.ClientRectangle.Width);
                }
            }

            /// <summary>
            /// Fires only after a mouse down on this enabled bar, then clears the flag so one press
            /// gives one event.
            /// </summary>
            protected override void OnMouseUp(MouseEventArgs e)
            {
                if (captured)
                {
                    FireProgressChanged(newProgress);

                    captured = false;
                }

            }

            public event Action<double> ProgressChangedEvent;
            protected override void OnMouseMove(MouseEventArgs e)
            {
            }

            /// <summary>
            /// Sets Progress first so the value is clamped, redraws, then raises the event with
            /// that clamped value.
            /// </summary>
            private void FireProgressChanged(double _progress)
            {
                Progress = _progress;
                this.Render(false);
                ProgressChangedEvent?.Invoke(Progress);
            }

            protected override void OnPaintBackground(PaintEventArgs e)
            {
                // Do not paint because of calling this function from render
            }

            /// <summary>
            /// Only copies the bitmap; with OnPaintBackground empty and no bitmap, nothing is
            /// painted.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                if (shadow != null)
                    e.Graphics.DrawImageUnscaled(shadow, 0, 0);
            }


            private double ProgressToX(double p, double w)
            {
                return p / 100d * w;
            }
            /// <summary>
            /// Inverse of ProgressToX: x = 30 on a width of 120 gives 25.
            /// </summary>
            private double XtoProgres(double x, double w)
            {
                return (double)x * 100d / w;
            }
        }

        public enum PlayerControlMode
        {
            External,
            InternalAdvanced
        }
        /// <summary>
        /// Bit flags: PlayControlEnabled is PrevNextVisible plus PlayVisible, value 3.
        /// </summary>
        public enum PlayControlOptions
        {
            None = 0,
            PrevNextVisible = 1,
            PlayVisible = 2,
            FullScreenEnabled = 4,
            PlayControlEnabled = PrevNextVisible | PlayVisible
        }

        /// <summary>
        /// Overwritten by the constructor; decides whether this control owns mediaDisp and whether
        /// SetFileList, SetMediaDispatcher and play/stop act at all.
        /// </summary>
        PlayerControlMode Mode = PlayerControlMode.InternalAdvanced;
        PlayerProgressBar progressBar;
        PlayControlOptions options;
        /// <summary>
        /// Shared by every update and handler; null until SetFileList or SetMediaDispatcher
        /// supplies one.
        /// </summary>
        MediaPlayerDispatcher mediaDisp = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutButton;
        private Elegant.Ui.Button buttonPlay;
        private Elegant.Ui.Button buttonPrev;
        private Elegant.Ui.Button buttonNext;
        private Elegant.Ui.Label labelFileName;
        private Elegant.Ui.Label labelError;

        /// <summary>
        /// The progress bar is built here, not by the designer, and placed in cell (0, 0) beside
        /// the button panel in cell (1, 0). Layout stays suspended in the try block and is resumed
        /// in finally, in child-then-parent order, even if setup throws.
        /// </summary>
        public PlayerControl(PlayerControlMode Mode, PlayControlOptions options, bool ManualSizeModeEnabled)
        {
            this.Mode = Mode;
            this.options = options;
            this.InitializeComponent();
            // Opaque and AllPaintingInWmPaint stop the control painting its own background, and
            // ResizeRedraw is off because OnResize calls Render itself.
            this.SetStyle(ControlStyles.ResizeRedraw, false);
            this.SetStyle(ControlStyles.Opaque, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            try
            {
                this.SuspendLayout();
                this.tableLayoutPanelMain.SuspendLayout();
                this.flowLayoutButton.SuspendLayout();

                BackColor = Color.Transparent;

                progressBar = new PlayerProgressBar();
                progressBar.Width = 100;
                progressBar.Height = 18;
                progressBar.Dock = DockStyle.Top;
                progressBar.Margin = new Padding(0, 3, 0, 3);

                tableLayoutPanelMain.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;
                tableLayoutPanelMain.Controls.Add(progressBar, 0, 0);
                // All three rows size to their content: bar and buttons, file name, error label.
                tableLayoutPanelMain.RowStyles[0].SizeType = SizeType.AutoSize;
                tableLayoutPanelMain.RowStyles[1].SizeType = SizeType.AutoSize;
                tableLayoutPanelMain.RowStyles[2].SizeType = SizeType.AutoSize;

                this.tableLayoutPanelMain.ColumnStyles[0].SizeType = SizeType.Percent;
                this.labelError.Visible = false;

                // Buttons Visibility
                this.buttonNext.Visible = this.buttonPrev.Visible = ((options & PlayControlOptions.PrevNextVisible) > 0);
                // Next and previous share one flag; the button panel is hidden when none of the
                // three buttons is visible.
                this.buttonPlay.Visible = ((options & PlayControlOptions.PlayVisible) > 0);
                this.flowLayoutButton.Visible = this.buttonPrev.Visible | this.buttonNext.Visible | this.buttonPlay.Visible;

                // With ManualSizeModeEnabled and no visible buttons, the button column is forced
                // to zero width; in every other case it sizes to its content.
                if (ManualSizeModeEnabled)
                    if (this.flowLayoutButton.Visible)
                        this.tableLayoutPanelMain.ColumnStyles[1].SizeType = SizeType.AutoSize;
                    else
                    {
                        this.tableLayoutPanelMain.ColumnStyles[1].SizeType = SizeType.Absolute;
                        this.tableLayoutPanelMain.ColumnStyles[1].Width = 0;
                    }
                else
                    this.tableLayoutPanelMain.ColumnStyles[1].SizeType = SizeType.AutoSize;

            }
            finally
            {
                this.flowLayoutButton.ResumeLayout(true);
                this.tableLayoutPanelMain.ResumeLayout(true);
                this.ResumeLayout(true);
            }

            // Set after the try block so the bar starts at 0 and its handler is attached only once
            // layout is resumed.
            progressBar.Progress = 0.0d;
            progressBar.ProgressChangedEvent += OnProgressBarProgressChanged;
            labelFileName.Text = "";

            // With no dispatcher yet, UpdateButtons disables the whole control and clears the
            // label.
            UpdateButtons();
        }

        /// <summary>
        /// Unlinks events first so the player can no longer call back into a control whose bar is
        /// being freed. Dispose does not call this method.
        /// </summary>
        public void Destroy()
        {
            UnlinkPlayer(mediaDisp);
            if (progressBar != null)
            {
                progressBar.Destroy();
                progressBar = null;
            }

            // An External dispatcher belongs to whoever passed it in, so only an InternalAdvanced
            // one is closed.
            if (Mode == PlayerControlMode.External) return; //No release mediaDisp
            if (mediaDisp != null)
            {
                mediaDisp.Close();
                mediaDisp = null;
            }
        }
        /// <summary>
        /// True only when a dispatcher exists and reports File_OK; seeking and percentage
        /// calculation depend on it.
        /// </summary>
        private bool MediaDispatcherValid
        {
            get
            {
                return (mediaDisp != null) && (mediaDisp.ErrorCode == MediaFileErrorCode.File_OK);
            }
        }

        public MediaPlayerDispatcher GetMediaPlayerDispatcher()
        {
            return mediaDisp;
        }
        /// <summary>
        /// Does nothing outside External mode. The old dispatcher is unlinked before the new one is
        /// linked, so events from both never reach this control; a null argument just detaches and
        /// resets the bar to 0.
        /// </summary>
        public void SetMediaDispatcher(MediaPlayerDispatcher mediaDisp)
        {
            if (Mode != PlayerControlMode.External) return;
            UnlinkPlayer(this.mediaDisp);
            this.mediaDisp = mediaDisp;
            LinkPlayer(mediaDisp);

            double progres = 0;
            if (this.mediaDisp != null)
                progres = CalculatePercentProgress();

            UpdateButtons();
            UpdateProgress(progres);
        }

        // MediaDispathcer Player Impementation
        double GetCurrentlMilliseconds()
        {
            // Callers must have checked that mediaDisp is not null; these helpers read player
            // fields directly.
            double _progress = mediaDisp.player.CurrentMilliseconds;
            return _progress;
        }
        /// <summary>
        /// When the player reports a total of 0, the pre-set total PreTotalMilliseconds is used
        /// instead.
        /// </summary>
        double GetTotalMilliseconds()
        {
            double _total = mediaDisp.player.TotalMilliseconds;
            if (_total == 0)
                return mediaDisp.player.PreTotalMilliseconds;

            return _total;
        }
        /// <summary>
        /// Percentage to time: 25 on a total of 200000 ms gives 50000 ms.
        /// </summary>
        double ProgressToMilliseconds(double Progress, double total)
        {
            return total * Progress / 100;
        }
        /// <summary>
        /// Time to percentage: 30000 of 120000 ms gives 25.
        /// </summary>
        double MillisecondsToProgress(double current, double total)
        {
           return (float)(100.0d * current / total);
        }

        /// <summary>
        /// Returns "" when there is no dispatcher or the control is disabled, " " for File_Not_Open
        /// and "???" for other errors. For an open file with a known total it gives "current /
        /// total", or only the total while the current time is 0. With no total it returns "" if
        /// there is no file name, otherwise "?".
        /// </summary>
        string GetInnerText()
        {
            if (mediaDisp != null && this.Enabled)
                if (mediaDisp.ErrorCode == MediaFileErrorCode.File_OK)
                {
                    StringBuilder sb = new StringBuilder();
                    double total = GetTotalMilliseconds();

                    // opt is passed by ref, so whatever the first ShowTimeOffset call leaves in it
                    // is used by the second.
                    ShowTimeOptions opt = ShowTimeOptions.ShowHours | ShowTimeOptions.ShowTenMiliseconds;

                    if (total > 0)
                    {
                        double current = 0;
                        // A valid player gives its live position; otherwise a percentage stored by
                        // an earlier click on the bar is turned into time.
                        if (mediaDisp.player.Valid)
                            current = GetCurrentlMilliseconds();
                        else if (mediaDisp.player.PreCurrentProgress > 0) // comming from user
                            current = ProgressToMilliseconds(mediaDisp.player.PreCurrentProgress, total);

                        // Files shorter than 10000 ms also get the milliseconds option.
                        if (total < 10 * 1000)
                            opt |= ShowTimeOptions.ShowMiliseconds;


                        if (current > 0)
                        {
                            string sCurrent = CommonProc.ShowTimeOffset(current / 1000.0, ref opt, ShowTimeMode.HH_MM_SS);
                            string sFinish = CommonProc.ShowTimeOffset(total / 1000.0, ref opt, ShowTimeMode.HH_MM_SS);
                            sb.AppendFormat("{0} / {1}", sCurrent, sFinish);
                        }
                        else
                        {
                            string stotal = CommonProc.ShowTimeOffset(total / 1000.0, ref opt, ShowTimeMode.HH_MM_SS);
                            sb.AppendFormat("{0}", stotal, stotal);
                        }

                        return sb.ToString();
                    }
                    else
                    {
                        if (mediaDisp.player.FileName == null)
                            return "";
                        else
                            return "?";
                    }
                }
                else
                    if (mediaDisp.ErrorCode == MediaFileErrorCode.File_Not_Open)
                        return " ";
                    else
                        return "???";

            return "";
        }

        // Actions
        private void OnProgressBarProgressChanged(double progress)
        {
            // Ignored unless the dispatcher is valid. A valid player is moved at once; otherwise
            // the percentage is kept in PreCurrentProgress, which GetInnerText and
            // CalculatePercentProgress read until the player becomes valid.
            if (MediaDispatcherValid)
            {
                PlayerEx _player = mediaDisp.player;
                if (_player != null)
                {
                    if (_player.Valid)
                    {
                        double total = GetTotalMilliseconds();
                        // For example a click at 40 on a 60000 ms file sets the position to 24000
                        // ms.
                        double cur = total * (double)progress / 100;
                        _player.CurrentMilliseconds = cur; //Position changed by mouse
                    }
                    else
                        mediaDisp.player.PreCurrentProgress = progress;// Then player created

                    UpdateProgress();
                }
            }
        }


        /// <summary>
        /// Sets the tooltip text of the three buttons from the resource strings.
        /// </summary>
        public void Localize()
        {
            // buttonPlay, buttonPrev, buttonNext
            this.buttonPlay.ScreenTip.Text = Strings.Player_buttonPlay_Tip;
            this.buttonPrev.ScreenTip.Text = Strings.Player_buttonPrev_Tip;
            this.buttonNext.ScreenTip.Text = Strings.Player_buttonNext_Tip;
        }

        /// <summary>
        /// Scales the bar and buttons to the current DPI and sizes the button panel from the
        /// buttons that will show. Previous and next are counted from options, play from its
        /// Visible property.
        /// </summary>
        public void ResizeControls()
        {
            progressBar.Height = SizingAndSpacing.ScaledPixels(18);
            progressBar.Margin = new Padding(0, SizingAndSpacing.ScaledPixels(3), 0, SizingAndSpacing.ScaledPixels(3));

            // Buttons
            var size = new Size(SizingAndSpacing.ScaledPixels(24), SizingAndSpacing.ScaledPixels(24));

            this.buttonPlay.Size = this.buttonPrev.Size = this.buttonNext.Size = size;
            bool prevNextVIsible = ((options & PlayControlOptions.PrevNextVisible) > 0);
            // Each counted button adds its width plus 4 scaled pixels, and 2 more are added if any
            // is counted; unscaled with all three this is 3 × 28 + 2 = 86.
            int step = (prevNextVIsible ? this.buttonPrev.Width + SizingAndSpacing.ScaledPixels(4) : 0) +
                                    (prevNextVIsible ? this.buttonNext.Width + SizingAndSpacing.ScaledPixels(4) : 0) +
                                    (this.buttonPlay.Visible ? this.buttonPlay.Width + SizingAndSpacing.ScaledPixels(4) : 0);
            if (step > 0)
                step += SizingAndSpacing.ScaledPixels(2);

            this.flowLayoutButton.Width = step;
            this.flowLayoutButton.Height = SizingAndSpacing.ScaledPixels(24);
            this.labelFileName.Height = SizingAndSpacing.ScaledPixels(14);
        }

        public void SetFile(string FullFileName)
        {
        }

        /// <summary>
        /// Does nothing in External mode. Stops a playing dispatcher before the new list is opened
        /// into it.
        /// </summary>
        public void SetFileList(List<FilePlayListElement> FileList)
        {
            if (Mode == PlayerControlMode.External) return;
            if (mediaDisp != null && mediaDisp.State == PlayerState.Playing)
                StopSample();

            // The dispatcher and its WasapiAudioPlayer are created and linked only once; later
            // lists reuse them.
            if (mediaDisp == null)
            {
                WasapiAudioPlayer player = new WasapiAudioPlayer();
                mediaDisp = new MediaPlayerDispatcher(player);
                LinkPlayer(mediaDisp);
            }

            // The caption is read after OpenFileList so it shows the new file's duration or error,
            // and the bar is reset to 0.
            mediaDisp.OpenFileList(FileList, false, false, true, false, 1.0f);

            this.progressBar.InnterText = GetInnerText();
            UpdateButtons();
            UpdateProgress(0);
        }

        // Handlers
        private void SwitchPlaySample()
        {
            // Returns at once in External mode, so the play button acts only on a dispatcher this
            // control created.
            if (Mode == PlayerControlMode.External) return;
            // Playing stops and resets the bar; any other state with an open file starts playback.
            // An error state does neither.
            if (mediaDisp != null && mediaDisp.ErrorCode == MediaFileErrorCode.File_OK && mediaDisp.State == PlayerState.Playing)
            {
                mediaDisp.Stop();
                UpdateProgress(0);
                UpdateButtons();
            }
            else if (mediaDisp != null && mediaDisp.ErrorCode == MediaFileErrorCode.File_OK)
            {
                mediaDisp.Play(true);
                UpdateButtons();
            }
        }
        /// <summary>
        /// Only used by SetFileList; like the other handlers it does nothing in External mode.
        /// </summary>
        private void StopSample()
        {
            if (Mode == PlayerControlMode.External) return;
            if (mediaDisp != null)
                mediaDisp.Stop();
        }
        /// <summary>
        /// Hooks player state and position into this control and lets the dispatcher receive this
        /// control's previous/next requests; must be undone with UnlinkPlayer on the same
        /// dispatcher before it is replaced.
        /// </summary>
        public void LinkPlayer(MediaPlayerDispatcher Disp)
        {
            if (Disp != null)
            {
                Disp.player.StateChangedEvent += OnPlayerStateChanged;
                Disp.player.PositionChangedEvent += OnPlayerPositionChanged;
                this.IndexChangedEvent += Disp.OnIndexChanged;
            }
        }
        /// <summary>
        /// Mirrors LinkPlayer exactly, so a dispatcher linked once is fully detached.
        /// </summary>
        public void UnlinkPlayer(MediaPlayerDispatcher Disp)
        {
            if (Disp != null)
            {
                Disp.player.StateChangedEvent -= OnPlayerStateChanged;
                Disp.player.PositionChangedEvent -= OnPlayerPositionChanged;
                this.IndexChangedEvent -= Disp.OnIndexChanged;
            }
        }
        public void UpdateControls()
        {
            UpdateButtons();
            UpdateProgress();
        }
        /// <summary>
        /// Stricter than MediaDispatcherValid: also needs the control enabled and a file name, so
        /// the bar is disabled with an empty list.
        /// </summary>
        private bool ProgressEnabled
        {
            get
            {
                return (mediaDisp != null) && (this.Enabled && (mediaDisp.ErrorCode == MediaFileErrorCode.File_OK) && (mediaDisp.FileName != null));
            }
        }
        /// <summary>
        /// Rebuilds the enabled state, label and button icons from the dispatcher. The control is
        /// enabled whenever a dispatcher exists, even one in an error state, so the red error text
        /// can show.
        /// </summary>
        private void UpdateButtons()
        {
            // Stays true only when there is no dispatcher; that case disables the control, clears
            // the label and disables all three buttons.
            bool HasFile = true;
            if (mediaDisp != null)
            {
                this.Enabled = true;
                if (mediaDisp.ErrorCode == MediaFileErrorCode.File_OK)
                {
                    int count = mediaDisp.ItemCount;
                    string fileName = System.IO.Path.GetFileName(mediaDisp.FileName);
                    // A list of several files shows a one-based position, for example "[2/5]
                    // name.wav"; a single file shows only its name.
                    if (count > 1)
                        this.labelFileName.Text = string.Format("[{0}/{1}] {2}", mediaDisp.CurrentItemIndex + 1, mediaDisp.ItemCount, fileName);
                    else
                        this.labelFileName.Text = fileName;

                    this.labelFileName.DefaultSmallImage = null;
                    this.labelFileName.ForeColor = System.Drawing.SystemColors.ControlText;
                    this.labelFileName.UseVisualThemeForForeground = true;

                }
                else
                {
                    this.labelFileName.Text = mediaDisp.ErrorCode.GetFileValidateErrorString();
                    if (!string.IsNullOrEmpty(this.labelFileName.Text))
                        this.labelFileName.DefaultSmallImage = Resources.Sign_Warning;
                    else
                        this.labelFileName.DefaultSmallImage = null;

                    this.labelFileName.ForeColor = System.Drawing.Color.Red;
                    this.labelFileName.UseVisualThemeForForeground = false;
                }

                if (this.buttonPlay.Visible)
                {
                    // Play is enabled only for an open file in Playing, PlayedResult, Stopped or
                    // Ready; while Playing it shows the stop image.
                    this.buttonPlay.Enabled = (mediaDisp.ErrorCode == MediaFileErrorCode.File_OK) &&
                        (mediaDisp.State == PlayerState.Playing || mediaDisp.State == PlayerState.PlayedResult ||
                        mediaDisp.State == PlayerState.Stopped || mediaDisp.State == PlayerState.Ready);

                    if (mediaDisp.State == PlayerState.Playing)
                        this.buttonPlay.DefaultSmallImage = Resources.Stop_16;
                    else
                        this.buttonPlay.DefaultSmallImage = Resources.VideoPlayback16;
                }

                if (this.buttonPrev.Visible)
                    buttonPrev.Enabled = mediaDisp.PreviousEnabled;

                if (this.buttonNext.Visible)
                    buttonNext.Enabled = mediaDisp.NextEnabled;

                HasFile = false;
            }

            if (HasFile)
            {
                this.Enabled = false;
                this.labelFileName.DefaultSmallImage = null;
                this.labelFileName.Text = "";
                this.buttonPlay.Enabled = false;
                this.buttonPrev.Enabled = false;
                this.buttonNext.Enabled = false;
            }

            // Runs last because ProgressEnabled reads this.Enabled, which the branches above have
            // just set.
            progressBar.Enabled = ProgressEnabled;
        }

        public event Action<PlayerState> StateChangedEvent;
        /// <summary>
        /// Reads mediaDisp.State rather than the argument. Playing or Paused refreshes the buttons;
        /// Stopped or PlayedResult also resets the bar to 0. Every change is then forwarded to
        /// StateChangedEvent with the dispatcher's state.
        /// </summary>
        void OnPlayerStateChanged(PlayerState State)
        {
            if (mediaDisp == null)
                return;

            if (mediaDisp.State == PlayerState.Playing || mediaDisp.State == PlayerState.Paused)
            {
                UpdateButtons();
            }

            if (mediaDisp.State == PlayerState.Stopped || mediaDisp.State == PlayerState.PlayedResult)
            {
                UpdateButtons();
                UpdateProgress(0);
            }

            if (StateChangedEvent != null)
                StateChangedEvent(mediaDisp.State);
        }

        /// <summary>
        /// Re-renders the bar fully on each resize, because ResizeRedraw is off; the null check
        /// covers resizes after Destroy.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (progressBar != null)
                progressBar.Render(true);
        }

        #region Progress
        private void buttonPlay_Click(object sender, EventArgs e)
        {
            SwitchPlaySample();
        }

        public event Action<int> IndexChangedEvent;
        /// <summary>
        /// Asks the linked dispatcher to step back by one item through IndexChangedEvent, then
        /// refreshes from its new current item. Without a subscriber nothing happens.
        /// </summary>
        private void buttonPrev_Click(object sender, EventArgs e)
        {
            if (!this.Enabled) return;
            if (IndexChangedEvent != null)
            {
                IndexChangedEvent(-1);
                UpdateButtons();
                UpdateProgress();
            }
        }

        /// <summary>
        /// Same as buttonPrev_Click with a step of +1.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            if (!this.Enabled) return;
            if (IndexChangedEvent != null)
            {
                IndexChangedEvent(1);
                UpdateButtons();
                UpdateProgress();
            }
        }

        /// <summary>
        /// With a valid player and a positive total the percentage comes from the live position;
        /// otherwise the stored PreCurrentProgress is returned. Without a valid dispatcher the
        /// result is 0.
        /// </summary>
        private double CalculatePercentProgress()
        {
            if (MediaDispatcherValid)
            {
                if (mediaDisp.player.Valid)
                {
                    double total = GetTotalMilliseconds();
                    if (total > 0)
                    {
                        double current = GetCurrentlMilliseconds();
                        return this.MillisecondsToProgress(current, total);
                     }
                }

                return mediaDisp.player.PreCurrentProgress;
            }

            return 0.0d;
        }

        /// <summary>
        /// Percent passes the player's own value, Stopped sets 0, FileEnded sets 100, and any other
        /// mode recomputes from the player position.
        /// </summary>
        private void OnPlayerPositionChanged(PositionChangedMode Mode, double progress)
        {
            if (this.MediaDispatcherValid)
            {
                switch (Mode)
                {
                default:
                    this.UpdateProgress();
                    break;
                case PositionChangedMode.Percent:
                    this.UpdateProgress(progress);
                    break;
                case PositionChangedMode.Stopped:
                    this.UpdateProgress(0);
                    break;
                case PositionChangedMode.FileEnded:
                    this.UpdateProgress(100);
                    break;
                }
            }
        }

        /// <summary>
        /// Both overloads refresh the caption too, so the time text and the fill change together;
        /// this one computes the percentage, the other takes it as given.
        /// </summary>
        private void UpdateProgress()
        {
            this.progressBar.InnterText = this.GetInnerText();
            this.progressBar.Progress = this.CalculatePercentProgress();
            this.progressBar.Render(false);
        }
        private void UpdateProgress(double _progress)
        {
            this.progressBar.InnterText = this.GetInnerText();
            this.progressBar.Progress = _progress;
            this.progressBar.Render(false);
        }

        /// <summary>
        /// Releases only the designer container; events, the bar bitmap and an owned dispatcher are
        /// released in Destroy.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        /// <summary>
        /// Designer layout: a two-column, three-row table with a percent column for the bar and
        /// labels and an auto-size column for the button panel. The constructor later changes the
        /// row and column size types.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutButton = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonPlay = new Elegant.Ui.Button();
            this.buttonPrev = new Elegant.Ui.Button();
            this.buttonNext = new Elegant.Ui.Button();
            this.labelFileName = new Elegant.Ui.Label();
            this.labelError = new Elegant.Ui.Label();
            this.tableLayoutPanelMain.SuspendLayout();
            this.flowLayoutButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.ColumnCount = 2;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutButton, 1, 0);
            this.tableLayoutPanelMain.Controls.Add(this.labelFileName, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.labelError, 0, 2);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 3;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(446, 90);
            this.tableLayoutPanelMain.TabIndex = 3;
            // 
            // flowLayoutButton
            // 
            this.flowLayoutButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.flowLayoutButton.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutButton.Controls.Add(this.buttonPlay);
            this.flowLayoutButton.Controls.Add(this.buttonPrev);
            this.flowLayoutButton.Controls.Add(this.buttonNext);
            this.flowLayoutButton.Location = new System.Drawing.Point(362, 0);
            this.flowLayoutButton.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.flowLayoutButton.Name = "flowLayoutButton";
            this.flowLayoutButton.Size = new System.Drawing.Size(84, 24);
            this.flowLayoutButton.TabIndex = 2;
            // 
            // buttonPlay
            // 
            this.buttonPlay.Id = "4691c96e-57ba-4dcc-8f0a-a3d54505ccaf";
            this.buttonPlay.Location = new System.Drawing.Point(0, 0);
            this.buttonPlay.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.Size = new System.Drawing.Size(24, 24);
            this.buttonPlay.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.VideoPlayback16)});
            this.buttonPlay.TabIndex = 0;
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            // 
            // buttonPrev
            // 
            this.buttonPrev.Id = "859dcbee-3dc0-44d5-877d-f7c358ef7cb5";
            this.buttonPrev.Location = new System.Drawing.Point(32, 2);
            this.buttonPrev.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.buttonPrev.Name = "buttonPrev";
            this.buttonPrev.Size = new System.Drawing.Size(24, 24);
            this.buttonPrev.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.VideoStepBackward_16)});
            this.buttonPrev.TabIndex = 2;
            this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Id = "e61d0f54-c5de-4ac5-b043-eabed4128276";
            this.buttonNext.Location = new System.Drawing.Point(60, 2);
            this.buttonNext.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(24, 24);
            this.buttonNext.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.VideoStepForward_16)});
            this.buttonNext.TabIndex = 3;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // labelFileName
            // 
            this.labelFileName.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelFileName, 2);
            this.labelFileName.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelFileName.Location = new System.Drawing.Point(4, 30);
            this.labelFileName.Margin = new System.Windows.Forms.Padding(4, 2, 3, 2);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Size = new System.Drawing.Size(439, 13);
            this.labelFileName.TabIndex = 3;
            this.labelFileName.Text = "labelFileName";
            // 
            // labelError
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.labelError, 2);
            this.labelError.ForeColor = System.Drawing.Color.Red;
            this.labelError.Location = new System.Drawing.Point(7, 49);
            this.labelError.Margin = new System.Windows.Forms.Padding(7, 4, 3, 0);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(50, 13);
            this.labelError.TabIndex = 3;
            this.labelError.Text = "labelError";
            // 
            // PlayerControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PlayerControl";
            this.Size = new System.Drawing.Size(446, 90);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.flowLayoutButton.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
