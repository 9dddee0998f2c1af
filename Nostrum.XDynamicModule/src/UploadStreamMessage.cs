using System;
using System.IO;
using System.ServiceModel;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// Streamed content of one examination context.
    /// </summary>
    [MessageContract]
    public class UploadStreamMessage
    {
        [MessageHeader]
        public Guid Context;

        [MessageHeader]
        public string ContentType;

        [MessageBodyMember]
        public Stream DataStream;
    }
}
