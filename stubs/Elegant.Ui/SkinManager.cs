// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>Holds the skins of the loaded theme. The stand-in's themes are plain: every part in the system colours, no textures but the check boxes' check glyphs.</summary>
    public static class SkinManager
    {
        private static readonly Dictionary<string, ControlSkin> skins = new Dictionary<string, ControlSkin>();

        public static bool TryGetSkin(string name, out ControlSkin skin)
        {
            return skins.TryGetValue(name, out skin);
        }

        public static void LoadEmbeddedTheme(EmbeddedTheme theme, Product product)
        {
            Add("Label", s => new PaintInformation { BackgroundGlyph = new Glyph { BackgroundColor = SystemColors.Control } });
            Add("Panel", s => new PaintInformation { BackgroundGlyph = new Glyph { BackgroundColor = SystemColors.Control } });
            foreach (string name in new[] { "ToggleButton.SmallImage", "ToggleButton.LargeImage", "Button.SmallImage", "Button.LargeImage" })
                Add(name, s => new PaintInformation { BackgroundGlyph = new Glyph { BackgroundColor = SystemColors.Control } });
            // A check box's own states (CheckBoxState) draw their check glyph as a texture, the way
            // a skin's check glyphs come; any other state keeps the plain colour. The tick stands in
            // the states the callers draw a checked box by (see Ticked).
            Add("CheckBox.SmallImage", s => new CheckBoxPaintInformation
            {
                BackgroundGlyph = new Glyph { BackgroundColor = SystemColors.Window },
                CheckGlyph = (s is CheckBoxState) ? new TextureGlyph { BackgroundColor = SystemColors.ControlText, Texture = CheckBoxTexture((CheckBoxState)s) }
                    : new Glyph { BackgroundColor = SystemColors.ControlText }
            });
        }

        /// <summary>
        /// The states whose check glyph holds the tick. The callers read a skin's check glyphs as a
        /// box's four looks, unchecked, checked, unchecked and checked under the mouse: the derivation
        /// panel's selector as Normal, Pressed, Hovered and PressedHovered, IntervalTreeView as the
        /// images 0 to 3 its list takes from UncheckedNormal, UncheckedDisabled, CheckedNormal and
        /// CheckedDisabled (its nodes draw image 2 checked, 3 checked under the mouse).
        /// </summary>
        private static readonly CheckBoxState[] Ticked = { CheckBoxState.Pressed, CheckBoxState.PressedHovered, CheckBoxState.CheckedNormal, CheckBoxState.CheckedDisabled };

        /// <summary>A 13-pixel check box in that state, drawn as the system draws one.</summary>
        private static Bitmap CheckBoxTexture(CheckBoxState state)
        {
            ButtonState look = System.Array.IndexOf(Ticked, state) >= 0 ? ButtonState.Checked : ButtonState.Normal;
            Bitmap texture = new Bitmap(13, 13);
            using (Graphics g = Graphics.FromImage(texture))
                ControlPaint.DrawCheckBox(g, 0, 0, 13, 13, look);
            return texture;
        }

        private static void Add(string name, System.Func<System.Enum, PaintInformation> makeDefault)
        {
            if (!skins.ContainsKey(name))
                skins[name] = new ControlSkin(makeDefault);
        }
    }
}
