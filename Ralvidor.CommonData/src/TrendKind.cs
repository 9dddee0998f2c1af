using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a trend shows: its base data type and a modification number of that type.
    /// </summary>
    [Serializable]
    public class TrendKind : ICloneable
    {
        public static readonly TrendKind None = new TrendKind(TrendBaseDataType.None, 0);
        public static readonly TrendKind Biofeedback = new TrendKind(TrendBaseDataType.BIOFEEDBACK, 0);
        public static readonly TrendKind BiofeedbackTotal = new TrendKind(TrendBaseDataType.BIOFEEDBACKTOTAL, 0);

        [XmlAttribute]
        public TrendBaseDataType BaseType;

        [XmlAttribute]
        public int Modification;

        public TrendKind()
        {
        }

        public TrendKind(TrendBaseDataType BaseType, int Modification = 0)
        {
            this.BaseType = BaseType;
            this.Modification = Modification;
        }

        public static implicit operator TrendKind(TrendBaseDataType BaseType)
        {
            return new TrendKind(BaseType);
        }

        /// <summary>
        /// The base type of the shard that calculates this kind: the kinds taking spectrum
        /// parameters are served by the FFT shard, those taking shredder parameters by the
        /// shredder, and so on; the short names of the dashboard and the names of the
        /// description library go to the same shards, as do the bank types that the shards'
        /// trace groups name (statistics arrays, ECG intervals, amplitude envelope). A kind no
        /// shard serves stays as it is.
        /// </summary>
        public TrendBaseDataType ShardBaseDataType
        {
            get
            {
                switch (BaseType)
                {
                    case TrendBaseDataType.CTA:
                        return TrendBaseDataType.AmpChaser;
                    case TrendBaseDataType.BodyPos:
                        return TrendBaseDataType.BodyPosEx;
                    case TrendBaseDataType.MarkedEvents:
                        return TrendBaseDataType.DataEvent;
                    case TrendBaseDataType.Amplitude:
                    case TrendBaseDataType.Ke:
                    case TrendBaseDataType.Markers:
                    case TrendBaseDataType.IntrumentsMovements:
                        return TrendBaseDataType.Chaser;
                    case TrendBaseDataType.BFB:
                    case TrendBaseDataType.BFB2:
                    case TrendBaseDataType.BFB_SYM:
                    case TrendBaseDataType.BIOFEEDBACKTOTAL:
                    case TrendBaseDataType.FLAG_BIOFEEDBACK:
                    case TrendBaseDataType.BASE_BIOFEEDBACK:
                        return TrendBaseDataType.BioFeedback;
                    case TrendBaseDataType.DC:
                        return TrendBaseDataType.DC_Test;
                    case TrendBaseDataType.ArraysStat:
                    case TrendBaseDataType.Shredder2:
                    case TrendBaseDataType.Shredder3:
                        return TrendBaseDataType.Shredder;
                    case TrendBaseDataType.HRex:
                    case TrendBaseDataType.EKGIntervals:
                        return TrendBaseDataType.HRV;
                    case TrendBaseDataType.Spectrum:
                    case TrendBaseDataType.Spectrum2:
                    case TrendBaseDataType.Spectrum3:
                    case TrendBaseDataType.AEEG2:
                    case TrendBaseDataType.AutoSpectrum:
                    case TrendBaseDataType.OVERLAP_CROSSMAP:
                    case TrendBaseDataType.FFTCORE:
                    case TrendBaseDataType.DSA:
                    case TrendBaseDataType.BAND:
                    case TrendBaseDataType.HBAND:
                    case TrendBaseDataType.HFO:
                    case TrendBaseDataType.EXPR:
                    case TrendBaseDataType.INDEX:
                        return TrendBaseDataType.FFT;
                    case TrendBaseDataType.AEEG3:
                    case TrendBaseDataType.AmplitudeEnvelope:
                        return TrendBaseDataType.AEEG;
                }
                return BaseType;
            }
        }

        public bool TheSameAs(TrendKind other)
        {
            return other != null && other.BaseType == BaseType && other.Modification == Modification;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return BaseType + (Modification != 0 ? "." + Modification : "");
        }
    }
}
