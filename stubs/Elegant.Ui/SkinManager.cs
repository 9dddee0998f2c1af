// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Collections.Generic;
using System.Drawing;

namespace Elegant.Ui
{
    /// <summary>Holds the skins of the loaded theme. The stand-in's themes are plain: every part in the system colours, no textures.</summary>
    public static class SkinManager
    {
        private static readonly Dictionary<string, ControlSkin> skins = new Dictionary<string, ControlSkin>();

        public static bool TryGetSkin(string name, out ControlSkin skin)
        {
            return skins.TryGetValue(name, out skin);
        }

        public static void LoadEmbeddedTheme(EmbeddedTheme theme, Product product)
        {
            Add("Label", () => new PaintInformation { BackgroundGlyph = new Glyph { BackgroundColor = SystemColors.Control } });
            Add("Panel", () => new PaintInformation { BackgroundGlyph = new Glyph { BackgroundColor = SystemColors.Control } });
            foreach (string name in new[] { "ToggleButton.SmallImage", "ToggleButton.LargeImage", "Button.SmallImage", "Button.LargeImage" })
                Add(name, () => new PaintInformation { BackgroundGlyph = new Glyph { BackgroundColor = SystemColors.Control } });
            Add("CheckBox.SmallImage", () => new CheckBoxPaintInformation
            {
                BackgroundGlyph = new Glyph { BackgroundColor = SystemColors.Window },
                CheckGlyph = new Glyph { BackgroundColor = SystemColors.ControlText }
            });
        }

        private static void Add(string name, System.Func<PaintInformation> makeDefault)
        {
            if (!skins.ContainsKey(name))
                skins[name] = new ControlSkin(makeDefault);
        }
    }
}
