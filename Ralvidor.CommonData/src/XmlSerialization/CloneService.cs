/*
 * Deep-copies an object by writing it to XML in memory and reading it back.
 */
using System.IO;

namespace Ralvidor.CommonData.XmlSerialization
{
    /// <summary>
    /// Deep copy through an XML round trip.
    /// </summary>
    public static class CloneService
    {
        public static void Clone<T>(T source, out T copy)
        {
            var serializer = XmlSerializerService.GetXmlSerializer(source.GetType());
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, source);
                // Rewinds the stream so the reader starts at the XML just written.
                stream.Position = 0;
                copy = (T)serializer.Deserialize(stream);
            }
        }
    }
}
