using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using TaldaNor.Common.Tools;
using TaldaNor.Configuration;
using TaldaNor.Common.Errors;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using TaldaNor.CommonData.Win32;
using System.Reflection;
using System.Configuration;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;

namespace TaldaNor.Common.Managers
{
    /// <summary>
    /// Holds no instance state. The ProgID fields below are process-wide, so a change made by Setup
    /// or by the config file affects every later call from any thread.
    /// </summary>
    public static class DocumentManager
    {

        private const string MERGEFIELD = "MERGEFIELD";
        /// <summary>
        /// Substring that marks a dictionary key as a picture. A key that contains it anywhere,
        /// case-sensitively, has its value treated as an image file path, which is inserted and
        /// later deleted.
        /// </summary>
        private const string PICTURE = "PICTURE";
        /// <summary>
        /// Format for the text searched for in a field code. Note the two spaces between MERGEFIELD
        /// and the name: a code written with a single space, such as "MERGEFIELD Name", is never
        /// matched.
        /// </summary>
        private const string MERGEFIELD_PATTERN_0 = "MERGEFIELD  {0}";
        /// <summary>
        /// Object id passed to AccessibleObjectFromWindow in GetObjectByWindow.
        /// </summary>
        private const uint OBJID_NATIVEOM = 0xFFFFFFF0;


        /// <summary>
        /// ProgID that GetWordApplication uses when no name is passed. The static constructor and
        /// Setup may replace it, and as a public mutable field any caller can change it too.
        /// </summary>
        public static string WriterApplicatoinClass = "Word.Application";
        /// <summary>
        /// ProgID that GetExcelApplication uses when no class name is passed, set the same ways as
        /// the writer ProgID.
        /// </summary>
        public static string SpreadsheetApplicationClass = "Excel.Application";
        public static readonly string WordApplicatoinProgId = "Word.Application";
        public static readonly string KWPSApplicatoinProgId = "KWPS.Application";
        public static readonly string KETApplicatoinProgId = "KET.Application";
        private static object BlockWordOperation = new object();

        /// <summary>
        /// Runs once, before the class is first used. A key that is missing or has an empty value
        /// leaves the default ProgID in place, so setting WriterApplicationClass to an empty string
        /// keeps "Word.Application".
        /// </summary>
        static DocumentManager()
        {
            var appSettings = ConfigurationManager.AppSettings;
            if (appSettings != null)
            {
                string wApp = "";
                if (ConfigUtils.TryGetValueFromCollection(appSettings, "WriterApplicationClass", out wApp) && !string.IsNullOrEmpty(wApp))
                {
                    WriterApplicatoinClass = wApp;
                }
                string sApp = "";
                if (ConfigUtils.TryGetValueFromCollection(appSettings, "SpreadsheetApplicationClass", out sApp) && !string.IsNullOrEmpty(sApp))
                {
                    SpreadsheetApplicationClass = sApp;
                }
            }
        }

        /// <summary>
        /// Builds the ProgIDs from the enum value names, so a value named Word gives
        /// "Word.Application". Calling it after the static constructor overrides whatever the
        /// config file supplied.
        /// </summary>
        public static void Setup(WriterApplication writerApp, SpreadsheetApplication sheetApp)
        {
            WriterApplicatoinClass = string.Format("{0}.Application", writerApp);
            SpreadsheetApplicationClass = string.Format("{0}.Application", sheetApp);
        }

        /// <summary>
        /// Open document in office editor(Word, Excel application). Editor is defines in configuration file AppSetting node WriterApplicationClass value(Word.Application)
        /// </summary>
        /// <param name="fileName">Document file</param>
        /// <param name="windowCaption">Window title of opened document</param>
        public static void OpenFile(string fileName, string windowCaption = "",
            Dictionary<string, string> mergeDictionary = null)
        {
            // Declared before the try so the finally block can release whatever was obtained, even
            // if opening fails part way.
            Word.Application Word = null;
            Word.Document doc = null;
            try
            {
                Word = GetWordApplication();
                if (Word != null)
                {
                    doc = GetWordDocument(fileName, Word, windowCaption);
                    if (doc != null)
                    {
                        if (mergeDictionary != null)
                        {
                            // Word is hidden while merge fields are edited, because each
                            // replacement selects a field and types over it. The finally block
                            // makes Word visible again even if the merge throws.
                            Word.Visible = false;
                            DoReplaceMailMergeField(mergeDictionary, doc, Word);
                            // Saves only when the merge changed something, so a dictionary whose
                            // keys match no field leaves the file untouched.
                            if (!doc.Saved)
                            {
                                doc.Save();
                            }
                        }
                        // Going to the last percent position puts the caret at the end of the
                        // document before Word is shown.
                        object itemType = WdGoToItem.wdGoToPercent;
                        object direction = WdGoToDirection.wdGoToLast;
                        Word.Selection.GoTo(ref itemType, ref direction, Missing.Value, Missing.Value);
                        Word.Visible = true;
                        Word.Activate();
                    }
                    else
                    {
                        ErrorManager.RaiseException(ErrorCode.DocumentServer_FileOpenError);
                    }
                }
                else
                {
                    // No application object: the file is handed to the shell, which opens it in
                    // whatever program is registered for its extension.
                    if (!TryToExecuteInDefaultApplication(fileName))
                    {
                        ErrorManager.RaiseException(ErrorCode.DocumentServer_ExecuteInDefaultApplicationError);
                    }
                }
            }
            finally
            {
                // Runs on success and on error. Visible is forced on so that a failure during the
                // hidden merge does not leave an invisible Word process behind.
                if (Word != null)
                {
                    Word.Visible = true;
                    Marshal.FinalReleaseComObject(Word);
                    Word = null;
                }
                if (doc != null)
                {
                    Marshal.FinalReleaseComObject(doc);
                    doc = null;
                }
            }
        }

        private static void DocumentServer_Close()
        {
        }

        /// <summary>
        /// Create the document from selected template. if document with the name of target file is already exist the document with close and recreate
        /// </summary>
        /// <param name="templateFile">Path to teplate file</param>
        /// <param name="targetFile">Path to target file</param>
        /// <param name="targetTitle">Window title of opened document</param>
        public static void RestoreFromTemplate(string templateFile, string targetFile, string targetTitle = "",
            Dictionary<string, string> mergeDictionary = null)
        {
            // A null or empty target makes the whole method do nothing, and no error is raised.
            if (!string.IsNullOrEmpty(targetFile))
            {
                var dirName = Path.GetDirectoryName(targetFile);
                // Creates any missing folders on the target path so that both SaveAs and
                // CopyToFile can write there.
                if (!Directory.Exists(dirName))
                {
                    Directory.CreateDirectory(dirName);
                }

                Word.Application Word = null;
                try
                {
                    Word = GetWordApplication();
                    if (Word != null)
                    {
                        // Word stays hidden while the old copy is closed, the new document is
                        // built and its fields are filled; it is shown once all of that is done.
                        Word.Visible = false;
                        bool fileAlreadyExist = false;
                        System.Drawing.Rectangle rect = default(System.Drawing.Rectangle);
                        Word.WdWindowState state = WdWindowState.wdWindowStateNormal;
                        // Looks for an open document whose FullName equals targetFile as a plain
                        // string comparison, so the same file reached through a path that differs
                        // in case or form is not found. A matching document has its window
                        // position and state kept for the new document and is closed without
                        // saving its edits.
                        foreach (Microsoft.Office.Interop.Word._Document document in Word.Documents)
                        {
                            if (document.FullName == targetFile)
                            {
                                rect = new System.Drawing.Rectangle(document.ActiveWindow.Left, document.ActiveWindow.Top, document.ActiveWindow.Width, document.ActiveWindow.Height);
                                state = document.ActiveWindow.WindowState;
                                var missing = System.Type.Missing;
                                object save = WdSaveOptions.wdDoNotSaveChanges;
                                ((Microsoft.Office.Interop.Word._Document)document).Close(ref save, ref missing, ref missing);
                                fileAlreadyExist = true;
                                // Only the first matching document is closed.
                                break;
                            }
                        }

                        Microsoft.Office.Interop.Word.Document doc = null;
                        try
                        {
                            // The template is opened as the base of a new unsaved document, which
                            // gets its real name only through the SaveAs below.
                            doc = Word.Documents.Add(templateFile);

                            if (doc != null)
                            {
                                // SaveAs writes RTF content to targetFile whatever its extension
                                // and gives the new document that path, so the later Save writes
                                // back to the same file.
                                var saveFormat = Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatRTF;
                                ((Microsoft.Office.Interop.Word._Document)doc).SaveAs(targetFile, saveFormat);
                                // Fields are filled after the first save, so the template's
                                // content is already on disk at targetFile if the merge throws.
                                if (mergeDictionary != null)
                                {
                                    DoReplaceMailMergeField(mergeDictionary, doc, Word);
                                    if (!doc.Saved)
                                    {
                                        doc.Save();
                                    }
                                }

                                if (!string.IsNullOrEmpty(targetTitle))
                                {
                                    doc.ActiveWindow.Caption = targetTitle;
                                }
                                Word.Visible = true;
                                Word.Activate();
                                // Restores the closed document's window. A normal window gets back
                                // its exact position and size, a maximized one only its state, and
                                // a minimized one is not restored, so the new window keeps Word's
                                // default placement.
                                if (fileAlreadyExist)
                                {
                                    if (state == Microsoft.Office.Interop.Word.WdWindowState.wdWindowStateNormal)
                                    {
                                        doc.ActiveWindow.WindowState = state;
                                        doc.ActiveWindow.Top = rect.Top;
                                        doc.ActiveWindow.Left = rect.Left;
                                        doc.ActiveWindow.Height = rect.Height;
                                        doc.ActiveWindow.Width = rect.Width;
                                    }
                                    else if (state == Microsoft.Office.Interop.Word.WdWindowState.wdWindowStateMaximize)
                                    {
                                        doc.ActiveWindow.WindowState = state;
                                    }
                                }
                            }
                            else
                            {
                                ErrorManager.RaiseException(ErrorCode.DocumentServer_FileOpenError);
                            }
                        }
                        finally
                        {
                            if (doc != null)
                            {
                                Marshal.FinalReleaseComObject(doc);
                                doc = null;
                            }
                        }
                    }
                    else
                    {
                        // Without Word the template bytes are copied unchanged: no RTF conversion
                        // and no field merge take place, mergeDictionary is ignored, and a failed
                        // shell start is not reported.
                        CopyToFile(templateFile, targetFile);
                        TryToExecuteInDefaultApplication(targetFile);
                    }
                }
                finally
                {
                    if (Word != null)
                    {
                        Word.Visible = true;
                        Marshal.FinalReleaseComObject(Word);
                        Word = null;
                    }
                }
            }
        }

        /// <summary>
        /// Shared merge routine used by OpenFile, RestoreFromTemplate, DocumentMerge and the
        /// dictionary overload of OpenFileEx. Print layout is forced first, because both processing
        /// steps below do nothing outside print view, and the header and footer are reached through
        /// SeekView.
        /// </summary>
        private static void DoReplaceMailMergeField(Dictionary<string, string> dictionary, Document document, Word.Application word)
        {
            if (document.ActiveWindow.ActivePane.View.Type != WdViewType.wdPrintView)
            {
                document.ActiveWindow.ActivePane.View.Type = WdViewType.wdPrintView;
            }
            // Header first, then footer, then the main text. SeekView moves the selection into
            // each part, so the main-text pass uses the document's MailMerge fields rather than
            // the selection.
            ProcessHeaderFooterFields(dictionary, WdSeekView.wdSeekCurrentPageHeader, document, word);
            ProcessHeaderFooterFields(dictionary, WdSeekView.wdSeekCurrentPageFooter, document, word);
            ProcessMainDocumentsFields(dictionary, document, word);
            // After the SeekView changes, the selection is moved back to the end of the document.
            object itemType = WdGoToItem.wdGoToPercent;
            object direction = WdGoToDirection.wdGoToLast;
            word.Selection.GoTo(ref itemType, ref direction, Missing.Value, Missing.Value);
            // Picture files are removed only after all three passes, because the same key may be
            // matched in the header, the footer and the body. By then AddPicture has embedded the
            // images.
            DeleteTempPictureFiles(dictionary);
            // Returns the pane to the main text, since the last SeekView left the user in the
            // footer.
            if (document.ActiveWindow.ActivePane.View.Type == WdViewType.wdPrintView)
            {
                if (document.ActiveWindow.ActivePane.View.SeekView != WdSeekView.wdSeekMainDocument)
                {
                    document.ActiveWindow.ActivePane.View.SeekView = WdSeekView.wdSeekMainDocument;
                }
            }
        }

        /// <summary>
        /// Takes every value whose key contains PICTURE as a file path, whether or not it matched a
        /// field, so those files are deleted even when no field used them. An empty value is simply
        /// skipped by File.Exists.
        /// </summary>
        private static void DeleteTempPictureFiles(Dictionary<string, string> dictionary)
        {
            IEnumerable<string> files = dictionary.Where(item => item.Key.Contains(PICTURE)).Select(item => item.Value);
            if (files != null)
            {
                foreach (string file in files)
                {
                    TryToDeleteTmpFile(file);
                }
            }
        }

        /// <summary>
        /// Works on document.MailMerge.Fields, which lists only the merge fields of the main text;
        /// header and footer fields are handled by ProcessHeaderFooterFields. Nothing happens
        /// outside print view.
        /// </summary>
        private static void ProcessMainDocumentsFields(Dictionary<string, string> dictionary, Document document, Word.Application word)
        {
            MailMerge mailMerge = document.MailMerge;
            if (mailMerge != null)
            {
                if (document.ActiveWindow.ActivePane.View.Type == WdViewType.wdPrintView)
                {
                    // The fields are listed before they are edited, so a field that is replaced
                    // or deleted does not make the walk skip the one after it.
                    foreach (MailMergeField field in mailMerge.Fields.Cast<MailMergeField>().ToList())
                    {
                        ProcessMailMergeField(dictionary, field, word);
                    }
                }
            }
        }

        /// <summary>
        /// Dictionary order decides which key is tried first. Example: with {"Name": "Ann"} and the
        /// code " MERGEFIELD  Name \* MERGEFORMAT", the pattern is found at index 1 followed by a
        /// space, so the field is selected and typed over with "Ann".
        /// </summary>
        private static void ProcessMailMergeField(Dictionary<string, string> dictionary, MailMergeField field, Word.Application word)
        {
            // Fields without any code text are left alone.
            if (field.Code == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(field.Code.Text))
            {
                return;
            }

            foreach (string key in dictionary.Keys)
            {
                string pattern = string.Format(MERGEFIELD_PATTERN_0, key);
                // The name has to be followed by white space or the end of the code, so for key
                // "Name" the pattern "MERGEFIELD  Name" does not match "MERGEFIELD  NameFull".
                // Only the first match is applied.
                if (IsFieldNameMatch(field.Code.Text, pattern))
                {
                    var text = dictionary[key];
                    // An empty value removes the field and leaves no text in its place.
                    if (string.IsNullOrEmpty(text))
                    {
                        field.Delete();
                        break;
                    }
                    
                    // PICTURE anywhere in the key, as in "LOGO_PICTURE" or "PICTURE1", makes the
                    // value an image path.
                    if (key.IndexOf(PICTURE) > -1)
                    {
                        InsertPicture(field, word, text, true);
                        break;
                    }
                    // Any other value is typed as plain text over the field.
                    InsertText(field, word, text);
                    break;
                }
            }
        }

        /// <summary>
        /// Scans every occurrence of the pattern in the code, not just the first, and accepts one
        /// whose next character is white space or the end of the string. The search is
        /// case-sensitive. Example: code " MERGEFIELD  NameFull" with pattern "MERGEFIELD  Name" is
        /// found at index 1 and ends at 17; code[17] is 'F', so the search resumes from index 2,
        /// finds nothing and returns false.
        /// </summary>
        private static bool IsFieldNameMatch(string code, string pattern)
        {
            int index = code.IndexOf(pattern);
            while (index > -1)
            {
                int end = index + pattern.Length;
                if (end == code.Length || char.IsWhiteSpace(code[end]))
                {
                    return true;
                }
                // Restarting at index + 1 rather than at end still finds occurrences that overlap
                // the one just rejected.
                index = code.IndexOf(pattern, index + 1);
            }
            return false;
        }

        /// <summary>
        /// Adds the picture at the selection, which at that point covers the field. With scale on,
        /// width and height are each capped at 300 points on their own; no ratio is worked out
        /// here, and only a side above 300 is set.
        /// </summary>
        private static void InsertPicture(MailMergeField field, Word.Application word, string file, bool scale = true)
        {
            try
            {
                Object missing = Type.Missing;
                field.Select();
                InlineShape picture = word.Selection.InlineShapes.AddPicture(file, ref missing, ref missing, ref missing);
                if (scale && picture != null)
                {
                    if (picture.Width > 300)
                    {
                        picture.Width = 300;
                    }
                    if (picture.Height > 300)
                    {
                        picture.Height = 300;
                    }

                }
            }
            catch (Exception )
            {
                throw;
            }
        }

        /// <summary>
        /// Selecting the field and typing replaces the field with plain text when Word's
        /// replace-selection option is on, which is its default. After the merge the document then
        /// holds the value rather than a field that could be filled again.
        /// </summary>
        private static void InsertText(MailMergeField field, Word.Application word, string text)
        {
            field.Select();
            word.Selection.TypeText(text);
        }

        private static void ProcessMainFields(Dictionary<string, string> dictionary, WdSeekView view, Document document, Word.Application word)
        {
            document.ActiveWindow.ActivePane.View.SeekView = view;
            Word.Selection selection = word.Selection;
            if (selection != null)
            {
                foreach (Word.Field field in selection.Fields)
                {
                    ProcessWordField(dictionary, field, word);
                }
            }
        }

        /// <summary>
        /// Setting SeekView moves the selection into the current page's header or footer, and only
        /// that HeaderFooter's fields are processed. Headers of other sections, or of other page
        /// types, are not reached.
        /// </summary>
        private static void ProcessHeaderFooterFields(Dictionary<string, string> dictionary, WdSeekView view, Document document, Word.Application word)
        {
            if (document.ActiveWindow.ActivePane.View.Type == WdViewType.wdPrintView)
            {
                document.ActiveWindow.ActivePane.View.SeekView = view;
                HeaderFooter hf = word.Selection.HeaderFooter;
                if (hf != null)
                {
                    // The list is copied first for the same reason as in
                    // ProcessMainDocumentsFields: replacing a field changes the live collection.
                    foreach (Word.Field field in hf.Range.Fields.Cast<Word.Field>().ToList())
                    {
                        ProcessWordField(dictionary, field, word);
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of ProcessMailMergeField for general Word fields found in headers and
        /// footers. Fields of any type are checked, but only codes that contain the MERGEFIELD
        /// pattern can match.
        /// </summary>
        private static void ProcessWordField(Dictionary<string, string> dictionary, Word.Field field, Word.Application word)
        {
            if (field.Code == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(field.Code.Text))
            {
                return;
            }

            foreach (string key in dictionary.Keys)
            {
                // This matching follows the same rules as in the mail-merge overload: two spaces
                // after MERGEFIELD, the name followed by white space or the end of the code, and
                // the first key that matches wins.
                string pattern = string.Format(MERGEFIELD_PATTERN_0, key);
                if (IsFieldNameMatch(field.Code.Text, pattern))
                {
                    var text = dictionary[key];
                    if (string.IsNullOrEmpty(text))
                    {
                        field.Delete();
                        break;
                    }
                    
                    if (key.IndexOf(PICTURE) > -1)
                    {
                        InsertPicture(field, word, text, true);
                        break;
                    }
                    InsertText(field, word, text);
                    break;
                }
            }
        }

        /// <summary>
        /// Keeps the picture's ratio while fitting its longer side into 150 points. Example: 600 ×
        /// 300 gives aspect 2, so the width becomes 150 and the height 75. 200 × 400 gives aspect
        /// 0.5, so the height becomes 150 and the width 75. A square picture takes the else branch
        /// and is capped by its height.
        /// </summary>
        private static void InsertPicture(Word.Field field, Word.Application word, string file, bool scale = true)
        {
            // Any exception from selecting, adding or resizing is caught and dropped, so the
            // header or footer pass carries on with its next field.
            try
            {
                Object missing = Type.Missing;
                field.Select();
                var shape = field.InlineShape;
                InlineShape picture = word.Selection.InlineShapes.AddPicture(file, ref missing, ref missing, ref missing);
                if (scale)
                {
                    var aspect = picture.Width / picture.Height;
                    if (aspect > 1)
                    {
                        if (picture.Width > 150)
                        {
                            picture.Width = 150;
                            picture.Height = picture.Width / aspect;
                        }
                    }
                    else
                    {
                        if (picture.Height > 150)
                        {
                            picture.Height = 150;
                            picture.Width = picture.Height * aspect;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses the same select-and-type replacement as the MailMergeField overload.
        /// </summary>
        private static void InsertText(Word.Field field, Word.Application word, string text)
        {
            field.Select();
            word.Selection.TypeText(text);
        }

        /// <summary>
        /// Insert data from selected file to document. If document is not opened, it is open in non-Visible mode(Invisible)
        /// </summary>
        /// <param name="targetFile"></param>
        /// <param name="insertedFile"></param>
        /// <param name="windowTitle"></param>
        public static void DocumentMerge(string targetFile, string insertedFile, string windowTitle = "",
            Dictionary<string, string> mergeDictionary = null)
        {
            // Declared before the try so the finally block can release whatever was obtained.
            Word.Application Word = null;
            Word.Document doc = null;
            try
            {
                // Unlike OpenFile there is no shell fallback here, since appending needs Word; a
                // null application raises OperationNotSupported.
                Word = GetWordApplication();
                if (Word != null)
                {
                    doc = GetWordDocument(targetFile, Word, windowTitle);
                    if (doc != null)
                    {
                        // The size check uses the sizes on disk before any merge, read through
                        // FileInfo from the open document's FullName and from insertedFile.
                        // FileInfo.Length throws FileNotFoundException if insertedFile does not
                        // exist. The sum must not exceed 536,870,912 bytes; for example, 300 MB
                        // plus 250 MB is over the limit and raises FileIsTooBig with nothing
                        // changed.
                        FileInfo insertedFileInfo = new FileInfo(insertedFile);
                        FileInfo targetFileInfo = new FileInfo(doc.FullName);

                        long fileLength = insertedFileInfo.Length + targetFileInfo.Length;
                        long limitFileSize = 1024 * 1024 * 512;// 512 MB

                        if (fileLength <= limitFileSize)
                        {
                            // Fields are filled before the file is appended, so merge fields that
                            // arrive with insertedFile keep their field codes.
                            if (mergeDictionary != null)
                            {
                                DoReplaceMailMergeField(mergeDictionary, doc, Word);
                                if (!doc.Saved)
                                {
                                    doc.Save();
                                }
                            }

                            // false means no page break, so the inserted content follows straight
                            // after the existing text.
                            InsertFileIntoDocument(insertedFile, doc, Word, false);
                            // Saved unconditionally after the insertion.
                            doc.Save();
                            Word.Visible = true;
                            Word.Activate();
                        }
                        else
                            ErrorManager.RaiseException(ErrorCode.DocumentServer_FileIsTooBig);
                    }
                    else
                        ErrorManager.RaiseException(ErrorCode.DocumentServer_FileOpenError);
                }
                else
                    ErrorManager.RaiseException(ErrorCode.DocumentServer_OperationNotSupported);
            }
            finally
            {
                if (doc != null)
                {
                    Marshal.FinalReleaseComObject(doc);
                    doc = null;
                }
                if (Word != null)
                {
                    Word.Visible = true;
                    Marshal.FinalReleaseComObject(Word);
                    Word = null;
                }
            }
        }

        /// <summary>
        /// Activates the document so that Word.Selection belongs to it. It then forces print view
        /// and the main text, so the selection is not left in a header or footer by an earlier
        /// SeekView, moves to the end and inserts the file there.
        /// </summary>
        private static void InsertFileIntoDocument(string insertedFile, Document document, Word.Application Word, bool BreakPageRequired = true)
        {

            document.Activate();
            if (document.ActiveWindow.ActivePane.View.Type != WdViewType.wdPrintView)
            {
                document.ActiveWindow.ActivePane.View.Type = WdViewType.wdPrintView;
            }
            if (document.ActiveWindow.ActivePane.View.SeekView != WdSeekView.wdSeekMainDocument)
            {
                document.ActiveWindow.ActivePane.View.SeekView = WdSeekView.wdSeekMainDocument;
            }
            object objectMissing = System.Type.Missing;            

            object unit = WdUnits.wdStory;
            // EndKey with wdStory moves the caret to the very end of the main text.
            Word.Selection.EndKey(ref unit, ref objectMissing);

            if (BreakPageRequired)
            {
                object breakType = WdBreakType.wdPageBreak;
                Word.Selection.InsertBreak(ref breakType);
            }

            // All three flags are false: there is no conversion prompt, no link to the source file
            // and no attachment, so the content is copied in.
            object confirmConversion = false;
            object link = false;
            object attachment = false;

            Word.Selection.InsertFile(insertedFile, ref objectMissing, ref attachment,
                                    ref confirmConversion, ref link);

        }

        private static void ProcessCOMException(COMException exception)
        {
            if (exception.ErrorCode == -2147418111)
            {
                ErrorManager.RaiseException(ErrorCode.DocumentServer_RpcECallRejected, exception.Message);
            }
        }

        /// <summary>
        /// Starts the file through the shell's file association. Any exception, such as a missing
        /// file or no registered program, gives false instead of propagating.
        /// </summary>
        private static bool TryToExecuteInDefaultApplication(string FileName)
        {
            bool result = true;
            try
            {
                Process.Start(FileName);
            }
            catch (System.Exception)
            {
                result = false;
            }
            return result;
        }


        /// <summary>
        /// Deletion failures, such as a file that is still locked, are swallowed so that cleanup
        /// never breaks a merge.
        /// </summary>
        private static void TryToDeleteTmpFile(string FileName)
        {
            try
            {
                if (File.Exists(FileName))
                {
                    File.Delete(FileName);
                }
            }
            catch (System.Exception)
            { }
        }

        /// <summary>
        /// FileShare.ReadWrite lets the template be read while another process holds it open, and
        /// FileMode.Create overwrites an existing target. Bytes are copied in 1 KB chunks until
        /// Read returns 0.
        /// </summary>
        private static void CopyToFile(string sourceFileName, string destinationFileName)
        {
            using (Stream sourceStream = File.Open(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (Stream destinationStream = File.Open(destinationFileName, FileMode.Create))
                {
                    byte[] b = new byte[1024];
                    int i = 0;
                    while ((i = sourceStream.Read(b, 0, b.Length)) > 0)
                    {
                        destinationStream.Write(b, 0, i);
                    }
                }
            }
        }

        /// <summary>
        /// Tries first to attach to a running instance registered under the ProgID, and starts a
        /// new one only if that throws COMException. It returns null when the ProgID is unknown or
        /// the instance cannot be created, and callers treat null as having no editor. The caller
        /// owns the returned reference and releases it with FinalReleaseComObject.
        /// </summary>
        public static Word.Application GetWordApplication(string WordObjectName = "")
        {
            if(string.IsNullOrEmpty(WordObjectName))
            {
                WordObjectName = WriterApplicatoinClass;
            }
            Word.Application Application = null;
            try
            {
                // The catch below handles COMException only, so any other error from this line,
                // including a failed cast, propagates.
                Application = (Word.Application)Marshal.GetActiveObject(WordObjectName);
            }
            catch (COMException)
            {
                Type t = Type.GetTypeFromProgID(WordObjectName);
                if (t != null)
                {
                    try
                    {
                        Application = (Word.Application)Activator.CreateInstance(t);
                    }
                    catch
                    {
                        Application = null;
                    }
                }
            }
            return Application;
        }

        /// <summary>
        /// Same attach-or-start logic as GetWordApplication, using the spreadsheet ProgID.
        /// </summary>
        public static Excel.Application GetExcelApplication(string className="")
        {
            if (string.IsNullOrEmpty(className))
            {
                className = SpreadsheetApplicationClass;
            }
            Excel.Application excelApplication = null;
            try
            {
                excelApplication = (Excel.Application)Marshal.GetActiveObject(className);
            }
            catch (COMException)
            {
                Type t = Type.GetTypeFromProgID(className);
                if (t != null)
                {
                    try
                    {
                        excelApplication = (Excel.Application)Activator.CreateInstance(t);
                    }
                    catch
                    {
                        excelApplication = null;
                    }
                }
            }
            return excelApplication;
        }

        /// <summary>
        /// Opens FileName in the given application, optionally sets the window caption and brings
        /// the window forward. Failures from Open propagate to the caller.
        /// </summary>
        private static Document GetWordDocument(string FileName,
                                                Microsoft.Office.Interop.Word.Application WordApplication,
                                                string WindowTitle = "", bool ActivateWindow = true)
        {
            Microsoft.Office.Interop.Word.Document document = null;
            // By position in Documents.Open these three go to ConfirmConversions, ReadOnly and
            // AddToRecentFiles. The file therefore opens read-write, with no conversion prompt,
            // and is not added to the recent-files list.
            object readOnly = false;
            object isVisible = false;
            object saveChanges = false;
            document = WordApplication.Documents.Open(FileName, ref readOnly,
                ref isVisible, ref saveChanges, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value,
                Missing.Value, Missing.Value, Missing.Value, Missing.Value);

            if (!string.IsNullOrEmpty(WindowTitle)) document.ActiveWindow.Caption = WindowTitle;

            if (ActivateWindow)
            {
                document.Activate();
                // A minimized window is restored to normal so the activated document can be seen;
                // a maximized window is left as it is.
                if (WordApplication.ActiveWindow.WindowState == WdWindowState.wdWindowStateMinimize)
                {
                    WordApplication.ActiveWindow.WindowState = WdWindowState.wdWindowStateNormal;
                }
            }
            return document;
        }

        /// <summary>
        /// Attaches to a running instance by the fixed ProgID "Word.Application" rather than
        /// WriterApplicatoinClass. It closes that instance's active document with its changes saved
        /// and then quits the instance. Any error, including no running instance or no active
        /// document, is swallowed and not reported.
        /// </summary>
        public static void SaveActiveDocument()
        {
            try
            {
                _Application word = (_Application)Marshal.GetActiveObject("Word.Application");
                _Document Doc = word.ActiveDocument;
                if (Doc != null)
                {
                    var missing = Type.Missing;
                    object save = WdSaveOptions.wdSaveChanges;
                    Doc.Close(ref save, ref missing, ref missing);
                    // Quit passes no SaveChanges option, so Word decides how any other open
                    // documents are handled.
                    word.Quit(ref missing, ref missing, ref missing);

                    Marshal.FinalReleaseComObject(Doc);
                    Marshal.FinalReleaseComObject(word);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds a merge field for fieldName at the current selection in the active document of a
        /// running instance. Errors, including no running instance, are swallowed.
        /// </summary>
        public static void InsertMailField (string fieldName, string fieldTitle)
        {
            try
            {
                _Application word = (_Application)Marshal.GetActiveObject("Word.Application");
                _Document Doc = word.ActiveDocument;

                if (Doc != null)
                {
                    var missing = Type.Missing;
                    object fldField = fieldName;
                    object fldType = WdFieldType.wdFieldMergeField;
                    // The field text is just the name; the field type supplies the MERGEFIELD
                    // keyword.
                    word.Selection.Range.Fields.Add(word.Selection.Range, ref fldType, ref fldField, ref missing);
                    
                    Marshal.FinalReleaseComObject(Doc);
                    Marshal.FinalReleaseComObject(word);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Reaches the application object through window handles instead of the running-object
        /// table. It finds the top-level window with the class name "OpusApp", gets a child window
        /// through the callback enumeration and asks AccessibleObjectFromWindow for an IDispatch on
        /// it. It then reads Application.Version by late binding and writes it to the console,
        /// stopping quietly when a handle is 0 or the HRESULT is negative.
        /// </summary>
        public static void GetObjectByWindow()
        {
            int wordWindow = (int)NativeMethods.FindWindow("OpusApp", null);

            if (wordWindow != 0)
            {
                int childWindow = 0;

                TaldaNor.CommonData.Win32.NativeMethods.EnumChildCallback callback = new TaldaNor.CommonData.Win32.NativeMethods.EnumChildCallback(TaldaNor.CommonData.Win32.NativeMethods.EnumChildProc);
                TaldaNor.CommonData.Win32.NativeMethods.EnumChildWindows(wordWindow, callback, ref childWindow);

                if (childWindow != 0)
                {
                    Guid guid = new System.Guid("{00020400-0000-0000-C000-000000000046}");
                    IDispatch idisp;
                    int hr = TaldaNor.CommonData.Win32.NativeMethods.AccessibleObjectFromWindow(childWindow,
                        OBJID_NATIVEOM, guid.ToByteArray(), out idisp);
                    if (hr >= 0)
                    {
                        // Late-bound InvokeMember is used because the object is known only as
                        // IDispatch.
                        object oApp = idisp.GetType().InvokeMember("Application", BindingFlags.GetProperty, null, idisp, null);
                        object oVersion = oApp.GetType().InvokeMember("Version", BindingFlags.InvokeMethod |
                            BindingFlags.GetField | BindingFlags.GetProperty, null, oApp, null);
                        System.Console.WriteLine(string.Format("Word version is: {0}", oVersion));
                    }
                }
            }
        }
        private static void SearchReplace(Word.Application word, string find, string replace)
        {
            var Find = word.Application.Selection.Find;
            Find.ClearFormatting();
            Find.Text = find;
            Find.Replacement.ClearFormatting();
            Find.Replacement.Text = replace;
            object replaceAll = WdReplace.wdReplaceAll;
            Find.Execute(
                FindText:Type.Missing, 
                MatchCase:Type.Missing,
                MatchWholeWord:Type.Missing,                    
                MatchWildcards:Type.Missing,                    
                MatchSoundsLike:Type.Missing,                    
                MatchAllWordForms:Type.Missing,                    
                Forward:Type.Missing, 
                Wrap:Type.Missing,                    
                Format:Type.Missing,                    
                ReplaceWith:Type.Missing, 
                Replace:replaceAll,                    
                MatchKashida:Type.Missing, 
                MatchDiacritics:Type.Missing,                    
                MatchAlefHamza:Type.Missing,                    
                MatchControl:Type.Missing);
        }

        /// <summary>
        /// Open document in office editor(Word, Excel application). Editor is defines in configuration file AppSetting node WriterApplicationClass value(Word.Application)
        /// </summary>
        /// <param name="file">Document file</param>
        /// <param name="title">Window title of opened document</param>
        public static void OpenFileEx(string file, string title = "")
        {
            // Shows and activates the editor before the file is opened, and does no merge or caret
            // move. The finally block releases the application whether or not opening succeeds.
            Word.Application win = GetWordApplication();
            if (win != null)
            {
                // The window is shown before the document opens.
                try
                {
                    win.Visible = true;
                    win.Activate();
                    Word.Document doc = GetWordDocument(file, win, title);
                    if (doc != null)
                    {
                        Marshal.FinalReleaseComObject(doc);
                    }
                    else
                    {
                        ErrorManager.RaiseException(ErrorCode.DocumentServer_FileOpenError);
                    }
                }
                finally
                {
                    Marshal.FinalReleaseComObject(win);
                }
            }
            else
            {
                if (!TryToExecuteInDefaultApplication(file))
                {
                    ErrorManager.RaiseException(ErrorCode.DocumentServer_ExecuteInDefaultApplicationError);
                }
            }
        }

        /// <summary>
        /// Open document in office editor(Word, Excel application). Editor is defines in configuration file AppSetting node WriterApplicationClass value(Word.Application)
        /// </summary>
        /// <param name="file">Document file</param>
        /// <param name="title">Window title of opened document</param>
        public static void OpenFileEx(string file, Dictionary<string, string> mergeSource, string title = "")
        {
            // Opens the file without showing Word first, fills fields from mergeSource, saves if
            // anything changed and then shows the window. mergeSource must be non-null, since it
            // goes straight to DoReplaceMailMergeField.
            Word.Application win = GetWordApplication();
            if (win != null)
            {
                Word.Document doc = null;
                try
                {
                    doc = GetWordDocument(file, win, title);
                    if (doc != null)
                    {
                        DoReplaceMailMergeField(mergeSource, doc, win);
                        if (!doc.Saved)
                        {
                            doc.Save();
                        }
                        win.Visible = true;
                        win.Activate();
                    }
                    else
                    {
                        ErrorManager.RaiseException(ErrorCode.DocumentServer_FileOpenError);
                    }
                }
                finally
                {
                    if (doc != null)
                    {
                        Marshal.FinalReleaseComObject(doc);
                    }
                    Marshal.FinalReleaseComObject(win);
                }
            }
            else
            {
                if (!TryToExecuteInDefaultApplication(file))
                {
                    ErrorManager.RaiseException(ErrorCode.DocumentServer_ExecuteInDefaultApplicationError);
                }
            }
        }

        /// <summary>
        /// Insert data from selected file to document. If document is not opened, it is open in non-Visible mode(Invisible)
        /// </summary>
        /// <param name="targetFile"></param>
        /// <param name="insertedFile"></param>
        /// <param name="title"></param>
        public static void DocumentMergeEx(string targetFile, string insertedFile, string title = "")
        {
            // Follows the same flow as DocumentMerge without field filling, and shows Word before
            // the target is opened.
            Word.Application win = null;
            Word.Document doc = null;
            try
            {
                win = GetWordApplication();
                if (win != null)
                {
                    win.Visible = true;
                    win.Activate();
                    doc = GetWordDocument(targetFile, win, title);
                    if (doc != null)
                    {
                        FileInfo insertedFileInfo = new FileInfo(insertedFile);
                        FileInfo targetFileInfo = new FileInfo(doc.FullName);

                        long fileLength = insertedFileInfo.Length + targetFileInfo.Length;
                        long limitFileSize = 1024 * 1024 * 512;// 512 MB

                        if (fileLength <= limitFileSize)
                        {
                            InsertFileIntoDocument(insertedFile, doc, win, false);
                            doc.Save();
                        }
                        else
                            ErrorManager.RaiseException(ErrorCode.DocumentServer_FileIsTooBig);
                    }
                    else
                        ErrorManager.RaiseException(ErrorCode.DocumentServer_FileOpenError);
                }
                else
                    ErrorManager.RaiseException(ErrorCode.DocumentServer_OperationNotSupported);
            }
            finally
            {
                if (doc != null)
                {
                    Marshal.FinalReleaseComObject(doc);
                    doc = null;
                }
                if (win != null)
                {
                    win.Visible = true;
                    Marshal.FinalReleaseComObject(win);
                    win = null;
                }
            }
        }

        /// <summary>
        /// Create the document from selected template. if document with the name of target file is already exist the document with close and recreate
        /// </summary>
        /// <param name="template">Path to teplate file</param>
        /// <param name="file">Path to target file</param>
        /// <param name="title">Window title of opened document</param>
        public static void RestoreFromTemplateEx(string template, string file, string title = "")
        {
            // Variant of RestoreFromTemplate without field filling. It does not check for an empty
            // path or create folders, and without Word it only copies the template, with no shell
            // start.
            Word.Application win = null;
            Word.Document doc = null;
            try
            {
                win = GetWordApplication();
                if (win != null)
                {
                    win.Visible = false;
                    bool fileAlreadyExist = false;
                    System.Drawing.Rectangle rect = default(System.Drawing.Rectangle);
                    Word.WdWindowState state = WdWindowState.wdWindowStateNormal;
                    // Same close-and-remember step as in RestoreFromTemplate, including the exact
                    // string comparison of paths.
                    foreach (Microsoft.Office.Interop.Word._Document _doc in win.Documents)
                    {
                        if (_doc.FullName == file)
                        {
                            rect = new System.Drawing.Rectangle(_doc.ActiveWindow.Left, _doc.ActiveWindow.Top, _doc.ActiveWindow.Width, _doc.ActiveWindow.Height);
                            state = _doc.ActiveWindow.WindowState;
                            var missing = System.Type.Missing;
                            object save = Word.WdSaveOptions.wdDoNotSaveChanges;
                            ((Microsoft.Office.Interop.Word._Document)_doc).Close(ref save, ref missing, ref missing);
                            fileAlreadyExist = true;
                            break;
                        }
                    }
                    var docs = win.Documents;
                    // The second argument is Documents.Add's NewTemplate flag, so the new item is
                    // created as a template based on the given one; SaveAs then writes it as RTF
                    // to file.
                    doc = docs.Add(template, true);
                    if (doc != null)
                    {
                        ((Microsoft.Office.Interop.Word._Document)doc).SaveAs(file, Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatRTF);

                        if (!string.IsNullOrEmpty(title)) doc.ActiveWindow.Caption = title;

                        win.Visible = true;
                        win.Activate();

                        if (fileAlreadyExist)
                        {
                            if (state == Word.WdWindowState.wdWindowStateNormal)
                            {
                                doc.ActiveWindow.WindowState = state;
                                doc.ActiveWindow.Top = rect.Top;
                                doc.ActiveWindow.Left = rect.Left;
                                doc.ActiveWindow.Height = rect.Height;
                                doc.ActiveWindow.Width = rect.Width;
                            }
                            else if (state == Word.WdWindowState.wdWindowStateMaximize)
                            {
                                doc.ActiveWindow.WindowState = state;
                            }
                        }
                    }
                    else
                    {
                        ErrorManager.RaiseException(ErrorCode.DocumentServer_FileOpenError);
                    }
                }
                else
                {
                    // Without Word the template is copied byte for byte and nothing is opened.
                    CopyToFile(template, file);
                }
            }
            finally
            {
                // Releases the document before the application and makes Word visible in every
                // case, including after an error.
                if (doc != null)
                {
                    Marshal.FinalReleaseComObject(doc);
                    doc = null;
                }
                if (win != null)
                {
                    win.Visible = true;
                    Marshal.FinalReleaseComObject(win);
                    win = null;
                }
            }
        }

    }
}
