using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Common base of the media device settings.
    /// </summary>
    [Serializable]
    public class MediaDeviceParametersBase : ICloneable
    {
        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
