/*
 * Calibration settings persisted as XML: lock and table-visibility flags, a saved window
 * rectangle, target values, fit times, an impedance correction mode and default load and save
 * folders. Validate fills in missing folders from the active configuration path. Clone returns a
 * memberwise copy.
 */
using Ralvidor.CommonData;
using System;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    [XmlType("CalibrationPar")]
    public class CalibrationParameters : ICloneable
    {
        [XmlAttribute(AttributeName = "Locked")]
        public bool CalibrationLocked;

        /// <summary>
        /// Stored files carry this exact attribute name. Changing it would stop existing files from
        /// filling this field.
        /// </summary>
        [XmlAttribute(AttributeName = "SriptTable")]
        public bool ScriptTableVisible;

        [XmlAttribute(AttributeName = "Left")]
        public int Left;

        [XmlAttribute(AttributeName = "Top")]
        public int Top;

        [XmlAttribute(AttributeName = "Width")]
        public int Width;

        [XmlAttribute(AttributeName = "Height")]
        public int Height;

        [XmlAttribute(AttributeName = "TargetAmp")]
        public float TargetAmpValue = 1000;

        [XmlAttribute(AttributeName = "ITMode")]
        public ImpedanceCorrectionMode ITCorrectionMode = ImpedanceCorrectionMode.ToDistributed10;

        [XmlAttribute(AttributeName = "TargetR")]
        public float Target_RValue = 20;

        [XmlAttribute(AttributeName = "TargetNR")]
        public float Target_NRValue = 10;

        [XmlAttribute(AttributeName = "TargetTSAmp")]
        public float TargetTSValue = 100;

        [XmlAttribute(AttributeName = "OffsetTime")]
        public int FitTimeOffset = 2000;

        [XmlAttribute(AttributeName = "GainTime")]
        public int FitTimeGain = 2000;

        [XmlAttribute(AttributeName = "ITGainTime")]
        public int FitTimeITGain = 2000;

        [XmlAttribute(AttributeName = "TSTime")]
        public int FitTimeTS = 2000;

        /// <summary>
        /// Stored as child elements rather than attributes. Validate replaces an empty or missing
        /// value.
        /// </summary>
        [XmlElement(ElementName = "LoadPath")]
        public string CalFileLoadDefaultPath;

        [XmlElement(ElementName = "SavePath")]
        public string CalFileSaveDefaultPath;

        /// <summary>
        /// Not serialized, so after loading it keeps its default enum value.
        /// </summary>
        [XmlIgnore]
        public DerivationPanelInfoValueMode DerPanelInfoMode;

        public CalibrationParameters()
        {

        }


        public void Validate()
        {
            if (String.IsNullOrEmpty(this.CalFileLoadDefaultPath))
                this.CalFileLoadDefaultPath = PathParameters.ActiveConfigurationParametersPath;


            if (String.IsNullOrEmpty(this.CalFileSaveDefaultPath))
                this.CalFileSaveDefaultPath = PathParameters.ActiveConfigurationParametersPath;            
        }

        /// <summary>
        /// A memberwise copy is enough because every field is a value type, an enum or an immutable
        /// string.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone() as CalibrationParameters;
        }
    }
}
