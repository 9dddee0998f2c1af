using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Ralvidor.CommonData.Biofeedback
{
    /// <summary>
    /// Calibration bounds and feedback edge of a biofeedback session. Values are calibrated onto
    /// 0..1 between CalibrationValueLow and CalibrationValueHigh; the edges live on that scale.
    /// </summary>
    [Serializable]
    public class BiofeedbackAdjustParameters : ICloneable
    {
        public const float AutoEdgeBiasMin = -25;
        public const float AutoEdgeBiasMax = 25;
        public const int EdgeAveragingIntervalMin = 100;
        public const int EdgeAveragingIntervalMax = 60000;

        [XmlAttribute]
        public FeedbackAutoControlMode Mode = FeedbackAutoControlMode.MainGaugeAbsoluteValue;

        [XmlAttribute]
        public float CalibrationValueLow;

        [XmlAttribute]
        public float CalibrationValueHigh;

        /// <summary>The edge in force now.</summary>
        [XmlAttribute]
        public float ActiveEdgeValue = 0.5f;

        /// <summary>The edge the operator set.</summary>
        [XmlAttribute]
        public float UserEdgeValue = 0.5f;

        /// <summary>Percent the adaptive edge lies above the recent mean.</summary>
        [XmlAttribute]
        public float AutoEdgeBias;

        /// <summary>Milliseconds the adaptive edge averages over.</summary>
        [XmlAttribute]
        public int AutoEdgeAveragingInterval = 5000;

        [XmlIgnore]
        public bool IsCalibrationValid
        {
            get { return CalibrationValueHigh > CalibrationValueLow; }
        }

        public void SetCalibrationBounds(float Low, float High)
        {
            CalibrationValueLow = Math.Min(Low, High);
            CalibrationValueHigh = Math.Max(Low, High);
        }

        /// <summary>The value on the scale where the bounds are 0 and 1; 0 while uncalibrated.</summary>
        public float GetCalibratedValue(float Value)
        {
            return GetCalibratedValue(Value, CalibrationValueLow, CalibrationValueHigh);
        }

        /// <summary>The value on the scale where Low is 0 and High is 1; 0 when High is not above Low.</summary>
        public float GetCalibratedValue(float Value, float Low, float High)
        {
            if (High <= Low) return 0;
            return (Value - Low) / (High - Low);
        }

        /// <summary>The signal value a point of the 0..1 scale stands for.</summary>
        public double GetDecalibratedValue(double Value)
        {
            return CalibrationValueLow + Value * (CalibrationValueHigh - CalibrationValueLow);
        }

        /// <summary>Takes the calibration and edge settings of another session over.</summary>
        public void Inherit(BiofeedbackAdjustParameters Source)
        {
            if (Source == null) return;
            Mode = Source.Mode;
            CalibrationValueLow = Source.CalibrationValueLow;
            CalibrationValueHigh = Source.CalibrationValueHigh;
            ActiveEdgeValue = Source.ActiveEdgeValue;
            UserEdgeValue = Source.UserEdgeValue;
            AutoEdgeBias = Source.AutoEdgeBias;
            AutoEdgeAveragingInterval = Source.AutoEdgeAveragingInterval;
        }

        public float ValidateAutoEdgeBias(float Value)
        {
            return Math.Max(AutoEdgeBiasMin, Math.Min(AutoEdgeBiasMax, Value));
        }

        public int ValidateEdgeAveragingInterval(int Value)
        {
            return Math.Max(EdgeAveragingIntervalMin, Math.Min(EdgeAveragingIntervalMax, Value));
        }

        public string ShowBias()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0:+0;-0;0}%", AutoEdgeBias);
        }

        public string ShowResponse()
        {
            return ShowResponse(AutoEdgeAveragingInterval);
        }

        /// <summary>An averaging interval in milliseconds as seconds, e.g. 2500 as "2.5 s".</summary>
        public static string ShowResponse(int Milliseconds)
        {
            return string.Format(CultureInfo.CurrentCulture, "{0:0.#} s", Milliseconds / 1000.0);
        }

        public void SetDefaults()
        {
            Mode = FeedbackAutoControlMode.MainGaugeAbsoluteValue;
            ActiveEdgeValue = UserEdgeValue = 0.5f;
            AutoEdgeBias = 0;
            AutoEdgeAveragingInterval = 5000;
        }

        public void Validate()
        {
            AutoEdgeBias = ValidateAutoEdgeBias(AutoEdgeBias);
            AutoEdgeAveragingInterval = ValidateEdgeAveragingInterval(AutoEdgeAveragingInterval);
            ActiveEdgeValue = Math.Max(0, Math.Min(1, ActiveEdgeValue));
            UserEdgeValue = Math.Max(0, Math.Min(1, UserEdgeValue));
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
