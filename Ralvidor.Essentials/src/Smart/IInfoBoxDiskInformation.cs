namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Free bytes equal GetFreeClusters() times GetBytesPerCluster(). Multiply in long, because
    /// 1,000,000 clusters times 32768 bytes exceeds the int range.
    /// </summary>
    public interface IInfoBoxDiskInformation
    {
        long GetTotalClusters();
        long GetFreeClusters();

        int GetBytesPerCluster();

        /// <summary>Based on GetNumberOfChannels() and settings, infer the size of bytes per sample in binary file.
        /// Units of bytes per sample</summary>
        int GetBytesPerSample(BytesPerSampleMode Mode);
    }
}
