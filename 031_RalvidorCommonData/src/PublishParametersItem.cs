using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Publication settings of one publication type.
    /// </summary>
    [Serializable]
    public class PublishParametersItem : ICloneable
    {
        public const float ZoomFactorMin = 10f;
        public const float ZoomFactorMax = 400f;

        [XmlAttribute]
        public PublishParametersType SetType;

        [XmlAttribute]
        public PublishParametersFlags Flags;

        [XmlAttribute]
        public float ZoomFactor = 100f;

        [XmlAttribute]
        public bool TrendSubTitleEnabled = true;

        public PublishParametersItem()
        {
        }

        public PublishParametersItem(PublishParametersType SetType)
        {
            this.SetType = SetType;
        }

        public void Validate()
        {
            CommonProc.Ensure(ref ZoomFactor, ZoomFactorMin, ZoomFactorMax);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
