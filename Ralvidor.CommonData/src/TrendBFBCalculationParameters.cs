using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of the biofeedback trend.</summary>
    [Serializable]
    public class TrendBFBCalculationParameters : TrendChaserCalculationParameters
    {
        /// <summary>The biofeedback values the trend follows, taken from the biofeedback settings at each calculation.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.List<BFBTrackingParam> TrackingParamList_;

        public TrendBFBCalculationParameters()
        {
        }

        public TrendBFBCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }
    }
}
