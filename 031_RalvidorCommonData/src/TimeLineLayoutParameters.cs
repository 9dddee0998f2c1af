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
