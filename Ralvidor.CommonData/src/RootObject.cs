using System;

namespace Ralvidor.CommonData
{
    /// <summary>Base of the root objects written into a document's headers; called around their serialization.</summary>
    [Serializable]
    public class RootObject
    {
        public virtual void PreSerialize()
        {
        }

        public virtual void PostSerialize()
        {
        }
    }
}
