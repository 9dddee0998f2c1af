namespace Ralvidor.CommonData
{
    /// <summary>Free space of the drive a file lies on; Valid is false when it could not be read.</summary>
    public struct DiskSpaceDescription
    {
        public bool Valid;
        public long FreeBytes;
    }
}
