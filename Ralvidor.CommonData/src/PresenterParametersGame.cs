using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Settings of a game presenter: the game's difficulty, gauge and sound.
    /// </summary>
    [Serializable]
    public class PresenterParametersGame : PresenterParametersFileList2
    {
        /// <summary>The game takes a difficulty and a sound volume (both 0..1000).</summary>
        [XmlAttribute]
        public bool DifficultySupported = true;

        [XmlAttribute]
        public bool AudioSFXVolumeSupported = true;

        [XmlAttribute]
        public int Difficulty = 500;

        /// <summary>1 shows the game's own feedback gauge.</summary>
        [XmlAttribute]
        public int FactorGaugeMode = 1;

        [XmlAttribute]
        public int Volume = 1000;

        [XmlAttribute]
        public bool Mute;
    }
}
