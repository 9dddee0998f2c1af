/*
 * Chunk with an unrecognized signature. LoadChunkData returns false, which ends ReadHeaderChunks
 * with false.
 */
namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Неизвестный чанк.
    /// </summary>
    class MDFFUnknownChunk : MDFFChunkBase
    {
        internal override bool LoadChunkData(MDFFFile file)
        {
            return false;
        }
    }
}
