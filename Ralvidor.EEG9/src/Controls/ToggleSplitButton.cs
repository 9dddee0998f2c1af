/*
 * A SplitButton with a Pressed toggle state, painted over it with bitmaps taken from the
 * "ToggleButton.LargeImage" skin. UpdateSkin renders hover and pressed backgrounds at the
 * control's size and records that size. OnPaintBackground rebuilds them whenever the size differs
 * from the recorded one, and OnPaintForeground overlays one of them while Pressed is set.
 */
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui;
namespace Ralvidor.EEG9.Controls
{
    class ToggleSplitButton : Elegant.Ui.SplitButton
    {
        bool _pressed = false;
        /// <summary>
        /// The setter invalidates, so toggling the state is repainted at once.
        /// </summary>
        public bool Pressed {
            get { return _pressed; }
            set
            {
                _pressed = value;
                Invalidate();
            }
        }
        public Elegant.Ui.Button GetButton() { return Button; }

        Bitmap HoveredTextureBmp;
        Bitmap PressedTextureBmp;
        /// <summary>
        /// Starts empty, so the first background paint at a real size builds the bitmaps.
        /// </summary>
        private Size CurrentSize = Size.Empty;

        /// <summary>
        /// Overridden as empty, so calling Focus does not move focus to this control.
        /// </summary>
        public override void Focus()
        {
        }

        public ToggleSplitButton()
        {
        }

        public void SetScreenTips(string ButtonScreenTipText, string DropDownScreenTipText)
        {
            if(Button != null)
            {
                Button.ScreenTip.Text = ButtonScreenTipText;
            }
            if (DropDown != null)
            {
                DropDown.ScreenTip.Text = DropDownScreenTipText;
            }
        }

        private void ExtractBitmap(Bitmap bmp, Glyph glyph)
        {
            // Matches the exact TextureGlyph type only; any other glyph leaves the new bitmap
            // blank.
            if (glyph.GetType() == typeof(TextureGlyph))
            {
                Image img = (glyph as TextureGlyph).Texture;
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    Ralvidor.CommonData.GraphicUtility.stretchElegantTexture(img, ref bmp, true, true);
                    g.Save();
                }
            }
        }

        public void UpdateSkin()
        {
            ControlSkin skin = null;
            int width = Width;
            int height = Height;
            // The previous bitmaps are disposed before being replaced. They are recreated even if
            // the skin lookup then fails, in which case they stay blank.
            if (HoveredTextureBmp != null) HoveredTextureBmp.Dispose();
            if (PressedTextureBmp != null) PressedTextureBmp.Dispose();
            HoveredTextureBmp = new Bitmap(width, height);
            PressedTextureBmp = new Bitmap(width, height);
            if (Elegant.Ui.SkinManager.TryGetSkin("ToggleButton.LargeImage", out skin))
            {
                Glyph glz = skin.GetPaintInformation(ToggleButtonState.MouseOver).BackgroundGlyph;
                ExtractBitmap(HoveredTextureBmp, glz);
                glz = skin.GetPaintInformation(ToggleButtonState.MouseOverOn).BackgroundGlyph;
                ExtractBitmap(PressedTextureBmp, glz);
            }
            this.CurrentSize = new Size(width, height);
        }

        /// <summary>
        /// Only refreshes the cached bitmaps when the size has changed since the last UpdateSkin.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if(this.Size != CurrentSize)
            {
                UpdateSkin();
            }
        }

        protected override void OnPaintForeground(PaintEventArgs e)
        {
            if (Pressed)
            {
                // While the split part is in its mouse-over-on state, no overlay is drawn at all.
                SplitButtonState state = (SplitButtonState)DetermineState();
                if (state == SplitButtonState.SplitMouseOverOn)
                    return;
                // Not hovered: the whole pressed bitmap is drawn unscaled from the top-left
                // corner.
                if (!Hovered)
                {
                    if (Pressed)
                    {
                        e.Graphics.DrawImageUnscaled(PressedTextureBmp, 0, 0);
                    }
                    else
                    {
                        e.Graphics.DrawImageUnscaled(HoveredTextureBmp, 0, 0);
                    }
                }
                else
                {
                    if (Pressed)
                    {
                        // Hovered: in SplitMouseOverOff the hover bitmap covers the control.
                        // Otherwise the pressed bitmap is drawn only over the Button's rectangle,
                        // so the drop-down part keeps its own look.
                        if(state == SplitButtonState.SplitMouseOverOff)
                        {
                            e.Graphics.DrawImageUnscaled(HoveredTextureBmp, 0, 0);
                        }
                        else
                            e.Graphics.DrawImage(PressedTextureBmp, new Rectangle(0, 0, Button.Width, Button.Height), new Rectangle(0, 0, Button.Width, Button.Height), GraphicsUnit.Pixel);
                    }
                    else
                        e.Graphics.DrawImageUnscaled(HoveredTextureBmp, 0, 0);
                }
            }
        }
    }
}
