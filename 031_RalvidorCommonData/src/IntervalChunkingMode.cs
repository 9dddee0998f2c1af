namespace Ralvidor.CommonData
{
    /// <summary>A chunk length choice, in seconds; 0 turns chunking off.</summary>
    public class IntervalChunkingMode
    {
        public float Seconds;

        /// <summary>Back to no chunking.</summary>
        public void Reset()
        {
            Seconds = 0;
        }
    }
}
