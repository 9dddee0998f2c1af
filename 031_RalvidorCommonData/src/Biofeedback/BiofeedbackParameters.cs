using System;

namespace Ralvidor.CommonData.Biofeedback
{
    /// <summary>
    /// Settings of a biofeedback session.
    /// </summary>
    [Serializable]
    public class BiofeedbackParameters : ICloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
