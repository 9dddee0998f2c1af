using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of one trend kind.</summary>
    [Serializable]
    public class TrendKindParameters
    {
        public RequiredChannelMode ChannelMode;
        public bool PartialRepeaterEnabled;
    }
}
