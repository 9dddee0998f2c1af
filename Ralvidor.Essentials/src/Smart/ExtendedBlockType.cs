namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Real block types are 0xE1 to 0xE3. A zeroed byte maps to Unknown, never to a real block.
    /// </summary>
    public enum ExtendedBlockType : byte
    {
        /// <summary>Block type unknown</summary>
        Unknown = 0x00,

        Commutation = 0xE1,    // ExtendedBlockType_16x8 
        View = 0xE2,    // ExtendedBlockType_64x4I2
        PataDataEx = 0xE3,     // new ExtendedBlockType PataData

        // names other parts use
        CommutationProfile = Commutation,
        DefaultView = View,
        ViewProfile = View,
    }
}
