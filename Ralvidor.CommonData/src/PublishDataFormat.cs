namespace Ralvidor.CommonData
{
    /// <summary>
    /// Form of the data a publication produces. The unassigned names all stand for "let the source
    /// choose" (0); the text and picture names carry the clipboard format codes the result goes
    /// out as.
    /// </summary>
    public enum PublishDataFormat
    {
        None = 0,
        Default = None, Native = None, Undefined = None, NotAssigned = None, UNKNOWN = None, Unnamed = None,
        CF_TEXT = 1,
        Text = CF_TEXT, TextReport = CF_TEXT, Numeric = CF_TEXT,
        CF_BITMAP = 2,
        Bitmap = CF_BITMAP, Picture = CF_BITMAP, Image = CF_BITMAP, PICTURE_SINGLE_ITSELF = CF_BITMAP,
        PICTURE_SINGLE_INSIDE_TABLE = 3,
        WinForms_GDI = 4,
        Video = 5,
    }
}
