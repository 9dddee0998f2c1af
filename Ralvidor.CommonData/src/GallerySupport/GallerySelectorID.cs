namespace Ralvidor.CommonData.GallerySupport
{
    /// <summary>
    /// Which gallery raised a selection change, kept in the gallery's Tag. Zero stands for a
    /// gallery with no Tag.
    /// </summary>
    public enum GallerySelectorID
    {
        Undefined = 0,
        LabelsGallery,
        ProbesGallery,
        WindowSignal,
        ScenarioProgram,
        ScenarioProgramsGallery,
        ScenarioProgramEntry,
        ScenarioEntriesGallery,
        ElectrodeNameModeSelection,
        SmallButtons,
    }
}
