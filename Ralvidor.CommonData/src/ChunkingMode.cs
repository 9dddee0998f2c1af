namespace Ralvidor.CommonData
{
    /// <summary>A chunk length (seconds) to process an interval by.</summary>
    public class ChunkingMode
    {
        public float Seconds;
    }
}
