using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// The rules a biofeedback test rewards.
    /// </summary>
    [Serializable]
    public class BioTestFormula
    {
        [XmlElement("Item")]
        public List<BioTestFormulaItem> Items = new List<BioTestFormulaItem>();
    }
}
