namespace MediaLibraryContracts.ptz {
    using System.Xml.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum MoveStatus {
        
        IDLE,
        
        MOVING,
        
        UNKNOWN,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Capabilities {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EFlip { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Reverse { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZSpeed {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public Vector2D PanTilt { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public Vector1D Zoom { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZVector {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public Vector2D PanTilt { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public Vector1D Zoom { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Vector2D {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float x { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float y { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string space { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Vector1D {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float x { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string space { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZStatus {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public PTZVector Position { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public PTZMoveStatus MoveStatus { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string Error { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public System.DateTime UtcTime { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZMoveStatus {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public MoveStatus PanTilt { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public MoveStatus Zoom { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZConfiguration {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int UseCount { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string NodeToken { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public PanTiltLimits PanTiltLimits { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public ZoomLimits ZoomLimits { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string token { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PanTiltLimits {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public Space2DDescription Range { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class ZoomLimits {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public Space1DDescription Range { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Space2DDescription {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string URI { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public FloatRange XRange { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public FloatRange YRange { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Space1DDescription {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string URI { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public FloatRange XRange { get; set; }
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
