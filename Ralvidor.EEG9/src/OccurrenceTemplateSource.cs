namespace Ralvidor.EEG9
{
    /// <summary>
    /// Where an occurrence the document places comes from: the global templates, the labels
    /// menu, the keyboard scheme or a running scenario.
    /// </summary>
    public enum OccurrenceTemplateSource
    {
        Global = 0,
        Menu,
        Scheme,
        ScenarioProgram,
    }
}
