using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A line of the biofeedback graph: what it tracks, its colour (ARGB), its width or level
    /// value, and where it shows.
    /// </summary>
    [Serializable]
    public class BFBTrackingParam : ICloneable
    {
        [XmlAttribute]
        public BFBTrackingType Type;

        [XmlAttribute]
        public double Value;

        /// <summary>The value last taken as a change of the tracked curve.</summary>
        [XmlIgnore]
        public double LastValue;

        [XmlAttribute]
        public uint Color;

        [XmlAttribute]
        public BFBTrackingParamFlags Flags;

        public BFBTrackingParam()
        {
        }

        public BFBTrackingParam(BFBTrackingType Type, BFBTrackingParamFlags Flags)
            : this(Type, 0, 0, Flags)
        {
        }

        public BFBTrackingParam(BFBTrackingType Type, uint Color, BFBTrackingParamFlags Flags)
            : this(Type, 0, Color, Flags)
        {
        }

        public BFBTrackingParam(BFBTrackingType Type, float Value, uint Color, BFBTrackingParamFlags Flags)
        {
            this.Type = Type;
            this.Value = Value;
            this.Color = Color;
            this.Flags = Flags;
        }

        /// <summary>The processed-value line is the one the feedback value is smoothed by.</summary>
        [XmlIgnore]
        public bool Main
        {
            get { return Type == BFBTrackingType.ProcessedValue || (Flags & BFBTrackingParamFlags.MainFlag) != 0; }
        }

        // Exponential smoothing: each new value moves the processed value by this part of the
        // difference; 1 leaves values as they come.
        private double smoothWeight = 1;
        private double processedValue;
        private bool processedValid;

        /// <summary>A smooth factor of N weighs each new value by 1/(N+1).</summary>
        public void CalculateSmoothFactorValue(int SmoothFactor)
        {
            smoothWeight = 1.0 / (Math.Max(0, SmoothFactor) + 1);
        }

        /// <summary>With Reset the smoothing starts anew from the next value.</summary>
        public void Init(bool Reset, int SamplingFrequency)
        {
            if (Reset)
                processedValid = false;
        }

        public double GetProcessedValue(double RawValue)
        {
            if (!processedValid)
            {
                processedValue = RawValue;
                processedValid = true;
            }
            else
                processedValue += smoothWeight * (RawValue - processedValue);
            return processedValue;
        }

        /// <summary>The value's bits as an integer, so it is stored in an integer record unchanged.</summary>
        public static int ConvertToBinary(float Value)
        {
            return BitConverter.ToInt32(BitConverter.GetBytes(Value), 0);
        }

        /// <summary>The value an integer record holds, as ConvertToBinary stored it.</summary>
        public static float ConvertFromBinary(int Binary)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(Binary), 0);
        }

        /// <summary>False for a line of an unknown type.</summary>
        public bool Validate()
        {
            return Enum.IsDefined(typeof(BFBTrackingType), Type);
        }

        /// <summary>The line's curve under the name the biofeedback trend reads.</summary>
        [XmlIgnore]
        public BFBTrackingType ParamType
        {
            get { return Type; }
        }

        /// <summary>The line shows where it is visible and no artefact is marked; the raw value only in test mode.</summary>
        public bool Available(bool InputMode, bool TestMode, bool ArtefactMode)
        {
            if (ArtefactMode || (Flags & BFBTrackingParamFlags.Visible) == 0) return false;
            return Type != BFBTrackingType.RawValue || TestMode;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
