using System;
using System.ServiceModel;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// The channel a started program reports through to the plug-in that started it. Faults carry
    /// the host's error code.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(string[]))]
    public interface ICommunicationService
    {
        [OperationContract]
        [FaultContract(typeof(uint))]
        void SendTextMessage(Guid context, string message, object[] param);

        [OperationContract]
        [FaultContract(typeof(uint))]
        void SendData(Guid context, string contentType, byte[] data);

        [OperationContract]
        [FaultContract(typeof(uint))]
        void UploadContent(UploadStreamMessage content);

        [OperationContract]
        [FaultContract(typeof(uint))]
        void UploadData(DataInfo request);
    }
}
