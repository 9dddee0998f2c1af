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

        public TrendTimeAperture ActiveAperture = new TrendTimeAperture();

        /// <summary>Sets the recorded span; a forced set may also shrink it.</summary>
        public void SetTotalSeconds(double Seconds, bool Forced)
        {
            if (Forced || Seconds > TotalSeconds) TotalSeconds = Seconds;
        }

        public object Clone()
        {
            TimeLineLayoutParameters result = (TimeLineLayoutParameters)MemberwiseClone();
            if (ActiveAperture != null) result.ActiveAperture = new TrendTimeAperture(ActiveAperture.Mode, ActiveAperture.Seconds);
            return result;
        }
    }
}
