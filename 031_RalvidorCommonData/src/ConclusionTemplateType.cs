namespace Ralvidor.CommonData
{
    /// <summary>
    /// A simple template is one RTF text; a composition is built from labelled entries.
    /// </summary>
    public enum ConclusionTemplateType
    {
        Simple = 0,
        Composition = 1,
    }
}
