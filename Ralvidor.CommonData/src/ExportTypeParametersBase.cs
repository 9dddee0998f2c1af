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

        /// <summary>Raw mode exports the recorded input channels; otherwise the montage as shown.</summary>
        [XmlAttribute]
        public bool RawDataModeEnabled;

        [XmlAttribute]
        public bool RawDataAllowed = true;

        [XmlAttribute]
        public bool ArtifactsExcludeEnabled;

        [XmlAttribute]
        public bool ArtifactsExcludeAllowed = true;

        [XmlAttribute]
        public bool HidePrivateDataEnabled;

        [XmlAttribute]
        public bool OccurrencesEnabled = true;

        /// <summary>Whether the event, impedance and accelerometer channels are exported.</summary>
        [XmlAttribute]
        public bool EventsEnabled = true;

        [XmlAttribute]
        public bool ImpedancesEnabled;

        [XmlAttribute]
        public bool AccelerometerEnabled;

        /// <summary>Free disk space a new export file needs; zero or less skips the check.</summary>
        [XmlIgnore]
        public long FileCreate_FreeDiskSpace_Bytes;

        /// <summary>The file the export writes, chosen for this export.</summary>
        [XmlIgnore]
        public string FullFileName;

        /// <summary>Asks the user a question on the export's behalf.</summary>
        [XmlIgnore]
        public UserInteractionRequest UserRequest;

        public ExportTypeParametersBase()
        {
        }

        public ExportTypeParametersBase(ForeignDataFileType DataType, string Extention)
        {
            this.DataType = DataType;
            this.Extention = Extention;
        }

        /// <summary>Raw data (when allowed) is read from the input with all its channels, else from the view as displayed.</summary>
        public virtual SimpleExportMode GetSimpleExportMode()
        {
            if (RawDataModeEnabled && RawDataAllowed)
                return SimpleExportMode.ExportFromInput | SimpleExportMode.AllChannels;
            return SimpleExportMode.ExportFromView | SimpleExportMode.DisplayedChannels;
        }

        /// <summary>The extension of the format's files.</summary>
        public string DefaultExtention
        {
            get { return Extention; }
        }

        /// <summary>Where the export goes: to the web EEG service when the program runs for it, else to a file here.</summary>
        public ExportTarget GetTarget(ExternalApplicationMode ExtAppMode)
        {
            if (ExtAppMode == ExternalApplicationMode.WebEEG || ExtAppMode == ExternalApplicationMode.WEBEEG)
                return ExportTarget.Online;
            return ExportTarget.Local;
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
