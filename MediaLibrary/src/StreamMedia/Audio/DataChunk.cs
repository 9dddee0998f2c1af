 
/*
 * Holds an audio data chunk header: a four-character ID that defaults to "data" and a size that
 * starts at zero.
 */
namespace MediaLibrary.StreamMedia.Audio
{
    #region DataChunk

    public class DataChunk
    {
        public string ID { get; set; } // 4 bytes
        public uint Size { get; set; } // 4 bytes

        public DataChunk()
        {
            this.Size = 0;
            this.ID = "data";
        }
    }

    #endregion
}
