using System;
using System.ServiceModel;
using System.Xml.Serialization;

namespace MediaLibraryContracts.deviceio
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.onvif.org/ver10/schema")]
  public enum AudioEncoding
  {
    G711,
    G726,
    AAC,
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.onvif.org/ver10/schema")]
  public enum AutoFocusMode
  {
    AUTO,
    MANUAL,
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.onvif.org/ver10/schema")]
  public enum BacklightCompensationMode
  {
    OFF,
    ON,
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.onvif.org/ver10/schema")]
  public enum CapabilityCategory
  {
    All,
    Analytics,
    Device,
    Events,
    Imaging,
    Media,
    PTZ,
  }
}
