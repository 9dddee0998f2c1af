namespace Ralvidor.CommonData
{
    /// <summary>
    /// Where a view's published picture, table or text goes. A report file is the RTF (rich text)
    /// document the publishing run opens, whether asked for as File, RTF, RichTextDoc or as a
    /// conclusion; a picture for the graphic clipboard goes to the clipboard; the trend menu's
    /// export to media is the text file of a trend's data, chosen in a save dialog (ExternalSingle).
    /// </summary>
    public enum PublishTarget
    {
        Undefined = 0,
        File = 1,
        Clipboard = 2,
        ClipboardPlain = 3,
        ClipboardRTF = 4,
        RTF = File,
        RichTextDoc = File,
        ExcelXml = 7,
        Graphic = Clipboard,
        Media = ExternalSingle,
        Conclusion = File,
        ExternalSingle = 11,
    }
}
