using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Settings of a presenter that plays sound and pictures from play lists and changes them with
    /// the feedback.
    /// </summary>
    [Serializable]
    public class PresenterParametersMediaSwitcher : PresenterParametersCommon
    {
        [XmlAttribute]
        public AudioControlMode AudioMode = AudioControlMode.Fade;

        [XmlAttribute]
        public int AudioEffectID;

        [XmlAttribute]
        public int PictureEffectID;

        /// <summary>The sound's volume range in percent, from below the edge to above it.</summary>
        [XmlAttribute]
        public int VolumeFrom_fixed = 20;

        [XmlAttribute]
        public int VolumeTo = 100;

        /// <summary>The presenter also shows the rest stage, and titles.</summary>
        [XmlAttribute]
        public bool SupportsRest;

        [XmlAttribute]
        public bool SupportsTitle;

        /// <summary>The picture fade range in percent.</summary>
        [XmlAttribute]
        public int FadeFrom = 0;

        [XmlAttribute]
        public int FadeTo = 70;
    }
}
