/*
 * Caches one XmlSerializer per type in a shared dictionary, building it on its first request;
 * CloneService and SerializeObject both go through this cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Ralvidor.CommonData.XmlSerialization
{
    /// <summary>
    /// Keeps one XmlSerializer a type, since building one is slow.
    /// </summary>
    public static class XmlSerializerService
    {
        private static readonly Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer>();

        public static XmlSerializer GetXmlSerializer(Type type)
        {
            // The lock keeps concurrent callers from both adding the same type, which
            // Dictionary.Add would reject, and from corrupting the dictionary.
            lock (serializers)
            {
                XmlSerializer serializer;
                if (!serializers.TryGetValue(type, out serializer))
                {
                    serializer = new XmlSerializer(type);
                    serializers.Add(type, serializer);
                }
                return serializer;
            }
        }

        public static XmlSerializer GetXmlSerializer<T>()
        {
            return GetXmlSerializer(typeof(T));
        }

        public static string SerializeObject(object value)
        {
            using (var writer = new StringWriter())
            {
                // Serializes by the value's runtime type, so a derived object writes its own
                // members.
                GetXmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}
