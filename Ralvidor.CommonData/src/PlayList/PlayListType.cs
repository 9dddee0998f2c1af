namespace Ralvidor.CommonData.PlayList
{
    /// <summary>
    /// Kind of media a play list holds.
    /// </summary>
    public enum PlayListType
    {
        None = 0,
        Audio = 1,
        Picture = 2,
        Video = 3,
        Sound = 4,
        Image = 5,
        Movie = 6,
        AudioList = 7,
        PictureList = 8,
        VideoList = 9,
    }
}
