using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of one file format: its extension, target folder and whether it is offered.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ExportTypeParametersText))]
    [XmlInclude(typeof(ExportTypeParametersCSV))]
    [XmlInclude(typeof(ExportTypeParametersBinary))]
    [XmlInclude(typeof(ExportTypeParametersBrainLoc))]
    [XmlInclude(typeof(ExportTypeParametersEDF))]
    [XmlInclude(typeof(ExportTypeParametersWinEEG))]
    [XmlInclude(typeof(ExportTypeParametersWinHRV))]
    [XmlInclude(typeof(ExportTypeParametersLoreta))]
    [XmlInclude(typeof(ExportTypeParametersSLoreta))]
    [XmlInclude(typeof(ExportTypeParametersGARLARA))]
    [XmlInclude(typeof(ExportTypeParametersTest))]
    [XmlInclude(typeof(ExportTypeParametersVideo))]
    [XmlInclude(typeof(ExportTypeParametersDICOM))]
    public class ExportTypeParametersBase : ICloneable
    {
        [XmlAttribute]
        public ForeignDataFileType DataType;

        [XmlAttribute]
        public string Extention;

        [XmlAttribute]
        public string Path;

        [XmlAttribute]
        public bool Enabled = true;

        public ExportTypeParametersBase()
        {
        }

        public ExportTypeParametersBase(ForeignDataFileType DataType, string Extention)
        {
            this.DataType = DataType;
            this.Extention = Extention;
        }

        public virtual void SetDefaults()
        {
        }

        /// <summary>An extension always starts with a dot.</summary>
        public virtual void Validate()
        {
            if (!string.IsNullOrEmpty(Extention) && !Extention.StartsWith(".")) Extention = "." + Extention;
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
