namespace Ralvidor.CommonData
{
    /// <summary>
    /// A simple (general) template is one RTF text; a composition (group) is built from labelled
    /// entries. Unknown is a template read without the field.
    /// </summary>
    public enum ConclusionTemplateType
    {
        Unknown = 0,
        Simple = 1,
        General = Simple, Main = Simple,
        Composition = 2,
        group = Composition,
    }
}
