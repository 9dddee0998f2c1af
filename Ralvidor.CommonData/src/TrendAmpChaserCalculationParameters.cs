/*
 * Trend settings holding an amplitude-chase channel list. Clone is inherited from the base's
 * MemberwiseClone, so a copy shares the same Channels object.
 */
using System;
using Ralvidor.CommonData.Trends;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of the amplitude chaser trend.</summary>
    [Serializable]
    public class TrendAmpChaserCalculationParameters : TrendCalculationParameters
    {
        public AmpChaseChannelList Channels = new AmpChaseChannelList();

        public TrendAmpChaserCalculationParameters()
        {
        }

        public TrendAmpChaserCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }
    }
}
