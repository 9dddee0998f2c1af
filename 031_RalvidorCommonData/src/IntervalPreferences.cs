using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// User choices for the intervals a calculation or export takes.
    /// </summary>
    [Serializable]
    public class IntervalPreferences : ICloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
