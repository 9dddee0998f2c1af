// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using System.Collections.Generic;
using System.Drawing;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>Hands out pens and brushes, one a colour (and width), kept until CleanUp.</summary>
    internal class PlainPaintingService : IPaintingService
    {
        private readonly Dictionary<KeyValuePair<Color, int>, Pen> pens = new Dictionary<KeyValuePair<Color, int>, Pen>();
        private readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();

        public Pen GetPen(Color color, int thickness)
        {
            Pen pen;
            KeyValuePair<Color, int> key = new KeyValuePair<Color, int>(color, thickness);
            if (!pens.TryGetValue(key, out pen))
                pens[key] = pen = new Pen(color, thickness);
            return pen;
        }

        public SolidBrush GetBrush(Color color)
        {
            SolidBrush brush;
            if (!brushes.TryGetValue(color, out brush))
                brushes[color] = brush = new SolidBrush(color);
            return brush;
        }

        public void CleanUp()
        {
            foreach (Pen p in pens.Values)
                p.Dispose();
            foreach (SolidBrush b in brushes.Values)
                b.Dispose();
            pens.Clear();
            brushes.Clear();
        }
    }
}
