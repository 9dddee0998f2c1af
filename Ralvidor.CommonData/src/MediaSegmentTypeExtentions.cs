namespace Ralvidor.CommonData
{
    public static class MediaSegmentTypeExtentions
    {
        /// <summary>The file name prefix of a segment kind.</summary>
        public static string GetPrefix(this MediaSegmentType Type)
        {
            return Type == MediaSegmentType.AudioInput ? "A" : "V";
        }

        /// <summary>The file extension of a segment kind.</summary>
        public static string GetExtention(this MediaSegmentType Type)
        {
            return Type == MediaSegmentType.AudioInput ? ".wav" : ".mkv";
        }
    }
}
