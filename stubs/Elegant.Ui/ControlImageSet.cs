// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Collections.Generic;
using System.Drawing;

namespace Elegant.Ui
{
    /// <summary>The images of one size that a control holds, one a state.</summary>
    public class ControlImageSet
    {
        public List<ControlImage> Images { get; } = new List<ControlImage>();

        /// <summary>The "Normal" image, else the first one.</summary>
        public Image Normal
        {
            get
            {
                foreach (ControlImage ci in Images)
                    if (ci.StateName == "Normal")
                        return ci.Image;
                return Images.Count > 0 ? Images[0].Image : null;
            }
        }
    }
}
