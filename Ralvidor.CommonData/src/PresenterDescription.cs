using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A biofeedback presenter as the presenter library keeps it: its kind, the game assembly and
    /// configuration it came from, and its settings.
    /// </summary>
    [Serializable]
    public class PresenterDescription : LibraryItem
    {
        [XmlAttribute]
        public BioFeedbackPresenterType PType;

        [XmlAttribute]
        public bool Active;

        /// <summary>Cleared for entries hidden outside test mode; worked out on each library check.</summary>
        [XmlIgnore]
        public bool Allowed = true;

        [XmlAttribute]
        public string ItemName;

        /// <summary>The game assembly, full path; null for the built-in presenters.</summary>
        [XmlAttribute]
        public string AssemblyFile;

        /// <summary>The game configuration (.cfg) the entry was made from, and its version line.</summary>
        [XmlAttribute]
        public string SourceConfigurationFileName;

        [XmlAttribute]
        public int SourceConfigurationVersion;

        public PresenterParametersCommon PresenterParameters;

        private Image externalThumbnail;

        /// <summary>The thumbnail a game brought, from the library folder the entry lies in; null for the built-in ones.</summary>
        [XmlIgnore]
        public Image ExternalThumbnail
        {
            get
            {
                if (externalThumbnail == null && Parameters != null && !string.IsNullOrEmpty(Parameters.Thumbnail)
                    && !string.IsNullOrEmpty(BaseLibraryPath) && !string.IsNullOrEmpty(Parameters.CompactFileName))
                {
                    string file = Path.Combine(Path.Combine(BaseLibraryPath, Path.GetDirectoryName(Parameters.CompactFileName)), Parameters.Thumbnail);
                    if (File.Exists(file))
                    {
                        using (var stream = File.OpenRead(file))
                            externalThumbnail = new Bitmap(Image.FromStream(stream));
                    }
                }
                return externalThumbnail;
            }
        }

        /// <summary>Allowed, and its game assembly (if any) is there (a game's configuration sets no Active).</summary>
        [XmlIgnore]
        public bool Available
        {
            get { return Allowed && (string.IsNullOrEmpty(AssemblyFile) || File.Exists(AssemblyFile)); }
        }

        /// <summary>The game's resource file: the XML beside its configuration, same name.</summary>
        public string GetResourceFile()
        {
            if (string.IsNullOrEmpty(SourceConfigurationFileName)) return null;
            return Path.ChangeExtension(SourceConfigurationFileName, ".xml");
        }

        public void UpdateThumbnail()
        {
            if (Parameters != null && string.IsNullOrEmpty(Parameters.Thumbnail))
                Parameters.Thumbnail = "BosType_05_32";
        }

        /// <summary>The settings class a presenter of the kind works with.</summary>
        public static Type GetParametersType(BioFeedbackPresenterType PType)
        {
            switch (PType)
            {
                case BioFeedbackPresenterType.PresenterRest: return typeof(PresenterParametersCommon);
                case BioFeedbackPresenterType.PresenterAudio:
                case BioFeedbackPresenterType.PresenterBars: return typeof(PresenterParametersFileList1);
                case BioFeedbackPresenterType.PresenterBarsWithAudio: return typeof(PresenterParametersAudioWithBar);
                case BioFeedbackPresenterType.PresenterSlideShow: return typeof(PresenterParametersFileList2);
                case BioFeedbackPresenterType.PresenterScreenFader: return typeof(PresenterParametersScreenFader);
                case BioFeedbackPresenterType.PresenterIncreasingMediaPlayer:
                case BioFeedbackPresenterType.PresenterZukor:
                case BioFeedbackPresenterType.GameExercise: return typeof(PresenterParametersGame);
                case BioFeedbackPresenterType.PresenterMediaSwitcher: return typeof(PresenterParametersVideoPlayer);
            }
            return typeof(PresenterParametersMediaSwitcher);
        }

        /// <summary>Gives the entry settings of the class its kind needs when it has none or others.</summary>
        public override void ValidateParameters()
        {
            Type required = GetParametersType(PType);
            if (PresenterParameters == null || !required.IsInstanceOfType(PresenterParameters))
                PresenterParameters = (PresenterParametersCommon)Activator.CreateInstance(required);
        }

        public override object Clone()
        {
            var clone = (PresenterDescription)base.Clone();
            if (PresenterParameters != null) clone.PresenterParameters = (PresenterParametersCommon)PresenterParameters.Clone();
            return clone;
        }

        public override string ToString()
        {
            return Parameters != null && !string.IsNullOrEmpty(Parameters.Name) ? Parameters.Name : PType.ToString();
        }
    }
}
