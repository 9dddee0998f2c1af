namespace MediaLibraryContracts.imaging {
    using System.Xml.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class ImagingSettings20 {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public float Brightness { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public float ColorSaturation { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public float Contrast { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public float Sharpness { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class ImagingOptions20 {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public FloatRange Brightness { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public FloatRange ColorSaturation { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public FloatRange Contrast { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public FloatRange Sharpness { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class FloatRange {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public float Min { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public float Max { get; set; }
    }
}
