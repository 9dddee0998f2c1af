using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A band-pass FIR filter description kept in the FIR library: order and edges in hertz,
    /// for a sampling frequency (0 = any).
    /// </summary>
    [Serializable]
    public class FirSpecification : LibraryItem
    {
        public const int OrderMin = 2;
        public const int OrderMax = 8192;

        [XmlAttribute]
        public int Order = 512;

        [XmlAttribute]
        public double LowPass;

        [XmlAttribute]
        public double HighPass;

        [XmlAttribute]
        public double SamplingFrequency;

        public FirSpecification()
        {
        }

        public FirSpecification(double LowPass, double HighPass, int Order)
        {
            this.LowPass = LowPass;
            this.HighPass = HighPass;
            this.Order = Order;
        }

        /// <summary>Order kept inside its range; edges kept non-negative and in order.</summary>
        public override void ValidateParameters()
        {
            CommonProc.Ensure(ref Order, OrderMin, OrderMax);
            if (LowPass < 0) LowPass = 0;
            if (HighPass < 0) HighPass = 0;
            if (HighPass < LowPass)
            {
                double t = LowPass;
                LowPass = HighPass;
                HighPass = t;
            }
        }
    }
}
