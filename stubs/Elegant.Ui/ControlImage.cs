// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;

namespace Elegant.Ui
{
    /// <summary>An image a control shows in one state ("Normal", "Disabled", ...).</summary>
    public class ControlImage
    {
        public ControlImage()
        {
        }

        public ControlImage(string stateName, Image image)
        {
            StateName = stateName;
            Image = image;
        }

        public string StateName { get; set; }
        public Image Image { get; set; }
    }
}
