namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// A block of the extended file header: a big-endian 16-bit length that counts the whole block,
    /// the block type byte, then the block's own data. contents holds the whole block.
    /// </summary>
    public class ExtendedDataBlock
    {
        public ExtendedBlockType BlockType { get; private set; }
        public byte[] contents;
        public bool Approved;

        public ExtendedDataBlock(ExtendedBlockType BlockType)
        {
            this.BlockType = BlockType;
        }
    }
}
