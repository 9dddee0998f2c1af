/*
 * Draws a drop-down gallery whose closed header shows one of three things: the selected
 * GalleryValue's thumbnail and UserValue, a fallback image and text when nothing is selected, or a
 * fixed HeaderImage and HeaderText. GetHeaderData picks which of these applies. SetInRibbonText
 * copies the chosen text into Text, shortened to MaxInRibbonTextLength. OnPaint lays out and draws
 * the image and text itself, according to the informativeness type, its level and
 * TextImageRelation. The header properties and OnSelectedItemChanged re-run SetInRibbonText and/or
 * Invalidate so the header follows changes, while OnDrawItem draws each drop-down item's thumbnail
 * with DrawItemImage and then its text with DrawText, using the returned image size as the text
 * offset.
 */
using System;
using System.Linq;
using Elegant.Ui;
using System.Windows.Forms;
using System.Drawing;
using Ralvidor.CommonData;
using GallerySupport = Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Controls;
using Ralvidor.CommonData.GallerySupport;

namespace Ralvidor.EEG9.Controls
{
    public class ImageDropDownGallery : DropDownGallery
    {
        /// <summary>
        /// When set, the item and header text colors come from GalleryExt.GetItemColor_ with this
        /// flag, and OnThemeChanged refreshes CurrentSkinTextColor from the skin.
        /// </summary>
        public bool DisableInactiveTextStyle { get; set; }
        private Color CurrentSkinTextColor = SystemColors.ControlText;


        /// <summary>
        /// The order of these three assignments matters for Text. The first two setters already
        /// call SetInRibbonText while MaxInRibbonTextLength is still 0, so the text stays
        /// unshortened until the third assignment re-runs it with the 300 limit.
        /// </summary>
        public ImageDropDownGallery()
		{
            DrawItemInfoInHeader = true;
            DrawHeaderFromSelected = true;
            MaxInRibbonTextLength = 300;
            this.UseMnemonic = false;//Чтобы не обрезались знаки фанки
            CurrentSkinTextColor = Skin.GetLabelFontColor();
        }


        private bool draw_item_info_in_header;
        /// <summary>
        /// Changing this re-runs SetInRibbonText, which returns early when the flag is false, so
        /// turning it off leaves the last Text in place.
        /// </summary>
        public bool DrawItemInfoInHeader {
            get { return draw_item_info_in_header; }
            set {
                if (draw_item_info_in_header != value) {
                    draw_item_info_in_header = value;
                    SetInRibbonText();
                    Invalidate();
                }
            }
        }

        private Image header_image;
        /// <summary>
        /// HeaderImage is only shown when DrawHeaderFromSelected is false, so a repaint is
        /// requested only then; Text is not touched because it holds no image.
        /// </summary>
        public Image HeaderImage {
            get { return header_image; }
            set {
                header_image = value;
                if (!DrawHeaderFromSelected)
                    Invalidate();
            }
        }

        private string header_text;
        /// <summary>
        /// Used only when DrawHeaderFromSelected is false; otherwise the value is stored and takes
        /// effect once that flag is cleared, because that setter re-runs SetInRibbonText.
        /// </summary>
        public string HeaderText {
            get { return header_text; }
            set {
                header_text = value;
                if (!DrawHeaderFromSelected) {
                    SetInRibbonText();
                    Invalidate();
                }
            }
        }

        private Image selected_is_null_image;
        /// <summary>
        /// Fallback shown when DrawHeaderFromSelected is true but GetHeaderData finds no selected
        /// GalleryValue; while an item is selected the repaint is skipped.
        /// </summary>
        public Image SelectedIsNullImage {
            get { return selected_is_null_image; }
            set {
                selected_is_null_image = value;
                if (DrawHeaderFromSelected && SelectedItem == null)
                    Invalidate();
            }
        }

        private string selected_is_null_text;
        /// <summary>
        /// Same condition as SelectedIsNullImage, and it also refreshes Text from the new value.
        /// </summary>
        public string SelectedIsNullText {
            get { return selected_is_null_text; }
            set {
                selected_is_null_text = value;
                if (DrawHeaderFromSelected && SelectedItem == null) {
                    SetInRibbonText();
                    Invalidate();
                }
            }
        }

        private bool draw_header_from_selected;
        /// <summary>
        /// Switches GetHeaderData between the selected item (or the SelectedIsNull fallbacks) and
        /// HeaderText/HeaderImage; it acts only on a real change.
        /// </summary>
        public bool DrawHeaderFromSelected {
            get { return draw_header_from_selected; }
            set {
                if (draw_header_from_selected != value) {
                    draw_header_from_selected = value;
                    SetInRibbonText();
                    Invalidate();
                }
            }
        }

        private int max_in_ribbon_text;
        /// <summary>
        /// Width budget for Text in unscaled pixels: SetInRibbonText fits the text into
        /// ScaledPixels(value - 5), and 0 or less turns fitting off. The setter refreshes even when
        /// the value is unchanged.
        /// </summary>
        public int MaxInRibbonTextLength {
            get { return max_in_ribbon_text; }
            set {
                max_in_ribbon_text = value;
                SetInRibbonText();
                Invalidate();
            }
        }
        
        /// <summary>
        /// Re-reads the skin label color only when DisableInactiveTextStyle is set, then lets the
        /// base class apply the theme.
        /// </summary>
        protected override void OnThemeChanged (ThemeChangedEventArgs e)
        {
            if (DisableInactiveTextStyle)
            {
                CurrentSkinTextColor = Skin.GetLabelFontColor();
            }
            base.OnThemeChanged(e);
        }

        protected override void OnPaint (PaintEventArgs e) {
            // Clearing Text before base.OnPaint keeps the base class from drawing header text that
            // this method draws itself further down; with ImageAboveText the base text is kept.
            // Text comes back only when SetInRibbonText next runs.
            if (DrawItemInfoInHeader && TextImageRelation != TextImageRelation.ImageAboveText)
                this.Text = null;
            base.OnPaint (e);
            this.UseMnemonic = false;//Чтобы не обрезались знаки фанки

            string text;
            Image im;
            bool enabled, accented;
            GetHeaderData (out im, out text, out enabled, out accented);

            // When header info is off and an image exists, only the base painting is shown.
            if (!DrawItemInfoInHeader && im != null)
                return;

            Size image_size = new Size ();
            Point p = new Point ();

            int text_x = 0;
            int text_offset = 0;
            bool left_aligned = false;

            // Each branch below sets the image square (image_size), its top-left corner p, the
            // text start offset, and whether this method draws text (left_aligned). A level that
            // is not listed keeps a zero size, so with an image the method returns at the size
            // check and draws nothing.
            if (Informativeness is Elegant.Ui.RibbonGroupGalleryInformativeness) {
                switch ((RibbonGroupGalleryInformativenessLevel)InformativenessLevel) {
                    case RibbonGroupGalleryInformativenessLevel.Level2:
                        // Level2 places a large image centered horizontally below the top padding,
                        // and no text is drawn here.
                        text_x = GraphicUtility.quantImageSize(SizingAndSpacing.ScaledPixels(32), 8);
                        image_size.Width = image_size.Height = text_x; 
                        p.X = ClientRectangle.Left + (ClientRectangle.Width - image_size.Width) / 2;
                        p.Y = ClientRectangle.Top + ItemContentPadding.Top;
                        break;

                    case RibbonGroupGalleryInformativenessLevel.Level0:
                    case RibbonGroupGalleryInformativenessLevel.Level1:
                        // With an image, a 16-pixel scaled icon sits 4 scaled pixels from the left
                        // and this method draws no text. Without one, only the text is drawn,
                        // starting at the client left because text_offset stays 0.
                        if(im!=null)
                        {
                            text_x = SizingAndSpacing.ScaledPixels(16);
                            image_size.Width = image_size.Height = text_x;
                            p.X = ClientRectangle.Left + SizingAndSpacing.ScaledPixels(4);
                            p.Y = ClientRectangle.Top + (ClientRectangle.Height - image_size.Height) / 2;
                        }
                        else
                        {
                            text_x = 0;
                            image_size.Width = image_size.Height = text_x;
                            p.X = ClientRectangle.Left + SizingAndSpacing.ScaledPixels(2);
                            p.Y = ClientRectangle.Top + (ClientRectangle.Height - image_size.Height) / 2;
                            left_aligned = true;
                        }
                        break;

                }
            }
            else if (Informativeness is Elegant.Ui.GalleryInformativeness) {
                switch ((GalleryInformativenessLevel)InformativenessLevel) {
                    // Level1 draws the image as a 32-pixel scaled square whatever its source size,
                    // but the text offset uses the image's own width.
                    case GalleryInformativenessLevel.Level1:
                        left_aligned = true;
                        text_x = SizingAndSpacing.ScaledPixels(32);
                        image_size.Width = image_size.Height = text_x;
                        if (im != null)
                        {
                            text_x = im.Width;
                        }
                        if (TextImageRelation == TextImageRelation.ImageBeforeText || TextImageRelation == TextImageRelation.Overlay)
                        {
                            p.X = ClientRectangle.Left + ItemContentPadding.Left;
                            p.Y = ClientRectangle.Top + ((ClientRectangle.Height - image_size.Height) / 2);
                                                        
                            // Example, assuming ScaledPixels multiplies by 1.5: a 24-pixel-wide
                            // image gives ScaledPixels(24) = 36, so the text starts 36 +
                            // ItemContentPadding.Left from the left. With no image, text_x is
                            // already ScaledPixels(32) = 48 and is not scaled again.
                            var items2 = im != null ? SizingAndSpacing.ScaledPixels(text_x) : text_x;

                            text_offset = items2 + ItemContentPadding.Left;

                        }
                        else if (TextImageRelation == TextImageRelation.ImageAboveText)
                        {
                            // With the image above the text, the image is centered near the top
                            // and left_aligned is reset, so no text is drawn here.
                            p.X = ClientRectangle.Left + (ClientRectangle.Width - image_size.Width) / 2;
                            p.Y = ClientRectangle.Top + SizingAndSpacing.ScaledPixels(2);
                            left_aligned = false;
                        }
                        break;

                    case GalleryInformativenessLevel.Level2:
                        // Level2 leaves every value at zero: an image stops the paint at the size
                        // check, and without an image no text is drawn.
                        break;

                    default:
                        // Other gallery levels use the image's own unscaled width, falling back to
                        // 16 when it is wider than the client height or width. For example, a
                        // 48-pixel image in a 40-pixel-high header is drawn at 16, and the text
                        // starts at 16 + ItemContentPadding.Left.
                        if (im != null)
                        {
                            left_aligned = true;
                            text_x = im.Width;
                            if (text_x > this.ClientRectangle.Height || text_x > this.ClientRectangle.Width)
                            {
                                text_x = 16;
                            }
                            image_size.Width = image_size.Height = text_x;
                            p.X = ClientRectangle.Left + ItemContentPadding.Left;
                            p.Y = ClientRectangle.Top + (ClientRectangle.Height - image_size.Height) / 2;
                            var items2 = text_x;
                            
                            text_offset = items2 + ItemContentPadding.Left;
                            
                        }
                        else
                        {
                            // Without an image the text starts at the client left, with offset 0.
                            left_aligned = true;
                            text_x = 0;
                            image_size.Width = image_size.Height = text_x;
                            p.X = ClientRectangle.Left + SizingAndSpacing.ScaledPixels(4);
                            p.Y = ClientRectangle.Top + (ClientRectangle.Height - image_size.Height) / 2;
                        }
                        break;
                }
            }

            if (im != null) {
                // A zero-size slot means the current level reserves no image; returning here also
                // skips the text.
                if (image_size.Width <= 0 || image_size.Height <= 0)
                    return;
                // Bicubic resampling is used only when the image must be scaled vertically, and
                // the mode is reset afterwards so later drawing on the same Graphics is not
                // affected.
                if (im.Height != image_size.Height)
                    e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                if (enabled)
                {
                    var rect = new Rectangle(p, image_size);
                    e.Graphics.DrawImage(im, rect);
                }
                else
                {
                    GraphicUtility.DrawImageDisabled(e.Graphics, im, p.X, p.Y, image_size.Width, image_size.Height, 1d);
                }
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Default;
            }


            // Text is drawn only for the layouts marked left_aligned above, using the same color
            // rule as the drop-down items.
            if (left_aligned)
            {

                Color text_color = GalleryExt.GetItemColor_(enabled, accented, DisableInactiveTextStyle);

                DrawText(e.Graphics, ClientRectangle, text, text_color, text_offset, TextImageRelation, true);



            }
        }
        /// <summary>
        /// Text and the repaint are updated before the base call, so anything reacting to the base
        /// handling already sees the new header.
        /// </summary>
        protected override void OnSelectedItemChanged (GallerySelectedItemChangedEventArgs e)
        {
            SetInRibbonText ();
            Invalidate ();
            base.OnSelectedItemChanged (e);
        }

        /// <summary>
        /// Copies the header text chosen by GetHeaderData into Text, shortened by
        /// CommonProc.FitString2 to fit ScaledPixels(MaxInRibbonTextLength - 5); the default 300
        /// gives a 295-pixel budget at 100% scaling. It does nothing when DrawItemInfoInHeader is
        /// false or the informativeness is of another type, so Text then keeps its previous value.
        /// </summary>
        private void SetInRibbonText ()
        {
            if (!DrawItemInfoInHeader)
                return;
            if (Informativeness is Elegant.Ui.RibbonGroupGalleryInformativeness
                || Informativeness is Elegant.Ui.GalleryInformativeness) {
                string text;
                Image im;
                bool unused1, unused2;
                GetHeaderData (out im, out text, out unused1, out unused2);
                if(MaxInRibbonTextLength>0)
                    CommonProc.FitString2(ref text, this, SizingAndSpacing.ScaledPixels(MaxInRibbonTextLength - 5));
                this.Text = text;
            }
        }

        /// <summary>
        /// Works out what the header shows. A selection counts only in Select interaction mode and
        /// only if it is a GalleryValue; then its UserValue and Thumbnail are used. It is enabled
        /// only if both the control and the item are, and accented only if it is enabled and
        /// carries the Special1 flag. Otherwise the SelectedIsNull or Header values are used, with
        /// the control's Enabled and no accent. Null or whitespace text becomes an empty string, so
        /// callers never receive null text.
        /// </summary>
        private void GetHeaderData (out Image im,out string text,out bool is_enabled, out bool is_accented) {
            //текущее состояние галереи
            text = null;
            im = null;
            is_enabled = this.Enabled;
            is_accented = false;

            GallerySupport.GalleryValue item = null;
            if (InteractionMode == GalleryInteractionMode.Select)
                item = this.SelectedItem as GallerySupport.GalleryValue;

            if (DrawHeaderFromSelected) {
                if (item != null) {
                    text = item.UserValue;
                    im = item.Thumbnail;
                    is_enabled = this.Enabled && item.Enabled;
                    is_accented = (item.Flags & GallerySupport.SpecialFlags.Special1) > 0 && is_enabled;
                } else {
                    text = SelectedIsNullText;
                    im = SelectedIsNullImage;
                }
            } else {
                text = HeaderText;
                im = HeaderImage;
            }

            if (string.IsNullOrWhiteSpace(text))
                text = String.Empty;
        }



        /// <summary>
        /// Draws on top of the base item painting; items that are not GalleryValue keep only the
        /// base look.
        /// </summary>
        protected override void OnDrawItem (GalleryDrawItemEventArgs e) {
            base.OnDrawItem (e);
            var item = e.Item as GallerySupport.GalleryValue;
            if (item == null)
                return;

            var image_alignment = TextImageRelation;
            int text_offset = 0;

            // Expanded ribbon Level3 always stacks the image above the text. Without a thumbnail a
            // 32-pixel scaled offset is passed, though DrawText places text by alignment rather
            // than by offset in that case.
            if (this.ExpandedLayout && ((RibbonGroupGalleryInformativenessLevel)Informativeness.Level == RibbonGroupGalleryInformativenessLevel.Level3)) {
                image_alignment = TextImageRelation.ImageAboveText;

                if (item.Thumbnail != null) {
                    bool item_enabled = item.Enabled && Enabled;
                    text_offset = DrawItemImage (e.Graphics, e.ContentBounds, item.Thumbnail, image_alignment, item_enabled);
                }
                else {
                    text_offset = SizingAndSpacing.ScaledPixels(32);
                }

                // The text color uses item.Enabled alone, while the image also needs the control
                // to be enabled.
                var text_color = GalleryExt.GetItemColor_(item.Enabled, item.Accented, this.DisableInactiveTextStyle);

                DrawText(e.Graphics, e.ContentBounds, item.UserValue, text_color, text_offset, image_alignment, true);
                return;
            }
            // Informativeness.Level is compared against both enums by number, so either ribbon
            // Level2 or gallery Level1 puts the image before the text unless Overlay is set.
            if ((RibbonGroupGalleryInformativenessLevel)Informativeness.Level == RibbonGroupGalleryInformativenessLevel.Level2
                || (GalleryInformativenessLevel)Informativeness.Level == GalleryInformativenessLevel.Level1) {
                if (this.TextImageRelation != TextImageRelation.Overlay)
                    image_alignment = TextImageRelation.ImageBeforeText;
            }

            // Without a thumbnail, text_offset stays 0 and the text starts at the item's left edge
            // plus the image-to-text gap.
            if (item.Thumbnail != null) {
                var im_enabled = item.Enabled && Enabled;
                text_offset = DrawItemImage (e.Graphics, e.ContentBounds, item.Thumbnail, image_alignment, im_enabled);
            }
            var text_color_normal = GalleryExt.GetItemColor_(item.Enabled, item.Accented, this.DisableInactiveTextStyle);
            DrawText (e.Graphics, e.ContentBounds, item.UserValue,  text_color_normal, text_offset,  image_alignment, true);
        }

        /// <summary>
        /// Draws one line of text in Rect. With ImageBeforeText the text starts TextOffsetX plus
        /// the scaled ImageToTextSpace gap in from the left. Every other relation ignores
        /// TextOffsetX and either centers the text along the bottom (Level3) or starts it after the
        /// gap. With AutoFit the text is trimmed with an ellipsis inside the rectangle; without it,
        /// CommonProc.FitString2 shortens the text and it is drawn at a point.
        /// </summary>
        void DrawText (Graphics g, Rectangle Rect, String Text, Color color,int TextOffsetX, TextImageRelation textImageRelation, bool AutoFit)
        {
            using (Brush brush = new SolidBrush (color))
                using (StringFormat str_fmt = new StringFormat{
                    Alignment = StringAlignment.Near,
                    LineAlignment = StringAlignment.Center,
                    FormatFlags = StringFormatFlags.NoWrap| StringFormatFlags.LineLimit | StringFormatFlags.NoClip
                }) {
                if (AutoFit)
                    str_fmt.Trimming = StringTrimming.EllipsisCharacter;

                // Measured once with the starting alignment; only the non-AutoFit path uses the
                // size, to position the text by hand.
                SizeF strSize = g.MeasureString (Text, this.Font, Rect.Width, str_fmt);

                if (textImageRelation == TextImageRelation.ImageBeforeText) {
                    str_fmt.Alignment = StringAlignment.Near;
                    int images;
                    if (ImageToTextSpace > 0)
                    {
                        images = SizingAndSpacing.ScaledPixels(ImageToTextSpace);
                    }
                    else
                    {
                        images = 0;
                    }
                    int text_y = (int)((Rect.Height - strSize.Height) / 2);
                    // The width subtracts the offset and a 2-pixel scaled margin but not the gap.
                    // For example, a Rect 200 wide with offset 40 and gap 8 at 100% scaling gives
                    // a rectangle that starts at Left+48 and is 158 wide.
                    int text_width = Rect.Width- TextOffsetX - SizingAndSpacing.ScaledPixels(2);
                    Rectangle textRect = new Rectangle (Rect.Left + TextOffsetX + images, Rect.Top, text_width, Rect.Height);
                    if (AutoFit == false) {
                        CommonProc.FitString2 (ref Text, textRect.Width, g, Font, str_fmt);
                        g.DrawString (Text, this.Font, brush, textRect.Left, textRect.Top, str_fmt);
                    } else{
                        g.DrawString (Text, this.Font, brush, textRect, str_fmt);
                    }
                }
                else {
                    int images = 0;
                    // Level3 here is the ribbon enum cast, so stacked layouts put the text
                    // centered along the bottom edge.
                    if ((RibbonGroupGalleryInformativenessLevel)Informativeness.Level == RibbonGroupGalleryInformativenessLevel.Level3) {
                        str_fmt.Alignment = StringAlignment.Center;
                        str_fmt.LineAlignment = StringAlignment.Far;
                    }
                    else {
                        if (ImageToTextSpace > 0)
                        {
                            images = SizingAndSpacing.ScaledPixels(ImageToTextSpace);//Задание промежутка между картинкой и текстом в галерее
                        }
                        else
                        {
                            images = 0;
                        }
                        str_fmt.Alignment = StringAlignment.Near;
                    }

                    // The rectangle is shifted by the gap but keeps the full width.
                    Rectangle textRect = new Rectangle (Rect.Left + images, Rect.Top, Rect.Width, Rect.Height);


                    if (AutoFit == false) {
                        CommonProc.FitString2 (ref Text, Rect.Width, g, Font, str_fmt);
                        // Centers the measured string in the rectangle by hand.
                        g.DrawString (Text, this.Font, brush, (int)(textRect.Left + (textRect.Width - strSize.Width) / 2), (int)(textRect.Top + (textRect.Height - strSize.Height) / 2), str_fmt);
                    }
                    else {
                        g.DrawString (Text, this.Font, brush, textRect, str_fmt);
                    }
                }
            }
        }


        /// <summary>
        /// Draws a thumbnail as a square sized from its height and returns that side length, which
        /// callers use as the text offset; 0 means nothing was placed (null or zero-height image).
        /// Relations other than the three handled keep X and Y at 0. For example, a 16-pixel
        /// thumbnail at 150% takes 24 pixels before the text, but with ImageAboveText it is
        /// enlarged to ScaledPixels(32) = 48.
        /// </summary>
        int DrawItemImage (Graphics g, Rectangle Rect, Image image, TextImageRelation textImageRelation, bool ImageEnabled) {
            if (image == null)
                return 0;

            int size1 = image.Height;
            if (size1 == 0)
                return 0;

            int size = SizingAndSpacing.ScaledPixels(size1);
            int X = 0, Y = 0;

            if (textImageRelation == TextImageRelation.ImageBeforeText) {
                int offY = (Rect.Height - size) / 2;
                X = Rect.Left;
                Y = Rect.Top + offY;
            }
            else if (textImageRelation == TextImageRelation.ImageAboveText) {
                if (size1 == 16)
                {
                    size = SizingAndSpacing.ScaledPixels(32);
                }
                X = Rect.Left + (Rect.Width - size) / 2;
                Y = Rect.Top + ItemContentPadding.Top;
            }
            else if (textImageRelation == TextImageRelation.Overlay) {
                X = Rect.Left + (Rect.Width - size) / 2;
                Y = Rect.Top + (Rect.Height - size) / 2;
            }
            
            var image_rect = new Rectangle(X,Y,size,size);
            
            if(ImageEnabled)
            {
                // SetResolution sets the DPI stored on the passed thumbnail bitmap itself before
                // it is drawn into image_rect.
                Bitmap bmp = image as Bitmap;
                if (bmp != null)
                {
                    bmp.SetResolution(96, 96);
                    g.DrawImage(bmp, image_rect);
                }
            }
            else
            GraphicUtility.DrawImageDisabled (g, image, image_rect.X, image_rect.Y, SizingAndSpacing.systemScaleFactor);

            return size;
        }
    }
}
