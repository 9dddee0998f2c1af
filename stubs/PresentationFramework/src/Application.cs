// Stand-in for WPF's System.Windows.Application (PresentationFramework), which Mono lacks: only its resource lookup, which reads the WPF resources ("<assembly>.g.resources") that an assembly embeds.
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Resources;

namespace System.Windows
{
    public class Application
    {
        /// <summary>
        /// The resource a relative pack URI names ("/Assembly;component/path"); IOException when
        /// that assembly embeds no such resource.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string uri = uriResource.OriginalString.TrimStart('/');
            int component = uri.IndexOf(";component/", StringComparison.OrdinalIgnoreCase);
            if (component < 0)
                throw new ArgumentException("Not a resource URI: " + uriResource.OriginalString);
            string assemblyName = uri.Substring(0, component), path = uri.Substring(component + ";component/".Length);
            Assembly assembly = Assembly.Load(assemblyName);
            using (Stream resources = assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"))
            {
                if (resources != null)
                {
                    using (ResourceReader reader = new ResourceReader(resources))
                    {
                        foreach (System.Collections.DictionaryEntry entry in reader)
                        {
                            if (string.Equals((string)entry.Key, path, StringComparison.OrdinalIgnoreCase))
                            {
                                Stream stream = entry.Value as Stream;
                                MemoryStream copy = new MemoryStream();
                                stream.CopyTo(copy);
                                copy.Position = 0;
                                return new StreamResourceInfo(copy, null);
                            }
                        }
                    }
                }
            }
            throw new IOException(string.Format("Cannot locate resource '{0}'.", path));
        }
    }
}
