using System;
using System.Xml.Serialization;
using Ralvidor.CommonData.PlayList;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Settings every presenter has: the play lists of its sound and pictures, and of the rest
    /// shown with it (secondary). The rest presenter keeps only these.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(PresenterParametersMediaSwitcher))]
    [XmlInclude(typeof(PresenterParametersFileList1))]
    [XmlInclude(typeof(PresenterParametersFileList2))]
    [XmlInclude(typeof(PresenterParametersGame))]
    [XmlInclude(typeof(PresenterParametersVideoPlayer))]
    [XmlInclude(typeof(PresenterParametersScreenFader))]
    [XmlInclude(typeof(PresenterParametersAudioWithBar))]
    public class PresenterParametersCommon : ICloneable, IFilePlayListSupported2
    {
        /// <summary>Shows the stage banner over the rest presenter.</summary>
        [XmlAttribute]
        public bool ShowStageBanner = true;

        /// <summary>The rest settings are edited together with the presenter's own.</summary>
        [XmlAttribute]
        public bool RestSettingsIntergated;

        /// <summary>Calibration is shown with the rest settings.</summary>
        [XmlAttribute]
        public bool ClibrationSettingsInhertedFromRest = true;

        [XmlAttribute]
        public PresenterSettingsFlags Flags { get; set; } = PresenterSettingsFlags.Audio | PresenterSettingsFlags.Picture;

        [XmlAttribute]
        public PresenterSettingsFlags SecondaryFlags { get; set; } = PresenterSettingsFlags.Audio | PresenterSettingsFlags.Picture;

        public FilePlayListParameters AudioPlayList { get; set; } = new FilePlayListParameters(PlayListType.AudioList);
        public FilePlayListParameters PicturePlayList { get; set; } = new FilePlayListParameters(PlayListType.PictureList);
        public FilePlayListParameters SecondaryAudioPlayList { get; set; } = new FilePlayListParameters(PlayListType.AudioList) { Active = false };
        public FilePlayListParameters SecondaryPicturePlayList { get; set; } = new FilePlayListParameters(PlayListType.PictureList) { Active = false };

        /// <summary>Takes the presenter's secondary (rest) play lists over, so the rest settings edit them.</summary>
        public void InheritSecondaryPlayLists(PresenterParametersCommon Pars)
        {
            if (Pars == null) return;
            if (Pars.SecondaryAudioPlayList != null) SecondaryAudioPlayList = (FilePlayListParameters)Pars.SecondaryAudioPlayList.Clone();
            if (Pars.SecondaryPicturePlayList != null) SecondaryPicturePlayList = (FilePlayListParameters)Pars.SecondaryPicturePlayList.Clone();
        }

        public virtual object Clone()
        {
            var clone = (PresenterParametersCommon)MemberwiseClone();
            clone.AudioPlayList = (FilePlayListParameters)AudioPlayList?.Clone();
            clone.PicturePlayList = (FilePlayListParameters)PicturePlayList?.Clone();
            clone.SecondaryAudioPlayList = (FilePlayListParameters)SecondaryAudioPlayList?.Clone();
            clone.SecondaryPicturePlayList = (FilePlayListParameters)SecondaryPicturePlayList?.Clone();
            return clone;
        }
    }
}
