using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>The trend time line of a dashboard: the span shown and the chosen aperture.</summary>
    [Serializable]
    public class TimeLineLayoutParameters : ICloneable
    {
        [XmlAttribute]
        public double PageInputSecondsLimit;

        [XmlIgnore]
        public double TotalSeconds;

        /// <summary>The total still grows (input running, or nothing recorded yet).</summary>
        [XmlIgnore]
        public bool VariableTotalSamplesMode;

        /// <summary>Screen resolution the time line's centimetres are measured in.</summary>
        [XmlIgnore]
        public double DPI = 96;

        /// <summary>Marks show the time of day rather than the time from the record's start.</summary>
        [XmlAttribute]
        public bool AbsoluteTimeMode;

        /// <summary>Bounds of the sweep apertures offered, in seconds; 0 leaves a side open.</summary>
        [XmlAttribute]
        public double ApertureSweepMin;

        [XmlAttribute]
        public double ApertureSweepMax;

        /// <summary>The span shown; at first the whole record on the page.</summary>
        public TrendTimeAperture ActiveAperture = new TrendTimeAperture(TrendTimeApertureMode.DiscreteToPage, 0);

        /// <summary>The step (seconds) by which a growing total is widened past the input.</summary>
        [XmlAttribute]
        public double InputTotalSeconsInc = 600;

        /// <summary>The virtual area's length over the visible area's (CmPerHour apertures).</summary>
        [XmlIgnore]
        public double VirtualFactor = 1;

        /// <summary>The page of the record the board's scroller shows, kept across the board's rebuilds; a copy starts at the record's start.</summary>
        [XmlIgnore]
        public ScrollPositionBoundsDual PageBounds;

        /// <summary>Pixels the whole span takes at the aperture's seconds a centimetre.</summary>
        public double GetVirtualAreaLength()
        {
            return ActiveAperture.Seconds > 0 ? TotalSeconds / ActiveAperture.Seconds * DPI / 2.54 : 0;
        }

        public void UpdateVirtualAreaFactor(double VirtualLength, double AreaLength)
        {
            VirtualFactor = AreaLength > 0 ? VirtualLength / AreaLength : 1;
        }

        /// <summary>
        /// After the time line's slider was dragged at its begin or end: a sweep aperture is kept
        /// (Limited) within ApertureSweepMin and ApertureSweepMax. True where the aperture changed,
        /// which a moved end always does.
        /// </summary>
        public bool RecalculateApertureSeconds(bool BeginChanged, bool EndChanged, bool Limited)
        {
            if (!BeginChanged && !EndChanged) return false;
            if (Limited && ActiveAperture != null && ActiveAperture.Mode.IsSweep())
            {
                if (ApertureSweepMin > 0 && ActiveAperture.Seconds < ApertureSweepMin) ActiveAperture.Seconds = ApertureSweepMin;
                if (ApertureSweepMax > 0 && ActiveAperture.Seconds > ApertureSweepMax) ActiveAperture.Seconds = ApertureSweepMax;
            }
            return true;
        }

        /// <summary>The total of a growing record; it still grows.</summary>
        public void UpdateVariableSamplesParameters(double TotalSeconds)
        {
            VariableTotalSamplesMode = true;
            SetTotalSeconds(TotalSeconds, false);
        }

        /// <summary>
        /// Sets the recorded span: a record's own length; a growing total (input running) only
        /// grows, unless forced.
        /// </summary>
        public void SetTotalSeconds(double Seconds, bool Forced)
        {
            if (Forced || !VariableTotalSamplesMode || Seconds > TotalSeconds) TotalSeconds = Seconds;
        }

        public object Clone()
        {
            TimeLineLayoutParameters result = (TimeLineLayoutParameters)MemberwiseClone();
            if (ActiveAperture != null) result.ActiveAperture = new TrendTimeAperture(ActiveAperture.Mode, ActiveAperture.Seconds);
            result.PageBounds = null;
            return result;
        }
    }
}
