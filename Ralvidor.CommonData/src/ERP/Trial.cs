using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData.ERP
{
    /// <summary>
    /// One trial of an evoked-potential test: its length (ms), the label its presentations are
    /// marked with, and the stimuli presented in it (pictures, sounds, texts).
    /// </summary>
    [Serializable]
    public class Trial
    {
        [XmlAttribute]
        public string ID;

        [XmlAttribute]
        public int Exposition;

        [XmlAttribute]
        public int Label;

        [XmlElement("Image")]
        public List<Stimulus> Images = new List<Stimulus>();

        [XmlElement("Sound")]
        public List<Stimulus> Sounds = new List<Stimulus>();

        [XmlElement("Text")]
        public List<Stimulus> Texts = new List<Stimulus>();
    }
}
