namespace Ralvidor.Essentials
{
    /// <summary>
    /// Untyped handle of a BunchValue, so callers can keep decoders of different sample types.
    /// </summary>
    public abstract class BunchValueBase
    {
        public abstract void Clear();
    }
}
