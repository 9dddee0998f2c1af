using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TaldaNor.Common.Tools {
    /// <summary>
    /// Reads the "Value" attribute of child elements chosen by their "ID" attribute.
    /// </summary>
    public static class XElementExtensions {
        /// <summary>
        /// The trimmed value of the first child with this ID; empty when there is none.
        /// </summary>
        public static string GetValueByID(this XElement element, string id) {
            return GetValuesByID(element, id).FirstOrDefault() ?? string.Empty;
        }

        public static IEnumerable<string> GetValuesByID(this XElement element, string id) {
            return element.Elements()
                .Where(e => (string)e.Attribute("ID") == id && e.Attribute("Value") != null)
                .Select(e => e.Attribute("Value").Value.Trim());
        }
    }
}
