using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Describes a trend kind for the trend menus: its kind and the title of its slot.
    /// </summary>
    [Serializable]
    public class TrendDescription : LibraryItem
    {
        public TrendKind Kind = new TrendKind();

        [XmlAttribute]
        public string SlotTitle;

        public override void CheckAfterDeserialization()
        {
            if (Kind == null) Kind = new TrendKind();
        }

        public override object Clone()
        {
            TrendDescription result = (TrendDescription)base.Clone();
            result.Kind = (TrendKind)Kind.Clone();
            return result;
        }
    }
}
