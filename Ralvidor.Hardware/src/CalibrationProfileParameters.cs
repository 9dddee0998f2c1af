using System;
using System.Xml.Serialization;
using Ralvidor.Essentials.Calibration;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// What a calibration profile belongs to and its coefficients that hold for all channels.
    /// </summary>
    [Serializable]
    public class CalibrationProfileParameters : ICloneable
    {
        [XmlAttribute]
        public string FullSerialNumber;

        [XmlAttribute]
        public int Version;

        [XmlAttribute]
        public float BandCorrectionLowPass = 1f;

        [XmlAttribute]
        public float TestSignalGainCorrection = 1f;

        [XmlIgnore]
        public CalibrationProfileSource Source;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
