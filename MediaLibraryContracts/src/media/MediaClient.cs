namespace MediaLibraryContracts.media {
    using System.Xml.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/media/wsdl", ConfigurationName="MediaLibraryContracts.media.Media")]
    public interface Media {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetProfiles", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetProfilesResponse GetProfiles(GetProfilesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetStreamUri", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="MediaUri")]
        MediaUri GetStreamUri(StreamSetup StreamSetup, string ProfileToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetSnapshotUri", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="MediaUri")]
        MediaUri GetSnapshotUri(string ProfileToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/SetSynchronizationPoint", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SetSynchronizationPoint(string ProfileToken);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface MediaChannel : Media, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProfiles", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetProfilesRequest {
        
        public GetProfilesRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProfilesResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetProfilesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Profiles")]
        public Profile[] Profiles;
        
        public GetProfilesResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class MediaClient : System.ServiceModel.ClientBase<Media>, Media {
        
        public MediaClient() {
        }
        
        public MediaClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetProfilesResponse Media.GetProfiles(GetProfilesRequest request) {
            return base.Channel.GetProfiles(request);
        }
        
        public Profile[] GetProfiles() {
            GetProfilesRequest inValue = new GetProfilesRequest();
            GetProfilesResponse retVal = ((Media)(this)).GetProfiles(inValue);
            return retVal.Profiles;
        }
        
        public MediaUri GetStreamUri(StreamSetup StreamSetup, string ProfileToken) {
            return base.Channel.GetStreamUri(StreamSetup, ProfileToken);
        }
        
        public MediaUri GetSnapshotUri(string ProfileToken) {
            return base.Channel.GetSnapshotUri(ProfileToken);
        }
        
        public void SetSynchronizationPoint(string ProfileToken) {
            base.Channel.SetSynchronizationPoint(ProfileToken);
        }
    }
}
