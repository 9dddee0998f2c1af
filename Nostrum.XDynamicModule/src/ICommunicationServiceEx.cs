using System.ServiceModel;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// The channel EEGStudio serves for other programs: connect, post and send commands.
    /// </summary>
    [ServiceContract]
    public interface ICommunicationServiceEx
    {
        [OperationContract]
        object Connect(string id, params object[] args);

        [OperationContract]
        void Disconnect();

        [OperationContract]
        void PostMessage(string command, params object[] args);

        [OperationContract]
        object SendMessage(string command, params object[] args);
    }
}
