namespace MediaLibraryContracts.media {
    using System.Xml.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum VideoEncoding {
        
        JPEG,
        
        MPEG4,
        
        H264,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum AudioEncoding {
        
        G711,
        
        G726,
        
        AAC,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum StreamType {
        
        [System.Xml.Serialization.XmlEnumAttribute("RTP-Unicast")]
        RTPUnicast,
        
        [System.Xml.Serialization.XmlEnumAttribute("RTP-Multicast")]
        RTPMulticast,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum TransportProtocol {
        
        UDP,
        
        TCP,
        
        RTSP,
        
        HTTP,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Profile {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public VideoSourceConfiguration VideoSourceConfiguration { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public VideoEncoderConfiguration VideoEncoderConfiguration { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public AudioEncoderConfiguration AudioEncoderConfiguration { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string token { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool @fixed { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoSourceConfiguration {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int UseCount { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string SourceToken { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string token { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoEncoderConfiguration {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int UseCount { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public VideoEncoding Encoding { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public VideoResolution Resolution { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public float Quality { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public VideoRateControl RateControl { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public Mpeg4Configuration MPEG4 { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public H264Configuration H264 { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string token { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoResolution {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int Width { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int Height { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoRateControl {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int FrameRateLimit { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int EncodingInterval { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int BitrateLimit { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Mpeg4Configuration {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int GovLength { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class H264Configuration {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int GovLength { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class AudioEncoderConfiguration {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int UseCount { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public AudioEncoding Encoding { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int Bitrate { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int SampleRate { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string token { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class StreamSetup {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public StreamType Stream { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public Transport Transport { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Transport {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public TransportProtocol Protocol { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public Transport Tunnel { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class MediaUri {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Uri { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool InvalidAfterConnect { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool InvalidAfterReboot { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string Timeout { get; set; }
    }
}
