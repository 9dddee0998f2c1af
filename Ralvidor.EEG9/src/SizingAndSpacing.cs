/*
 * Holds the layout constants and the screen scale factor for the EEG9 forms, and sizes Elegant.Ui
 * labels, buttons, check boxes, radio buttons and drop-down galleries from their measured text.
 * InitializeScaleFactor reads the screen's vertical DPI into the shared static systemScaleFactor.
 * Every scaled helper multiplies by that field, so it should run before any form is measured;
 * until then the factor stays 1 and nothing is scaled. Most sizing methods measure text with GDI+
 * MeasureString, add fixed image and border allowances passed through ScaledPixels, and write the
 * result to Width. The Equalize methods then stretch a group of controls to the widest member.
 * ScaleFormDpi, ResizeControls and ResizePixelParameters rescale existing control trees by the
 * same factor.
 */
using System;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.Win32API;
using System.Drawing;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Controls;
using Label = Elegant.Ui.Label;
using CheckBox = Elegant.Ui.CheckBox;
using Button = Elegant.Ui.Button;
using RadioButton = Elegant.Ui.RadioButton;
using ButtonBase = Elegant.Ui.ButtonBase;
using Control = System.Windows.Forms.Control;
using Ralvidor.CommonData;


namespace Ralvidor.EEG9
{
    public static class SizingAndSpacing
    {
        public const int HorTextText = 4;        // Margin between two horizontal controls - label + label or label + text
        public const int HorTextCtrl = 14;       // Margin between horizontal label and control
        public const int VerNewSubdivision = 11; // Margin between group boxes;
        public const int HorNewSubdivision = 14; // Margin between group boxes;
        public const int VerTextText = 16;       // Margin between two vertical labels
        public const int VerTextCtrl = 4;        // Margin between vertical label and control
        public const int VerCtrlCtrl = 7;        // Margin between two vertical controls

        public const int ButtonMinWidth = 75;    // Minimum width for button

        /// <summary>
        /// Used as the default row step and as the extra width for a radio button's indicator in
        /// AlignLeftTwoColumnLabels.
        /// </summary>
        public const int AdditionLineSize = 16;
        public const int ComboHeight = 23;

        public const float LargeGalleryItemHeight = 36;
        public const float SmallGalleryItemHeight = 24;
        /// <summary>
        /// Unscaled height of ribbon labels; SetRibbonLabelSize and SetRibbonSpinCombinationSizes
        /// multiply it by systemScaleFactor.
        /// </summary>
        public const float RibbonLabelHeight = 18;
        public const int GalleryPopupWidthDefault = 250;
        public const float RibbonExpandedGalleryItemHeight = 72;
        public const float RibbonExpandedGalleryItemWidth = 76;
        /// <summary>
        /// Unscaled grid row height that ResizeGrid applies to the row template.
        /// </summary>
        public const float GridDefaultRowHeight = 22;

        /// <summary>
        /// Minimum unscaled width of the label in a ribbon spin combination; also the width the
        /// spin buttons are centred against.
        /// </summary>
        private const int SpinCombinationBaseWidth = 26;

        /// <summary>
        /// Shared by every scaling method in this class. It stays 1 until InitializeScaleFactor
        /// runs, and it is public and writable, so any assignment changes all later sizing.
        /// </summary>
        public static float systemScaleFactor = 1;

        /// <summary>
        /// Takes the screen DC's vertical DPI, divided by the 96-DPI baseline, as the scale factor.
        /// For example 120 DPI gives 1.25 and 144 DPI gives 1.5. The DC is released right after the
        /// single query.
        /// </summary>
        public static void InitializeScaleFactor()
        {
            const int LOGPIXELSY = 90;
            IntPtr dcGraphics = Win32.GetDC(IntPtr.Zero);
            systemScaleFactor = (float)Win32.GetDeviceCaps(dcGraphics, LOGPIXELSY) / 96;
            Win32.ReleaseDC(IntPtr.Zero, dcGraphics);
        }

        /// <summary>
        /// Multiplies by systemScaleFactor and converts the product to int through
        /// CommonProc.FloorDown. For example, 15 at factor 1.25 gives 18.75 before conversion.
        /// </summary>
        public static int ScaledPixels(int pixels)
        {
            return CommonProc.FloorDown(pixels * systemScaleFactor);
        }

        /// <summary>
        /// Float overload for the fractional constants such as the gallery heights; it converts the
        /// same way as the int version.
        /// </summary>
        public static int ScaledPixels(float pixels)
        {
            return CommonProc.FloorDown(pixels * systemScaleFactor);
        }

        /// <summary>
        /// Uses two passes: the first finds the widest control and the second sets every control to
        /// that width. A null array is ignored, an empty one changes nothing, and a null element
        /// throws. includeHints has no effect on the result.
        /// </summary>
        public static void EqualizeControlsWidth(Elegant.Ui.Control[] controls, bool includeHints = false)
        {
            if (controls != null)
            {
                float maxLabelWidth = 0;
                float currLabelWidth = 0;

                for (int labelIndex = 0; labelIndex < controls.Length; labelIndex++)
                {
                    currLabelWidth = controls[labelIndex].Width;

                    if (currLabelWidth > maxLabelWidth)
                    {
                        maxLabelWidth = currLabelWidth;
                    }
                }


                for (int labelIndex = 0; labelIndex < controls.Length; labelIndex++)
                {
                    controls[labelIndex].Width = (int)maxLabelWidth;
                }
            }
        }

        /// <summary>
        /// Matches on the exact runtime type of the sample control, so subclasses do not match. The
        /// sample is used only for its type. Other children (Mono's ErrorProvider puts its error
        /// windows among them) are passed over.
        /// </summary>
        public static void EqualizeControlsWidth(Control parent, Control type, bool wide = false)
        {
            // Widths are gathered as floats, but the final assignment truncates back to int.
            float maxLabelWidth = 0;
            float currLabelWidth = 0;

            foreach (Control currControl in parent.Controls)
            {
                if (currControl.GetType() == type.GetType())
                {
                    currLabelWidth = currControl.Width;

                    if (currLabelWidth > maxLabelWidth)
                    {
                        maxLabelWidth = currLabelWidth;
                    }
                }
            }

            // The second pass uses the same exact-type test, so only the controls measured in the
            // first pass are widened.
            foreach (Control currControl in parent.Controls)
            {
                if (currControl.GetType() == type.GetType())
                {
                    currControl.Width = (int)maxLabelWidth;
                }
            }
        }

        /// <summary>
        /// Works like the single-sample overload but accepts several sample types, so, for example,
        /// labels and radio buttons share one common width. An empty sample array matches nothing
        /// and leaves every child unchanged.
        /// </summary>
        public static void EqualizeControlsWidth(Control parent, params Control[] type)
        {
            float maxLabelWidth = 0;
            float currLabelWidth = 0;

            foreach (Control currControl in parent.Controls)
            {
                for (int i = 0; i < type.Length; i++)
                {
                    // Exact runtime-type comparison: a subclass of a sample's type is neither
                    // measured nor resized.
                    if (currControl.GetType() == type[i].GetType())
                    {
                        currLabelWidth = currControl.Width;

                        if (currLabelWidth > maxLabelWidth)
                        {
                            maxLabelWidth = currLabelWidth;
                        }
                    }
                }
            }

            foreach (Control currControl in parent.Controls)
            {
                for (int i = 0; i < type.Length; i++)
                {
                    if (currControl.GetType() == type[i].GetType())
                    {
                        currControl.Width = (int)maxLabelWidth;
                    }
                }
            }
        }

		/// <summary>
		/// First sizes each Label and RadioButton to its own content, then widens them all to the
		/// largest. The order matters: equalizing first would measure their old widths.
		/// </summary>
		public static void EqualizeScaledLabelsWidth(Control parent)
		{
            foreach (Control currControl in parent.Controls)
            {
                // This uses "is", so subclasses are sized here. The equalize step below compares
                // exact types, so those subclasses keep their own width.
                if (currControl is Elegant.Ui.Label)
                {
                    // SetLabelWidth's default allows wrapping in the measurement.
                    SetLabelWidth(currControl as Elegant.Ui.Label);
                }
                if (currControl is Elegant.Ui.RadioButton)
                {
                    SetRadioWidth(currControl as Elegant.Ui.RadioButton);
                }
            }
            // These two new controls serve only as type samples for EqualizeControlsWidth; they
            // are never added to the parent.
            Elegant.Ui.Label label = new Elegant.Ui.Label();
            Elegant.Ui.RadioButton radioButton = new RadioButton();

            EqualizeControlsWidth(parent, label, radioButton);

		}
        /// <summary>
        /// Left and right labels are placed into two columns.
        /// </summary>
        /// <param name="left_controls">Labels for left column</param>
        /// <param name="right_controls">Controls for right column</param>
        /// <param name="X">Controls X coordinate</param>
        /// <param name="Y">Controls Y coordinate</param>
        /// <param name="Width">right controls width</param>
        /// <param name="g">Graphics context</param>
        /// <param name="VerticalStep">Vertical space betwween two controls</param>
        /// <param name="VerticalRightCorrection">correct Y coordinate for right controls</param>
        public static void AlignLeftTwoColumnLabels(Elegant.Ui.Control[] left_controls,
            Elegant.Ui.Control[] right_controls,
            int X, int Y, int Width, Graphics g,
            int VerticalStep = AdditionLineSize,
            int VerticalRightCorrection = 0)
        {
            // The left column's width is the widest measured left text. The right column starts
            // HorTextText pixels after it. Example: X=10 and a widest label of 80 give
            // rightCoordinate 94, and with Width=200 each right control gets 200-80-4=116.
            int rightCoordinate;

            float maxLabelWidth = 0;
            float currLabelWidth = 0;

            // Accumulated extra vertical offset. Each time a right control's text is wider than
            // the control, all later rows move down one more VerticalStep.
            int adj = 0;

            // Returns with nothing moved when there are no left controls or the two arrays differ
            // in length.
            if (left_controls.Length == 0)
                return;

            if (left_controls.Length != right_controls.Length)
                return;

            for (int i = 0; i < left_controls.Length; i++)
            {
                int add = 0;
                // Radio buttons get AdditionLineSize extra width to cover the indicator in front
                // of the text.
                if (left_controls[i] is Elegant.Ui.RadioButton)
                    add = AdditionLineSize;
                // Uses the text as measured through the supplied Graphics, not the control's
                // current Width.
                currLabelWidth = g.MeasureString(left_controls[i].Text, left_controls[i].Font).Width + add;

                if (currLabelWidth > maxLabelWidth)
                {
                    maxLabelWidth = currLabelWidth;
                }
            }

            rightCoordinate = X + (int)maxLabelWidth + HorTextText;


            for (int i = 0; i < left_controls.Length; i++)
            {
                left_controls[i].Width = (int)maxLabelWidth;
                // A Width of 0 leaves right-control widths untouched and also turns off the
                // overflow check below.
                if (Width != 0) right_controls[i].Width = Width - (int)maxLabelWidth - HorTextText;

                // Row i sits at Y + VerticalStep*i plus the offset from earlier overflowing rows.
                // Example with step 16: if row 0 overflows, row 1 is at Y+32 instead of Y+16.
                left_controls[i].Location = new Point(X, Y + (VerticalStep) * i + adj);
                // VerticalRightCorrection raises the right control by that many pixels relative to
                // its label.
                right_controls[i].Location = new Point(rightCoordinate, left_controls[i].Location.Y - VerticalRightCorrection);

                if (Width != 0)
                {
                    if (g.MeasureString(right_controls[i].Text, right_controls[i].Font).Width > right_controls[i].Width)
                    {
                        adj += (VerticalStep);
                    }
                }
            }
        }

        /// <summary>
        /// Extension method; the Graphics is created from the label itself and disposed once the
        /// width is set. wide is passed on as GetLabelWidth's WrapEnabled flag.
        /// </summary>
        public static void SetLabelWidth(this Label label, bool wide = true)
        {
            if (label != null)
            {
                using (Graphics g = label.CreateGraphics())
                {
                    label.Width = GetLabelWidth(g, label, wide);
                }
            }
        }

        /// <summary>
        /// The width is the sum of the text width rounded up by CommonProc.CeilUp, the small
        /// image's width, and a scaled image-to-text gap. Example at factor 1: text 57.3, image 16
        /// and default gap 2 give 58+16+2=76. A null label yields 0.
        /// </summary>
        private static int GetLabelWidth(Graphics g, Label label, bool WrapEnabled = true)
        {
            if (label != null)
            {
                int imageWidth = 0;
                if (label.DefaultSmallImage != null)
                {
                    int res = label.DefaultSmallImage.Width;
                    imageWidth = res;
                }

                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                sf.Trimming = StringTrimming.None;

                    // With wrapping off, the text is measured on one line and may be cut with an
                    // ellipsis. With wrapping on, the 1000-pixel layout width bounds the measured
                    // width.
                    if (!WrapEnabled)
                    {
                        sf.FormatFlags = StringFormatFlags.NoWrap;
                        sf.Trimming = StringTrimming.EllipsisCharacter;
                    }

                int textWidth = 0;
                // Empty or null text counts as zero width, so the label's width is just the image
                // plus the gap.
                if (!string.IsNullOrEmpty(label.Text))
                {
                    textWidth = CommonProc.CeilUp(g.MeasureString(label.Text, label.Font, 1000, sf).Width);
                }
                sf.Dispose();

                // An ImageToTextSpace of -1 selects the 2-pixel default gap; any other value,
                // including 0, is used as given.
                int spaceSize = 2;
                if (label.ImageToTextSpace != -1)
                    spaceSize = label.ImageToTextSpace;
                int spaceWidth = ScaledPixels(spaceSize);

                return textWidth + imageWidth + spaceWidth;
            }
            return 0;
        }

        /// <summary>
        /// Measures the text on a single line (NoWrap) within a 500-pixel layout width. It adds 1
        /// pixel, plus a flat ScaledPixels(25) when a small image exists, whatever that image's
        /// actual size. The height is always the scaled RibbonLabelHeight, truncated by the cast.
        /// </summary>
        public static void SetRibbonLabelSize(Label label)
        {
            if (label != null)
            {
                using (Graphics g = label.CreateGraphics())
                using (StringFormat sf = new StringFormat())
                {
                    sf.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap;
                    int imageWidth = 0;
                    if (label.DefaultSmallImage != null)
                    {
                        imageWidth = ScaledPixels(25);
                    }

                    SizeF textSize = g.MeasureString(label.Text, label.Font, 500, sf);

                    label.Width = (int)(textSize.Width + 1 + imageWidth);
                    label.Height = (int)(RibbonLabelHeight * systemScaleFactor);
                }
            }
        }

        /// <summary>
        /// Sizes the label to its text plus 2, but never below the scaled base width. When the
        /// label is wider than the base, both buttons get an equal left margin that centres the
        /// base-width column under it. Example at factor 1: label width 40 and base 26 give space
        /// 20-13=7.
        /// </summary>
        public static void SetRibbonSpinCombinationSizes(Label label, Button buttonTop, Button buttonBottom)
        {
            const int LabelBorder = 4;
            const int ButtonBorder = 2;

            if (label != null)
            {
                using (Graphics g = label.CreateGraphics())
                {
                    // The Graphics comes from the label, so the text is measured at the label's
                    // own DPI and font.
                    int labelWidth = (int)(g.MeasureString(label.Text, label.Font).Width) + 2;

                    int baseWidth = ScaledPixels(SpinCombinationBaseWidth);
                    int width = labelWidth;
                    if (labelWidth < baseWidth)
                        width = baseWidth;

                    label.Width = width;
                    label.Height = (int)(RibbonLabelHeight * systemScaleFactor);

                    if (label.Width > baseWidth)
                    {
                        int space = label.Width / 2 - baseWidth / 2;
                        buttonBottom.Margin = new Padding(space, ButtonBorder, LabelBorder, 0);
                        buttonTop.Margin = new Padding(space, ButtonBorder, LabelBorder, 0);
                        label.Padding = new Padding(0, ButtonBorder, LabelBorder, 0);

                    }
                    else
                    {
                        buttonBottom.Margin = new Padding(0, ButtonBorder, LabelBorder, 0);
                        buttonTop.Margin = new Padding(0, ButtonBorder, LabelBorder, 0);
                        label.Padding = new Padding(LabelBorder, ButtonBorder, LabelBorder, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Adds ScaledPixels(15) to the measured text. The floor is ButtonMinWidth pixels, applied
        /// without scaling. The caller owns the Graphics and disposes it.
        /// </summary>
        public static void SetButtonWidth(Button button, Graphics g)
        {
            if (button != null)
            {
                button.Width = (int)g.MeasureString(button.Text, button.Font).Width + ScaledPixels(15);
                if (button.Width < ButtonMinWidth)
                    button.Width = ButtonMinWidth;
            }
        }

        /// <summary>
        /// Uses the caller's Graphics and adds scaled allowances: 15 for the box, plus 16 for a
        /// small image and 32 for a large image, so both are added when both exist.
        /// </summary>
        public static void SetCheckBoxWidth(CheckBox checkBox, Graphics g)
        {
            if (checkBox != null)
            {
                checkBox.Width = (int)g.MeasureString(checkBox.Text, checkBox.Font).Width + ScaledPixels(15)
                    + ((checkBox.DefaultSmallImage != null) ? ScaledPixels(16) : 0)
                    + ((checkBox.DefaultLargeImage != null) ? ScaledPixels(32) : 0); ;
            }
        }

        /// <summary>
        /// The extension overload creates and disposes its own Graphics and uses a larger base
        /// allowance of ScaledPixels(32) instead of 15.
        /// </summary>
        public static void SetCheckBoxWidth(this CheckBox checkBox)
        {
            if (checkBox != null)
            {
                using (Graphics g = checkBox.CreateGraphics())
                {
                    checkBox.Width = (int)g.MeasureString(checkBox.Text, checkBox.Font).Width + ScaledPixels(32)
                        + ((checkBox.DefaultSmallImage != null) ? ScaledPixels(16) : 0)
                        + ((checkBox.DefaultLargeImage != null) ? ScaledPixels(32) : 0); ;
                }
            }
        }

        /// <summary>
        /// Works only on an ImageDropDownGallery that has items; anything else returns untouched.
        /// The widest text is taken over every GalleryValue's UserValue and every non-empty
        /// category caption. Items of any other type are skipped.
        /// </summary>
        public static void SetImageDropDownGalleryWidth(Gallery gallery, bool UpdateGalleryWidth, bool UpdateItemsWidth)
        {
            if (gallery != null)
            {
                if ((gallery.Items.Count == 0) || (gallery is ImageDropDownGallery == false))
                    return;

                using (Graphics graphics = gallery.CreateGraphics())
                {
                    float widthCurr = 0;
                    float widthMax = 0;
                    SizeF size;
                    foreach (object item in gallery.Items)
                    {
                        GalleryValue val = item as GalleryValue;
                        if (val != null)
                        {
                            size = graphics.MeasureString(val.UserValue, gallery.Font);
                            widthCurr = size.Width;
                            if (widthCurr > widthMax)
                            {
                                widthMax = widthCurr;
                            }
                        }
                    }

                    if (gallery.ItemCategories != null)
                    {
                        foreach (object item in gallery.ItemCategories)
                        {
                            GalleryItemCategory cat = item as GalleryItemCategory;
                            if (cat != null)
                            {
                                string text = cat.Caption;
                                if (!string.IsNullOrEmpty(text))
                                {
                                    size = graphics.MeasureString(text, gallery.Font);
                                    widthCurr = size.Width;
                                    if (widthCurr > widthMax)
                                    {
                                        widthMax = widthCurr;
                                    }
                                }
                            }
                        }
                    }


                    // If nothing measured wider than 0, for example when no item is a
                    // GalleryValue, no widths change.
                    if (widthMax > 0)
                    {
                        // Example at factor 1 with widthMax 100: addToWidth is 40 and the gallery
                        // width becomes 100+16+40=156. The item width 100*1.1+40=150 is then
                        // raised to the gallery width, 156.
                        int addToWidth = ScaledPixels(5 * 4 + 20);
                        if (UpdateGalleryWidth)
                        {
                            gallery.Width = (int)(widthMax + ScaledPixels(16) + addToWidth);
                        }
                        if (UpdateItemsWidth)
                        {
                            int recommendedItemsWidth = (int)(widthMax * 1.1 + addToWidth);
                            // Runs after the gallery width may have been updated above, so items
                            // are never narrower than the final gallery width.
                            if (recommendedItemsWidth < gallery.Width)
                            {
                                recommendedItemsWidth = gallery.Width;
                            }
                            gallery.ItemWidth = recommendedItemsWidth;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same measurement as the image gallery version but only for TextDropDownGallery. It uses
        /// a 10% margin on items and no fixed image allowance. Both updates default to on.
        /// </summary>
        public static void SetTextDropDownGalleryWidth(Gallery gallery, bool UpdateGalleryWidth = true, bool UpdateItemsWidth = true)
        {
            if (gallery != null)
            {
                TextDropDownGallery textGallery = (gallery as TextDropDownGallery);
                if (textGallery == null)
                    return;

                if (textGallery.Items.Count == 0)
                    return;

                using (Graphics graphics = gallery.CreateGraphics())
                {
                    float widthCurr = 0;
                    float widthMax = 0;
                    SizeF size;
                    foreach (object item in textGallery.Items)
                    {
                        GalleryValue val = item as GalleryValue;
                        if (val != null)
                        {
                            // Item text is measured with the base gallery's Font and captions with
                            // the cast gallery's Font; both refer to the same object.
                            size = graphics.MeasureString(val.UserValue, gallery.Font);
                            widthCurr = size.Width;
                            if (widthCurr > widthMax)
                            {
                                widthMax = widthCurr;
                            }
                        }
                    }

                    if (textGallery.ItemCategories != null)
                    {
                        foreach (object item in textGallery.ItemCategories)
                        {
                            GalleryItemCategory cat = item as GalleryItemCategory;
                            if (cat != null)
                            {
                                string text = cat.Caption;
                                if (!string.IsNullOrEmpty(text))
                                {
                                    size = graphics.MeasureString(text, textGallery.Font);
                                    widthCurr = size.Width;
                                    if (widthCurr > widthMax)
                                    {
                                        widthMax = widthCurr;
                                    }
                                }
                            }
                        }
                    }

                    if (widthMax > 0)
                    {
                        // The item width is set before the gallery width below, so it is compared
                        // against the gallery width as it stood on entry. Example: widthMax 100
                        // with entry width 90 gives ItemWidth 110, and then Width becomes
                        // 100+ScaledPixels(32).
                        if (UpdateItemsWidth)
                        {
                            int recommendedItemsWidth = (int)(widthMax * 1.1);
                            if (recommendedItemsWidth < textGallery.Width) recommendedItemsWidth = textGallery.Width;
                            textGallery.ItemWidth = recommendedItemsWidth;
                        }
                        if (UpdateGalleryWidth)
                        {
                            textGallery.Width = (int)(widthMax + ScaledPixels(5 * 6 + 2));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Extension method using the same formula as SetCheckBoxWidth(CheckBox, Graphics):
        /// measured text plus scaled 15, plus 16 for a small image and 32 for a large one. It
        /// creates its own Graphics.
        /// </summary>
        public static void SetRadioWidth(this RadioButton radioButton)
        {
            if (radioButton != null)
            {
                using (Graphics g = radioButton.CreateGraphics())
                {
                    radioButton.Width = (int)g.MeasureString(radioButton.Text, radioButton.Font).Width + ScaledPixels(15)
                        + ((radioButton.DefaultSmallImage != null) ? ScaledPixels(16) : 0)
                        + ((radioButton.DefaultLargeImage != null) ? ScaledPixels(32) : 0); ;
                }
            }
        }

        /// <summary>
        /// Same formula as SetRadioWidth, applied to a ToggleButton with its own Graphics.
        /// </summary>
        public static void SetToggleButtonWidth(ToggleButton button)
        {
            if (button != null)
            {
                using (Graphics g = button.CreateGraphics())
                {
                    button.Width = (int)g.MeasureString(button.Text, button.Font).Width + ScaledPixels(15)
                        + ((button.DefaultSmallImage != null) ? ScaledPixels(16) : 0)
                        + ((button.DefaultLargeImage != null) ? ScaledPixels(32) : 0); ;
                }
            }
        }

        /// <summary>
        /// Sets fixed item dimensions instead of measuring: the given width and an 18-pixel height,
        /// both scaled.
        /// </summary>
        internal static void SetFixedTextDropDownGalleryItemSize(TextDropDownGallery gallery, int DefaultWidth)
        {
            if (gallery != null)
            {
                gallery.ItemWidth = ScaledPixels(DefaultWidth);
                gallery.ItemHeight = ScaledPixels(18);
            }
        }

        /// <summary>
        /// Uses WinForms' own Control.Scale, which also scales children. It does nothing when the
        /// factor is exactly 1, so repeated calls at 100% are harmless. Any other factor multiplies
        /// again on each call.
        /// </summary>
        public static void ScaleFormDpi(this Control upControl)
        {
            if (upControl != null)
            {
                if (systemScaleFactor == 1.0f)
                    return;
                upControl.Scale(new System.Drawing.SizeF(systemScaleFactor, systemScaleFactor));
            }
        }

        /// <summary>
        /// Walks the tree depth-first and rescales every descendant through ResizePixelParameters,
        /// but not upControl itself. Each call multiplies current sizes again, so running it twice
        /// scales the tree twice.
        /// </summary>
        public static void ResizeControls(System.Windows.Forms.Control upControl)
        {
            if (upControl != null)
            {
                foreach (Control item in upControl.Controls)
                {
                    ResizePixelParameters(item);
                    if (item.Controls.Count > 0)
                        ResizeControls(item);
                }
            }
        }

        /// <summary>
        /// Width is measured text plus an allowance chosen by the control's type. Example: a Button
        /// with a small image gets 31, plus ImageToTextSpace+3 when image and text sit side by
        /// side. With a space of 4 that is 38, and with Scaled the allowance becomes
        /// ScaledPixels(48). Without Scaled, widthMin and the allowance are used unscaled.
        /// </summary>
        public static void SetButtonBaseWidth(ButtonBase buttonBase, bool Scaled = false, int widthMin = ButtonMinWidth)
        {
            if (buttonBase != null)
            {
                int add = 0;
                int minWidth = widthMin;

                if (buttonBase is Button)
                {
                    if (buttonBase.DefaultSmallImage != null)
                        add = 31;
                    else
                        add = 15;
                }
                else if (buttonBase is DropDown)
                {
                    // DropDown and ToggleButton get fixed allowances; any other ButtonBase starts
                    // at 0 and adds only the image gap.
                    add = 20;
                }
                else if (buttonBase is ToggleButton)
                {
                    add = 16;
                }

                if (buttonBase.DefaultSmallImage != null)
                {
                    if ((buttonBase.TextImageRelation == TextImageRelation.ImageBeforeText) ||
                         (buttonBase.TextImageRelation == TextImageRelation.TextBeforeImage))
                    {
                        add = add + buttonBase.ImageToTextSpace + 3;
                    }
                }

                if (Scaled)
                {
                    add = ScaledPixels(add + 10);
                    // When Scaled is set, the floor is the scaled ButtonMinWidth, and the widthMin
                    // argument is not used.
                    minWidth = ScaledPixels(ButtonMinWidth);
                }

                using (Graphics g = buttonBase.CreateGraphics())
                {
                    string s = buttonBase.Text;
                    int k = (int)g.MeasureString(s, buttonBase.Font).Width;
                    buttonBase.Width = k + add;
                    if (buttonBase.Width < minWidth) buttonBase.Width = minWidth;
                }
            }
        }

        /// <summary>
        /// Multiplies size, margins, padding and min/max sizes by the factor between SuspendLayout
        /// and ResumeLayout, so layout runs once at the end. Casts truncate, and a 0 MaximumSize,
        /// which means no limit, stays 0.
        /// </summary>
        public static void ResizePixelParameters(Control control)
        {
            if (control != null)
            {
                control.SuspendLayout();
                // ComboBoxDropDownListItem keeps its height; only its width and other measures are
                // scaled.
                if (control is ComboBoxDropDownListItem == false)
                {
                    control.Height = (int)(control.Height * systemScaleFactor);
                }
                control.Width = (int)(control.Width * systemScaleFactor);
                // Docked controls get their position from the parent, so only undocked ones are
                // moved.
                if (control.Dock == DockStyle.None)
                {
                    int x, y;
                    // A coordinate is scaled only on an axis anchored to the left or top edge;
                    // controls anchored only right or bottom keep their X or Y.
                    if ((control.Anchor & AnchorStyles.Left) != 0)
                    {
                        x = (int)(control.Location.X * systemScaleFactor);
                    }
                    else
                    {
                        x = control.Location.X;
                    }
                    if ((control.Anchor & AnchorStyles.Top) != 0)
                    {
                        y = (int)(control.Location.Y * systemScaleFactor);
                    }
                    else
                    {
                        y = control.Location.Y;
                    }

                    control.Location = new Point(x, y);
                }

                control.Margin = new Padding((int)(control.Margin.Left * systemScaleFactor), (int)(control.Margin.Top * systemScaleFactor),
                                                    (int)(control.Margin.Right * systemScaleFactor), (int)(control.Margin.Bottom * systemScaleFactor));

                control.Padding = new Padding((int)(control.Padding.Left * systemScaleFactor), (int)(control.Padding.Top * systemScaleFactor),
                                                    (int)(control.Padding.Right * systemScaleFactor), (int)(control.Padding.Bottom * systemScaleFactor));

                control.MinimumSize = new Size((int)(control.MinimumSize.Width * systemScaleFactor), (int)(control.MinimumSize.Height * systemScaleFactor));
                control.MaximumSize = new Size((int)(control.MaximumSize.Width * systemScaleFactor), (int)(control.MaximumSize.Height * systemScaleFactor));

                control.ResumeLayout();
            }
        }

        /// <summary>
        /// Only RowTemplate is changed, so the new height applies to rows created after this call.
        /// The finally block makes sure ResumeLayout runs even if setting the height throws.
        /// </summary>
        public static void ResizeGrid(this DataGridView grid)
        {
            if (grid != null)
            {
                try
                {
                    grid.SuspendLayout();
                    grid.RowTemplate.Height = CommonProc.FloorDown(GridDefaultRowHeight * systemScaleFactor);
                }
                finally
                {
                    grid.ResumeLayout();
                }
            }
        }

    }
}
