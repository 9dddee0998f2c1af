using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;



namespace Ralvidor.EEG9
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class UserSupportServiceClient : System.ServiceModel.ClientBase<IUserSupportService>, IUserSupportService
    {

        public UserSupportServiceClient()
        {
        }

        public UserSupportServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public UserSupportServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public UserSupportServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public UserSupportServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public ActivationResult Activate(string code, string installation)
        {
            return base.Channel.Activate(code, installation);
        }

        public OperationResult Register(string installationID, string name, string email, object[] pars)
        {
            return base.Channel.Register(installationID, name, email, pars);
        }

        public OperationResult Feedback(FeedbackMessage message)
        {
            return base.Channel.Feedback(message);
        }

        public string SendMessage(string subj, string descr)
        {
            return base.Channel.SendMessage(subj, descr);
        }

        public string GetUrl()
        {
            return base.Channel.GetUrl();
        }
    }
}
