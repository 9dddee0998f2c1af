using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

//внутренняя видимость в пределах сборки
namespace MediaLibrary.Tools.EndpointBehaviors
{
    /// <summary>
    /// Both hooks pass messages through unchanged; BeforeSendRequest returns null, so
    /// AfterReceiveReply gets a null correlation state.
    /// </summary>
    class ExceptionHandlingMessageInspector : IClientMessageInspector
    {
        //Enables inspection or modification of a message after a reply message is received but prior 
        //to passing it back to the client application
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        //Enables inspection or modification of a message before a request message is sent to a service.
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            return null;
        }
    }
}
