namespace MediaLibraryContracts.ptz {
    using System.Xml.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver20/ptz/wsdl", ConfigurationName="MediaLibraryContracts.ptz.PTZ")]
    public interface PTZ {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver20/ptz/wsdl/GetConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetConfigurationsResponse GetConfigurations(GetConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver20/ptz/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Capabilities")]
        Capabilities GetServiceCapabilities();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver20/ptz/wsdl/ContinuousMove", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ContinuousMoveResponse ContinuousMove(ContinuousMoveRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver20/ptz/wsdl/Stop", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void Stop(string ProfileToken, bool PanTilt, bool Zoom);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver20/ptz/wsdl/GetStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="PTZStatus")]
        PTZStatus GetStatus(string ProfileToken);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface PTZChannel : PTZ, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetConfigurations", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class GetConfigurationsRequest {
        
        public GetConfigurationsRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class GetConfigurationsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver20/ptz/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PTZConfiguration")]
        public PTZConfiguration[] PTZConfiguration;
        
        public GetConfigurationsResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class PTZClient : System.ServiceModel.ClientBase<PTZ>, PTZ {
        
        public PTZClient() {
        }
        
        public PTZClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetConfigurationsResponse PTZ.GetConfigurations(GetConfigurationsRequest request) {
            return base.Channel.GetConfigurations(request);
        }
        
        public PTZConfiguration[] GetConfigurations() {
            GetConfigurationsRequest inValue = new GetConfigurationsRequest();
            GetConfigurationsResponse retVal = ((PTZ)(this)).GetConfigurations(inValue);
            return retVal.PTZConfiguration;
        }
        
        public Capabilities GetServiceCapabilities() {
            return base.Channel.GetServiceCapabilities();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ContinuousMoveResponse PTZ.ContinuousMove(ContinuousMoveRequest request) {
            return base.Channel.ContinuousMove(request);
        }
        
        public void ContinuousMove(string ProfileToken, PTZSpeed Velocity, string Timeout) {
            ContinuousMoveRequest inValue = new ContinuousMoveRequest();
            inValue.ProfileToken = ProfileToken;
            inValue.Velocity = Velocity;
            inValue.Timeout = Timeout;
            ((PTZ)(this)).ContinuousMove(inValue);
        }
        
        public void Stop(string ProfileToken, bool PanTilt, bool Zoom) {
            base.Channel.Stop(ProfileToken, PanTilt, Zoom);
        }
        
        public PTZStatus GetStatus(string ProfileToken) {
            return base.Channel.GetStatus(ProfileToken);
        }
    }
}
