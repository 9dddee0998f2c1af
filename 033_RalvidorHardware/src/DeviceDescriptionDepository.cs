using System;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// Keeps the descriptions of the devices met so far.
    /// </summary>
    [Serializable]
    public class DeviceDescriptionDepository : ICloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
