/*
 * A drop-down gallery whose header Text comes either from a fixed HeaderText or from the UserValue
 * of the selected GalleryValue. It can also draw items itself as single-line text. Every input
 * that affects the header (a selection change, HeaderText or DrawHeaderFromSelected) leads to
 * SetText and then Invalidate.
 */
using Elegant.Ui;
using Ralvidor.CommonData.GallerySupport;
using System.Drawing;

namespace Ralvidor.EEG9.Controls
{
    internal class TextDropDownGallery : Ralvidor.EEG9.Controls.DropDownGallery
    {
        private bool draw_header_from_selected;
        private string header_text;

        // Конструктор
        public TextDropDownGallery() : base()
        {
            // Subscribed first, so every later selection change recomputes the header Text.
            SelectedItemChanged += SelectedItemChangedHandler;
            AutoEllipsis = true;
            DrawHeaderFromSelected = true;
            CustomOwnerDraw = true;
            UseMnemonic = false;
        }

        // Property SelectedItem
        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                // Assigning null while nothing is selected refreshes the header directly instead
                // of writing to base, so Text is recomputed even though the selection does not
                // change.
                if ((value == null) && (base.SelectedItem == null))
                {
                    SetText();
                    Invalidate();
                }
                else
                {
                    base.SelectedItem = value;
                }
            }
        }

        // Property DrawHeaderFromSelected
        public bool DrawHeaderFromSelected
        {
            get { return draw_header_from_selected; }
            set
            {
                draw_header_from_selected = value;
                SetText();
                Invalidate();
            }
        }

        // Property CustomOwnerDraw
        public bool CustomOwnerDraw { get; set; }

        // Property HeaderText
        public string HeaderText
        {
            get { return header_text; }
            set
            {
                header_text = value;
                SetText();
                Invalidate();
            }
        }

        // Установка Text
        private void SetText()
        {
            var text = "";

            // In header mode a null HeaderText gives a null Text. In selection mode a selection
            // that is not a GalleryValue, or none at all, gives an empty Text.
            if (!DrawHeaderFromSelected)
            {
                text = HeaderText;
            }
            else
            {
                if (SelectedItem is GalleryValue bgv)
                {
                    text = bgv.UserValue;
                }
            }

            this.Text = text;
        }

        // При изменении выбранного элемента галереи
        private void SelectedItemChangedHandler(object sender, GallerySelectedItemChangedEventArgs e)
        {
            SetText();
            Invalidate();
        }

        // Отражение элемента галереи
        protected override void OnDrawItem(GalleryDrawItemEventArgs e)
        {
            // Only GalleryValue items get content when custom drawing is on; other items get no
            // background or text here.
            if (CustomOwnerDraw)
            {
                if (e.Item is GalleryValue bgv)
                {
                    // Disabled items skip the standard background and draw their text in light
                    // gray.
                    if (bgv.Enabled)
                    {
                        e.PaintStandardBackground(e.Graphics);
                    }
                    var color = bgv.Enabled ? e.TextColor : Color.LightGray;
                    var str = bgv.UserValue;
                    using (var br = new SolidBrush(color))
                    {
                        // Keeps the text on one line, centred vertically in ContentBounds, with an
                        // ellipsis where it is cut.
                        var sf = new StringFormat
                        {
                            Alignment = StringAlignment.Near,
                            LineAlignment = System.Drawing.StringAlignment.Center,
                            FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip,
                            Trimming = StringTrimming.EllipsisCharacter
                        };
                        using (sf)
                        {
                            e.Graphics.DrawString(str, e.TextFont, br, e.ContentBounds, sf);
                        }
                    }
                }
            }
        }
    }
}
