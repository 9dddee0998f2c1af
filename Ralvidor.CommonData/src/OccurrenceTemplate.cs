using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A kind of occurrence (event mark) the user sets on the record: text, colours (ARGB),
    /// drawing style and layer; kept in the occurrence template library.
    /// </summary>
    [Serializable]
    public class OccurrenceTemplate : LibraryItem
    {
        [XmlAttribute]
        public int ID = -1;

        [XmlAttribute]
        public GlobalOccurrenceType GlobalType;

        [XmlAttribute]
        public string Text;

        [XmlAttribute]
        public uint TextColor;

        [XmlAttribute]
        public uint BackColor;

        [XmlAttribute]
        public uint FrameColor;

        [XmlAttribute]
        public OccurrenceDisplayStyle DispStyle;

        [XmlAttribute]
        public int Layer;

        /// <summary>1 when the occurrence marks an interval rather than a point.</summary>
        [XmlAttribute]
        public int IntervalPresent;

        /// <summary>The template is offered only in biofeedback mode.</summary>
        [XmlAttribute]
        public bool BioFeedbackModeRestriction;

        public OccurrenceLinkRestrictions LinkRestrictions;

        public override object Clone()
        {
            OccurrenceTemplate result = (OccurrenceTemplate)base.Clone();
            if (LinkRestrictions != null) result.LinkRestrictions = (OccurrenceLinkRestrictions)LinkRestrictions.Clone();
            return result;
        }
    }
}
