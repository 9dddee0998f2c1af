// Stand-in declarations of Microsoft Word's interop interfaces (Word is a host program: no COM here; ApplicationClass in Microsoft.Office.Interop.Word.StandIn.cs runs them in-process).
namespace Microsoft.Office.Interop.Word {
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Reflection;

    // Summary: 
    //     Specifies whether to save changes when a Microsoft.Office.Interop.Word.DocumentClass
    //     or Microsoft.Office.Interop.Word.TemplateClass subject is closed.
    public enum WdSaveOptions
    {
        // Summary:
        //     Don't save pending changes.
        wdDoNotSaveChanges = 0,
        //
        // Summary:
        //     Always save pending changes without prompting the user.
        wdSaveChanges = -1,
        //
        // Summary:
        //     Prompts the user to save pending changes.
        wdPromptToSaveChanges = -2,
    }

    // Summary: 
    //     Specifies the part of the document or the header or footer type to target exclusively or to
    //     include with a find-and-replace operation.
    public enum WdSeekView
    {
        // Summary:
        //     The document's main story.
        wdSeekMainDocument = 0,
        //
        // Summary:
        //     The primary header for odd pages.
        wdSeekPrimaryHeader = 1,
        //
        // Summary:
        //     The primary header for the first page.
        wdSeekFirstPageHeader = 2,
        //
        // Summary:
        //     The primary header for even pages.
        wdSeekEvenPagesHeader = 3,
        //
        // Summary:
        //     The primary footer for odd pages.
        wdSeekPrimaryFooter = 4,
        //
        // Summary:
        //     The primary footer for the first page.
        wdSeekFirstPageFooter = 5,
        //
        // Summary:
        //     The primary footer for even pages.
        wdSeekEvenPagesFooter = 6,
        //
        // Summary:
        //     The footnote part of the document.
        wdSeekFootnotes = 7,
        //
        // Summary:
        //     The endnote part of the document.
        wdSeekEndnotes = 8,
        //
        // Summary:
        //     The header for the current page.
        wdSeekCurrentPageHeader = 9,
        //
        // Summary:
        //     The footer for the current page.
        wdSeekCurrentPageFooter = 10,
    }

    // Summary:
    //     Specifies a unit of measure.
    public enum WdUnits
    {
        // Summary:
        //     Character.
        wdCharacter = 1,
        //
        // Summary:
        //     Word.
        wdWord = 2,
        //
        // Summary:
        //     Sentence.
        wdSentence = 3,
        //
        // Summary:
        //     Paragraph.
        wdParagraph = 4,
        //
        // Summary:
        //     Line.
        wdLine = 5,
        //
        // Summary:
        //     Story.
        wdStory = 6,
        //
        // Summary:
        //     Screen.
        wdScreen = 7,
        //
        // Summary:
        //     Section.
        wdSection = 8,
        //
        // Summary:
        //     Column.
        wdColumn = 9,
        //
        // Summary:
        //     Row.
        wdRow = 10,
        //
        // Summary:
        //     Window.
        wdWindow = 11,
        //
        // Summary:
        //     Cell.
        wdCell = 12,
        //
        // Summary:
        //     Character formatting (include font name, font size, and text attributes).
        wdCharacterFormatting = 13,
        //
        // Summary:
        //     Paragraph formatting (such as alignment, first-line indent, line and paragraph
        //     spacing, and so on).
        wdParagraphFormatting = 14,
        //
        // Summary:
        //     Table (equivalent to pressing the ALT+5 key combination on the numeric keypad).
        wdTable = 15,
        //
        // Summary:
        //     Item.
        wdItem = 16,
    }

    // Summary:
    //     Specifies the view type.
    public enum WdViewType
    {
        // Summary:
        //     Normal view.
        wdNormalView = 1,
        //
        // Summary:
        //     Outline view.
        wdOutlineView = 2,
        //
        // Summary:
        //     Print layout view.
        wdPrintView = 3,
        //
        // Summary:
        //     Print preview.
        wdPrintPreview = 4,
        //
        // Summary:
        //     Master view.
        wdMasterView = 5,
        //
        // Summary:
        //     Web layout view.
        wdWebView = 6,
        //
        // Summary:
        //     Reading view.
        wdReadingView = 7,
        //
        // Summary:
        //     Conflict view.
        wdConflictView = 8,
    }

    // Summary: 
    //     Describes the size of a Microsoft Office Word window.
    public enum WdWindowState
    {
        // Summary:
        //     Specifies the normal size for a Word window.
        wdWindowStateNormal = 0,
        //
        // Summary:
        //     Specifies a maximized Word window.
        wdWindowStateMaximize = 1,
        //
        // Summary:
        //     Specifies a minimized Word window.
        wdWindowStateMinimize = 2,
    }

    // Summary:
    //     Represents a window.
    [ComImport, Guid("00020962-0000-0000-C000-000000000046"), DefaultMember("Caption")]
    public interface Window
    {
        // Summary:
        //     Returns a Pane object representing the active pane.
        //
        // Returns:
        //     A Pane object representing the active pane.
        Pane ActivePane { [DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        //
        // Summary:
        //     Gets or sets a System.Int32 value that represents the distance between the
        //     left edge of the window and the left edge of the main Word window.
        //
        // Returns:
        //     The position of the left edge of the window.
        int Left { [DispId(5)] get; [DispId(5)] [param: In] set; }
        //
        // Summary:
        //     Gets or sets a System.Int32 value that represents the distance between the
        //     top edge of the window and the top edge of the main Word window.
        //
        // Returns:
        //     The position of the top edge of the window.
        int Top { [DispId(6)] get; [DispId(6)] [param: In] set; }
        //
        // Summary:
        //     Gets or sets a value that represents the width of the window, in points.
        //
        // Returns:
        //     The width of the window.
        int Width { [DispId(7)] get; [DispId(7)] [param: In] set; }
        //
        // Summary:
        //     Gets or sets a value that represents the height of the window, in points.
        //
        // Returns:
        //     The height of the window.
        int Height { [DispId(8)] get; [DispId(8)] [param: In] set; }
        //
        // Summary:
        //     Returns a System.String that represents the text that appears on a window's
        //     title bar.
        //
        // Returns:
        //     The text that appears on window's title bar.
        string Caption { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        //
        // Summary:
        //     Gets or sets the size of the window.
        //
        // Returns:
        //     The size of the window. Can be one of the WdWindowState values.
        WdWindowState WindowState { [DispId(11)] get; [DispId(11)] [param: In] set; }
    }

    // Summary:
    //     Represents the Microsoft Word application.
    [ComImport, Guid("00020970-0000-0000-C000-000000000046"), DefaultMember("Name")]
    public interface _Application
    {
        // Summary:
        //     Returns an Application object that represents the creator of the specified
        //     object.
        //
        // Returns:
        //     An Application object that represents the creator of the specified object
        Application Application { [DispId(1000)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        //
        // Summary:
        //     Returns a Documents object that represents all the open documents.
        //
        // Returns:
        //     The Documents collection.
        Documents Documents { [DispId(6)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        //
        // Summary:
        //     Returns a Document object that represents the active document. If no document
        //     is open, an error occurs.
        //
        // Returns:
        //     The active Word document.
        //
        // Exceptions:
        //   System.Runtime.InteropServices.COMException:
        //     Occurs when there is no active document.
        Document ActiveDocument { [DispId(3)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        //
        // Summary:
        //     Returns a Window object that represents the active window (the window with
        //     the focus). If no documents are open, an error occurs.
        //
        // Returns:
        //     The active window.
        //
        // Exceptions:
        //   System.Runtime.InteropServices.COMException:
        //     Occurs when there are no documents open.
        Window ActiveWindow { [DispId(4)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        //
        // Summary:
        //     Returns a Selection object that represents the selection. Only one selection
        //     can exist at a given time in a given document, so if you have multiple windows,
        //     the selection is shared among all of them. If there's no selection, an error
        //     occurs.
        //
        // Returns:
        //     A Selection object that represents the selection
        //
        // Exceptions:
        //   System.Runtime.InteropServices.COMException:
        //     Occurs when there are no open documents or no active view.
        Selection Selection { [DispId(5)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        //
        // Summary:
        //     True if Microsoft Word is visible. If Microsoft Word is run starting from a
        //     separate application, the default value is True. If the instance of Microsoft
        //     Word is run as an Automation server, the default value is False.
        //
        // Returns:
        //     True if the Word application is visible.
        bool Visible { [DispId(23)] get; [DispId(23)] [param: In] set; }

        /// <summary>
        /// Closes the whole Word application, along with every document it has open. Once Quit
        /// returns, calls through this reference or any object obtained from it fail with a
        /// COMException. Each argument is an optional VARIANT passed by reference, so the caller
        /// passes a variable, not a literal. To leave an argument out, pass a variable that holds
        /// Type.Missing. SaveChanges takes a boxed WdSaveOptions value. wdDoNotSaveChanges throws
        /// away unsaved edits, and wdSaveChanges writes them without asking. The DispId 1105 is
        /// also used by _Document.Close; dispatch ids are scoped per interface, so the two do not
        /// clash.
        /// </summary>
        [DispId(1105)]
        void Quit([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);
        //
        // Summary:
        //     Activates the object: a document is shown, an add-in or COM add-in is loaded, or an Automation object is marked as active, depending on the object's class.
        [DispId(385)]
        void Activate();
    }

    // Summary:
    //     Represents a Microsoft Word document.
    [ComImport, Guid("0002096B-0000-0000-C000-000000000046"), DefaultMember("Name")]
    public interface _Document
    {
        // Summary:
        //     Returns a MailMerge object representing the mail merge for the specified document. Read-only.
        //
        // Returns:
        //     A MailMerge object representing the mail merge for the specified document.
        MailMerge MailMerge { [DispId(27)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        //
        // Summary:
        //     Returns a String representing the complete target path and file name of the
        //     document opened in Microsoft Word. Read-only.
        //
        // Returns:
        //     A String representing the complete target path and file name.
        string FullName { [DispId(29)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        //
        // Summary:
        //     True if the document has not been modified since the most recent save. Read/write Boolean.
        //
        // Returns:
        //     True if the document has not been modified since the most recent save.
        bool Saved { [DispId(40)] get; [DispId(40)] [param: In] set; }
        //
        // Summary:
        //     Returns a Window object representing the window that displays the specified
        //     document. Read-only.
        //
        // Returns:
        //     A Window object that represents the window displaying the specified document.
        //
        // Exceptions:
        //   System.Runtime.InteropServices.COMException:
        //     Thrown when there are no document windows open.
        Window ActiveWindow { [DispId(42)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Closes only this document, and the Word application keeps running. The arguments follow
        /// the same by-reference VARIANT rules as Quit, with Type.Missing passed for any that are
        /// left out. If SaveChanges is left out and Saved is false, Word prompts the user about the
        /// pending changes. Passing wdDoNotSaveChanges, or setting Saved to true first, closes the
        /// document without that prompt. After Close, this reference and any Window taken from
        /// ActiveWindow can no longer be used. Save, SaveAs and Activate all need the document to
        /// still be open, so call them before Close.
        /// </summary>
        [DispId(1105)]
        void Close([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);
        //
        // Summary:
        //     Saves changes to the specified document, template, mail-merge data source,
        //     main text file, header source, query-results source, mail-merge data file,
        //     or catalog. The document is saved to its current file with its current file
        //     format. Attempting to save a mail-merge results document causes a run-time
        //     error. You can save any other post-merge Microsoft Word document, including
        //     individual mail-merge result documents that contain the results of up to 32,767
        //     records. To save a document under a different file name or format, use Document.SaveAs.
        [DispId(108)]
        void Save();
        //
        // Summary:
        //     Activates the object: a document is shown, an add-in or COM add-in is loaded,
        //     or an Automation object is marked as active, depending on the object's class.
        [DispId(113)]
        void Activate();
        //
        // Summary:
        //     Saves the document with a new name. Also saves the document in a different
        //     format if FileFormat is specified. This method can also save catalogs, mail-merge
        //     data sources, query results sources, header sources, data files, and main
        //     text files. Saving a mail-merge results document, or any document associated
        //     with such a document, causes a run-time error. 
        [DispId(376)]
        void SaveAs([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object FileName, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object FileFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object LockComments, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Password, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object WritePassword, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object ReadOnlyRecommended, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object EmbedTrueTypeFonts, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveNativePictureFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveFormsData, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveAsAOCELetter, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Encoding, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object InsertLineBreaks, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AllowSubstitutions, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object LineEnding, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AddBiDiMarks);
        //
        // Summary:
        //     The document's sections; a document without section breaks has one.
        Sections Sections { get; }
        //
        // Summary:
        //     A range of the document between two character positions.
        Range Range([In, Optional] ref object Start, [In, Optional] ref object End);
        //
        // Summary:
        //     Writes the document to a file in a fixed format such as PDF.
        void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport, WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1, [In, Optional] ref object FixedFormatExtClassPtr);
    }

    // Summary:
    //     File formats a document is saved in.
    public enum WdSaveFormat { wdFormatDocument, wdFormatRTF }

    // Summary:
    //     Fixed formats a document is exported to.
    public enum WdExportFormat { wdExportFormatPDF }

    public enum WdExportOptimizeFor { wdExportOptimizeForPrint }

    public enum WdExportRange { wdExportAllDocument }

    public enum WdExportItem { wdExportDocumentContent }

    public enum WdExportCreateBookmarks { wdExportCreateNoBookmarks }

    // Summary:
    //     Kinds of places Selection.GoTo moves to.
    public enum WdGoToItem { wdGoToPercent }

    public enum WdGoToDirection { wdGoToLast }

    public enum WdBreakType { wdPageBreak }

    public enum WdFieldType { wdFieldMergeField }

    public enum WdReplace { wdReplaceNone, wdReplaceOne, wdReplaceAll }

    // Summary:
    //     Represents the Microsoft Word application.
    [ComImport, Guid("d7401b57-fe42-4bcc-b44a-34d23ea364a1")]
    public interface Application : _Application
    {
    }

    // Summary:
    //     Represents a Microsoft Word document.
    [ComImport, Guid("582a06c5-bed8-4309-8296-3cdd76038659")]
    public interface Document : _Document
    {
    }

    // Summary:
    //     The open documents.
    [ComImport, Guid("dab6ced7-f07c-4ff4-8a4d-219bac1d28b1")]
    public interface Documents : IEnumerable
    {
        int Count { get; }
        // Summary:
        //     Opens a file; a file already open gives its open document.
        Document Open([In] ref object FileName, [In, Optional] ref object ConfirmConversions, [In, Optional] ref object ReadOnly, [In, Optional] ref object AddToRecentFiles, [In, Optional] ref object PasswordDocument, [In, Optional] ref object PasswordTemplate, [In, Optional] ref object Revert, [In, Optional] ref object WritePasswordDocument, [In, Optional] ref object WritePasswordTemplate, [In, Optional] ref object Format, [In, Optional] ref object Encoding, [In, Optional] ref object Visible, [In, Optional] ref object OpenAndRepair, [In, Optional] ref object DocumentDirection, [In, Optional] ref object NoEncodingDialog, [In, Optional] ref object XMLTransform);
        // Summary:
        //     Makes a new document with the text of a template.
        Document Add([In, Optional] ref object Template, [In, Optional] ref object NewTemplate, [In, Optional] ref object DocumentType, [In, Optional] ref object Visible);
    }

    // Summary:
    //     A pane of a window.
    [ComImport, Guid("46902dd1-513b-48a1-86d9-76daf8ea093b")]
    public interface Pane
    {
        View View { get; }
    }

    // Summary:
    //     The view of a pane: its type, and the story (body, header or footer) it shows.
    [ComImport, Guid("b7b518f4-1b46-4fd9-8e82-042e99d77c69")]
    public interface View
    {
        WdViewType Type { get; set; }
        WdSeekView SeekView { get; set; }
    }

    // Summary:
    //     A part of a document.
    [ComImport, Guid("f115dd10-3725-4fb4-8793-f9fe6973face")]
    public interface Range
    {
        string Text { get; set; }
        int Start { get; }
        int End { get; }
        Fields Fields { get; }
        void Select();
    }

    // Summary:
    //     The selection, or the insertion point, of the active document.
    [ComImport, Guid("13df70d4-3a72-4c31-bcde-09cec2cd0e5d")]
    public interface Selection
    {
        Range Range { get; }
        Fields Fields { get; }
        HeaderFooter HeaderFooter { get; }
        InlineShapes InlineShapes { get; }
        Find Find { get; }
        void TypeText(string Text);
        Range GoTo([In, Optional] ref object What, [In, Optional] ref object Which, [In, Optional] ref object Count, [In, Optional] ref object Name);
        int EndKey([In, Optional] ref object Unit, [In, Optional] ref object Extend);
        void InsertBreak([In, Optional] ref object Type);
        void InsertFile(string FileName, [In, Optional] ref object Range, [In, Optional] ref object ConfirmConversions, [In, Optional] ref object Link, [In, Optional] ref object Attachment);
    }

    // Summary:
    //     The fields of a range.
    [ComImport, Guid("0f654521-184b-4415-b4dc-34cb41df6e25")]
    public interface Fields : IEnumerable
    {
        int Count { get; }
        Field Add(Range Range, [In, Optional] ref object Type, [In, Optional] ref object Text, [In, Optional] ref object PreserveFormatting);
    }

    // Summary:
    //     A field; its code is the text between the field braces, e.g. "MERGEFIELD  Name".
    [ComImport, Guid("b9f24f72-1087-43e0-9293-34a65472aa91")]
    public interface Field
    {
        Range Code { get; }
        InlineShape InlineShape { get; }
        void Select();
        void Delete();
    }

    // Summary:
    //     The mail merge of a document.
    [ComImport, Guid("63f0fb0c-81e1-409f-ac41-9c1634d1f419")]
    public interface MailMerge
    {
        MailMergeFields Fields { get; }
    }

    // Summary:
    //     The merge fields of a document's main story.
    [ComImport, Guid("44a999a0-c024-4ea1-a7ad-34df51c889be")]
    public interface MailMergeFields : IEnumerable
    {
        int Count { get; }
    }

    // Summary:
    //     A merge field of a document's main story.
    [ComImport, Guid("f93d4577-f5d4-4b32-926b-95ff6bbc680e")]
    public interface MailMergeField
    {
        Range Code { get; }
        void Select();
        void Delete();
    }

    // Summary:
    //     The header or footer shown by the view.
    [ComImport, Guid("76ac1a95-aad9-4816-b3eb-3a104a6b3e5c")]
    public interface HeaderFooter
    {
        Range Range { get; }
    }

    // Summary:
    //     The sections of a document.
    [ComImport, Guid("4db33b2c-7ab9-4199-8920-b534bf7c898e")]
    public interface Sections : IEnumerable
    {
        int Count { get; }
        Section Last { get; }
    }

    [ComImport, Guid("7bc4c89f-c53a-4895-9cbf-89c3a8cc3557")]
    public interface Section
    {
        Range Range { get; }
    }

    // Summary:
    //     The pictures in a range.
    [ComImport, Guid("bf19d04a-be82-4e29-88bf-266335f34e9f")]
    public interface InlineShapes : IEnumerable
    {
        InlineShape AddPicture(string FileName, [In, Optional] ref object LinkToFile, [In, Optional] ref object SaveWithDocument, [In, Optional] ref object Range);
    }

    // Summary:
    //     A picture in the text; its size is in points.
    [ComImport, Guid("3baacfb3-35ea-4d7f-a6a5-7cf7b30782cb")]
    public interface InlineShape
    {
        float Width { get; set; }
        float Height { get; set; }
    }

    // Summary:
    //     Find and replace over the selection.
    [ComImport, Guid("c03b495e-83b0-40f3-bb7c-e9762af12ea0")]
    public interface Find
    {
        string Text { get; set; }
        Replacement Replacement { get; }
        void ClearFormatting();
        bool Execute([In, Optional] ref object FindText, [In, Optional] ref object MatchCase, [In, Optional] ref object MatchWholeWord, [In, Optional] ref object MatchWildcards, [In, Optional] ref object MatchSoundsLike, [In, Optional] ref object MatchAllWordForms, [In, Optional] ref object Forward, [In, Optional] ref object Wrap, [In, Optional] ref object Format, [In, Optional] ref object ReplaceWith, [In, Optional] ref object Replace, [In, Optional] ref object MatchKashida, [In, Optional] ref object MatchDiacritics, [In, Optional] ref object MatchAlefHamza, [In, Optional] ref object MatchControl);
    }

    [ComImport, Guid("5509aed2-c842-4e71-b72a-c14f5bc37cef")]
    public interface Replacement
    {
        string Text { get; set; }
        void ClearFormatting();
    }
}
