/*
 * Shows a formula as a fraction of two text rows. SetExpressionArray reads the expression named
 * "EX" and turns its variable and number entries into coloured text parts; entries before a
 * delimiter entry go to the top row and the rest to the bottom row. Recalculate joins each row's
 * text, lowers the font size until both rows fit, sets the control height to match and recreates
 * the bitmap. Render draws the parts, the plus signs and a double separator line into that bitmap
 * and refreshes the control, and OnPaint copies the bitmap. SetExpressionArray does not call
 * Render, so the new parts appear only after Render runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;

using Ralvidor.CommonData;


namespace Ralvidor.EEG9.Dialogs
{
    using OperationCode = Ralvidor.CommonData.OperationCode;

    public class FormulaView : UserControl
    {


        /// <summary>
        /// Used both when Recalculate measures the rows and when Render draws them, so the measured
        /// and drawn text sizes agree.
        /// </summary>
        public string FontName = "Segoe UI";
        /// <summary>
        /// Upper bound for the fitting loop in Recalculate; because the loop decrements before
        /// measuring, the largest size actually tried is one below this value.
        /// </summary>
        private int StartBaseFontSize = 16;

        // what the protocol wizard asks the view to draw; their union comes in as the start size
        public const int DrawActivityUnion = 0x1;
        public const int DrawBitmapUnion = 0x2;
        public const int DrawBands = 0x4;

        #region drawsection class

        /// <summary>
        /// One row of the fraction: its joined text, its measured size, startx where the row
        /// begins, x as the moving pen position during Render, and y as the top of the row.
        /// </summary>
        private class DrawSection
        {
            public bool PartDrawed = false;
            public StringBuilder Text = new StringBuilder();
            public int startx = 0;
            public int x = 0;
            public int y = 0;
            public float Width = 0;
            public float Height = 0;

            public void Reset()
            {

                Text.Clear();
                x = 0;
                y = 0;
                Width = 0;
                Height = 0;
                PartDrawed = false;

            }

            /// <summary>
            /// Measures the text with a layout width of 1000 and centres it inside 95% of
            /// TargetWidth. It returns true only when startx is positive: a target of 200 gives
            /// 190, so a text width of 150 gives startx 20 and fits, while 195 gives -2 and does
            /// not.
            /// </summary>
            public bool Measure(Graphics g, Font font, StringFormat sf, int TargetWidth)
            {
                string t = Text.ToString();

                Width = 0;
                Height = 0;
                if (!string.IsNullOrEmpty(t))
                {
                     SizeF sz = g.MeasureString(t, font, 1000, sf);
                     Height += sz.Height;
                     Width += sz.Width;                 
                }

              

                startx = x = CommonProc.FloorDown((TargetWidth * 0.95f - Width) / 2);
                return startx > 0;
            }
        }
        #endregion


        #region formulapart class        
        /// <summary>
        /// Parts with a Role other than 1 or -1 are skipped by both Recalculate and Render, so they
        /// are never drawn.
        /// </summary>
        private struct FormulaPart
        {
            public FormulaPart(string Text, Color Color, int Role)
            {
                this.Text = Text;
                this.Color = Color;
                this.Role = Role;
            }

            public string Text;  // value
            public Color Color; // color
            public int Role; // 1 = числитль, -1 = знаменатель, 0 = независимо
        }
        #endregion

        /// <summary>
        /// Holds the result of the fitting loop in Recalculate, which Render uses for every part.
        /// </summary>
        private int BaseFontSize = 8;
        public int LastHeight = 0;


        private DrawSection HighSection = new DrawSection();
        private DrawSection LowSection = new DrawSection();

        /// <summary>
        /// Rebuilt on each Recalculate with NoWrap, so each row stays on one line; it is shared by
        /// measuring and drawing.
        /// </summary>
        StringFormat sf = new StringFormat();



        private const string plus = "+";
        private Bitmap ShadowBmp;


        private List<FormulaPart> Parts;
        private Ralvidor.CommonData.ExpressionArray expArr;
        private bool UpdatingControls = false;
        



        

        /// <summary>
        /// Points to the wider of the two rows; the separator runs from that row's startx to its
        /// current pen position.
        /// </summary>
        private DrawSection SepSection;
        
        public FormulaView()
        {

            InitializeComponent();
            BaseFontSize = 8;

            // Opaque painting, AllPaintingInWmPaint and the empty OnPaintBackground mean that
            // every visible pixel comes from ShadowBmp.
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.ResizeRedraw, false);
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);


            this.BackColor = Skin.GetPanelBackColor();
            this.ForeColor = SystemColors.ControlText;
            

        }


        private void DestroyShadow()
        {
            if (ShadowBmp != null)
            {
                ShadowBmp.Dispose();
                ShadowBmp = null;
            }
        }

        /// <summary>
        /// Принудительное уничтожение ресурсов без учета режимов IsDisposed/Disposing
        /// </summary>
        public void Destroy()
        {
            this.DestroyShadow();

        }

        #region update data

        /// <summary>
        /// Parts is rebuilt from scratch on each call; a null expArr or a missing "EX" expression
        /// leaves it empty, and Render then shows the not-assigned text.
        /// </summary>
        public void SetExpressionArray(Ralvidor.CommonData.ExpressionArray expArr, int StartBaseFontSize)
        {
            this.expArr = expArr;
            this.StartBaseFontSize = StartBaseFontSize;


            Parts = new List<FormulaPart>();

            if (expArr != null)
            {
                bool Plus = true;

                bool Found = false;
                Expression target = expArr.GetExpression_ByVariableName("EX", ref Found);
                if (target != null)
                {
                    List<Ralvidor.CommonData.ExpressionEntry> l = target.GetExpressionEntryList();
                    if (l != null)
                    {
                        foreach (Ralvidor.CommonData.ExpressionEntry exp in l)
                        {
                            if (exp.Code == OperationCode.opDelimiter)
                            {
                                // After the first delimiter, every remaining part goes to the
                                // bottom row; later delimiters do not switch back.
                                Plus = false; // с следующего будет минус
                            }
                            else if (exp.Code == OperationCode.opVariable)
                            {
                                Ralvidor.CommonData.Expression ve = exp.Exp;

                                // The part colour is the variable's own colour run through
                                // GraphicUtility.GetDissolveColor with opaque black; the text is
                                // the variable's expression in brackets.
                                uint r1 = GraphicUtility.GetDissolveColor((uint)ve.Color.ToArgb(), 0xff000000, 85, false);

                                Color c1 = Color.FromArgb((int)r1);

                                FormulaPart p = new FormulaPart( string.Format("[{0}]", ve.OriginalExpressionStr), c1, Plus? 1:-1);
                                Parts.Add(p);
                            }
                            else if (exp.Code == OperationCode.opNumber)
                            {
                                // Number parts show CommonProc.FloorDown of the value and use
                                // ForeColor; entries with any other operation code are ignored.
                                FormulaPart p = new FormulaPart(CommonProc.FloorDown(exp.fValue).ToString(), this.ForeColor, Plus ? 1 : -1);
                                Parts.Add(p);
                            }

                        }
                    }
                }
            }

            Recalculate();
            
        }



        /// <summary>
        /// устанавливает размер по высоте при неизменном размере по ширине (для авторасчета высоты после смены заголовка и т.д.)
        /// </summary>
        private void Recalculate()
        {
            
            
            // With a zero or negative width, the bitmap is left untouched and the height is set to
            // 8.
            int w = ClientRectangle.Width;    // ширина text_area    

            int th = 8;
            if (w > 0)
            {
                if (Parts != null)
                {
                    sf.Dispose();
                    sf = new StringFormat();
                    sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
                    sf.Alignment = StringAlignment.Near;

                    HighSection.Reset();
                    LowSection.Reset();



                    if (ShadowBmp == null)
                    {
                        // When no bitmap exists yet, a 10x10 bitmap is created only to supply a
                        // Graphics object for measuring; it is replaced below at the real size.
                        ShadowBmp = new Bitmap(10, 10);
                    }
                    using (Graphics g = Graphics.FromImage(ShadowBmp))
                    {

                        foreach (FormulaPart p in Parts)
                        {
                            DrawSection sec = null;

                            if (p.Role == 1)
                            {
                                sec = HighSection;
                            }
                            else if (p.Role == -1)
                            {
                                sec = LowSection;
                            }

                            if (sec != null)
                            {
                                if (sec.Text.Length > 0)
                                {
                                    // Measures each row as its parts joined by "+", matching the
                                    // plus signs Render inserts between parts.
                                    sec.Text.AppendFormat("{0}{1}", plus, p.Text);
                                }
                                else
                                {
                                    sec.Text.Append(p.Text);
                                }
                            }

                        }

                        BaseFontSize = StartBaseFontSize;
                        // Tries sizes from StartBaseFontSize-1 down to 6 and stops at the first
                        // size where both rows fit. If none fits, it ends at 6; if
                        // StartBaseFontSize is 6 or less, nothing is measured and both heights
                        // stay 0.
                        while (BaseFontSize > 6)
                        {
                            BaseFontSize--;
                            using (Font font = new Font(FontName, BaseFontSize))
                            {

                                bool HighFits = HighSection.Measure(g, font, sf, w);

                                if (!(LowSection.Measure(g, font, sf, w)) || !HighFits)
                                {
                                    continue;
                                }
                                break;
                            }
                        }

                        HighSection.y = 0;
                        // The bottom row starts directly under the top row, and the separator is
                        // drawn along this y.
                        LowSection.y = (int)HighSection.Height;

                        SepSection = HighSection;
                        if (LowSection.Width > HighSection.Width)
                        {
                            SepSection = LowSection;
                        }

                    }
                    // Adds 7% to the combined row height: rows of 20 and 20 give CommonProc.CeilUp
                    // of 42.8.
                    th = CommonProc.CeilUp((HighSection.Height + LowSection.Height) * 1.07);

                    // Zero heights, which happen when the fitting loop never ran, fall back to 32
                    // pixels.
                    if (th <= 0)
                    {
                        th = 32;
                    }

                }
                else // empty formula
                {
                    if (th <= 0)
                    {
                        th = 8;
                    }
                }
                GraphicUtility.CreateBitmapDelicate(ref ShadowBmp, w, th, PixelFormat.Format32bppArgb, false);

            }


            // Setting Height raises OnResize; the flag makes that call return at once instead of
            // running Recalculate again.
            try
            {
                UpdatingControls = true;                
                if (th != this.Height)
                {
                    this.Height = th;

                }

            }
            finally
            {
                UpdatingControls = false;
            }
            
        }

        #endregion


      
        /// <summary>
        /// Redraws the bitmap from Parts using the font size and row positions worked out by
        /// Recalculate. If Parts is null it returns after clearing the bitmap, before Refresh, so
        /// the screen updates only at the next paint.
        /// </summary>
        public void Render()
        {

            if (ShadowBmp == null)
            {
                return;
            }


            using (Graphics g = Graphics.FromImage(ShadowBmp))
            {
                g.Clear(this.BackColor);

                if (Parts == null)
                {
                    return;
                }

                if (Parts.Count > 0)
                {

                    using (Font font = new Font(FontName, BaseFontSize))
                    {

                        SizeF sz;

                        // Pens return to each row's start on every render, so repeated renders
                        // draw in the same places.
                        HighSection.x = HighSection.startx;
                        HighSection.PartDrawed = false;
                        LowSection.x = LowSection.startx;
                        LowSection.PartDrawed = false;




                        foreach (FormulaPart p in Parts)
                        {
                            string drawtext = p.Text;

                            DrawSection sec = null;

                            if (p.Role == 1)
                            {
                                sec = HighSection;
                            }
                            else if (p.Role == -1)
                            {
                                sec = LowSection;
                            }

                            if (sec != null)
                            {

                                // A black plus is drawn before every part except the first one in
                                // its row.
                                bool NeedPlus = sec.PartDrawed;

                                if (NeedPlus)
                                {
                                    sz = g.MeasureString(plus, font, 1000, sf);
                                    using (SolidBrush sb = new SolidBrush(Color.Black))
                                    {
                                        g.DrawString(plus, font, sb, new PointF(sec.x, sec.y), sf);
                                    }

                                    // The pen advances by 90% of the measured width, truncated, so
                                    // a width of 30 moves it 27 pixels.
                                    sec.x += (int)(sz.Width * 0.9);
                                }


                                sz = g.MeasureString(drawtext, font, 1000, sf);
                                using (SolidBrush sb = new SolidBrush(p.Color))
                                {
                                    g.DrawString(drawtext, font, sb, new PointF(sec.x, sec.y), sf);
                                }
                                sec.x += (int)(sz.Width * 0.9);


                                sec.PartDrawed = true;
                            }


                            // Redrawn after every part once the bottom row has content, so the two
                            // 1-pixel lines grow with SepSection.x as that row's parts are drawn.
                            if ((LowSection.PartDrawed) && (SepSection != null))
                            {
                                using (Pen p1 = new Pen(this.ForeColor))
                                {
                                    g.DrawLine(p1, SepSection.startx, LowSection.y, SepSection.x, LowSection.y);
                                    g.DrawLine(p1, SepSection.startx, LowSection.y +1, SepSection.x, LowSection.y + 1);
                                }
                            }

                        }
                    }
                }
                else
                {
                    using (Font font = new Font(FontName, 10))
                    {

                        // A local format that shadows the field and allows wrapping, so the
                        // not-assigned text wraps within the client area.
                        StringFormat sf = new StringFormat();
                        sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
                        sf.Alignment = StringAlignment.Near;


                        using (SolidBrush sb = new SolidBrush(Color.Black))
                        {
                            string s = Strings.BioProtocolDlg_Formula_NotAssigned;
                            g.DrawString(s, font, sb, this.ClientRectangle, sf);
                        }
                        sf.Dispose();
                    }




                }


            }
            this.Refresh();

        }


        

        protected override void OnResize(EventArgs e)
        {
            // Ignores resize events raised by Recalculate's own height change; other resizes
            // rebuild the layout and redraw.
            if (UpdatingControls)
            {
                return;
            }

            Recalculate();
            Render();
          
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // With no bitmap nothing is drawn, and because the control is opaque with an empty
            // background handler, nothing covers that area.
            if (ShadowBmp != null)
            {
                e.Graphics.DrawImageUnscaled(ShadowBmp, 0, 0);

            }
        }


        #region  Designer things

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Frees the cached bitmap when disposed from code; Destroy frees it regardless of the
            // dispose state.
            if (disposing)
            {
                DestroyShadow();
            }
            base.Dispose(disposing);
        }
  
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }



        #endregion

        private IContainer components;
    }
}
