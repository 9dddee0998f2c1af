/*
 * Computes calibration for vertical value rulers and draws them with GDI+ in four styles: linear
 * from one base value, linear fitted between a low and a high value, base-10 logarithmic, and a
 * list of preset levels. A Calculate method must run before the matching draw method. It fills the
 * private calibration fields (base, low and high values, pixels per value, step sizes, start
 * index) that the draw reads back, and sets ScaleMode. Each draw first calls
 * UpdateAlignParameters, which sets the tick x-range and the shared TextStringFormat used for
 * every label. CalculateValueUnitFactors separately picks a unit prefix, a label multiplier and a
 * units caption for the linear labels.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Ralvidor.GARLARAView.Dashboard
{
    public class ScaleParameters
    {
        private bool DebugDrawing = false;
        /// <summary>
        /// Set by whichever Calculate method ran last; DrawVerticalScale uses it to tell Double
        /// mode from Single.
        /// </summary>
        public VerticalScaleMode ScaleMode;
        public ScaleDrawAttributes RulerAttributes;
        public ScaleDrawAttributes GridAttributes;
        /// <summary>
        /// Preset levels for DrawFixedVerticalScale; while null that method draws no levels.
        /// </summary>
        public List<RulerLevel> Levels = null;

        #region Calculated for baseline != opt
        /// <summary>
        /// Upper bound for linear labels: ticks above it are still drawn but their values are not
        /// written; double.MinValue means no bound.
        /// </summary>
        public double HighRulerValueMax = double.MinValue;

        public UnitsDisplayMode UnitsMode { get; private set; }
        /// <summary>
        /// Multiplier applied to every linear label value so labels can be shown in a scaled unit;
        /// stays 1 until CalculateValueUnitFactors picks a prefix.
        /// </summary>
        private double _valueUnitsFactor = 1;
        public string ValueUnitsLabel { get; private set; }
        #endregion

        #region Fonts, formats and labels      
        public string FontName;
        public int FontSize;
        /// <summary>
        /// Minimum pixel spacing between ruler steps in the linear calibrations, and the basis of
        /// the label offset in the logarithmic draw.
        /// </summary>
        public int SymbolHeight;
        public double TargetHeight;
        /// <summary>
        /// Pixel origin of the scale; each draw adds its LocalYOffset to it, placing LowValue there
        /// in linear modes and BaseValue (one pixel higher) in log mode.
        /// </summary>
        public double TargetY;
        public const int TextGridOffset = 5;
        /// <summary>
        /// X range of the tick lines, recomputed by UpdateAlignParameters on every draw.
        /// </summary>
        private int HardTickLeft = 0;
        private int HardTickRight = 10;
        /// <summary>
        /// Shared by all labels; UpdateAlignParameters overwrites its alignment, trimming and
        /// wrapping before each draw.
        /// </summary>
        public StringFormat TextStringFormat;
        #endregion

        #region Lawncords calibration
        /// <summary>
        /// BaseValue is the first value stepped from: LowValue rounded toward zero to a whole step
        /// in linear modes, log10 of LowValue in log mode.
        /// </summary>
        private double BaseValue;
        private double LowValue;
        private double HighValue;
        /// <summary>
        /// Pixels per value unit in linear modes; zero means no calibration and makes
        /// DrawVerticalScale return at once.
        /// </summary>
        private double StretchFactor;
        private int StepCount;
        /// <summary>
        /// SmallStep is in pixels, the spacing between sub-ticks; BigStep is in value units for
        /// linear modes but holds pixels per decade after CalculateLogScaleParams.
        /// </summary>
        private double SmallStep;
        private double BigStep;
        /// <summary>
        /// Table index of the first decade drawn by the logarithmic scale.
        /// </summary>
        private int StartIndex;
        #endregion

        #region Feature - Dashboards
        public Image TitleImage;
        public Image BackgroundImage;
        #endregion

        public ScaleParameters()
        {
            FontName = "Segoe UI";
            FontSize = 8;
            // SymbolHeight follows the default font size here only; changing FontSize later does
            // not update it.
            SymbolHeight = FontSize;
            TargetHeight = 100;
            TargetY = 0;
            HardTickLeft = 0;
            HardTickRight = 10;
            TextStringFormat = new StringFormat();
        }

        #region Main calculate value unit factors
        public void CalculateValueUnitFactors(double stretchFactor, MeasureUnits Units, UnitFactor UnitFactorBase, UnitsDisplayMode UnitsMode)
        {
            this.UnitsMode = UnitsMode;
            int unitFlooring = 5;
            _valueUnitsFactor = 1;

            if (stretchFactor != 0)
            {
                // Value span covered by 50 pixels, widened by 10%: a factor of 4 px per unit gives
                // 12.5, then 13.75, which GetUnitFactor maps to an index in UnitFactorList.
                double ww = 50d / stretchFactor;
                ww = ww * 1.1;
                int tmp1 = UnitFactorConvert.GetUnitFactor(ww, UnitFactorBase, UnitFactor.µ, UnitFactor._100, UnitFactor._1, false);
                // Shifts that index by UnitFactorBase minus 5 so the caption prefix is relative to
                // the caller's base unit; a base of 5 leaves it unchanged, and a zero stretch
                // factor keeps entry 5.
                int tmp2 = (int)UnitFactorBase - 5;
                unitFlooring = tmp1 + tmp2;

                double Div = UnitFactorConvert.UnitFactorList[tmp1].Div;
                // Labels are multiplied by this, so an entry with Div 1000 shows every value
                // divided by 1000; a zero stretch factor leaves it at 1.
                _valueUnitsFactor = 1 / Div;
            }

            // mkVS captions get a root sign before the prefix and unit name.
            if (Units == MeasureUnits.mkVS)
            {
                ValueUnitsLabel = "√";
            }
            else
            {
                ValueUnitsLabel = string.Empty;
            }

            ValueUnitsLabel += UnitFactorConvert.UnitFactorList[unitFlooring].Str + UnitFactorConvert.GetUnitName(Units);
        }
        #endregion

        /// <summary>
        /// Sets the tick x-range and the label box for the alignment flags and returns that box.
        /// The flag tests are exclusive and checked in order, so AlignRight wins over AlignLeft.
        /// The returned Y is a fixed 3 and Height the full rect; every caller replaces both with
        /// the measured text height and a per-tick Y.
        /// </summary>
        public Rectangle UpdateAlignParameters(Rectangle Rect, ScaleDrawAttributes Attr = ScaleDrawAttributes.None)
        {
            HardTickLeft = Rect.Left;
            HardTickRight = Rect.Right;

            // AlignRight gives a 5 px tick at the right edge, AlignLeft a 3 px tick at the left
            // edge; any other case spans the rect less its last pixel.
            if ((Attr & ScaleDrawAttributes.AlignRight) > 0)
            {
                HardTickLeft = Rect.Right - 5;
                HardTickRight = Rect.Right;
            }

            else if ((Attr & ScaleDrawAttributes.AlignLeft) > 0)
            {
                HardTickLeft = Rect.Left;
                HardTickRight = Rect.Left + 3;
            }

            else if ((Attr & ScaleDrawAttributes.AlignCenterVertical) > 0)
            {
                HardTickLeft = Rect.Left;
                HardTickRight = Rect.Right - 1;
            }

            else
            {
                HardTickLeft = Rect.Left;
                HardTickRight = Rect.Right - 1;
            }

            // Labels are centred vertically on their box, kept to one line and cut with an
            // ellipsis if too wide.
            TextStringFormat.LineAlignment = StringAlignment.Center;
            TextStringFormat.Trimming = StringTrimming.EllipsisCharacter;
            TextStringFormat.FormatFlags = StringFormatFlags.NoWrap;
            Rectangle res = Rectangle.Empty;
            int labelTopShift = 3;

            // Right-aligned values end 5 px short of a right-edge tick so text and tick don't
            // overlap: Rect (10,0,40,200) with AlignRight gives ticks from x 45 to 50 and a 35 px
            // label box ending at x 45.
            if ((Attr & ScaleDrawAttributes.ValuesAlignRight) > 0)
            {
                int labelBottomShift = Rect.Width;

                if ((Attr & ScaleDrawAttributes.AlignRight) > 0)
                {
                    labelBottomShift -= 5;
                }

                res = new Rectangle(Rect.Left, labelTopShift, labelBottomShift, Rect.Height);
                TextStringFormat.Alignment = StringAlignment.Far;
            }

            else if ((Attr & ScaleDrawAttributes.AlignLeft) > 0)
            {
                // Left-aligned values start 5 px in, past the 3 px tick, and are near-aligned.
                int labelLeftShift = 0;

                if ((Attr & ScaleDrawAttributes.AlignLeft) > 0)
                {
                    labelLeftShift = 5;
                }

                res = new Rectangle(Rect.Left + labelLeftShift, labelTopShift, Rect.Width - labelLeftShift, Rect.Height);
                TextStringFormat.Alignment = StringAlignment.Near;
            }

            else if ((Attr & ScaleDrawAttributes.AlignCenterVertical) > 0)
            {
                res = new Rectangle(Rect.Left, labelTopShift, Rect.Width, Rect.Height);
                TextStringFormat.Alignment = StringAlignment.Center;
            }

            else
            {
                res = new Rectangle(Rect.Left, labelTopShift, Rect.Width, Rect.Height);
                TextStringFormat.Alignment = StringAlignment.Center;
            }

            return res;
        }

        #region Lawn-cordsborder update
        /// <summary>
        /// Linear calibration from a known pixels-per-unit factor; the visible range follows from
        /// the height. The loop walks EegConst.ValueRulerStretch until one step spans at least
        /// SymbolHeight pixels and fewer than ten steps fit in the height, or the table ends. With
        /// Height 200, factor 2 and an entry of 10, one step is 20 px and 200/20 = 10 steps, so the
        /// walk moves on.
        /// </summary>
        public void CalculateSingleBaseScaleParams(double Height_, double LowValue_, double StretchFactor_)
        {
            double stretch = StretchFactor_;
            int i = 0;
            int StepCount_ = 1;
            double stretch2 = 1;

            if (stretch != 0)
            {
                while (true)
                {
                    stretch2 = EegConst.ValueRulerStretch[i] * stretch;
                    // && binds tighter than ||, so reaching the last entry stops the loop whatever
                    // the spacing.
                    if (stretch2 >= SymbolHeight && (float)Height_ / (float)stretch2 < 10f || i >= EegConst.ValueRulerStretch.Length - 1)
                        break;
                    i++;
                }

                // Table position modulo 3 picks the sub-tick count: 10 for positions 0, 3, 6 and
                // so on, 5 for the others.
                if (i % 3 == 0)
                {
                    StepCount_ = 10;
                }

                else if (i % 3 == 1)
                {
                    StepCount_ = 5;
                }

                else if (i % 3 == 2)
                {
                    StepCount_ = 5;
                }
            }

            ScaleMode = VerticalScaleMode.Single;
            // The int cast truncates toward zero, so LowValue 23 with step 10 gives 20, and -23
            // gives -20.
            BaseValue = (int)(LowValue_ / EegConst.ValueRulerStretch[i]) * EegConst.ValueRulerStretch[i];
            LowValue = LowValue_;
            // Top of the visible range: the height converted back to value units and added to
            // LowValue.
            HighValue = Height_ / StretchFactor_ + LowValue_;

            StepCount = StepCount_;
            TargetHeight = Height_;
            BigStep = EegConst.ValueRulerStretch[i];
            // Sub-tick spacing in pixels: the step in pixels over StepCount, e.g. a 25 px step
            // over 5 sub-ticks gives 5 px.
            SmallStep = stretch * EegConst.ValueRulerStretch[i] / StepCount_;
            StretchFactor = stretch;
        }
        #endregion

        #region Lawn-cordsborder update
        /// <summary>
        /// Linear calibration that fits LowValue_..HighValue_ into Height_. The factor is height
        /// over range, left 0 for an empty or inverted range so drawing is skipped. Unlike the
        /// single variant, the table walk only needs a step of at least SymbolHeight pixels.
        /// </summary>
        public void CalculateDoubleBaseScaleParams(double Height_, double LowValue_, double HighValue_)
        {
            double valueRange = HighValue_ - LowValue_;
            double stretch = 0;

            if (valueRange > 0)
            {
                stretch = Height_ / valueRange;
            }

            int priceRange_ = 0;
            int stepCount_ = 1;
            double stretch1 = 1;

            if (stretch != 0)
            {
                while (true)
                {
                    stretch1 = EegConst.ValueRulerStretch[priceRange_] * stretch;
                    if (stretch1 >= SymbolHeight || priceRange_ >= EegConst.ValueRulerStretch.Length - 1)
                        break;
                    priceRange_++;
                }

                // Sub-ticks are used only if each is wider than 3 px. A 40 px step splits into 10
                // (4 px each) unless its table position modulo 3 is 1, in which case it gets 5. A
                // 20 px step gives 5, a 10 px step gives 2, and narrower steps keep a count of 1.
                if (stretch1 / 10 > 3 && priceRange_ % 3 != 1)
                {
                    stepCount_ = 10;
                }

                else if (stretch1 / 5 > 3)
                {
                    stepCount_ = 5;
                }

                else if (stretch1 / 2 > 3)
                {
                    stepCount_ = 2;
                }
            }

            ScaleMode = VerticalScaleMode.Double;
            // Rounds toward zero like the single variant; DrawVerticalScale starts one step lower
            // in this mode.
            BaseValue = (int)(LowValue_ / EegConst.ValueRulerStretch[priceRange_]) * EegConst.ValueRulerStretch[priceRange_];
            LowValue = LowValue_;
            HighValue = HighValue_;
            StepCount = stepCount_;
            TargetHeight = Height_;
            BigStep = EegConst.ValueRulerStretch[priceRange_];
            SmallStep = stretch * EegConst.ValueRulerStretch[priceRange_] / stepCount_;
            StretchFactor = stretch;
        }
        #endregion

        #region Logarithmic scale calculations
        /// <summary>
        /// Maps a value to base-10 log units; as with Math.Log10, zero yields negative infinity and
        /// negatives yield NaN.
        /// </summary>
        public static double ValueToY(double value)
        {
            return Math.Log10(value);
        }

        /// <summary>
        /// Logarithmic calibration: BigStep becomes pixels per decade and BaseValue the log of
        /// LowValue_, or 0 when LowValue_ is not positive. StretchFactor and StepCount are left as
        /// they were.
        /// </summary>
        public void CalculateLogScaleParams(double Height_, double LowValue_, double HighValue_)
        { 
            int i;
            int startIndex_ = 0;
            //startIndex_
            for (i = 0; i < EegConst.ValueRulerStretch.Length; i += 3)
            {
                if (LowValue_ < EegConst.ValueRulerStretch[i])
                {
                    startIndex_ = i - 3;
                    break;
                }
            }
            if (startIndex_ < 0) startIndex_ = 0;

            //stretchFactor_
            double minLog = 0;
            if (LowValue_ > 0)
                minLog = ValueToY(LowValue_);
            // Pixels per decade: Low 1, High 1000, Height 300 gives 300 / (3 - 0) = 100, so value
            // 10 lands 100 px from the origin.
            double stretchFactorX = Height_ / (ValueToY(HighValue_) - minLog);
            double stretchFactorY = (Height_) / ValueToY(HighValue_ / LowValue_);

            double rulerListValue1 = stretchFactorY * ValueToY(EegConst.ValueRulerStretch[1] / EegConst.ValueRulerStretch[0]);
            double rulerListValue2 = stretchFactorY * ValueToY(EegConst.ValueRulerStretch[2] / EegConst.ValueRulerStretch[1]);
            double rulerListValue0 = rulerListValue1;
            double rulerWidth = SymbolHeight;
            double rulerHeight = SymbolHeight;
            ScaleMode = VerticalScaleMode.Logarithmic;
            BaseValue = minLog;
            LowValue = LowValue_;
            HighValue = HighValue_;
            TargetHeight = Height_;
            BigStep = stretchFactorX;
            StartIndex = startIndex_;
        }
        #endregion

        #region Lawn-cordsborder draw
        /// <summary>
        /// Draws a linear ruler from the Single or Double calibration. Values advance by BigStep
        /// from negativeStart to 110% of HighValue (99% with Resolution_OverValue). Each value
        /// gives a hard tick, an optional label and StepCount - 1 light sub-ticks SmallStep pixels
        /// apart. The negative side mirrors the positive offsets about LocalY and labels them with
        /// negated values. Each side stops once its ticks leave the rect, and the method returns
        /// when both have stopped.
        /// </summary>
        public void DrawVerticalScale(Graphics g, Font font, Rectangle Rect, int LocalYOffset, Color HardTickColor, Color LightTickColor, Color ValuesColor, ScaleDrawAttributes Attr)
        {
            if (StretchFactor == 0) return;

            double BigStep_, SmallStep_,
                TopValue_ = HighValue * 1.1, LowValue_ = LowValue;

            if ((Attr & ScaleDrawAttributes.Resolution_OverValue) > 0)
            {
                TopValue_ = HighValue * 0.99;
            }

            BigStep_ = BigStep; SmallStep_ = SmallStep;
            // A LowValue within 0.0001 of zero is treated as exactly zero, which the SignAuto test
            // relies on.
            if (CommonProc.AlmostEqual(LowValue_, 0, 0.0001)) LowValue_ = 0;
            double StretchFactor_ = StretchFactor;
            int HalfHeight = SymbolHeight / 2;
            int LocalY = (int)TargetY + LocalYOffset;
            // Mirror flips direction by negating the pixel factor and sub-tick spacing; BigStep
            // stays positive because it is in value units.
            if ((Attr & ScaleDrawAttributes.Mirror) > 0)
            {
                StretchFactor_ = -StretchFactor_;
                SmallStep_ = -SmallStep_;
            }

            Rectangle LRect = UpdateAlignParameters(Rect, Attr);
            SizeF LSize = g.MeasureString("0", font, 200, TextStringFormat);
            // The label box is one text line tall; offset_ below centres it on each tick.
            LRect.Height = (int)LSize.Height;

            bool IsPositive = false;
            bool IsNegative = false;
            // SignAuto draws the negative side only when the scale starts at zero, giving a ruler
            // symmetric around zero; otherwise the explicit sign flags decide.
            if ((Attr & ScaleDrawAttributes.SignAuto) == ScaleDrawAttributes.SignAuto)
            {
                IsPositive = true;
                IsNegative = LowValue_ == 0;
            }

            else
            {
                IsPositive = (Attr & ScaleDrawAttributes.SignPositive) != 0 ? true : false;
                IsNegative = (Attr & ScaleDrawAttributes.SignNegative) != 0 ? true : false;
            }

            double negativeStart = 0;

            // Double mode never draws the negative side and starts one step below BaseValue. For a
            // negative LowValue the rounded base lies above it, so this reaches the sub-ticks in
            // between; ticks outside the rect are skipped anyway.
            if (ScaleMode == VerticalScaleMode.Double)
            {
                IsNegative = false;
                negativeStart = BaseValue - BigStep;
            }

            else
            {
                negativeStart = BaseValue;
            }

            // Clipping limits: positive ticks must lie below Rect.Top - 1, negative ticks above
            // Rect.Bottom.
            double LRectTopBorder = Rect.Top - 1, LRectBottomBorder = Rect.Bottom;
            bool ValuesDrawing = (Attr & ScaleDrawAttributes.ValueMask) != 0;
            bool drawIntermediateTicks = (Attr & ScaleDrawAttributes.IntermediateTicks) != 0;
            bool debug = DebugDrawing;

            int offset_ = CommonProc.FloorDown(LRect.Height / 2d);
            using (Brush B_Black = new SolidBrush(ValuesColor))
            {
                using (Pen P_White = new Pen(HardTickColor))
                {
                    using (Pen P_WhiteLight = new Pen(LightTickColor))
                    {
                        double DegValue_ = negativeStart;
                        double EndAndHalfStep_;
                        double UnitsValue_ = 0;
                        
                        while (DegValue_ <= TopValue_)
                        {
                            // Pixel offset from LowValue. Value 10, LowValue 0 and factor 2 give
                            // 20, so with LocalY 0 the hard tick is at y 20. With SmallStep 4 and
                            // StepCount 5, the sub-ticks follow at 24, 28, 32 and 36.
                            UnitsValue_ = (DegValue_ - LowValue_) * StretchFactor_;
                            if (IsPositive)
                            {
                                EndAndHalfStep_ = UnitsValue_;
                                if (drawIntermediateTicks)
                                {
                                    for (int I_ = 0; I_ < StepCount; I_++)
                                    {
                                        int k_ = CommonProc.CeilUp(EndAndHalfStep_) + LocalY;
                                        // A tick at or above the top limit ends the positive side
                                        // after this step. One below the bottom edge is only
                                        // skipped, except the zero line, which is drawn anyway.
                                        if (k_ > LRectTopBorder)
                                        {
                                            if (k_ <= LRectBottomBorder || DegValue_ == 0)
                                            {
                                                if (I_ == 0)
                                                {
                                                    if (ValuesDrawing)
                                                    {
                                                        bool ee = true;
                                                        // Values above HighRulerValueMax keep their tick but
                                                        // lose their label.
                                                        if (HighRulerValueMax != double.MinValue && DegValue_ > HighRulerValueMax)
                                                        {
                                                            ee = false;
                                                        }

                                                        if (ee)
                                                        {
                                                            LRect.Y = k_ - offset_;
                                                            if (debug)
                                                            {
                                                                g.DrawRectangle(new Pen(CommonProc.GetRandomColor(false)), LRect);
                                                            }

                                                            // PowFFT labels only whole values, written as
                                                            // integers without the unit multiplier.
                                                            if ((Attr & ScaleDrawAttributes.PowFFT) > 0)
                                                            {
                                                                if (DegValue_ == (int)DegValue_)
                                                                    g.DrawString(((int)DegValue_).ToString("D"), font, B_Black, LRect, TextStringFormat);
                                                            }

                                                            else
                                                            {
                                                                // Labels show the value scaled by _valueUnitsFactor
                                                                // in general format.
                                                                string str = (DegValue_ * _valueUnitsFactor).ToString("G");
                                                                g.DrawString(str, font, B_Black, LRect, TextStringFormat);
                                                            }
                                                        }
                                                    }

                                                    g.DrawLine(P_White, HardTickLeft, k_, HardTickRight, k_);

                                                    if (debug)
                                                    {
                                                        if (DegValue_ == 0)
                                                        {
                                                            g.DrawLine(P_WhiteLight, HardTickLeft, k_ - 1, HardTickRight, k_ - 1);
                                                            g.DrawLine(P_WhiteLight, HardTickLeft, k_ + 1, HardTickRight, k_ + 1);
                                                        }
                                                    }
                                                }

                                                else
                                                {
                                                    g.DrawLine(P_WhiteLight, HardTickLeft, k_, HardTickRight, k_);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            IsPositive = false;
                                        }
                                        EndAndHalfStep_ += SmallStep_;
                                    }
                                }

                                else
                                {
                                    // Without sub-ticks, only the hard tick and label are drawn,
                                    // under the same edge rules minus the zero-line exception.
                                    int k_ = CommonProc.CeilUp(EndAndHalfStep_) + LocalY;
                                    if (k_ > LRectTopBorder)
                                    {
                                        if (k_ <= LRectBottomBorder)
                                        {
                                            if (ValuesDrawing)
                                            {
                                                LRect.Y = k_ - offset_;
                                                if (debug)
                                                {
                                                    g.DrawRectangle(new Pen(CommonProc.GetRandomColor(false)), LRect);
                                                }

                                                string str = (DegValue_ * _valueUnitsFactor).ToString("G");
                                                g.DrawString(str, font, B_Black, LRect, TextStringFormat);
                                            }

                                            g.DrawLine(P_White, HardTickLeft, k_, HardTickRight, k_);
                                            if (debug)
                                            {
                                                if (DegValue_ == 0)
                                                {
                                                    g.DrawLine(P_WhiteLight, HardTickLeft, k_ - 1, HardTickRight, k_ - 1);
                                                    g.DrawLine(P_WhiteLight, HardTickLeft, k_ + 1, HardTickRight, k_ + 1);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        IsPositive = false;
                                    }
                                }
                            }

                            if (IsNegative)
                            {
                                EndAndHalfStep_ = UnitsValue_;
                                if (drawIntermediateTicks)
                                {
                                    for (int I_ = 0; I_ < StepCount; I_++)
                                    {
                                        // Negative ticks sit opposite the positive ones about
                                        // LocalY; one at or below the bottom edge ends the
                                        // negative side after this step.
                                        int k_ = LocalY - CommonProc.FloorDown(EndAndHalfStep_);
                                        if (k_ < LRectBottomBorder)
                                        {
                                            // A zero offset is the line the positive side already
                                            // draws, so it is skipped here.
                                            if (EndAndHalfStep_ != 0)
                                            {
                                                if (I_ == 0)
                                                {
                                                    if (ValuesDrawing)
                                                    {
                                                        LRect.Y = k_ - offset_;
                                                        if (debug)
                                                        {
                                                            g.DrawRectangle(new Pen(CommonProc.GetRandomColor(false)), LRect);
                                                        }

                                                        // Zero gets no negative label, so it is not written
                                                        // twice.
                                                        if (DegValue_ != 0)
                                                        {
                                                            string str = (-DegValue_ * _valueUnitsFactor).ToString("G");
                                                            g.DrawString(str, font, B_Black, LRect, TextStringFormat);
                                                        }
                                                    }

                                                    g.DrawLine(P_White, HardTickLeft, k_, HardTickRight, k_);
                                                }

                                                else
                                                {
                                                    g.DrawLine(P_WhiteLight, HardTickLeft, k_, HardTickRight, k_);
                                                }
                                            }
                                        }

                                        else
                                        {
                                            IsNegative = false;
                                        }
                                        EndAndHalfStep_ += SmallStep_;
                                    }
                                }

                                else
                                {
                                    // Without sub-ticks the zero offset is not skipped, so its
                                    // hard tick is drawn again here, still unlabelled.
                                    int k_ = LocalY - CommonProc.FloorDown(EndAndHalfStep_);
                                    if (k_ < LRectBottomBorder)
                                    {
                                        if (ValuesDrawing)
                                        {
                                            LRect.Y = k_ - offset_;
                                            if (debug)
                                            {
                                                g.DrawRectangle(new Pen(CommonProc.GetRandomColor(false)), LRect);
                                            }
                                            if (DegValue_ != 0)
                                            {
                                                string str = (-DegValue_ * _valueUnitsFactor).ToString("G");
                                                g.DrawString(str, font, B_Black, LRect, TextStringFormat);
                                            }
                                        }

                                        g.DrawLine(P_White, HardTickLeft, k_, HardTickRight, k_);
                                    }

                                    else
                                    {
                                        IsNegative = false;
                                    }
                                }
                            }

                            // Both sides have left the rect, so no later value can be visible.
                            if (!IsPositive && !IsNegative)
                            {
                                return;
                            }
                            DegValue_ += BigStep_;
                        }
                    }
                }
            }
        }
        #endregion

        #region Lawn-cordsborder logagithmic draw
        /// <summary>
        /// Draws a base-10 logarithmic ruler from the log calibration, one decade per third table
        /// entry starting at StartIndex. Each tick sits at floor((log10(value) - BaseValue) *
        /// pixels per decade) + TargetY + LocalYOffset - 1, and Mirror negates the pixels per
        /// decade. Values below LowValue are not drawn, and a decade stops at its first value above
        /// HighValue.
        /// </summary>
        public void DrawLogarithmicVerticalScale(Graphics g, Font font, Rectangle Rect, int LocalYOffset, Color HardTickColor, Color LightTickColor, Color ValuesColor, ScaleDrawAttributes Attr)
        {
            double TargetGridStep = BigStep;
            if (TargetGridStep == 0)
                return;
            
            int ToAddToY = (int)TargetY + LocalYOffset - 1;
            if ((Attr & ScaleDrawAttributes.Mirror) > 0)
            {
                TargetGridStep = -TargetGridStep;
            }

            // Labels are raised by half the symbol height plus 2 px so they sit around their tick.
            int ToSubtractFromY_ = SymbolHeight / 2 + 2;

            Rectangle LR = UpdateAlignParameters(Rect, Attr);
            LR.Height = (int)g.MeasureString("0", font, 200, TextStringFormat).Height;

            bool ValuesDrawing = (Attr & ScaleDrawAttributes.ValueMask) != 0;
            bool drawIntermediateTicks = (Attr & ScaleDrawAttributes.IntermediateTicks) != 0;
            
            using (Brush B_Black = new SolidBrush(ValuesColor))
            {
                using (Pen P_White = new Pen(HardTickColor))
                {
                    using (Pen P_WhiteLight = new Pen(LightTickColor))
                    {
                        int numsInDec_ = 0;
                        double DegStep_ = 1;
                        int v2 = 3;
                        int v3 = 8;
                        for (int i_ = StartIndex; i_ < EegConst.ValueRulerStretch.Length; i_ += 3)
                        {
                            double DegValue_ = EegConst.ValueRulerStretch[i_];
                            // The switch value is the constant 0, so every decade uses the first
                            // case: 14 marks, stepping half the decade value, with hard ticks at
                            // marks 0, 3 and 8. After mark 8 the step becomes the full decade
                            // value. For decade value d the marks run d, 1.5d up to 5d, then 6d up
                            // to 10d, with hard ticks at d, 2.5d and 5d.
                            switch (0)
                            {
                                case 0: //short
                                    numsInDec_ = 14;
                                    DegStep_ = EegConst.ValueRulerStretch[i_] / 2;
                                    v2 = 3;
                                    v3 = 8;
                                    break;
                                case 1: //middle
                                    DegStep_ = EegConst.ValueRulerStretch[i_];
                                    numsInDec_ = 9;
                                    v2 = 4;
                                    v3 = -1;
                                    break;
                                case 2: //long
                                    DegStep_ = EegConst.ValueRulerStretch[i_] * 2;
                                    numsInDec_ = 4;
                                    v2 = -1;
                                    v3 = -1;
                                    break;
                            }



                            for (int pp_ = 0; pp_ < numsInDec_; pp_++)
                            {
                                if (DegValue_ > HighValue)
                                {
                                    break;
                                }

                                int k_ = CommonProc.FloorDown((ValueToY(DegValue_) - BaseValue) * TargetGridStep) + ToAddToY;
                                bool mainStep_ = false;

                                if (pp_ == 0)
                                {
                                    mainStep_ = true;
                                }

                                else if (pp_ == v2)
                                {
                                    mainStep_ = true;
                                }

                                else if (pp_ == v3)
                                {
                                    mainStep_ = true;
                                    DegStep_ = EegConst.ValueRulerStretch[i_];
                                }

                                if (mainStep_ && DegValue_ >= LowValue)
                                {
                                    g.DrawLine(P_White, HardTickLeft, k_, HardTickRight, k_);
                                    if (ValuesDrawing)
                                    {
                                        LR.Y = k_ - ToSubtractFromY_;
                                        // Log labels show the raw value, without the unit
                                        // multiplier.
                                        g.DrawString(DegValue_.ToString(), font, B_Black, LR, TextStringFormat);
                                    }
                                }
                                else if (drawIntermediateTicks && DegValue_ >= LowValue)
                                {
                                    g.DrawLine(P_WhiteLight, HardTickLeft, k_, HardTickRight, k_);
                                }

                                DegValue_ += DegStep_;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Lawn-cordsborder static draw
        /// <summary>
        /// Draws preset levels whose positions are already in pixels: each level's Y1 and Y2 are
        /// added to, or with Mirror subtracted from, TargetY + LocalYOffset - 1. Attribute bit 1
        /// draws a line at Y1 and bit 2 at Y2, both only when GridMask is set. Equal Y1 and Y2 give
        /// a single line. Each label is centred on Y1.
        /// </summary>
        public void DrawFixedVerticalScale(Graphics g, Font font, Rectangle Rect, int LocalYOffset, Color HardTickColor, Color LightTickColor, Color ValuesColor, ScaleDrawAttributes Attr, bool Enabled)
        {
            int ToAddToY = (int)TargetY + LocalYOffset - 1;
            int HalfHeight = SymbolHeight / 2;
            Rectangle LR = UpdateAlignParameters(Rect, Attr);
            SizeF LSize = g.MeasureString("0", font, 200, TextStringFormat);
            LR.Height = (int)LSize.Height;

            bool ValuesDrawing = (Attr & ScaleDrawAttributes.ValueMask) != 0;
            bool ColorsDrawing = (Attr & ScaleDrawAttributes.Colors) != 0;
            // This check comes after UpdateAlignParameters, so the tick range and text format are
            // still updated when there are no levels.
            if (Levels == null) return;
            using (Pen P_White = new Pen(HardTickColor))
            {
                foreach (RulerLevel L in Levels)
                {
                    Color textColor = ValuesColor;
                    // The level's own NameColor is used only while Enabled and only if it is set;
                    // otherwise ValuesColor applies.
                    if (Enabled)
                    {
                        Color nameColor = L.NameColor;
                        if (!nameColor.IsEmpty)
                            textColor = L.NameColor;
                    }
                    using (Brush B_Black = new SolidBrush(textColor)) //black brush must be updateable !
                    {
                        int pos1, pos2;
                        bool line1 = ((byte)L.Attributes & 1) > 0 ? true : false;
                        bool line2 = ((byte)L.Attributes & 2) > 0 ? true : false;
                        if ((Attr & ScaleDrawAttributes.Mirror) > 0)
                        {
                            pos1 = ToAddToY - L.Y1;
                            if (L.Y1 != L.Y2) pos2 = ToAddToY - L.Y2;
                            else
                            {
                                pos2 = pos1;
                                line2 = false;
                            }
                        }
                        else
                        {
                            pos1 = ToAddToY + L.Y1;
                            if (L.Y1 != L.Y2) pos2 = ToAddToY + L.Y2;
                            else
                            {
                                pos2 = pos1;
                                line2 = false;
                            }
                        }

                        if ((Attr & ScaleDrawAttributes.GridMask) != 0)
                        {
                            if (line1) g.DrawLine(P_White, HardTickLeft, pos1, HardTickRight, pos1);
                            if (line2) g.DrawLine(P_White, HardTickLeft, pos2, HardTickRight, pos2);
                        }

                        // The colour band needs two distinct positions, so a single-line level
                        // gets none.
                        if (ColorsDrawing && pos1 != pos2)
                        {
                            using (Brush levelBrush = new SolidBrush(L.LevelColor))
                            {
                                int indent = 8;
                                // Fills an 8 px band at the right edge, between the two level
                                // lines, whichever of them is higher on screen.
                                Rectangle rectLevel = new Rectangle(HardTickRight - indent, Math.Min(pos1, pos2) + 1, indent, Math.Abs(pos1 - pos2));
                                g.FillRectangle(levelBrush, rectLevel);
                            }
                        }

                        if (ValuesDrawing)
                        {
                            LR.Y = (int)(pos1 - LR.Height / 2d);
                            g.DrawString(L.Name, font, B_Black, LR, TextStringFormat);
                        }
                    }
                }
            }
        }

        #endregion

        public override string ToString()
        {
            // Returns a fixed text that carries no calibration values.
            return "b=";
        }
    }
}
