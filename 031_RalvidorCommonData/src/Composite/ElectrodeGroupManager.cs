using System;

namespace Ralvidor.CommonData.Composite
{
    /// <summary>
    /// Keeps the user's electrode groups.
    /// </summary>
    [Serializable]
    public class ElectrodeGroupManager : ICloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
