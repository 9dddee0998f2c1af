using System;

namespace Ralvidor.CommonData
{
    /// <summary>The inner state of a channel's filters, kept so a later run starts where this one stopped.</summary>
    [Serializable]
    public class FilterHistoryData
    {
        public double[][] States;
    }
}
