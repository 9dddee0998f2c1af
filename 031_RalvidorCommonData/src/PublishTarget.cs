namespace Ralvidor.CommonData
{
    /// <summary>Where a view's published picture, table or text goes.</summary>
    public enum PublishTarget
    {
        Undefined = 0,
        File,
        Clipboard,
        ClipboardPlain,
        ClipboardRTF,
        RTF,
        RichTextDoc,
        ExcelXml,
        Graphic,
        Media,
        Conclusion,
        ExternalSingle,
    }
}
