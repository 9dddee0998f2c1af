/*
 * Submits an issue to a web service over HTTP and converts Issue to and from its XML form.
 * CreateIssue serializes the Issue with ToXmlString, posts it to the host's issues.xml endpoint
 * with the user key in the query string, and reads the reply back with FromXmlString. The
 * custom_fields and custom_field types describe an XML array of named fields, each with an id and
 * a value.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Serialization;
using NLog;

namespace Ralvidor.EEG9
{
    class User_FeedbackManager
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set once in the constructor. The URL is built as HostName followed by "/issues.xml", so
        /// a HostName ending in a slash yields a double slash.
        /// </summary>
        public readonly string HostName = "";
        public readonly string UserKey = "";

        public User_FeedbackManager(string hostname, string key)
        {
            HostName = hostname;
            UserKey = key;
        }

        public Issue CreateIssue(Issue issue, System.Threading.CancellationToken cancellationToken)
        {
            Issue result = null;

            string url = string.Format("{0}/issues.xml?key={1}", HostName, UserKey);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            // A null proxy sends the request directly and bypasses any system proxy settings.
            request.Proxy = null;
            // Timeout (30 s) limits obtaining the request stream and the response;
            // ReadWriteTimeout (5 s) limits each write to or read from those streams.
            request.Timeout = 30000;
            request.ReadWriteTimeout = 5000;
            request.Method = "POST";

            request.ContentType = "application/xml; charset=utf-8";

            // Cancelling the token aborts the request, so a pending GetRequestStream, write or
            // GetResponse throws. A token that is already cancelled runs the callback at once. The
            // registration is removed when this block ends, so cancelling later has no effect.
            using (cancellationToken.Register(delegate {

                if (request != null)
                {
                    request.Abort();
                }

            }))
            {
                string requestString = issue.ToXmlString();
                var bytes = Encoding.UTF8.GetBytes(requestString);
                // ContentLength must be the UTF-8 byte count rather than the string length,
                // because characters outside ASCII take more than one byte.
                request.ContentLength = bytes.Length;

                using (var requestStream = request.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }

                // GetResponse throws a WebException for error status codes, so a rejected issue
                // arrives as an exception rather than a null result.
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    using (Stream myResponseStream = response.GetResponseStream())
                    {
                        if (myResponseStream != null)
                        {
                            using (StreamReader myStreamReader = new StreamReader(myResponseStream))
                            {
                                string retString = myStreamReader.ReadToEnd();
                                // The reply must have an issue root element or deserialization
                                // throws. The returned object carries whatever the server filled
                                // in, such as id.
                                result = Issue.FromXmlString(retString);
                                if (result != null)
                                {
                                    logger.Debug(result.ToString());
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

    }

    /// <summary>
    /// The XmlRoot name makes the root element "issue", and each lowercase property name becomes an
    /// element name as written.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "issue")]
    public class Issue
    {

        public int id { get; set; }

        public string subject { get; set; }

        public string notes { get; set; }

        public string description { get; set; }

        public string project_id { get; set; }

        public trackers tracker_id { get; set; }

        public int parent_issue_id { get; set; }

        public string assigned_to_id { get; set; }



        /// <summary>
        /// Serializes current Issue object into an XML document
        /// </summary>
        /// <returns>string XML value</returns>
        public string ToXmlString()
        {
            string output = string.Empty;

            System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(this.GetType());
            StringBuilder builder = new StringBuilder();
            // With the XML declaration omitted and only an empty prefix in the namespace list, the
            // output begins directly with the issue element and has no xmlns attributes.
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true };
            using (System.Xml.XmlWriter xWriter = System.Xml.XmlWriter.Create(builder, settings))
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("", "");
                xs.Serialize(xWriter, this, ns);
                
            }
            output = builder.ToString();
            return output;

        }

        /// <summary>
        /// Deserializes XML into an Issue object
        /// </summary>
        /// <param name="xml">string XML to deserialize</param>
        /// <returns>the deserialized Issue object</returns>
        public static Issue FromXmlString(string xml)
        {
            Issue result = null;
            using (StringReader sr = new StringReader(xml))
            {
                System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(Issue));
                result = (Issue)xs.Deserialize(sr);
            }
            return result;


        }

    }

    public class custom_fields
    {
        /// <summary>
        /// Serialized as a type attribute with the default value "array", and each list entry
        /// becomes a custom_field child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public string type = "array";

        [System.Xml.Serialization.XmlElement(ElementName = "custom_field")]
        public List<custom_field> CustomField;
    }

    [System.Xml.Serialization.XmlType("custom_field")]
    public class custom_field
    {
        [System.Xml.Serialization.XmlAttribute()]
        public string name { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public int id { get; set; }

        [System.Xml.Serialization.XmlElement]
        public string value { get; set; }
    }
}
