namespace Ralvidor.Essentials
{
    /// <summary>
    /// The bunch marker of a 32-bit channel is int.MinValue.
    /// </summary>
    public class BunchOperations_int : IBunchOperations<int>
    {
        public bool IsMarker(int a) { return a == int.MinValue; }

        public int GetMarker() { return int.MinValue; }
    }
}
