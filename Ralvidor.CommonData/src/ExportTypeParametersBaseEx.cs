using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of the sample-by-sample formats: samples as ADC values or as units, and an
    /// extra high-pass (a DC killer, its time constant in milliseconds) on raw data.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersBaseEx : ExportTypeParametersBase
    {
        [XmlAttribute]
        public bool ADCDataMode;

        /// <summary>Event, accelerometer and video frame codes are written as what they mean, else as raw numbers.</summary>
        [XmlAttribute]
        public bool DecodeADChannels = true;

        [XmlAttribute]
        public bool ExtraHighFilterEnabled;

        [XmlAttribute]
        public double ExtraHighFilterValue;

        public ExportTypeParametersBaseEx()
        {
        }

        public ExportTypeParametersBaseEx(ForeignDataFileType DataType, string Extention)
            : base(DataType, Extention)
        {
        }

        /// <summary>The writer is handed every channel's samples of each segment.</summary>
        public override SimpleExportMode GetSimpleExportMode()
        {
            return base.GetSimpleExportMode() | SimpleExportMode.IterationAllChannels;
        }
    }
}
