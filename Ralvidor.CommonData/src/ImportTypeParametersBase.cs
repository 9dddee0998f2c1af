namespace Ralvidor.CommonData
{
    /// <summary>
    /// Settings of one import run: the kind of source file, the free disk space the new document
    /// needs and the length of its fragmented data blocks.
    /// </summary>
    public class ImportTypeParametersBase
    {
        public ForeignDataFileType DataType;

        /// <summary>The import stops when the target disk has no more than this; 0 skips the check.</summary>
        public long FileCreate_FreeDiskSpace_Bytes;

        /// <summary>Seconds of data a block of the new document holds; 0 takes the importer's default.</summary>
        public int GARLARAFragmentedBlockSeconds;

        public ImportTypeParametersBase(ForeignDataFileType DataType)
        {
            this.DataType = DataType;
        }
    }
}
