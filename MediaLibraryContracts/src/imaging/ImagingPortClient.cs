namespace MediaLibraryContracts.imaging {
    using System.Xml.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver20/imaging/wsdl", ConfigurationName="MediaLibraryContracts.imaging.ImagingPort")]
    public interface ImagingPort {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver20/imaging/wsdl/GetImagingSettings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="ImagingSettings")]
        ImagingSettings20 GetImagingSettings(string VideoSourceToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver20/imaging/wsdl/SetImagingSettings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SetImagingSettings(string VideoSourceToken, ImagingSettings20 ImagingSettings, bool ForcePersistence);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver20/imaging/wsdl/GetOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="ImagingOptions")]
        ImagingOptions20 GetOptions(string VideoSourceToken);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ImagingPortChannel : ImagingPort, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ImagingPortClient : System.ServiceModel.ClientBase<ImagingPort>, ImagingPort {
        
        public ImagingPortClient() {
        }
        
        public ImagingPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public ImagingSettings20 GetImagingSettings(string VideoSourceToken) {
            return base.Channel.GetImagingSettings(VideoSourceToken);
        }
        
        public void SetImagingSettings(string VideoSourceToken, ImagingSettings20 ImagingSettings, bool ForcePersistence) {
            base.Channel.SetImagingSettings(VideoSourceToken, ImagingSettings, ForcePersistence);
        }
        
        public ImagingOptions20 GetOptions(string VideoSourceToken) {
            return base.Channel.GetOptions(VideoSourceToken);
        }
    }
}
