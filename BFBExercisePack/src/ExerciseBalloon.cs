/*
 * Runs a balloon exercise whose position rises or falls by a fixed step on each Advance, depending
 * on the sign of the inherited Factor, and is then clamped to a range. DrawContents scales a
 * background image to a share of the control width and scrolls it by the inherited
 * AccumulatedFactor. It then places the balloon vertically from the clamped position. Reset puts
 * the balloon back at the bottom of its range.
 */
using GameContracts;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;

namespace BFBExercisePack
{
    internal class ExerciseBalloon : ExerciseBase
    {
        /// <summary>
        /// Kept within AccelPosMin to AccelPosMax. AccelPosMax draws the balloon at its top limit
        /// and AccelPosMin at its bottom limit.
        /// </summary>
        protected float AccelPosition = 0;
        Bitmap backBmp = null;
        Bitmap ballBmp = null;
        protected int AccelPosMax = 300;
        protected int AccelPosMin = -300;
        protected float AccelInc = 5f;
        /// <summary>
        /// Percentages of the control width used for the background and the balloon.
        /// </summary>
        double BackP = 85;
        double BallP = 20;
     
        public ExerciseBalloon(System.IntPtr ControlHandle, GameContracts.ExerciseFlags Flags) : 
            base(ControlHandle, Flags)
        {
            backBmp = new Bitmap(Properties.Resource.Back);
            ballBmp = new Bitmap(Properties.Resource.ballon);
        }

        protected void ValidateAccellPos()
        {
            if (AccelPosition < AccelPosMin)
                AccelPosition = AccelPosMin;
            if (AccelPosition > AccelPosMax)
                AccelPosition = AccelPosMax;            
        }

        protected override void Advance()
        {
            base.Advance();
            // A zero Factor leaves the position unchanged.
            if (Factor == 0f)
            {

            }
            else if (Factor < 0f)
            {
                AccelPosition = AccelPosition - AccelInc;
            }
            else
            {
                // With a step of 5, moving from -300 to 300 takes 120 Advance calls.
                AccelPosition = AccelPosition + AccelInc;
            }
            ValidateAccellPos();
        }

        public override void Reset()
        {
            AccelPosition = AccelPosMin;
        }

        protected override void DrawContents(Graphics g)
        {
            //Back
            int backWidth = (int)(BackP * size.Width / 100.0);
            // Source pixels per screen pixel. For example, a 1000-pixel-wide image in an 800-pixel
            // control gives backWidth 680 and a factor of about 1.47.
            double factorBack = (double)backBmp.Width / (double)backWidth;
            int backHeight = (int)(backBmp.Height / factorBack);
            Size sBack = new Size(backWidth, backHeight);
            // The first source row shown. At AccumulatedFactor 0 the window sits at the bottom of
            // the image, and at 10000 it reaches row 0.
            int backShift = (int)((float)(backBmp.Height - size.Height * factorBack) * (10000f - AccumulatedFactor) / 10000f);
            int backStart = (size.Width - backWidth) / 2;
            // The source window is size.Height * factorBack rows tall, so the image keeps its
            // aspect ratio while it fills the control height.
            g.DrawImage(backBmp, new Rectangle(backStart, 0, backWidth, size.Height), new Rectangle(0, backShift, backBmp.Width, (int)(size.Height * factorBack)), GraphicsUnit.Pixel);
            if (backStart > 0)
            {
                // Paints the side margins left by the narrower background black.
                g.FillRectangle(Brushes.Black, new Rectangle(0, 0, backStart, size.Height));
                g.FillRectangle(Brushes.Black, new Rectangle(size.Width - backStart - 1, 0, backStart + 1, size.Height));
            }
            //Ball
            int ballWidth = (int)(BallP * size.Width / 100.0);
            double factorBall = (double)ballBmp.Width / (double)ballWidth;
            int ballHeight = (int)(ballBmp.Height / factorBall);
            double shX = 3;
            double shXm = 97.3;
            // The top limit is 3% of the scaled background height. The bottom limit sits the
            // remaining 2.7% above the control's bottom edge. With backHeight 1000, shY is 30 and
            // shYm is size.Height - 27.
            int shX1 = (int)(backHeight * shX / 100.0);
            int shY = shX1; //top limit
            int shX2 = (int)(backHeight * shXm / 100.0);
            int shYm = size.Height - (backHeight - shX2); //bottom limit
            int centerY = size.Height / 2;
            int centerX = size.Width / 2;
            float curPos = AccelPosition;
            Debug.WriteLine(AccelPosition.ToString() + " " + AccelPosMin.ToString() + " - " + AccelPosMax.ToString()
                + "  " + FactorMultiplier.ToString() + " " + factorBall.ToString());
            // Maps the position linearly between the limits: 300 gives shY, -300 gives shYm and 0
            // gives the midpoint.
            int ballCenterY = (int)(shY + (shYm - shY) * (float)(AccelPosMax - curPos) / (float)(AccelPosMax - AccelPosMin));
            Point ballPoint = new Point(centerX - ballWidth / 2, ballCenterY - ballHeight / 2);
            g.DrawImage(ballBmp, new Rectangle(ballPoint.X, ballPoint.Y, ballWidth, ballHeight), new Rectangle(0, 0, ballBmp.Width, ballBmp.Height), GraphicsUnit.Pixel);
        }
    }
}
