/*
 * Draws a wide command-link style button: an arrow image at the left, the main text in LargeFont,
 * and the inherited DescriptionText in SmallFont beneath it. UpdateButtonSize derives the width
 * from the parent's width and the height from measuring a text array. It also stores
 * TextBaseWidth, the wrap width that OnPaint reuses, so it must run before painting for the layout
 * to fit. SetAutoClickInterval starts a countdown that shows the remaining seconds in place of
 * MainText and raises Click when time runs out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.EEG9.Properties;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9.Controls
{
    public class WideButton : Elegant.Ui.Button
    {
        public int Index;
        public string MainText;
        /// <summary>
        /// Set only by the countdown; while it is non-empty, OnPaint draws it instead of MainText.
        /// </summary>
        string MainTextAlternate;

        public string _actionText; public string ActionText { get { return _actionText; } set { _actionText = value; } }

        public Font SmallFont;
        public Font LargeFont;

        /// <summary>
        /// Not read here; the main text is painted with commandLinksColor.
        /// </summary>
        private Color mainInstructionColor = Color.FromArgb(0, 51, 153);
        private Color commandLinksColor = Color.FromArgb(21, 28, 85);

        const int MAIN_INSTRUCTION_LEFT_MARGIN = 48;
        const int MAIN_INSTRUCTION_RIGHT_MARGIN = 8;
        const int LEFT_MARGIN = 10;
        const int RIGHT_MARGIN = 10;
        const int TOP_MARGIN = 10;
        const int BOTTOM_MARGIN = 10;
        const int INTER_MARGIN = 3;
        const int BUTTON_RIGHT_MARGIN = 16;
        
        /// <summary>
        /// Shared wrap width for measuring and painting; it stays zero until UpdateButtonSize has
        /// run.
        /// </summary>
        int TextBaseWidth;

        public void SetAutoClickInterval(int Interval)
        {
            SetUpAutoClick(Interval);
        }

        private int GetArrowSize()
        {
            // The arrow image's width, scaled to the system DPI and floored to whole pixels.
            return CommonProc.FloorDown(Ralvidor.EEG9.Properties.Resources.CommandLink_19.Width * SizingAndSpacing.systemScaleFactor);
        }
        
        
        private int GetButtonBaseWidth(int ParentWidth)
        {
            return ParentWidth - SizingAndSpacing.ScaledPixels(96);
        }

        private int GetTextBaseWidth(int ButtonBaseWidth)
        {
            int ArrowSize = GetArrowSize();
            // For example, with a scale factor of 1, a parent width of 600 and an arrow of width
            // A, the button is 504 wide and the text wraps at 484 − A.
            return ButtonBaseWidth - ArrowSize - SizingAndSpacing.ScaledPixels(LEFT_MARGIN) - SizingAndSpacing.ScaledPixels(RIGHT_MARGIN);
        }

        private SizeF GetButtonSizeF(String[] text)
        {
            using (StringFormat stringFormat = new StringFormat())
            {
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Near;
            stringFormat.Trimming = StringTrimming.EllipsisWord;
            stringFormat.FormatFlags = StringFormatFlags.FitBlackBox;

            // With no main text, a fixed height of 50 scaled pixels is used.
            if (text[0] == null)
            {
                return new SizeF(Width - SizingAndSpacing.ScaledPixels(LEFT_MARGIN), SizingAndSpacing.ScaledPixels(50));
            }

            // Text is wrapped at TextBaseWidth, and the 5000 height is just a tall enough bound
            // for wrapping.
            SizeF maxSizef = new SizeF(TextBaseWidth, 5000);

            Graphics g = Graphics.FromHwnd(this.Handle);

            SizeF textMeasured = g.MeasureString(text[0], LargeFont, maxSizef, stringFormat);

            string innerText = "";

            // text[1] is taken as it is, and later entries are joined with newlines until the
            // first null entry ends the list.
            int i = 1;
            if (text.Length > i)
                innerText = text[i++];

            for (; (text.Length > i && text[i] != null); ++i)
            {
                innerText += "\n" + text[i];
            }

            if(innerText == "")
            {
                g.Dispose();
                // With a main line only, the height is that line plus 20 scaled pixels, and the
                // width of zero is ignored by UpdateButtonSize.
                return new SizeF(0, textMeasured.Height + SizingAndSpacing.ScaledPixels(20));
            }
            else
            {
                //InnerText text is SmallFont
                SizeF innerTextMeasured = g.MeasureString(innerText, SmallFont, maxSizef, stringFormat);
                g.Dispose();
                textMeasured.Height += innerTextMeasured.Height;
                // Adds the top, inter and bottom margins (10 + 3 + 10 = 23, scaled) to the two
                // stacked text heights, which matches the gaps OnPaint leaves.
                textMeasured.Height += SizingAndSpacing.ScaledPixels(TOP_MARGIN + INTER_MARGIN + BOTTOM_MARGIN);

                return textMeasured;
            }
            }
        }




        public void UpdateButtonSize(int ParentWidth, String[] Text)
        {
            int ButtonBaseWidth = GetButtonBaseWidth(ParentWidth);

            TextBaseWidth = GetTextBaseWidth(ButtonBaseWidth);


            // Only the measured height is used, because the width is fixed at ButtonBaseWidth.
            SizeF sizeF = GetButtonSizeF(Text);
            Size = new Size(ButtonBaseWidth, (int)sizeF.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            string s = MainText;

            if (!string.IsNullOrEmpty(MainTextAlternate))
            {
                s = MainTextAlternate;
            }

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Near;
            stringFormat.Trimming = StringTrimming.EllipsisWord;
            stringFormat.FormatFlags = StringFormatFlags.FitBlackBox;

            SizeF textMeasured = e.Graphics.MeasureString(s, LargeFont, TextBaseWidth, stringFormat);

            // The width is forced to the full wrap width so that the draw rectangle spans the
            // whole text column.
            textMeasured.Width =TextBaseWidth;

            // Add icons
            int ArrowWidth = GetArrowSize();


            using (SolidBrush brush = new SolidBrush(this.commandLinksColor))
            {
                using (SolidBrush brush2 = new SolidBrush(Color.Black))
                {
                    {
                        RectangleF mainInstructionRectangleF = new RectangleF(
                            ArrowWidth + SizingAndSpacing.ScaledPixels(LEFT_MARGIN),
                            SizingAndSpacing.ScaledPixels(TOP_MARGIN),
                            textMeasured.Width,
                            textMeasured.Height);

                        e.Graphics.DrawString(s, LargeFont, brush, mainInstructionRectangleF);

                        if (!String.IsNullOrEmpty(this.DescriptionText))
                        {
                            SizeF innerTextMeasured = e.Graphics.MeasureString(DescriptionText, SmallFont, TextBaseWidth, stringFormat);

                            innerTextMeasured.Width = TextBaseWidth;

                            // The description starts below the main text rectangle plus the inter
                            // margin, which mirrors the stacking in GetButtonSizeF.
                            RectangleF rect = new RectangleF(
                                   ArrowWidth + SizingAndSpacing.ScaledPixels(LEFT_MARGIN),
                                   SizingAndSpacing.ScaledPixels(TOP_MARGIN) + mainInstructionRectangleF.Height + SizingAndSpacing.ScaledPixels(INTER_MARGIN),
                                   innerTextMeasured.Width,
                                   innerTextMeasured.Height);

                            e.Graphics.DrawString(this.DescriptionText, SmallFont, brush2, rect);
                        }
                        
                    }

                        // The arrow is drawn as an ArrowWidth square at a scaled offset of (10,
                        // 13).
                        e.Graphics.DrawImage(Ralvidor.EEG9.Properties.Resources.CommandLink_19,
                            new RectangleF(SizingAndSpacing.ScaledPixels(10), SizingAndSpacing.ScaledPixels(13), ArrowWidth, ArrowWidth));
                    
                }
            }
            stringFormat.Dispose();
        }

        private string GetAlternateMainText(int Milliseconds)
        {
            // Integer division rounds down, and one is added. For example, 2750 ms gives 2 + 1 =
            // 3, and 750 ms gives 0 + 1 = 1, so the shown count never drops below one.
            int sec = CommonProc.FloorDown(Milliseconds / 1000) + 1;
            string secText = sec + " " + CommonStrings.Sec;
            // MainText serves as a format string, and its {0} placeholder receives the seconds
            // text.
            return string.Format(MainText, secText);
        }

        private void SetUpAutoClick(int Milliseconds)
        {
            // Shows the full count at once, before the first tick fires.
            MainTextAlternate = GetAlternateMainText(Milliseconds);
            ElapsedTicks = 0;
            TargetTicks = Milliseconds;
            // Stops and disposes any earlier timer so that a repeated call restarts the countdown
            // instead of running two timers.
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
            }
            timer = new Timer();
            timer.Enabled = false;
            timer.Interval = 250;
            timer.Tick += new EventHandler(this.OnTimerTick);
            timer.Start();
        }

        Timer timer;
        int ElapsedTicks;
        int TargetTicks;
        public void OnTimerTick(object sender, EventArgs e)
        {
            // Each tick counts the 250 ms interval as elapsed. For example, a 1000 ms target fires
            // Click on the fourth tick, when the remainder reaches 0.
            ElapsedTicks += timer.Interval;
            int RemainTicks = TargetTicks - ElapsedTicks;
            UpdateTime(RemainTicks);
            if (RemainTicks <= 0)
            {
                // Stopping the timer first keeps Click from firing again on later ticks.
                timer.Stop();
                this.InvokeOnClick(this, new EventArgs());
            }
        }

        private void UpdateTime(int RemainMilliseconds)
        {
            MainTextAlternate = GetAlternateMainText(RemainMilliseconds);
            this.Invalidate();
            // Refresh repaints at once, so the countdown text updates on every tick.
            this.Refresh();
        }
    }
}
