using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// An amplitude envelope: the smoothing filter (mode, order, base and cut frequencies), whether
    /// the signal is squared or rectified first, and the gain in thousandths.
    /// </summary>
    [Serializable]
    public class EnvelopeSpecification : ICloneable
    {
        [XmlAttribute]
        public EnvelopeMode Mode;

        [XmlAttribute]
        public int Order = 2;

        [XmlAttribute]
        public double FreqBase = 1.0;

        [XmlAttribute]
        public double FreqCut = 15.0;

        [XmlAttribute]
        public bool Square;

        [XmlAttribute]
        public int Gain = 1000;

        public double GetFreqBase()
        {
            return FreqBase;
        }

        public double GetFreqCut()
        {
            return FreqCut;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} order={1} F={2:G}/{3:G}Hz{4}", Mode, Order, FreqBase, FreqCut, Square ? " sq" : "");
        }
    }
}
