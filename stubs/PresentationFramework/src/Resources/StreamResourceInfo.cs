// Stand-in for WPF's System.Windows.Resources.StreamResourceInfo (PresentationFramework), which Mono lacks: a resource's stream and content type.
using System.IO;

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream, string contentType)
        {
            Stream = stream;
            ContentType = contentType;
        }

        public Stream Stream { get; private set; }

        public string ContentType { get; private set; }
    }
}
