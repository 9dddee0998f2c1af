/*
 * Holds one labelled entry of a conclusion template as XML attributes plus a list of Operator
 * elements. Clone copies the fields, then gives the copy its own list of cloned operators, so
 * editing a copy's operators leaves the source untouched.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A labelled entry of a conclusion template: its operators, or the RTF file it stands for.
    /// </summary>
    [Serializable]
    public class ConclusionTemplateEntry : ICloneable
    {
        [XmlAttribute]
        public string Label;

        [XmlAttribute]
        public string FileName;

        [XmlAttribute]
        public bool AutoPunctEnabled;

        [XmlAttribute]
        public bool MultiEnabled;

        [XmlElement("Operator")]
        public List<ConclusionTemplateOperator> Operators = new List<ConclusionTemplateOperator>();

        public ConclusionTemplateEntry()
        {
        }

        public ConclusionTemplateEntry(string Label)
        {
            this.Label = Label;
        }

        public object Clone()
        {
            ConclusionTemplateEntry result = (ConclusionTemplateEntry)MemberwiseClone();
            // MemberwiseClone shares the list reference, so the copy needs a fresh list before
            // each operator is cloned into it.
            result.Operators = new List<ConclusionTemplateOperator>();
            foreach (ConclusionTemplateOperator o in Operators) result.Operators.Add((ConclusionTemplateOperator)o.Clone());
            return result;
        }
    }
}
