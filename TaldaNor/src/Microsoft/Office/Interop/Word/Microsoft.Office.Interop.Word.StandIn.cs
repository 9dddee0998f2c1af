// Stand-in for the Microsoft Word application behind the interfaces of Microsoft.Office.Interop.Word.cs: documents are plain text files whose fields are written "{MERGEFIELD  Name}".
namespace Microsoft.Office.Interop.Word {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A Word application in this process. Its documents are stories of text, fields and
    /// pictures; a document is read from and saved to a plain text file.
    /// </summary>
    public class ApplicationClass : Application {
        /// <summary>
        /// Open documents in opening order. A document removes itself on Close, so code that closes
        /// while iterating walks a copy of this list.
        /// </summary>
        internal readonly List<DocumentClass> documents = new List<DocumentClass>();
        /// <summary>
        /// Set by Open, Add and Document.Activate, and read only through Active, which checks that
        /// it is still in the list.
        /// </summary>
        private DocumentClass active;
        /// <summary>
        /// Counts the documents Add has made, so new documents are named Document1, Document2 and
        /// so on. It never goes back down.
        /// </summary>
        private int added;

        public Application Application { get { return this; } }
        /// <summary>
        /// A new view over the same list on each call, so Count and enumeration show the list as it
        /// is now.
        /// </summary>
        public Documents Documents { get { return new DocumentsClass(this); } }
        public Document ActiveDocument { get { return Active; } }
        /// <summary>
        /// Goes through Active, so it throws when no document is open. Selection below does the
        /// same.
        /// </summary>
        public Window ActiveWindow { get { return Active.ActiveWindow; } }
        public Selection Selection { get { return Active.selection; } }
        public bool Visible { get; set; }

        public void Activate() {
        }

        /// <summary>
        /// Closes every open document with the same save option. It enumerates a copy because each
        /// Close removes its document from documents.
        /// </summary>
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) {
            foreach (DocumentClass document in documents.ToList())
                document.Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
        }

        /// <summary>
        /// Throws when nothing has been activated or the active document has been closed. After the
        /// last Close, ActiveDocument, ActiveWindow and Selection therefore fail and never hand out
        /// a closed document.
        /// </summary>
        internal DocumentClass Active {
            get {
                if (active == null || !documents.Contains(active))
                    throw new InvalidOperationException("No document is open.");
                return active;
            }
            set { active = value; }
        }

        /// <summary>
        /// A document whose FullName equals the given name, ignoring case, is only re-activated and
        /// not read again, so its unsaved edits stay in memory.
        /// </summary>
        internal DocumentClass Open(string fileName) {
            DocumentClass document = documents.FirstOrDefault(d => d.FullName.Equals(fileName, StringComparison.CurrentCultureIgnoreCase));
            if (document == null) {
                // The whole file is read and parsed into text runs and fields, and the document
                // keeps the full path as its name.
                document = new DocumentClass(this, Path.GetFullPath(fileName), File.ReadAllText(fileName));
                documents.Add(document);
            }
            Active = document;
            return document;
        }

        internal DocumentClass Add(string template) {
            // A null template gives an empty document; otherwise the template file's text is
            // copied in. The document is named by the counter, not by the template path, and is
            // marked unsaved.
            string text = template == null ? "" : File.ReadAllText(template);
            DocumentClass document = new DocumentClass(this, "Document" + (++added), text) { Saved = false };
            documents.Add(document);
            Active = document;
            return document;
        }
    }

    internal class DocumentsClass : Documents {
        private readonly ApplicationClass word;

        public DocumentsClass(ApplicationClass word) { this.word = word; }

        public int Count { get { return word.documents.Count; } }

        /// <summary>
        /// Enumerates a copy of the list, so documents can be closed during the loop.
        /// </summary>
        public IEnumerator GetEnumerator() { return word.documents.ToList().GetEnumerator(); }

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform) {
            // Only FileName is used and the other options are ignored. A FileName that is not a
            // string makes the cast throw.
            return word.Open((string)FileName);
        }

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible) {
            // A Template that is not a string gives an empty document.
            return word.Add(Template as string);
        }
    }

    /// <summary>
    /// A document: its story is a list of text strings, fields and pictures.
    /// </summary>
    internal class DocumentClass : Document {
        /// <summary>
        /// A field is the text inside one pair of braces with no braces in it. In "{a{b}c}" only
        /// "{b}" matches, so "{a" and "c}" stay plain text.
        /// </summary>
        private static readonly Regex FieldPattern = new Regex(@"\{([^{}]*)\}");
        private readonly ApplicationClass word;
        /// <summary>
        /// The content in order: string runs, FieldClass and InlineShapeClass items. The
        /// selection's Start and End are indexes into this list, not character offsets.
        /// </summary>
        internal readonly List<object> story = new List<object>();
        internal readonly SelectionClass selection;
        private readonly WindowClass window = new WindowClass();

        /// <summary>
        /// A document that has just been read counts as saved. The selection is made after parsing
        /// and starts as an insertion point before the first item.
        /// </summary>
        public DocumentClass(ApplicationClass word, string fullName, string text) {
            this.word = word;
            FullName = fullName;
            Saved = true;
            story.AddRange(Parse(text));
            selection = new SelectionClass(this);
        }

        public string FullName { get; private set; }
        public bool Saved { get; set; }
        public Window ActiveWindow { get { return window; } }
        public MailMerge MailMerge { get { return new MailMergeClass(this); } }
        public Sections Sections { get { return new SectionsClass(this); } }

        internal string Text {
            // Rebuilds the file text: each field is written back in braces with its current code,
            // and each other item as its ToString, so a picture is saved as its "[picture: name]"
            // text.
            get { return string.Concat(story.Select(s => s is FieldClass ? "{" + ((FieldClass)s).code.Text + "}" : s.ToString())); }
        }

        /// <summary>
        /// "Dear {MERGEFIELD  Name}," yields "Dear ", a field with code "MERGEFIELD  Name", and
        /// ",". No empty run is made between adjacent fields or at either end. The method is lazy,
        /// so the caller's enumeration drives the regex.
        /// </summary>
        internal static IEnumerable<object> Parse(string text) {
            int at = 0;
            foreach (Match m in FieldPattern.Matches(text)) {
                if (m.Index > at)
                    yield return text.Substring(at, m.Index - at);
                yield return new FieldClass(m.Groups[1].Value);
                at = m.Index + m.Length;
            }
            if (at < text.Length)
                yield return text.Substring(at);
        }

        /// <summary>
        /// Every edit made through the selection or through Execute calls this, so Saved turns
        /// false.
        /// </summary>
        internal void Changed() { Saved = false; }

        public void Activate() { word.Active = this; }

        public void Save() {
            File.WriteAllText(FullName, Text);
            Saved = true;
        }

        /// <summary>
        /// Only the file name is used: whatever the format, the document is written as plain text
        /// to the new full path, and that path becomes its name.
        /// </summary>
        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks) {
            FullName = Path.GetFullPath((string)FileName);
            Save();
        }

        /// <summary>
        /// Saves only when SaveChanges is a boxed wdSaveChanges; any other value, including a
        /// missing one, closes without saving. Removing the document makes Active throw if it was
        /// the active one.
        /// </summary>
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) {
            if (SaveChanges is WdSaveOptions && (WdSaveOptions)SaveChanges == WdSaveOptions.wdSaveChanges)
                Save();
            word.documents.Remove(this);
        }

        public Range Range(ref object Start, ref object End) {
            // Always throws; documents have no character ranges.
            throw new NotSupportedException("The stand-in has no character ranges.");
        }

        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport, WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1, ref object FixedFormatExtClassPtr) {
            // Always throws; nothing is exported.
            throw new NotSupportedException("The stand-in has no PDF renderer.");
        }
    }

    /// <summary>
    /// Only holds what is set on it: window position, size, caption and state have no effect on the
    /// document.
    /// </summary>
    internal class WindowClass : Window {
        private readonly PaneClass pane = new PaneClass();
        public Pane ActivePane { get { return pane; } }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string Caption { get; set; }
        public WdWindowState WindowState { get; set; }
    }

    /// <summary>
    /// The pane is its own View. Type and SeekView start at normal view and the main document, and
    /// only store what is set.
    /// </summary>
    internal class PaneClass : Pane, View {
        public View View { get { return this; } }
        public WdViewType Type { get; set; } = WdViewType.wdNormalView;
        public WdSeekView SeekView { get; set; } = WdSeekView.wdSeekMainDocument;
    }

    /// <summary>
    /// The selection: the story items from Start up to End, or an insertion point when they are
    /// equal. The stand-in's documents have no header or footer.
    /// </summary>
    internal class SelectionClass : Selection, Range, InlineShapes, Find, Replacement {
        private readonly DocumentClass document;
        /// <summary>
        /// Indexes into the story, with End exclusive: Start 1 and End 2 select the second item.
        /// </summary>
        internal int Start, End;
        /// <summary>
        /// Set through Find.Text and Replacement.Text; Execute uses them when its own arguments are
        /// not strings.
        /// </summary>
        private string findText, replaceText;

        public SelectionClass(DocumentClass document) { this.document = document; }

        public Range Range { get { return this; } }
        /// <summary>
        /// The fields among the selected items. Building the FieldsClass ties each one to this
        /// document, which Select and Delete need.
        /// </summary>
        public Fields Fields { get { return new FieldsClass(document, document.story.Skip(Start).Take(End - Start)); } }
        /// <summary>
        /// There is never a header or footer, so callers get null.
        /// </summary>
        public HeaderFooter HeaderFooter { get { return null; } }
        public InlineShapes InlineShapes { get { return this; } }
        public Find Find { get { return this; } }
        int Range.Start { get { return Start; } }
        int Range.End { get { return End; } }

        public string Text {
            // Concatenates the selected items. Setting it replaces the selection with one text
            // item and leaves an insertion point after it.
            get { return string.Concat(document.story.Skip(Start).Take(End - Start)); }
            set { Replace(new object[] { value }); }
        }

        /// <summary>
        /// Selects exactly that one item, found by IndexOf in the story.
        /// </summary>
        internal void Select(object item) {
            Start = document.story.IndexOf(item);
            End = Start + 1;
        }

        /// <summary>
        /// With story [A, B, C], Start 1 and End 2, replacing with [X, Y] gives [A, X, Y, C] with
        /// Start = End = 3. The items are copied to a list first, so a lazy Parse runs once, before
        /// the story changes.
        /// </summary>
        internal void Replace(IEnumerable<object> items) {
            List<object> list = items.ToList();
            document.story.RemoveRange(Start, End - Start);
            document.story.InsertRange(Start, list);
            Start = End = Start + list.Count;
            document.Changed();
        }

        /// <summary>
        /// Does nothing; the selection stays where it is.
        /// </summary>
        public void Select() { }

        /// <summary>
        /// Inserts one text item at the insertion point, or in place of the selected items. It is
        /// not merged with the text items next to it.
        /// </summary>
        public void TypeText(string Text) { Replace(new object[] { Text }); }

        /// <summary>
        /// Ignores its arguments and always moves to the end of the story.
        /// </summary>
        public Range GoTo(ref object What, ref object Which, ref object Count, ref object Name) {
            return EndOfStory();
        }

        /// <summary>
        /// Moves to the end of the story whatever the unit, never extends the selection, and
        /// returns 0.
        /// </summary>
        public int EndKey(ref object Unit, ref object Extend) {
            EndOfStory();
            return 0;
        }

        private Range EndOfStory() {
            Start = End = document.story.Count;
            return this;
        }

        /// <summary>
        /// Inserts a form feed as text, whatever the break type.
        /// </summary>
        public void InsertBreak(ref object Type) { TypeText("\f"); }

        public void InsertFile(string FileName, ref object Range, ref object ConfirmConversions, ref object Link, ref object Attachment) {
            // The inserted file is parsed, so its braces become fields of this document. These are
            // not yet tied to it until they are read through a Fields collection.
            Replace(DocumentClass.Parse(File.ReadAllText(FileName)));
        }

        public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range) {
            // The file must be an image that System.Drawing can read, since its size is taken
            // here. The picture replaces the selection.
            InlineShapeClass picture = new InlineShapeClass(FileName);
            Replace(new object[] { picture });
            return picture;
        }

        IEnumerator IEnumerable.GetEnumerator() {
            // Yields only the pictures inside the current selection.
            return document.story.Skip(Start).Take(End - Start).OfType<InlineShapeClass>().GetEnumerator();
        }

        string Find.Text { get { return findText; } set { findText = value; } }
        Replacement Find.Replacement { get { return this; } }
        string Replacement.Text { get { return replaceText; } set { replaceText = value; } }
        public void ClearFormatting() { }

        /// <summary>
        /// Finds Text in the story's text; with wdReplaceAll every hit is replaced by the
        /// replacement's Text.
        /// </summary>
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards, ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format, ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics, ref object MatchAlefHamza, ref object MatchControl) {
            // String arguments come first. A non-string argument, such as a missing value, falls
            // back to Find.Text and Replacement.Text.
            string find = FindText as string ?? findText;
            // With no replacement text at all, replacing removes each hit.
            string with = ReplaceWith as string ?? replaceText ?? "";
            // Searches the whole story, whatever the selection, one text item at a time with a
            // case-sensitive ordinal Contains. A phrase split by a field or across two items is
            // not found, and MatchCase and the other options are ignored.
            bool found = !string.IsNullOrEmpty(find) && document.story.OfType<string>().Any(s => s.Contains(find));
            // Text changes only with wdReplaceAll; any other option only reports whether the text
            // was found. For story ["Hi NAME", field, "NAME!"], replacing "NAME" with "Ann" gives
            // ["Hi Ann", field, "Ann!"]. Field codes are never touched, and the selection does not
            // move.
            if (found && Replace is WdReplace && (WdReplace)Replace == WdReplace.wdReplaceAll) {
                for (int i = 0; i < document.story.Count; i++)
                    if (document.story[i] is string)
                        document.story[i] = ((string)document.story[i]).Replace(find, with);
                document.Changed();
            }
            return found;
        }
    }

    /// <summary>
    /// A field of a story; Code holds the text between its braces.
    /// </summary>
    internal class FieldClass : Field, MailMergeField {
        /// <summary>
        /// Holds the field code. Its document link is set only when a FieldsClass takes in this
        /// field.
        /// </summary>
        internal readonly CodeRange code;

        public FieldClass(string code) { this.code = new CodeRange(code); }

        public Range Code { get { return code; } }
        public InlineShape InlineShape { get { return null; } }

        /// <summary>
        /// Null until a FieldsClass has tied the field to a document, so the field must have been
        /// reached through a Fields collection before Select or Delete.
        /// </summary>
        private DocumentClass Owner {
            get { return code.document; }
        }

        public void Select() { Owner.selection.Select(this); }

        /// <summary>
        /// Selects the field and replaces it with nothing, which leaves an insertion point where
        /// the field was.
        /// </summary>
        public void Delete() {
            Owner.selection.Select(this);
            Owner.selection.Replace(new object[0]);
        }
    }

    /// <summary>
    /// A range over a string on its own: Start is 0, End is its length, and it holds no fields.
    /// Changing Text does not change any story.
    /// </summary>
    internal class CodeRange : Range {
        internal DocumentClass document;

        public CodeRange(string text) { Text = text; }

        public string Text { get; set; }
        public int Start { get { return 0; } }
        public int End { get { return Text.Length; } }
        public Fields Fields { get { return new FieldsClass(document, new object[0]); } }
        public void Select() { }
    }

    internal class FieldsClass : Fields, MailMergeFields {
        private readonly DocumentClass document;
        private readonly List<FieldClass> fields;

        /// <summary>
        /// Tying every field to the document here is what lets Select and Delete work on fields
        /// read from a Fields collection.
        /// </summary>
        public FieldsClass(DocumentClass document, IEnumerable<object> items) {
            this.document = document;
            fields = items.OfType<FieldClass>().ToList();
            foreach (FieldClass field in fields)
                field.code.document = document;
        }

        public int Count { get { return fields.Count; } }

        public IEnumerator GetEnumerator() { return fields.GetEnumerator(); }

        /// <summary>
        /// Ignores Range and Type and replaces the current selection. Text "Name" gives code
        /// "MERGEFIELD  Name", saved as "{MERGEFIELD  Name}", which Parse reads back as the same
        /// field.
        /// </summary>
        public Field Add(Range Range, ref object Type, ref object Text, ref object PreserveFormatting) {
            FieldClass field = new FieldClass("MERGEFIELD  " + Text);
            field.code.document = document;
            document.selection.Replace(new object[] { field });
            return field;
        }
    }

    internal class MailMergeClass : MailMerge {
        private readonly DocumentClass document;

        public MailMergeClass(DocumentClass document) { this.document = document; }

        public MailMergeFields Fields {
            // The merge fields are those whose code, after leading spaces, starts with MERGEFIELD,
            // compared case-sensitively.
            get { return new FieldsClass(document, document.story.OfType<FieldClass>().Where(f => f.code.Text.TrimStart().StartsWith("MERGEFIELD"))); }
        }
    }

    /// <summary>
    /// A stand-in document has no section breaks: one section that starts the story.
    /// </summary>
    internal class SectionsClass : Sections, Section {
        private readonly DocumentClass document;

        public SectionsClass(DocumentClass document) { this.document = document; }

        /// <summary>
        /// There is always exactly one section, and Last and the enumeration return it.
        /// </summary>
        public int Count { get { return 1; } }
        public Section Last { get { return this; } }
        /// <summary>
        /// A CodeRange over a copy of the whole text, so changing its Text leaves the document as
        /// it was.
        /// </summary>
        public Range Range { get { return new CodeRange(document.Text); } }
        public IEnumerator GetEnumerator() { yield return this; }
    }

    /// <summary>
    /// A picture in the text, sized in points from its file; it reads as "[picture: name]".
    /// </summary>
    internal class InlineShapeClass : InlineShape {
        private readonly string file;

        /// <summary>
        /// Size in points is pixels × 72 / dpi: 960 px at 96 dpi gives 720 points. The image is
        /// disposed at once, so the file is not kept open.
        /// </summary>
        public InlineShapeClass(string file) {
            this.file = file;
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(file)) {
                Width = image.Width * 72f / image.HorizontalResolution;
                Height = image.Height * 72f / image.VerticalResolution;
            }
        }

        public float Width { get; set; }
        public float Height { get; set; }

        /// <summary>
        /// Used by the document's Text when saving and by the selection's Text.
        /// </summary>
        public override string ToString() { return "[picture: " + Path.GetFileName(file) + "]"; }
    }
}
