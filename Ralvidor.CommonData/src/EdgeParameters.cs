/*
 * One threshold of a graded scale. Value, width and state are XML attributes, and the colour is a
 * child element. Clone copies the colour too.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// One threshold of a graded scale: from EdgeFromValue upwards lines take this colour and width.
    /// </summary>
    [Serializable]
    public class EdgeParameters : ICloneable
    {
        /// <summary>Values of EnabledState.</summary>
        public static class EnabledStates
        {
            public const int Disabled = 0;
            public const int Enabled = 1;
        }

        [XmlAttribute]
        public double EdgeFromValue;

        public ColorStorage Color = new ColorStorage();

        [XmlAttribute]
        public float WidenessFactor;

        [XmlAttribute]
        public int EnabledState;

        public EdgeParameters()
        {
        }

        /// <summary>
        /// The float threshold widens to double. EnabledState keeps its default 0, which is
        /// Disabled.
        /// </summary>
        public EdgeParameters(float EdgeFromValue, Color color, float WidenessFactor)
        {
            this.EdgeFromValue = EdgeFromValue;
            this.Color = new ColorStorage(color);
            this.WidenessFactor = WidenessFactor;
        }

        public object Clone()
        {
            // MemberwiseClone would share the ColorStorage, so the colour is cloned separately to
            // keep the copy independent.
            EdgeParameters result = (EdgeParameters)MemberwiseClone();
            result.Color = (ColorStorage)Color.Clone();
            return result;
        }
    }
}
