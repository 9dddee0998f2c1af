using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace MediaLibrary.Tools.MessageInspectors
{
    /// <summary>
    /// Signs every request of a client with a WS-Security UsernameToken whose password is sent as
    /// a digest; offset moves the token's creation time to the device's clock.
    /// </summary>
    public class PasswordDigestBehavior : IEndpointBehavior
    {
        public PasswordDigestBehavior(string username, string password, TimeSpan offset)
        {
            Username = username;
            Password = password;
            Offset = offset;
        }

        public string Username { get; private set; }
        public string Password { get; private set; }
        public TimeSpan Offset { get; private set; }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(new PasswordDigestMessageInspector(Username, Password, Offset));
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
