using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Settings of the video player presenter.
    /// </summary>
    [Serializable]
    public class PresenterParametersVideoPlayer : PresenterParametersGame
    {
        /// <summary>The picture fade range as the player takes it: FadeFrom in the low word, FadeTo in the high.</summary>
        public uint GetFactorBoundsCode()
        {
            return (uint)(FadeFrom & 0xFFFF) | ((uint)(FadeTo & 0xFFFF) << 16);
        }
    }
}
