namespace Ralvidor.Essentials
{
    /// <summary>
    /// The bunch marker of a 16-bit channel is short.MinValue.
    /// </summary>
    public class BunchOperations_short : IBunchOperations<short>
    {
        public bool IsMarker(short a) { return a == short.MinValue; }

        public short GetMarker() { return short.MinValue; }
    }
}
