/*
 * Builds the horizontal time ruler: it turns a span of session ticks into a list of TimeDrawPoint
 * segments with tick kinds and optional labels. It first picks a grid step from a fixed ladder of
 * second counts so that one label fits between two steps at the current zoom. It then anchors the
 * grid to the session's time points, and to a whole-step wall-clock boundary when absolute time is
 * shown. Finally it walks left to right in pixel space, emitting one segment per grid node and
 * re-aligning the grid at every time point. The pass writes ComplexGap and Index onto the shared
 * TimePoint objects and may insert a start point into the depository's list.
 */
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ralvidor.GARLARAView
{
    public class TimeLineCalculator
    {

        /// <summary>
        /// Always true here, so the ladder search below always runs; the fixed 10-second defaults
        /// apply only when it is false.
        /// </summary>
        static bool AutoScale = true;
        /// <summary>
        /// Candidate major step lengths in seconds, ordered from finest to coarsest; the first one
        /// wide enough for a label is chosen.
        /// </summary>
        static float[] fTimeFactor = new float[] { 1, 5, 10, 20, 30, 60, 60 * 5, 60 * 10, 60 * 20, 60 * 30, 60 * 60, 60 * 60 * 2, 60 * 60 * 5, 60 * 60 * 10, 60 * 60 * 20, 60 * 60 * 30 };
        /// <summary>
        /// Parallel to fTimeFactor, index for index: how many minor nodes one major step is split
        /// into in precised layout.
        /// </summary>
        static float[] fSubTimeFactor = new float[] { 5, 5, 10, 4, 6, 6, 5, 10, 4, 6, 6, 5, 5, 10, 4, 6 };

        /// <summary>
        /// .NET DateTime ticks per second, used only to align wall-clock times in FloorDown.
        /// </summary>
        const long DT_SECOND = 10000000;

        #region 计算绘图数据
        public delegate double GetOffsetXPrecised(long offset);
        /// <summary>
        /// Returns null when the tick span or the virtual width is zero; otherwise the points come
        /// in left-to-right pixel order, covering from the first node that ends at or after
        /// LeftEdge to the last one starting before RightEdge.
        /// </summary>
        public static List<TimeDrawPoint> GetTimePointData(ObsaNor.Session session,
            long StartTick, long TotalTickCount_, 
            int LeftEdge, int RightEdge, 
            int VirtualWidth_, int XOffset,
            TimeLineLayoutMode LayoutMode, 
            GetStringWidth GetWidth, bool AbsoluteTimeEnabled)
        {
            List<TimeDrawPoint> ret = new List<TimeDrawPoint>();

            // Session-tick view offset of the last node that was fully evaluated; a node whose
            // offset does not move past it is emitted bare, with no text and no tick kind.
            long? LastFinalOffset = null;

            int SampleRate = session.Parameters.MasterSamplingFrequency;

            if (TotalTickCount_ == 0)
            {
                return null;
            }

            //一刻度间隔时间长度
            int s = 10;
            // Fallback grid: 10-second major steps with minor nodes every 1/5 and 1/10 of them;
            // the code treats SampleRate ticks as one second.
            int v = SampleRate * s;
            int x = v / 5;
            int y = v / 10;
            int text_step = v;


            int VisibleAreaLength_ = VirtualWidth_;
            if (VisibleAreaLength_ <= 0)
            {
                return null;
            }

            // Maps a view offset in session ticks to a pixel within the virtual width; for example
            // a 1000 px width over 100000 ticks puts offset 25000 at 250.0.
            GetOffsetXPrecised GetOffsetX =
                (offset) =>
                {
                    return (double)(VisibleAreaLength_ * offset) / TotalTickCount_;
                };
            //预先就算字符串尺寸
            double t_width = 0;
            if (AutoScale)
            {
                string st = null;
                if (!AbsoluteTimeEnabled)
                {
                    string dtp = DateTimeFormatInfo.CurrentInfo.LongTimePattern;
                    // Approximates the seconds shown at the right edge; past one hour the
                    // hour-length sample label is used, and an AM/PM marker in the culture pattern
                    // makes it wider still.
                    double t1 = (long)((double)RightEdge * TotalTickCount_ / ((double)VisibleAreaLength_ * SampleRate));
                    if (t1 > 3600)
                    {
                        if (dtp.Contains("tt"))
                        {
                            st = "0:00:00 PM";
                        }
                        else
                        {
                            st = "00:00:00";
                        }
                    }
                    else { st = "00:00"; }
                }
                else
                {
                    st = "00:00:00";
                }

                t_width = GetWidth(st);

                // Pixels covered by one second; with SampleRate 1000, width 1000 and 100000 ticks
                // this gives 10 px.
                double okOffsetX = GetOffsetX(SampleRate);

                int ifactor = 0;
                // Take the first time factor whose step is wider than the label.
                do
                {
                    float this_factor = fTimeFactor[ifactor];
                    // Keeps a 2 px gap beyond the label width; with 10 px per second and a 40 px
                    // label, factors 1 (10 px) fails and 5 (50 px) passes, so ifactor becomes 1.
                    if (okOffsetX * this_factor > t_width + 2)
                    {
                        break;
                    }
                    ifactor++;
                } while (ifactor != fTimeFactor.Length);

                if (ifactor < 0) { ifactor = 0; }
                // When no factor is wide enough, the loop exits with ifactor equal to the array
                // length, and this clamps it to the coarsest step.
                if (ifactor > fTimeFactor.Length - 1) { ifactor = fTimeFactor.Length - 1; }

                s = (int)fTimeFactor[ifactor];
                v = SampleRate * s;
                int subfactor = 1;
                // Only precised layout subdivides a major step; otherwise x equals v and every
                // node is a major step. Continuing the example, s = 5, v = 5000 and subfactor 5
                // give minor nodes of 1000 ticks.
                if ((LayoutMode & TimeLineLayoutMode.PRECISED_LAYOUT) > 0)
                {
                    subfactor = (int)fSubTimeFactor[ifactor];
                }
                x = v / subfactor;
                y = x;
                text_step = v;

            }

            long node_size_1 = x;
            long node_size_2 = y;

            // node_size_1 is the smaller of the two minor sizes and is the unit every loop step
            // advances by.
            if (node_size_2 < node_size_1)
            {
                node_size_1 = node_size_2;
            }
            double v4 = v;

            //和可视起始点对齐的原始时间长度

            DateTime HelpTimeForLocalizing = DateTime.MinValue;

            long dt_0_ticks = 0;

            // In absolute mode the ruler is anchored to the input start while recording and
            // otherwise to the recording start.
            if (AbsoluteTimeEnabled)
            {
                if (session.Parameters.Inputing)
                {
                    HelpTimeForLocalizing = session.Info.LocalInputStartDateTime;
                }
                else
                {
                    HelpTimeForLocalizing = session.Info.GlobalRecStartDateTime;
                }

                // Aligns to the chosen step so labels land on round clock values.
                DateTime aligned_start = FloorDown(HelpTimeForLocalizing, s);

                TimeSpan sp = HelpTimeForLocalizing - aligned_start;
                // Example: a start of 12:00:07.250 with s = 5 aligns to 12:00:05, so 2.25 s is
                // converted to session ticks and later subtracted so that grid values refer to the
                // aligned boundary.
                double ms = sp.TotalMilliseconds;

                //最开头无凹壳的冗余ticks
                dt_0_ticks = (long)((double)session.Parameters.SecondsToTicks(ms / (double)1000)).FloorDown();
            }

            //起始数据
            long dt_1 = StartTick;

            //缩放矩阵内的时间锚点
            List<TimePoint> scalePoints = session.Depository.TimePointList;

            // The code from here on needs a list; when the depository has none, a local empty one
            // is used.
            if (scalePoints == null)
            {
                scalePoints = new List<TimePoint>();
            }

            //填充第一个时间锚点（建立原有连续时间）
            bool createFirstOne = true;
            // A start point at expanded offset 0 must lead the list; it is added only when it is
            // not already there.
            if (scalePoints.Count > 0)
            {
                TimePoint first = scalePoints[0];
                if ((first.PointType == TimePointType.Start) && (first.ExpandedOffset == 0))
                {
                    createFirstOne = false;
                }
            }
            if (createFirstOne)
            {
                TimePoint tp1 = new TimePoint(TimePointType.Start, 0, 0);
                // This inserts into the list returned by TimePointList, so the new point is
                // visible to the rest of the method as index 0.
                scalePoints.Insert(0, tp1);
            }



            //绝对时间修正后的坐标列
            long apu_index = dt_0_ticks;
            if (scalePoints != null)
            {
                for (int i1 = 0; i1 < scalePoints.Count; i1++)
                {
                    TimePoint tp = scalePoints[i1];
                    // Running total of every gap so far, offset by dt_0_ticks; each point's
                    // ComplexGap is the absolute-time correction applied at that point.
                    apu_index += tp.Gap_;

                    tp.ComplexGap = apu_index;
                    tp.Index = i1;
                }
            }

            TimePoint checkedPoint = null; //最接近可视区左边界的时间锚点
            TimePoint checkedNextPoint = null; //下一个时间锚点

            //预比较到达的时间锚点
            if (scalePoints != null)
            for (int point_i = 0; point_i < scalePoints.Count; point_i++)
            {
                // The scan depends on the list being ordered by ViewOffset: it stops at the first
                // point past StartTick, which becomes the next anchor, and keeps the furthest
                // point at or before it as the current anchor.
                TimePoint tp = scalePoints[point_i];
                if (tp != null)
                {

                    //如果时间锚点位于可见区偏右，不作计算
                    if (tp.ViewOffset > dt_1)//已经左移：3
                    { //最接近左边界
                        checkedNextPoint = tp;
                        break;
                    }

                    if (checkedPoint != null)
                    {
                        if (tp.ViewOffset > checkedPoint.ViewOffset)
                        {
                            checkedPoint = tp;
                        }
                    }
                    else
                    {
                        checkedPoint = tp;
                    }
                }
            }


            // v5 is the time value of the current node, v6 its view offset and v7 the view offset
            // where it ends.
            long v5 = 0;
            long v6 = 0;
            long v7 = 0;

            //临界于可视区的网格标尺
            if (checkedPoint != null)
            {
                // Whole major steps between the anchor and StartTick; for an anchor at view 0 and
                // StartTick 12345 with v = 5000 this is 10000.
                long v5_1 = ((dt_1 - checkedPoint.ViewOffset) / v4).FloorDown() * v;
                long _t1 = checkedPoint.ExpandedOffset;
                if (AbsoluteTimeEnabled)
                {
                    _t1 += checkedPoint.ComplexGap;
                }
                // Removing the anchor's remainder puts grid lines on multiples of v in time; with
                // an expanded offset of 1200 the first node has time 10000 and view offset 8800.
                long v5_2 = _t1 % v;
                //修正表时间起点
                v5 = _t1 + v5_1 - v5_2 - dt_0_ticks;
                //可视区左边界
                v6 = checkedPoint.ViewOffset + v5_1 - v5_2;
            }
            else
            {
                // Without an anchor at or before StartTick, the grid is measured from view offset
                // 0.
                long v5_1 = (dt_1 / v4).FloorDown() * v;
                long _t1 = 0;
                if (AbsoluteTimeEnabled)
                {
                    _t1 += apu_index;
                }
                long v5_2 = _t1 % v;
                v5 = _t1 + v5_1 - v5_2 - dt_0_ticks;
                v6 = 0;              
            }

            TimePointType ttype = TimePointType.None;
            long ttp_offset = -1;

            // A node is cut short when the next anchor falls inside it, and the anchor type is
            // remembered so the node starting there can be marked.
            v7 = v6 + node_size_1;
            if (checkedNextPoint != null)
            {
                if (v7 > checkedNextPoint.ViewOffset)
                {
                    v7 = checkedNextPoint.ViewOffset;
                    ttype = checkedNextPoint.PointType;
                    ttp_offset = v7;
                }
            }

            //匹配十字关心中修定标尺时间点
            string longTimeFormat = DateTimeFormatInfo.CurrentInfo.LongTimePattern;
            // Labels drop the AM/PM designator, matching the sample strings measured above.
            longTimeFormat = longTimeFormat.Replace(" tt", "");
            long LastShowTimeOffsetTick = -1;

            int LastGotX = 0;
            int LastTextIndex = -1;
            int ThisTimeWPosition = -1;

            // The loop ends only once a node starts past RightEdge - 1; each pass moves v6 forward
            // to the previous v7.
            while (true)
            {
                //最终位置，向下取整
                LastGotX = (GetOffsetX(v6) + XOffset).FloorDown() ;
                if (LastGotX > RightEdge - 1)
                {
                    break;
                }
                int v9 = (((GetOffsetX(v7) + XOffset)).FloorDown());
                // Nodes ending left of LeftEdge are skipped without output, but the state still
                // advances below.
                if (v9 < LeftEdge)
                {
                }
                else
                {

                    TimePointDrawDataType ttype2 = TimePointDrawDataType.Normal;
                    //文字
                    string v10 = null;

                    bool repeated = false;
                    if (LastFinalOffset != null)
                    {
                        if (v6 > LastFinalOffset)
                        {
                        }
                        else
                        {
                            repeated = true;
                        }
                    }

                    if (!repeated)
                    {
                        // Node time floored to the minor unit; with 1000-tick nodes a time of
                        // 12300 gives 12000.
                        long v11 = ((double)(v5 / node_size_1)).FloorDown() * node_size_1;
                        //修正零点，文字
                        long v12 = v5 + dt_0_ticks;

                        // is_main marks minor-grid multiples; is_char marks whole major steps in
                        // the aligned time base, such as every 5000 ticks in the example.
                        bool is_main = (((v11) % x ) == 0) ;
                        bool is_char = ((v12) % text_step) == 0;

                        if ((LayoutMode & TimeLineLayoutMode.TimeText) > 0)
                        {
                            bool a = false;
                            //未处理，绘制间距时过宽的表，
                            if (LastShowTimeOffsetTick != -1)
                            { a = v5 > (LastShowTimeOffsetTick + v); }
                            // A label goes on each major step, or on a minor multiple once more
                            // than one major step has passed since the last shown label.
                            if ((is_char) || ((a) & (is_main)))
                            {
                                if (AbsoluteTimeEnabled)
                                {
                                    try
                                    {
                                        double t3 = session.Parameters.TicksToSeconds((v5));
                                        // Adds the node's seconds to the real start; because v5
                                        // already excludes dt_0_ticks, the result lands on the
                                        // aligned boundary. A conversion or formatting exception
                                        // leaves the node unlabelled.
                                        v10 = HelpTimeForLocalizing.AddSeconds(t3).ToString(longTimeFormat);
                                    }
                                    catch (System.Exception) { }
                                }
                                else
                                {
                                    v10 = CommonProc.ShowTimeOffset(
                                   (session.Parameters.TicksToSeconds((v5)).FloorDown()),
                                  ShowTimeOptions.HH_MM_SS, ShowTimeMode.BeforeRec, false, false);
                                }
                            }
                            if (v10 != null)
                            {
                                if ( !(is_char) && (a) ) {
                                    ttype2 |= TimePointDrawDataType.SubChar;
                                }
                                else
                                {
                                    ttype2 |= TimePointDrawDataType.MainChar;
                                }

                                // Overlap check: the new node starts before the right end of the
                                // last label. A sub label never displaces anything, a main label
                                // replaces a previous sub label by setting lastpoint.Text to null,
                                // and a previous main label always wins.
                                if (LastGotX < ThisTimeWPosition && LastTextIndex >= 0)
                                {
                                    if (LastTextIndex < ret.Count)
                                    {
                                        TimeDrawPoint lastpoint = ret[LastTextIndex];
                                        if ((lastpoint.datatype & TimePointDrawDataType.SubChar) > 0)
                                        {
                                            if ((ttype2 & TimePointDrawDataType.SubChar) > 0)
                                            { v10 = null; }
                                            else
                                            {
                                                lastpoint.Text = null;
                                            }
                                        }
                                        else
                                        {
                                            v10 = null;
                                        }
                                    }                             
                                }

                                //最后显示的有效时间锚点
                                if (v10 != null)
                                {
                                    LastShowTimeOffsetTick = v5;
                                }

                            }
                        }
                        bool ifpointfound = false;
                        if (ttype != TimePointType.None)
                        {
                            if (ttp_offset >= 0)
                            {
                                // The node that starts exactly at a pending anchor gets EndingTime
                                // when the anchor is a start point and no regular tick kind; the
                                // pending anchor is then cleared.
                                if (v6 == ttp_offset)
                                {
                                    if (ttype == TimePointType.Start)
                                    {
                                        ttype2 |= TimePointDrawDataType.EndingTime;
                                    }
                                    ttp_offset = -1;
                                    ttype = TimePointType.None;

                                    ifpointfound = true;
                                }
                            }
                        }
                        if (ifpointfound == false)
                        {
                            // Tick kind follows the aligned time: MainTime on multiples of v,
                            // otherwise SubTime on minor-grid multiples, otherwise Normal.
                            if ((v12 % v) ==0)
                            {
                                ttype2 |= TimePointDrawDataType.MainTime;
                            }
                            else
                            if (v11 % x == 0)
                            {
                                ttype2 |= TimePointDrawDataType.SubTime;
                            }
                        }

                        LastFinalOffset = v6;
                    }

                    TimeDrawPoint p4 = new TimeDrawPoint(ttype2, LastGotX);

                    // Width is the pixel span up to the node's end, so a node cut short at an
                    // anchor is narrower.
                    p4.Width = v9 - LastGotX;
                    p4.Text = v10;
                    ret.Add(p4);

                    if (v10 != null)
                    {
                        if ((ttype2 & (TimePointDrawDataType.MainChar | TimePointDrawDataType.SubChar)) > 0)
                        {
                            LastTextIndex = ret.Count - 1;

                            // Right pixel of this label, estimated with the width of the sample
                            // string measured earlier.
                            ThisTimeWPosition = LastGotX + (int)t_width;
                        }
                    }

                }
                //不考虑刻度堆积致死的情况下，优先保障可视区主时间点（小）先回之前的集结点。
                bool SubPointMatch = false;
                if (checkedNextPoint != null)
                {
                    // Reaching the next anchor restarts the grid from that anchor's own time
                    // instead of continuing the count.
                    if (v7 >= checkedNextPoint.ViewOffset)
                    {
                        long v8 = checkedNextPoint.ExpandedOffset;
                        if (AbsoluteTimeEnabled)
                        {
                            v8 += checkedNextPoint.ComplexGap;
                        }

                        // Example: with 1000-tick nodes and an anchor time of 12300, the rest is
                        // 300, the node time becomes 12000 and the next node ends 700 ticks later,
                        // back on the grid.
                        long v8_rest = v8 % node_size_1;
                        v5 = v8 - v8_rest - dt_0_ticks;
                        v6 = v7;			// 将集结点前的导引点往左缩移


                        v7 = v6 + (node_size_1 - v8_rest);

                        SubPointMatch = true;

                        //查找定位于左的可视区内离去的时间锚点
                        if (scalePoints != null)
                        {
                            // Moves on to the point that follows this anchor in the list; after
                            // the last one there is no further anchor.
                            int b_fpos = -1;
                            for (int i2 = 0; i2 < scalePoints.Count; i2++)
                            {
                                if (scalePoints[i2] == checkedNextPoint)
                                {
                                    b_fpos = i2;
                                    break;
                                }
                            }
                            if ((b_fpos >= 0) && (b_fpos < scalePoints.Count - 1))
                            {
                                checkedNextPoint = scalePoints[b_fpos + 1];
                            }
                            else
                            {
                                checkedNextPoint = null;
                            }
                        }
                        else
                        {
                            checkedNextPoint = null;
                        }
                    }
                }

                // The usual step advances time and position by exactly one node.
                if (SubPointMatch == false)
                {
                    v5 = v5 + node_size_1;
                    v6 = v7;
                    v7 = v6 + node_size_1;
                }

                // Clamps the new node to an anchor inside it, as before the loop.
                if (checkedNextPoint != null)
                {
                    if (v7 > checkedNextPoint.ViewOffset)
                    {
                        v7 = checkedNextPoint.ViewOffset;
                        ttp_offset = v7;
                        ttype = checkedNextPoint.PointType;
                    }
                }
            }

            return ret;
        }


        // Rounds a DateTime down to a multiple of the given number of seconds.
        static DateTime FloorDown (DateTime dt, long AlignSeconds)
        {
            // Strip off milliseconds.
            dt = dt.AddMilliseconds(-dt.Millisecond);

            // DateTimes are actually stored as ticks.  To strip them down, just convert to ticks, strip, and then
            // convert it back to a DateTime.
            long ticks = dt.Ticks;
            // Alignment counts from DateTime tick 0, so steps that divide a day evenly give round
            // clock times; 30 s turns 12:00:47.5 into 12:00:30.
            long alignTicks = (AlignSeconds) * DT_SECOND;
            long floorTicks = (ticks / alignTicks) * alignTicks;
            // Built from raw ticks, the result has DateTimeKind.Unspecified whatever the input
            // kind was.
            DateTime floorDate = new DateTime(floorTicks);

            return floorDate;
        }


        #endregion

    }
}
