using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A biofeedback protocol: the tests a session runs; kept in the protocol library.
    /// </summary>
    [Serializable]
    public class BioProtocol : LibraryItem
    {
        [XmlElement("Test")]
        public List<BioProtocolTest> TestList;

        /// <summary>With the Name rule, protocols of different names differ.</summary>
        public bool Compare(BioProtocol other, ItemCompareRules rules)
        {
            if (other == null) return false;
            if ((rules & ItemCompareRules.Name) > 0 && Parameters.Name != other.Parameters.Name) return false;
            return true;
        }
    }
}
