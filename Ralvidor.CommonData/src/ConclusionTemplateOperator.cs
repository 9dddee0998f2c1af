/*
 * Holds one template operator as a code and an optional action text, both XML attributes. Clone
 * also clones a nested ActionOperator when one is set, so a copy has its own chain.
 */
using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// An operator of a conclusion template entry; a branch carries the operator it jumps with.
    /// </summary>
    [Serializable]
    public class ConclusionTemplateOperator : ICloneable
    {
        [XmlAttribute]
        public OperatorCode Code;

        [XmlAttribute]
        public string Action;

        /// <summary>
        /// With no attribute given, XmlSerializer writes this field as a child element.
        /// </summary>
        public ConclusionTemplateOperator ActionOperator;

        public ConclusionTemplateOperator()
        {
        }

        public ConclusionTemplateOperator(OperatorCode Code, string Action = null)
        {
            this.Code = Code;
            this.Action = Action;
        }

        public object Clone()
        {
            ConclusionTemplateOperator result = (ConclusionTemplateOperator)MemberwiseClone();
            // Without this step the copy would share the nested operator with the source.
            if (ActionOperator != null) result.ActionOperator = (ConclusionTemplateOperator)ActionOperator.Clone();
            return result;
        }
    }
}
