/*
 * Keeps the shared look for glyph-based controls: base colors taken from the skin's Panel
 * background, a channel-color texture bitmap, font-size helpers, and a list of PGlyph entries
 * whose per-state bitmaps are built from skin textures. CreateBaseContents sets the colors and the
 * texture, and InitFont measures the reference line heights that GetFontSize depends on. AddGlyph
 * fills the list, and a DeployGlyphBitmaps overload then renders one bitmap per GlyphState for
 * each glyph. DestroyContents disposes the texture and each glyph's contents and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Elegant.Ui;
using Ralvidor.CommonData;
namespace Ralvidor.GARLARAView
{
    public class PGlyphContainer
    {
        #region BACK MANAGEMENT
        public Bitmap ChannelColorTextureBmp { get; private set; }

        public void CreateBaseContents(double scale)
        {

            // Font color resets to black and back color to white, then the back color is taken
            // from the Panel skin's normal background glyph when that skin exists. Highlight and
            // shadow are the back color dissolved toward opaque white and opaque black with factor
            // 65.
            FontColor = Color.Black;
            BackColor = Color.White;

            ControlSkin TargetSkin;
            if (SkinManager.TryGetSkin("Panel", out TargetSkin) && TargetSkin != null)
            {
                Glyph g = TargetSkin.GetPaintInformation(ControlState.Normal).BackgroundGlyph;
                BackColor = g.BackgroundColor;
            }

            BackHighlightColor = GraphicUtility.IntToColor(GraphicUtility.GetDissolveColor(GraphicUtility.ColorToInt(BackColor), 0xFFFFFFFF, 65), true);
            BackShadowColor = GraphicUtility.IntToColor(GraphicUtility.GetDissolveColor(GraphicUtility.ColorToInt(BackColor), 0xFF000000, 65), true);

            ChannelColorTextureBmp = new Bitmap(Ralvidor.GARLARAView.Properties.Resources.BitmapChannelColor);
            ChannelColorTextureBmp.SetResolution(95, 96);

            // Color marker size is the texture width scaled and enlarged by 20 percent, then
            // floored; e.g. width 10 at scale 1.5 gives 18.
            ColorPimpSize = CommonProc.FloorDown(ChannelColorTextureBmp.Width * scale * 1.20f);
        }
        public Color BackHighlightColor
        {
            get;
            private set;
        }

        public Color BackShadowColor
        {
            get;
            private set;
        }
        public Color BackColor
        {
            get;
            private set;
        }
        public Color FontColor
        {
            get;
            private set;
        }
        public int ColorPimpSize
        {
            get;
            private set;
        }


        #endregion BACK MANAGEMENT

        string fontName = "Segoe UI";
        StringFormat stringFormat = null;

        /// <summary>
        /// The glyph list is cleared but kept, so AddGlyph can refill it after teardown.
        /// </summary>
        public void DestroyContents()
        {
            if (ChannelColorTextureBmp != null)
            {
                ChannelColorTextureBmp.Dispose();
                ChannelColorTextureBmp = null;
            }

            if (glyphList != null)
            {
                foreach (PGlyph g in glyphList)
                {
                    g.DestroyContents();
                }
                glyphList.Clear();
            }
        }

        public string FontName
        {
            get { return fontName; }
        }
        public StringFormat LocalStringFormat
        {
            get { return stringFormat; }
        }

        /// <summary>
        /// Forwards to the two-argument overload, which builds its own StringFormat.
        /// </summary>
        public void InitFont(Graphics g, string fontName, StringFormat stringformat)
        {
            InitFont(g, fontName);
        }
        /// <summary>
        /// Creates the shared StringFormat and records the height of an "M" at 6 and 12 points as
        /// h_min and h_max. GetFontSize needs these heights and FitFont measures with this
        /// StringFormat, so this must run before either.
        /// </summary>
        public void InitFont(Graphics g, string fontName)
        {

            this.fontName = fontName;
            stringFormat = new StringFormat(StringFormat.GenericDefault);
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Near;
            stringFormat.Trimming = StringTrimming.None;
            stringFormat.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;

            h_min = 0;
            using (Font f = new Font(fontName, FontSizeMin))
            {
                SizeF s = g.MeasureString("M", f, 0, stringFormat);
                h_min = s.Height;
            }

            using (Font f = new Font(fontName, FontSizeMax))
            {
                SizeF s = g.MeasureString("M", f, 0, stringFormat);
                h_max = s.Height;

            }
        }
        const float FontSizeMin = 6f;
        const float FontSizeMax = 12f;
        float h_min = 0;
        float h_max = 0;


        /// <summary>
        /// Maps a line height linearly onto 6 to 12 points, clamping outside h_min..h_max, and
        /// rounds to the nearest whole size via the floor of s + 0.5; e.g. h_min 10, h_max 20 and
        /// height 15 give 5 * 6 / 10 + 6 = 9.
        /// </summary>
        public float GetFontSize(float height)
        {
            float s = 0;
            if (height < h_min)
                s = FontSizeMin;
            else if (height > h_max)
                s = FontSizeMax;
            else
            {
                s = (height - h_min) * FontSizeMin / (h_max - h_min) + FontSizeMin;
            }
            return CommonProc.FloorDown(s + 0.5);
        }


        /// <summary>
        /// Searches for the size at which "00" measures Height tall. The step starts at the start
        /// size and halves each round, going up when the text is too short and down when it is too
        /// tall. It stops once the height almost matches or the step drops below 0.2, and the
        /// result is at least 2. E.g. with start 8 the steps are 4, 2, 1, 0.5, 0.25 and 0.125.
        /// </summary>
        private float FitFont(Graphics g, float Height, float StartFontSize)
        {
            float TargetFontSize = StartFontSize;
            float minlim = TargetFontSize;
            while (true)
            {
                using (Font f = new Font(fontName, TargetFontSize))
                {
                    SizeF size = g.MeasureString("00", f, 100, stringFormat);
                    if (CommonProc.AlmostEqual(size.Height, Height))
                        break;
                    if (size.Height < Height)
                    {
                        minlim /= 2;
                        TargetFontSize += minlim;
                    }
                    else
                    {
                        minlim /= 2;
                        TargetFontSize -= minlim;
                    }

                    if (minlim < 0.2)
                        break;
                }
            }
            if (TargetFontSize < 2)
                TargetFontSize = 2;
            return TargetFontSize;
        }


        /// <summary>
        /// Created on the first AddGlyph; indexes returned by AddGlyph and GetGlyphIndex refer into
        /// it.
        /// </summary>
        List<PGlyph> glyphList = null;

        /// <summary>
        /// Returns null for a missing list or an out-of-range index rather than throwing.
        /// </summary>
        public PGlyph GetGlyph(int Index)
        {
            if (glyphList != null && Index >= 0 && Index < glyphList.Count)
                return glyphList[Index];
            return null;
        }

        public int AddGlyph(PGlyph gl)
        {
            if (glyphList == null)
                glyphList = new List<PGlyph>();
            glyphList.Add(gl);
            return glyphList.Count - 1;
        }

        /// <summary>
        /// A value of -1 on the other dimension makes GetGlyphIndex ignore it; the ref arguments
        /// are not changed.
        /// </summary>
        public int GetGlyphIndexForHeight(ref float TargetHeight)
        {
            float TargetWidth = -1;
            return GetGlyphIndex(ref TargetWidth, ref TargetHeight);
        }
        public int GetGlyphIndexForWidth(ref float TargetWidth)
        {
            float TargetHeight = -1;
            return GetGlyphIndex(ref TargetWidth, ref TargetHeight);
        }
        public int GetGlyphIndexForSize(ref Rectangle rect)
        {
            return 0;
        }
        /// <summary>
        /// Returns the first glyph whose reference sizes match after flooring, treating a target of
        /// -1 as any value; e.g. ReferenceWidth 16.7 matches target 16.2. Returns -1 when nothing
        /// matches or no glyph was added.
        /// </summary>
        public int GetGlyphIndex(ref float TargetWidth, ref float TargetHeight)
        {
            if (glyphList != null)
            {
                for (int i = 0; i < glyphList.Count; i++)
                {
                    PGlyph g = glyphList[i];
                    bool TestWidth = true;
                    if (TargetWidth != -1 && CommonProc.FloorDown(g.ReferenceWidth) != CommonProc.FloorDown(TargetWidth))
                        TestWidth = false;

                    bool TestHeight = true;
                    if (TargetHeight != -1 && CommonProc.FloorDown(g.ReferenceHeight) != CommonProc.FloorDown(TargetHeight))
                        TestHeight = false;

                    if (TestWidth && TestHeight)
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds the given states for every glyph, unlike the overloads below, which use each
        /// glyph's own states.
        /// </summary>
        public void DeployGlyphBitmaps(GlyphState[] states, int DefaultWidth)
        {
            if (glyphList != null)
            {
                foreach (PGlyph g in glyphList)
                    DeployGlyphBitmaps(g, states);
            }
        }
        public void DeployGlyphBitmaps(int DefaultWidth)
        {

            if (glyphList != null)
            {
                foreach (PGlyph g in glyphList)
                {
                    // Glyphs without a positive reference width get DefaultWidth before their
                    // bitmaps are built.
                    if (g.ReferenceWidth <= 0)
                        g.ReferenceWidth = DefaultWidth;
                    DeployGlyphBitmaps(g, g.states);
                }
            }

        }
        public void DeployGlyphBitmaps()
        {

            if (glyphList != null)
            {
                foreach (PGlyph g in glyphList)
                {
                    DeployGlyphBitmaps(g, g.states);
                }
            }
        }

        public void DeployGlyphBitmaps(PGlyph gl, GlyphState[] states)
        {
            // Redeploying shows a message box but still continues and rebuilds the bitmaps.
            if (gl.Deployed)
                MessageBox.Show("DEPLYING DEPLYED GLPLYPH!!!!");

            // Sizes are truncated to whole pixels, and anything zero or negative falls back to 2.
            int w = (int)gl.ReferenceWidth;
            if (w <= 0)
                w = 2;

            int h = (int)gl.ReferenceHeight;
            if (h <= 0)
                h = 2;

            Size TargetSize = new Size(w, h);
            if (String.IsNullOrEmpty(gl.GlyphName))
                return;

            ControlSkin TargetSkin;
            // Nothing changes unless a skin with the glyph's name exists; only then are old state
            // bitmaps disposed, a fresh dictionary created and Deployed set.
            if (SkinManager.TryGetSkin(gl.GlyphName, out TargetSkin))
            {
                if (gl.bmpstates != null)
                {
                    foreach (Bitmap oldBmp in gl.bmpstates.Values)
                    {
                        if (oldBmp != null)
                            oldBmp.Dispose();
                    }
                }
                gl.bmpstates = new Dictionary<GlyphState, Bitmap>();
                // Makes one 32-bit ARGB bitmap per state, and a state array with a repeated state
                // makes Dictionary.Add throw. States the glyph name doesn't handle keep the bitmap
                // as CreateBitmapDelicate left it, and a null bitmap is not stored.
                foreach (GlyphState state in states)
                {
                    Bitmap TargetBmp = null;

                    GraphicUtility.CreateBitmapDelicate(ref TargetBmp, TargetSize, System.Drawing.Imaging.PixelFormat.Format32bppArgb, false);

                    if (gl.GlyphName == ToggleButtonGlyph)
                    {
                        switch (state)
                        {
                            case GlyphState.Normal:
                                LoadToggleButtonTexture(TargetSkin, ToggleButtonState.Normal, TargetSize, Color.White, ref TargetBmp);
                                break;
                            case GlyphState.Pressed:
                                LoadToggleButtonTexture(TargetSkin, ToggleButtonState.Pressed, TargetSize, Color.DarkGray, ref TargetBmp);
                                break;
                            case GlyphState.Hovered:
                                LoadToggleButtonTexture(TargetSkin, ToggleButtonState.Hovered, TargetSize, Color.LightGray, ref TargetBmp);
                                break;
                            case GlyphState.PressedHovered:
                                LoadToggleButtonTexture(TargetSkin, ToggleButtonState.PressedHovered, TargetSize, Color.Gray, ref TargetBmp);
                                break;
                            case GlyphState.Disabled:
                                LoadToggleButtonTexture(TargetSkin, ToggleButtonState.Disabled, TargetSize, Color.Gray, ref TargetBmp);
                                break;
                            default:
                                break;
                        }
                    }
                    if (gl.GlyphName == CheckBoxGlyph)
                    {
                        switch (state)
                        {
                            case GlyphState.Normal:
                                LoadCheckBoxTexture(TargetSkin, CheckBoxState.Normal, TargetSize, Color.White, 0, ref TargetBmp);
                                break;
                            // Checked uses the skin's Pressed state and draws the cross in the
                            // fallback; Hovered and UncheckedHovered share one look.
                            case GlyphState.Checked:
                                LoadCheckBoxTexture(TargetSkin, CheckBoxState.Pressed, TargetSize, Color.Red, 1, ref TargetBmp);
                                break;
                            case GlyphState.Hovered:
                            case GlyphState.UncheckedHovered:
                                LoadCheckBoxTexture(TargetSkin, CheckBoxState.Hovered, TargetSize, Color.Blue, 0, ref TargetBmp);
                                break;
                            case GlyphState.CheckedHovered:
                                LoadCheckBoxTexture(TargetSkin, CheckBoxState.PressedHovered, TargetSize, Color.Green, 1, ref TargetBmp);
                                break;
                            default:
                                break;
                        }
                    }

                    if (TargetBmp != null)
                    {
                        if (gl.Scaled)
                            TargetBmp.SetResolution(96, 96);

                        gl.bmpstates.Add(state, TargetBmp);
                    }
                }
                gl.Deployed = true;
            }
        }
        public const string ToggleButtonGlyph = "ToggleButton.SmallImage";
        public const string CheckBoxGlyph = "CheckBox.SmallImage";
        public const string PanelGlyph = "Panel";


        /// <summary>
        /// Copies the state's background glyph into the bitmap only when its runtime type is
        /// exactly TextureGlyph, so subclasses fall back too. The fallback is a solid fill in
        /// TargetColor with a black border drawn at Width - 1 and Height - 1, because DrawRectangle
        /// covers one pixel more than its size.
        /// </summary>
        private void LoadToggleButtonTexture(ControlSkin skin, Enum state, Size TargetSize, Color TargetColor, ref Bitmap TargetBmp)
        {
            Glyph g = skin.GetPaintInformation(state).BackgroundGlyph;

            bool bmpassigned = false;

            if (g.GetType() == typeof(TextureGlyph))
            {
                GraphicUtility.stretchElegantTexture((g as TextureGlyph).Texture, ref TargetBmp);
                if (TargetBmp != null)
                    bmpassigned = true;
            }

            if (!bmpassigned)
            {
                Graphics g2 = Graphics.FromImage(TargetBmp);
                using (SolidBrush br = new SolidBrush(TargetColor))
                {
                    g2.FillRectangle(br, 0, 0, TargetSize.Width, TargetSize.Height);
                }
                using (Pen pen = new Pen(Color.Black))
                {
                    g2.DrawRectangle(pen, 0, 0, TargetSize.Width - 1, TargetSize.Height - 1);
                }
                g2.Dispose();
            }
        }


        /// <summary>
        /// Uses the check glyph of the CheckBoxPaintInformation rather than its background; the
        /// fallback draws only a black border and, for CheckState 1, both diagonals as a cross.
        /// </summary>
        private void LoadCheckBoxTexture(ControlSkin skin, Enum state, Size TargetSize, Color TargetColor, int CheckState, ref Bitmap TargetBmp)
        {
            CheckBoxPaintInformation cbpi = skin.GetPaintInformation(state) as CheckBoxPaintInformation;
            Glyph g1 = cbpi.BackgroundGlyph;

            Glyph g = cbpi.CheckGlyph;

            bool bmpassigned = false;

            if (g.GetType() == typeof(TextureGlyph))
            {
                TextureGlyph tg = g as TextureGlyph;
                if (tg != null)
                {
                    GraphicUtility.stretchElegantTexture(tg.Texture, ref TargetBmp);
                    if (TargetBmp != null)
                        bmpassigned = true;
                }
            }

            if (!bmpassigned)
            {
                Graphics g2 = Graphics.FromImage(TargetBmp);
                using (Pen pen = new Pen(Color.Black))
                {
                    g2.DrawRectangle(pen, 0, 0, TargetSize.Width - 1, TargetSize.Height - 1);
                    if (CheckState == 1)
                    {
                        g2.DrawLine(pen, 0, 0, TargetSize.Width - 1, TargetSize.Height - 1);
                        g2.DrawLine(pen, 0, TargetSize.Height - 1, TargetSize.Width - 1, 0);
                    }
                }
                g2.Dispose();
            }
        }
    }
}
