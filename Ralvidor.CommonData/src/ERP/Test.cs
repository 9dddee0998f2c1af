/*
 * A named test whose trials serialize as repeated Trial elements directly inside it, with no
 * wrapping element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData.ERP
{
    /// <summary>One evoked-potential test of a document.</summary>
    [Serializable]
    public class Test
    {
        public string Name;

        [XmlElement("Trial")]
        public List<Trial> Trials = new List<Trial>();
    }
}
