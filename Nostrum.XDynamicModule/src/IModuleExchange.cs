using System;
using System.IO;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// The host side a plug-in reports to: messages, data and files about one examination context.
    /// </summary>
    public interface IModuleExchange
    {
        void ProcessMessage(Guid context, string command, object[] param);

        void TransferData(Guid context, string contentType, Stream dataStream);

        void TransferFile(Guid context, string fileName, Stream dataStream, long initialSize);

        void WriteLog(string msg);
    }
}
