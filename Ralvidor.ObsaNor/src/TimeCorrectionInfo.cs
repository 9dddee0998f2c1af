using System;
using Ralvidor.CommonData;
using System.Xml.Serialization;

namespace Ralvidor.ObsaNor
{  
    /// <summary>
    /// This class contains all correction infrormation used by RALVIDOR Upload Server
    /// </summary>
    [Serializable]
    public class TimeCorrectionInfo : ICloneable
    {
        /// <summary>
        /// The sampling frequency
        /// </summary>
        [XmlAttribute(AttributeName = "SamplingFrequency")]
        public int SamplingFrequency;

        /// <summary>
        /// The user settings connected with time correction
        /// </summary>
        [XmlElement(ElementName = "Settings")]
        public TimeCorrectionSettings Settings;
        /// <summary>
        /// The tick corresponding to zero time of block / session in the input system of time. Defines the bias between internal input system time (usually starting from zero) and system time of the computer
        /// </summary>
        [XmlAttribute(AttributeName = "InputTicks")]
        public long InputTicks;

         /// <summary>
         ///  The tick corresponding to zero time of block / session in the system of the receiving server. Defines the bias between internal server system time (usually starting from zero) and corrected time of the computer
         /// </summary>
        [XmlAttribute(AttributeName = "RecordedTicks")]
        public long RecordedTicks;
        
        /// <summary>
        /// The property signifies that normalization is complete and no further information has to added to the block. 
        /// </summary>
        [XmlAttribute(AttributeName = "Complete")]
        public bool Complete;

        /// <summary>
        /// The interface for queue of time nodes which describes correction. 
        /// </summary>
        [XmlElement(ElementName = "Nodes")]
        public TimeCorrectionNodeList<TimeNode> Nodes;

        /// <summary>
        /// Not serialized, so after deserialization NodesEx stays null until ValidateNodesEx
        /// creates it.
        /// </summary>
        [XmlIgnore]
        public TimeCorrectionNodeList<TimeNodeEx> NodesEx;

        public void UpdateSettings(TimeCorrectionSettings Settings)
        {
            this.Settings = Settings; 

        }
        public TimeCorrectionInfo()
        {
            
        }
        public TimeCorrectionInfo(int SamplingFrequency)
        {
            this.SamplingFrequency = SamplingFrequency;
        }
        /// <summary>
        /// The method performs validation and in case of errors the reset of the class context. 
        /// </summary>
        public void Validate()
        {
            ValidateNodes();
            ValidateNodesEx();
        }
        /// <summary>
        /// The method performs validation and in case of errors the reset of the TimeNode list context.
        /// </summary>
        public void ValidateNodes()
        {

            if (Nodes == null)
                Nodes = new TimeCorrectionNodeList<TimeNode>();

            Nodes.Validate(SamplingFrequency);
        }
        /// <summary>
        /// The method performs validation and in case of errors the reset of the TimeNodeEx list content.
        /// </summary>
        public void ValidateNodesEx()
        {

            if (NodesEx == null)
                NodesEx = new TimeCorrectionNodeList<TimeNodeEx>();
            NodesEx.Validate(SamplingFrequency);
        }

        /// <summary>
        /// Deep-copies the node lists and the settings. All other fields are copied memberwise.
        /// </summary>
        public object Clone()
        {
            TimeCorrectionInfo Info =
            (this.MemberwiseClone() as TimeCorrectionInfo);
            if(Nodes !=null)
            Info.Nodes = Nodes.Clone() as TimeCorrectionNodeList<TimeNode>;
            else Info.Nodes = null;
            if (NodesEx != null)
                Info.NodesEx = NodesEx.Clone() as TimeCorrectionNodeList<TimeNodeEx>;
            else Info.NodesEx = null;
            if (Settings != null)
                Info.Settings = Settings.Clone() as TimeCorrectionSettings;
            else Info.Settings = null;
            return Info;
            
        }
    }
}
