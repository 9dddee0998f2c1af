namespace Ralvidor.EEG9.BioFeedback
{
    /// <summary>
    /// The media slot a presenter container takes; a FullScreen container (the fader's dimming
    /// window) takes none of the presentation window's slots.
    /// </summary>
    internal enum PresenterContainerMode
    {
        Standard = 0,
        FullScreen = -1,
    }
}
