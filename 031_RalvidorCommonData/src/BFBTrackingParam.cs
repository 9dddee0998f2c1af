using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A line of the biofeedback graph: what it tracks, its colour (ARGB), its width or level
    /// value, and where it shows.
    /// </summary>
    [Serializable]
    public class BFBTrackingParam : ICloneable
    {
        [XmlAttribute]
        public BFBTrackingType Type;

        [XmlAttribute]
        public float Value;

        [XmlAttribute]
        public uint Color;

        [XmlAttribute]
        public BFBTrackingParamFlags Flags;

        public BFBTrackingParam()
        {
        }

        public BFBTrackingParam(BFBTrackingType Type, uint Color, BFBTrackingParamFlags Flags)
            : this(Type, 0, Color, Flags)
        {
        }

        public BFBTrackingParam(BFBTrackingType Type, float Value, uint Color, BFBTrackingParamFlags Flags)
        {
            this.Type = Type;
            this.Value = Value;
            this.Color = Color;
            this.Flags = Flags;
        }

        /// <summary>False for a line of an unknown type.</summary>
        public bool Validate()
        {
            return Enum.IsDefined(typeof(BFBTrackingType), Type);
        }

        /// <summary>The line's curve under the name the biofeedback trend reads.</summary>
        [XmlIgnore]
        public BFBTrackingType ParamType
        {
            get { return Type; }
        }

        /// <summary>The line shows where it is visible and no artefact is marked; the raw value only in test mode.</summary>
        public bool Available(bool InputMode, bool TestMode, bool ArtefactMode)
        {
            if (ArtefactMode || (Flags & BFBTrackingParamFlags.Visible) == 0) return false;
            return Type != BFBTrackingType.RawValue || TestMode;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
