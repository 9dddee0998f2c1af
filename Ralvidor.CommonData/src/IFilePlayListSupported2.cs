namespace Ralvidor.CommonData
{
    /// <summary>
    /// Presenter parameters with a primary and a secondary (rest) play list for sound and for
    /// pictures, as the media switcher settings control edits them.
    /// </summary>
    public interface IFilePlayListSupported2
    {
        PresenterSettingsFlags Flags { get; set; }
        FilePlayListParameters AudioPlayList { get; set; }
        FilePlayListParameters PicturePlayList { get; set; }
        FilePlayListParameters SecondaryAudioPlayList { get; set; }
        FilePlayListParameters SecondaryPicturePlayList { get; set; }
    }
}
