// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>Shows an image as its size mode says.</summary>
    public class PictureBox : Control
    {
        /// <summary>
        /// Draws its image as SizeMode picks: stretched, centred, zoomed with its aspect kept, or
        /// else at natural size at the top left, AutoSize included, without resizing the control.
        /// </summary>
        private Image image;

        public PictureBox()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        public PictureBoxSizeMode SizeMode { get; set; }

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (image != null)
            {
                Rectangle r;
                switch (SizeMode)
                {
                    case PictureBoxSizeMode.StretchImage:
                    case PictureBoxSizeMode.Stretch:
                        r = ClientRectangle;
                        break;
                    case PictureBoxSizeMode.Zoom:
                        float k = System.Math.Min((float)Width / image.Width, (float)Height / image.Height);
                        int w = (int)(image.Width * k), h = (int)(image.Height * k);
                        r = new Rectangle((Width - w) / 2, (Height - h) / 2, w, h);
                        break;
                    case PictureBoxSizeMode.CenterImage:
                        r = new Rectangle((Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
                        break;
                    default:
                        r = new Rectangle(Point.Empty, image.Size);
                        break;
                }
                e.Graphics.DrawImage(image, r);
            }
            base.OnPaint(e);
        }
    }
}
