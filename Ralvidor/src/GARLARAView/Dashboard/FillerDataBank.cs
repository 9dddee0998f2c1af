/*
 * Abstract base for fillers bound to a data bank, with a default Render that draws a fixed
 * outlined pattern and a label instead of bank data. The Bank property routes every assignment
 * through the virtual SetDataBank, which also runs from the constructor, so a subclass override
 * sees the bank before its own constructor body has run.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.GARLARAView;
using Ralvidor.Parameters;

namespace Ralvidor.GARLARAView.Dashboard
    {
    abstract class FillerDataBank : Filler, IDataBankAccesible
        {
        protected DataBankGeneric _Bank;

        /// <summary>
        /// Single point through which the bank is stored; overrides can react to a new bank but
        /// must store it themselves or call the base.
        /// </summary>
        protected virtual void SetDataBank(DataBankGeneric _Bank)
            {
            this._Bank = _Bank;
            }

        public DataBankGeneric Bank
            {
            get { return _Bank; }

            set { SetDataBank(value); }
            }

        public FillerDataBank(DashScaling Scaling, DataBankGeneric Bank, FillerGroupingParameters Grouping, FillerRenderScope RenderScope) : base(Scaling, Grouping, RenderScope)
            {
            this.Bank = Bank;
            }

        /// <summary>
        /// Draws the virtual rectangle shifted back by the scroll offset along the slot's
        /// orientation, with blue left, right and top edges, a red bottom edge, a blue and a red
        /// diagonal, an aqua horizontal midline, and a label at the origin.
        /// </summary>
        public override void Render(Graphics g, bool Partial)
            {
            Pen BluePen = new Pen(Color.Blue, 1.0f);
            Pen RedPen = new Pen(Color.Red, 1.0f);
            Pen BluePen2 = new Pen(Color.Aqua, 1.0f);

            // If the orientation is neither horizontal nor vertical, the internal rectangle is
            // used without any scroll shift.
            Rectangle VR = InternalRect;
            if (Slot.Orientation == DashSlotOrientation.Horizontal)
                VR = new Rectangle(VirtualRect.Left - ContentsVirtualOffset, VirtualRect.Top, VirtualRect.Width, VirtualRect.Height);
            else if (Slot.Orientation == DashSlotOrientation.Vertical)
                VR = new Rectangle(VirtualRect.Left, VirtualRect.Top - ContentsVirtualOffset, VirtualRect.Width, VirtualRect.Height);

            // The right and bottom edges sit at Width - 1 and Height - 1 so they fall inside the
            // rectangle.
            g.DrawLine(BluePen, VR.Left, VR.Top, VR.Left, VR.Top + VR.Height - 1);
            g.DrawLine(BluePen, VR.Left + VR.Width - 1, VR.Top, VR.Left + VR.Width - 1, VR.Top + VR.Height - 1);
            g.DrawLine(BluePen, VR.Left, VR.Top, VR.Left + VR.Width - 1, VR.Top);
            g.DrawLine(RedPen, VR.Left, VR.Top + VR.Height - 1, VR.Left + VR.Width - 1, VR.Top + VR.Height - 1);

            g.DrawLine(BluePen, VR.Left, VR.Top, VR.Left + VR.Width - 1, VR.Top + VR.Height - 1);
            g.DrawLine(RedPen, VR.Left, VR.Top + VR.Height - 1, VR.Left + VR.Width - 1, VR.Top);
            g.DrawLine(BluePen2, VR.Left, VR.Top + VR.Height / 2, VR.Left + VR.Width - 1, VR.Top + VR.Height / 2);

            StringFormat StrFmt = new StringFormat();

            // The label is drawn at graphics coordinates 0,0, not relative to the rectangle.
            string Str = "BASE DATABANK FILLER";
            using (Font StrFont = new Font("Arial", 14.0f))
            using (SolidBrush StrBrush = new SolidBrush(Color.Black))
                g.DrawString(Str, StrFont, StrBrush, 0, 0, StrFmt);

            StrFmt.Dispose();
            BluePen.Dispose();
            RedPen.Dispose();
            BluePen2.Dispose();
            }
        }
    }
