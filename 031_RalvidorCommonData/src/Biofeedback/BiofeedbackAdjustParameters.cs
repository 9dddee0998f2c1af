using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData.Biofeedback
{
    /// <summary>
    /// How the biofeedback adjustment is shown to the operator.
    /// </summary>
    [Serializable]
    public class BiofeedbackAdjustParameters : ICloneable
    {
        [XmlAttribute]
        public bool ShowResponse = true;

        public void SetDefaults()
        {
            ShowResponse = true;
        }

        public void Validate()
        {
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
