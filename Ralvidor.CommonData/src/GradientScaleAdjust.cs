using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// The gradient scale a trend slot paints with, and the value range (Norm_From..Norm_To)
    /// mapped onto it, kept inside the bounds its trend kind allows.
    /// </summary>
    [Serializable]
    public class GradientScaleAdjust : ICloneable
    {
        [XmlAttribute]
        public int ID;

        [XmlAttribute]
        public string CompactFileName;

        [XmlAttribute]
        public float Norm_From;

        [XmlAttribute]
        public float Norm_To = 1.0f;

        [XmlIgnore]
        public GradientScale ActiveScale;

        /// <summary>True while the range is the kind's default one.</summary>
        [XmlIgnore]
        public bool DefaultDetected = true;

        [XmlIgnore]
        public float FromMin, FromMax, ToMin, ToMax, SpanMin, SpanMax, StepFactor = 1.0f;

        public GradientScaleAdjust()
        {
        }

        public GradientScaleAdjust(int ID)
        {
            this.ID = ID;
        }

        /// <summary>Bounds of both ends and the factor one step changes the range by.</summary>
        public void SetNormalizationBounds(float FromMin, float FromMax, float ToMin, float ToMax, float StepFactor)
        {
            SetNormalizationBounds(FromMin, FromMax, 0.0f, float.MaxValue, ToMin, ToMax, StepFactor);
        }

        /// <summary>Bounds of both ends, of the span between them, and the factor one step changes the range by.</summary>
        public void SetNormalizationBounds(float FromMin, float FromMax, float SpanMin, float SpanMax, float ToMin, float ToMax, float StepFactor)
        {
            this.FromMin = FromMin;
            this.FromMax = FromMax;
            this.SpanMin = SpanMin;
            this.SpanMax = SpanMax;
            this.ToMin = ToMin;
            this.ToMax = ToMax;
            this.StepFactor = StepFactor;
            Norm_From = Math.Min(Math.Max(Norm_From, FromMin), FromMax);
            Norm_To = Math.Min(Math.Max(Norm_To, ToMin), ToMax);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
