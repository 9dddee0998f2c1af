using System;
using System.IO;
using System.ServiceModel;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// A streamed file sent for one examination context.
    /// </summary>
    [MessageContract]
    public class DataInfo
    {
        [MessageHeader]
        public Guid Context;

        [MessageHeader]
        public string FileName;

        [MessageHeader]
        public long Length;

        [MessageBodyMember]
        public Stream ByteStream;
    }
}
