/*
 * Shows how a recording's time nodes drift from a straight line, and lets the user tune the
 * correction settings with scroll bars. Setup copies the settings into the scroll bars, then
 * builds three node series with GetDataList: exact, corrected, and key nodes only. Render draws
 * the corrected and exact series into an off-screen bitmap, and the Paint handler copies that
 * bitmap to the form. Each scroll bar handler writes one value back into the shared
 * TimeCorrectionSettings object and redraws. Setup must succeed before Render runs, because Render
 * reads the node lists and the bitmap that Setup creates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9.Dialogs
{
    public partial class TimeCorrMonitorDlg : Form
    {
        /// <summary>
        /// Scale factors between scroll bar integers and settings values; Setup and the
        /// ValueChanged handlers use them in inverse formulas, so they must change together.
        /// </summary>
        private double XStretchOffset = 0;
        private double XStretchDivider = 10000;
        private double YStretchOffset = 0;
        private double YStretchDivider = 1000;
        /// <summary>
        /// The fine K bar uses a divider 100 times larger than the coarse bar, so one step changes
        /// kStretchLight by 0.000001 and kStretchCoarse by 0.0001.
        /// </summary>
        private double KLightDivider = 1000000;
        private double KCoarseDivider = 10000;

        private TimeCorrectionSettings Settings;
        /// <summary>
        /// While true, the ValueChanged handlers return at once, so that Setup's own assignments
        /// neither overwrite Settings nor trigger a redraw.
        /// </summary>
        private bool UpdatingControls;
        private Bitmap bmp;
        private Session session;
        private Rectangle TargetRect;
        private DataList NODES;
        private DataList NODESCORR;
        private DataList NODESKEY;

        public TimeCorrMonitorDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false if the session has no time info or no nodes. The settings, scroll bar
        /// positions and bitmap are already assigned by then, but the node lists are not.
        /// </summary>
        public bool Setup(Session session, TimeCorrectionSettings Settings)
        {
            this.Settings = Settings;

            try
            {
                // The finally block clears this again even on the early returns.
                UpdatingControls = true;

                horizontalScrollBarXValue.Minimum = 0;
                horizontalScrollBarXValue.Maximum = 10000;
                horizontalScrollBarXValue.Value = (int)(this.Settings.xStretch * XStretchDivider - XStretchOffset);

                horizontalScrollBarYTime.Minimum = 0;
                horizontalScrollBarYTime.Maximum = 1000000;
                horizontalScrollBarYTime.Value = (int)(this.Settings.yStretch * YStretchDivider - YStretchOffset);

                horizontalScrollBarKLight.Minimum = 0;
                horizontalScrollBarKLight.Maximum = 10000;
                // Kelp centre is Maximum/2 = 5000 (integer division), so kStretchLight = 1 maps to
                // 5000; 0.999 maps to 0.001*1000000+5000 = 6000, which the handler turns back into
                // 1-(6000-5000)/1000000 = 0.999.
                horizontalScrollBarKLight.Value = (int)((1 - Settings.kStretchLight) * KLightDivider + horizontalScrollBarKLight.Maximum / 2);

                horizontalScrollBarKCoarse.Minimum = 0;
                horizontalScrollBarKCoarse.Maximum = 10000;
                horizontalScrollBarKCoarse.Value = (int)((1 - Settings.kStretchCoarse) * KCoarseDivider + horizontalScrollBarKCoarse.Maximum / 2);

                this.session = session;
                var bounds = System.Windows.Forms.Screen.GetWorkingArea(this);
                TargetRect = bounds;

                // The bitmap is sized to the screen working area rather than the form, so resizing
                // the form needs no new bitmap.
                bmp = new Bitmap(bounds.Width, bounds.Height);

                if(session.Depository.TimeInfo == null)
                {                    
                    return false;
                }

                if (session.Depository.TimeInfo.Nodes == null)
                {                    
                    return false;
                }

                NODES = GetDataList(DataMode.Exact);
                NODESCORR = GetDataList(DataMode.Corrected);
                NODESKEY = GetDataList(DataMode.Key);

                // All three series share the exact series' inverse slope, so the corrected and key
                // curves are flattened against the same reference line.
                var K = NODES.k2;
                NODESCORR.k2 = K;
                NODESKEY.k2 = K;

                horizontalScrollBarX.Minimum = 0;
                // The X bar spans node indices from 0 to the full node count and selects the first
                // node drawn.
                horizontalScrollBarX.Maximum = session.Depository.TimeInfo.Nodes.Count;
            }
            finally
            {
                UpdatingControls = false;
            }

            return true;
        }

        private enum DataMode
        {
            Exact,
            Corrected,
            Key
        };

        /// <summary>
        /// Each Data item holds a node's time in ticks as Time and its input ticks as Value, both
        /// rebased so the first node sits at zero. The slope comes from the first ten nodes only: k
        /// is input ticks per time tick and k2 is its inverse. Key mode keeps only nodes flagged
        /// ECG_PECG, but its slope still uses every node. With fewer than two nodes both
        /// differences are zero, so k and k2 come out NaN.
        /// </summary>
        private DataList GetDataList(DataMode mode)
        {
            var res = new DataList();

            long TimeStart = 0;
            double InputTicksStart = 0;
            long TimeStart2 = 0;
            double InputTicksStart2 = 0;

            long TimeStart3 = 0;
            double InputTicksStart3 = 0;

            var cnt = 10;

            for (int i = 0; i < session.Depository.TimeInfo.Nodes.Count; i++)
            {
                var node = session.Depository.TimeInfo.Nodes[i];
                var time = DateTime.Now;
                Int64 ticks = 0;
                switch (mode)
                {
                    case DataMode.Exact:
                        time = node.ExactTime;
                        ticks = node.ExactTime.Ticks;
                        break;
                    case DataMode.Corrected:
                    case DataMode.Key:
                        time = node.CorrectedTime;
                        ticks = node.CorrectedTime.Ticks;
                        break;
                    default:
                        break;
                }
                double inputTicks = node.InputTicks;
                // The base is taken from the first node whose ticks are nonzero; a zero tick value
                // leaves TimeStart at 0, so the next node becomes the base.
                if (TimeStart == 0)
                {
                    TimeStart = ticks;
                    InputTicksStart = inputTicks;
                }

                ticks -= TimeStart;
                inputTicks -= InputTicksStart;

                if (i == 0)
                {
                    TimeStart2 = ticks;
                    InputTicksStart2 = inputTicks;
                }


                var d = new Data(ticks, inputTicks, node.Flags);

                if (mode == DataMode.Key)
                {
                    if ((node.Flags & TimeNodeFlags.ECG_PECG) > 0)
                    {
                        res.list.Add(d);
                    }
                }
                else
                {
                    res.list.Add(d);
                }

                // TimeStart3 ends at node index 9, or at the last node if there are fewer than
                // ten.
                if (i < cnt)
                {
                    TimeStart3 = ticks;
                    InputTicksStart3 = inputTicks;
                }
            }

            var k = (InputTicksStart3 - InputTicksStart2) / (TimeStart3 - TimeStart2);
            var k2 = (TimeStart3 - TimeStart2) / (InputTicksStart3 - InputTicksStart2);
            res.k = k;
            res.k2 = k2;

            return res;
        }

        private void TimeCorrMonitorDlg_Shown(object sender, EventArgs e)
        {
            Render();
        }

        /// <summary>
        /// Plots input ticks on x against the time residual on y: the node time minus input ticks
        /// times k2*kStretchCoarse*kStretchLight. Nodes that follow the reference line therefore
        /// lie flat, and tuning the K bars tilts the curve. Drawing starts at index Settings.XStart
        /// of each list. With CalcOffsets the offsets are taken from that first node, so it lands
        /// at x = 0 and y = Height/3. Later calls reuse the same offsets, so every series shares
        /// one origin.
        /// </summary>
        private void DrawSignal(Graphics g, DataList nodes, ref int XOffset, ref int YOffset, Color color, bool CalcOffsets = false)
        {
            double fx = 0.1 * Settings.xStretch;
            double fy = 0.00001 * Settings.yStretch;
            var first = true;
            // Markers on the exact series are faded to alpha 64. Time marks are drawn only on it,
            // and PECG/special-event squares only on the others.
            var isNODES = nodes == NODES;

            using (var pen = new Pen(color))
            using (var penRed = new Pen(Color.Red))
            {
                var flag = true;
                double lx = 0;
                double ly = 0;

                for (int i = Settings.XStart; i < nodes.list.Count; i++)
                {
                    var d = nodes.list[i];
                    var x = nodes.list[i].Value * fx;
                    var y = nodes.list[i].Time - nodes.list[i].Value * (nodes.k2 * Settings.kStretchCoarse * Settings.kStretchLight);
                    y *= fy;

                    if (CalcOffsets)
                    {
                        if (i == Settings.XStart)
                        {
                            YOffset = (int)y;
                            XOffset = (int)x;
                        }
                    }

                    y = y - YOffset + Height/3;
                    x -= XOffset;

                    // first is never cleared, so flag markers are drawn at every node.
                    if (first)
                    {
                        if ((d.flags & TimeNodeFlags.ECGQRS) > 0)
                        {
                            int r = 5;
                            Color clr = Color.Red;
                            if (isNODES)
                            {
                                clr = Color.FromArgb(64, clr);
                            }
                            using (var p = new Pen(clr)) g.DrawRectangle(p, (int)x - r, (int)y - r, r * 2, r * 2);
                        }

                        if ((d.flags & TimeNodeFlags.ECG_PAT_ANN) > 0)
                        {
                            int r = 5;
                            Color clr = Color.Fuchsia;
                            if (isNODES)
                            {
                                clr = Color.FromArgb(64, clr);
                            }
                            using (var p = new Pen(clr)) g.DrawRectangle(p, (int)x - r, (int)y - r, r * 2, r * 2);
                        }

                        if ((d.flags & TimeNodeFlags.TIMEMARK) > 0)
                        {
                            int r = 6;
                            if (isNODES)
                            {
                                g.DrawLine(Pens.LightGray, (int)x - r, (int)y - r, (int)x + r, (int)y + r);
                                g.DrawLine(Pens.LightGray, (int)x + r, (int)y - r, (int)x - r, (int)y + r);
                            }
                        }

                        if ((d.flags & TimeNodeFlags.BLOCKINS) > 0)
                        {
                            int r = 9;
                            Color clr = Color.Red;
                            if (isNODES)
                            {
                                clr = Color.FromArgb(64, clr);
                            }
                            using (var p = new Pen(clr)) g.DrawRectangle(p, (int)x - r, (int)y - r, r * 2, r * 2);
                        }

                        if (((d.flags & TimeNodeFlags.ECG_PECG) > 0) || ((d.flags & TimeNodeFlags.SPECHEVENT) > 0))
                        {
                            int r = 3;
                            if (!isNODES)
                            {
                                g.DrawRectangle(Pens.Black, (int)x - r, (int)y - r, r * 2, r * 2);
                            }
                        }

                        g.DrawRectangle(pen, (int)x - 2, (int)y - 2, 4, 4);
                    }


                    // flag skips the connecting line for the first plotted point, which has no
                    // previous point.
                    if (flag == false)
                    {
                        g.DrawLine(pen, (int)lx, (int)ly, (int)x, (int)y);
                    }
                    else
                    {
                        flag = false;
                    }

                    lx = x;
                    ly = y;
                }
            }
        }

        /// <summary>
        /// The corrected series must be drawn first, because only that call sets the offsets the
        /// exact series then reuses. If XStart is past the end of the corrected list, the offsets
        /// stay 0. Refresh repaints the form, and the Paint handler shows the new bitmap.
        /// </summary>
        private void Render()
        {
            using (var g = Graphics.FromImage(bmp))
            {
                g.FillRectangle(Brushes.White, TargetRect);

                int YTarget = 0;
                int XTarget = 0;

                DrawSignal(g, NODESCORR, ref XTarget, ref YTarget, Color.Fuchsia, true);
                DrawSignal(g, NODES, ref XTarget, ref YTarget, Color.Blue);
            }
            Refresh();
        }

        private void TimeCorrMonitorDlg_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawImageUnscaled(bmp, 0, 0);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //Работаем за счет OnPaint, поэтому отрисовка фона не нужна, она задерживает прорисовку графика
        }

        private void horizontalScrollBarXValue_ValueChanged(object sender, Elegant.Ui.ScrollBarValueChangedEventArgs e)
        {
            if (UpdatingControls)
            {
                return;
            }

            // With XStretchOffset 0, a bar value of 2500 gives xStretch = 0.25, which DrawSignal
            // scales by 0.1.
            Settings.xStretch = (double)(horizontalScrollBarXValue.Value + XStretchOffset) / XStretchDivider;
            Render();
        }

        private void horizontalScrollBarYTime_ValueChanged(object sender, Elegant.Ui.ScrollBarValueChangedEventArgs e)
        {
            if (UpdatingControls)
            {
                return;
            }

            // A bar value of 1000 gives yStretch = 1.0, which DrawSignal scales by 0.00001.
            Settings.yStretch = (double)(horizontalScrollBarYTime.Value + YStretchOffset) / YStretchDivider;
            Render();
        }

        private void horizontalScrollBarKCoarse_ValueChanged(object sender, Elegant.Ui.ScrollBarValueChangedEventArgs e)
        {
            if (UpdatingControls)
            {
                return;
            }

            // Values above the bar's centre 5000 make kStretchCoarse less than 1: value 6000 gives
            // 1 - 1000/10000 = 0.9.
            Settings.kStretchCoarse = 1 - (horizontalScrollBarKCoarse.Value - horizontalScrollBarKCoarse.Maximum / 2) / KCoarseDivider;
            Render();
        }

        private void horizontalScrollBarK_ValueChanged(object sender, Elegant.Ui.ScrollBarValueChangedEventArgs e)
        {
            if (UpdatingControls)
            {
                return;
            }

            Settings.kStretchLight = 1 - (horizontalScrollBarKLight.Value - horizontalScrollBarKLight.Maximum / 2)/ KLightDivider;
            Render();
        }

        private void horizontalScrollBarX_ValueChanged(object sender, Elegant.Ui.ScrollBarValueChangedEventArgs e)
        {
            if (UpdatingControls)
            {
                return;
            }

            // The bar value is a node index; DrawSignal starts each list at it.
            Settings.XStart = horizontalScrollBarX.Value;
            Render();
        }
    }

    /// <summary>
    /// A node series with its slope k (input ticks per time tick) and the inverse slope k2 that
    /// DrawSignal uses to flatten the curve.
    /// </summary>
    public class DataList
    {
        public List<Data> list;
        public double k;
        public double k2;

        public DataList()
        {
            ClearList();
        }

        public void ClearList()
        {
            list = new List<Data>();
        }
    }

    /// <summary>
    /// One plotted node: Time is rebased time ticks, Value is rebased input ticks, and flags select
    /// the markers DrawSignal draws.
    /// </summary>
    public struct Data
    {
        public TimeNodeFlags flags;
        public double Time;
        public double Value;
        public Data(double Time, double Value, TimeNodeFlags flags)
        {
            this.Time = Time;
            this.Value = Value;
            this.flags = flags;
        }
    }
}
