using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData.Biofeedback
{
    /// <summary>
    /// One stage of a biofeedback session as recorded: its kind, the presenter shown, the ID of
    /// the occurrence marking its start and its results. Offsets and band values are worked out
    /// again from the record when a report is made.
    /// </summary>
    [Serializable]
    public class BiofeedbackStage : ICloneable
    {
        /// <summary>ID of the occurrence marking the stage's start.</summary>
        [XmlAttribute]
        public int ID = -1;

        [XmlAttribute]
        public FeedbackProcessStageType StageType;

        /// <summary>Index of the stage's presenter in the session's presenter list.</summary>
        [XmlAttribute]
        public int PresenterID = -1;

        [XmlAttribute]
        public DateTime ProbeTime;

        /// <summary>Share of the stage's time the signal stood on the trained side of the edge, in percent (-1: none).</summary>
        [XmlAttribute]
        public double EdgePercent = -1;

        /// <summary>Mean processed value over the stage.</summary>
        [XmlAttribute]
        public double AverageValue;

        /// <summary>Mean edge over the stage, on the calibrated 0..1 scale.</summary>
        [XmlAttribute]
        public double EdgeValue;

        [XmlIgnore]
        public long ValueCount;

        [XmlIgnore]
        public long ProbeOffset;

        [XmlIgnore]
        public long NextProbeOffset;

        [XmlIgnore]
        public string ProbeName;

        [XmlIgnore]
        public uint ProbeColor;

        [XmlIgnore]
        public double[] BandValue;

        /// <summary>Adds one tick's values to the stage's means.</summary>
        public void AddValue(double Value, double Edge, double SuccessPercent)
        {
            ValueCount++;
            AverageValue += (Value - AverageValue) / ValueCount;
            EdgeValue += (Edge - EdgeValue) / ValueCount;
            EdgePercent = SuccessPercent;
        }

        /// <summary>The stage's mean edge for a report, as percent of the calibrated range.</summary>
        public string ShowEdge(bool WithUnit)
        {
            string s = (EdgeValue * 100).ToString("0");
            return WithUnit ? s + " %" : s;
        }

        public object Clone()
        {
            var clone = (BiofeedbackStage)MemberwiseClone();
            if (BandValue != null) clone.BandValue = (double[])BandValue.Clone();
            return clone;
        }
    }
}
