/*
 * Drives a running or newly started Word instance through COM to open documents, rebuild them from
 * templates, fill merge fields, append other files and export to PDF. Most public operations take
 * the static lock, obtain the Word application, open or create a document, run the
 * field-replacement pipeline and release the COM references in finally blocks. Merge values come
 * either from a caller dictionary or from an object whose properties carry MergeCodeAttribute,
 * keyed by merge code. Replacement walks the current page header, then the footer, then the
 * main-document merge fields, matching each field code against the keys, and saves the document
 * when it changed. Errors the code detects are thrown as MSWordInteropException carrying an
 * MSWordErrorCode value, and COM errors go through ProcessCOMException.
 */
namespace Ralvidor.MSOInterop
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Reflection;
	using System.IO;
	using System.Linq;
	using System.Runtime.InteropServices;
	using Drawing = System.Drawing;
	using Process = System.Diagnostics.Process;
	using Word = Microsoft.Office.Interop.Word;

	/// <summary>
	/// Every public operation except SaveAndCloseActiveDocument and GetWordApplicationVersion runs
	/// under BlockWordOperation, which is static and so shared by every instance.
	/// </summary>
	public class MSWordInteropService
	{
		/// <summary>
		/// Opens FileName in Word, replaces merge fields when MergeObject is of a type marked with
		/// MergeObjectAttribute, then shows and activates Word. A null or unmarked MergeObject
		/// gives a null dictionary, so the file is only opened. A COM error with the call-rejected
		/// code becomes RpcECallRejected, and other COM errors end the call without an exception.
		/// </summary>
		public void OpenFile(string FileName, object MergeObject = null, string WindowCaption = "")
		{
			lock(BlockWordOperation)
			{
				Word.Application 	word = null;
				Word.Document		document = null;

				try
				{
					word = GetWordApplication(GlobalWordObjectName);
					if(word != null)
					{
						document = GetWordDocument(FileName, word, WindowCaption, true);
						if(document != null)
						{
							Dictionary<string, string>	dictionary = CreateMergeDictionary(MergeObject);
							if(dictionary != null)
							{
								// The finally block makes Word visible again even if replacement
								// throws.
								word.Visible = false;
								DoReplaceMailMergeField(dictionary, document, word);
							}
							word.Visible = true;
							word.Activate();
						}
						else
						{
							RaiseException(MSWordErrorCode.FileOpenError);
						}
					}
					else
					{
						RaiseException(MSWordErrorCode.ApplicationNotFound);
					}
				}
				catch(COMException cex)
				{
					ProcessCOMException(cex);
				}
				finally
				{
					// Word is made visible before release so that an exception does not leave it
					// hidden.
					if(word != null)
					{
						word.Visible = true;
						Marshal.FinalReleaseComObject(word);
						word = null;
					}
					if(document != null)
					{
						Marshal.FinalReleaseComObject(document);
						document = null;
					}
				}
			}
		}
		/// <summary>
		/// Rebuilds FileName from TemplateFileName. If FileName is already open, its window bounds
		/// and state are recorded and it is closed without saving. A new document based on the
		/// template is then saved as RTF under FileName, merged with MergeSource and shown. COM
		/// exceptions are not caught here and reach the caller.
		/// </summary>
		public void RestoreFromTemplate(string TemplateFileName, string FileName, Dictionary<string, string> MergeSource = null, string WindowCaption = "")
		{
			lock(BlockWordOperation)
			{
				Word.Application	word = GetWordApplication(GlobalWordObjectName);
				if(word != null)
				{
					word.Visible = false;
					bool					IsExisted = false;
					Drawing.Rectangle		WindowRectangle = new Drawing.Rectangle();
					Word.WdWindowState	WindowState	= Word.WdWindowState.wdWindowStateNormal;
					Word.Document			document;
				
					// Full paths are compared case-insensitively, so only the same path counts as
					// the same file.
					foreach(Word._Document d in word.Documents)
					{
						if(d.FullName.Equals(FileName, StringComparison.CurrentCultureIgnoreCase))
						{
							// The old window bounds are recorded before the window is closed with
							// its document.
							WindowRectangle = new Drawing.Rectangle(d.ActiveWindow.Left, d.ActiveWindow.Top, d.ActiveWindow.Width, d.ActiveWindow.Height);
							WindowState	= d.ActiveWindow.WindowState;
							object missing	= Type.Missing;
							object saveOption	= Word.WdSaveOptions.wdDoNotSaveChanges;
							d.Close(ref saveOption, ref missing, ref missing);
							IsExisted	= true;
							break;
						}
					}

                    // Documents.Add treats TemplateFileName as a template, so the result is a new,
                    // unnamed document until DocumentSaveAs gives it FileName.
                    document = word.Documents.Add(TemplateFileName);
                    if (document != null)
                    {
                        // Saving before the merge binds the new document to FileName, and
                        // DoReplaceMailMergeField then saves into that path again if fields
                        // changed.
                        DocumentSaveAs(FileName, document, Word.WdSaveFormat.wdFormatRTF);
                        if (MergeSource != null)
                        {
                            DoReplaceMailMergeField(MergeSource, document, word);
                        }

                        if (!string.IsNullOrEmpty(WindowCaption))
                            document.ActiveWindow.Caption = WindowCaption;

                        word.Visible = true;
                        word.Activate();

                        // Only a window that was normal gets its old bounds back. A maximized one
                        // is maximized again, and a minimized one keeps Word's default state.
                        if (IsExisted)
                        {
                            if (WindowState == Word.WdWindowState.wdWindowStateNormal)
                            {
                                document.ActiveWindow.WindowState = WindowState;
                                document.ActiveWindow.Top = WindowRectangle.Top;
                                document.ActiveWindow.Left = WindowRectangle.Left;
                                document.ActiveWindow.Height = WindowRectangle.Height;
                                document.ActiveWindow.Width = WindowRectangle.Width;
                            }
                            else if (WindowState == Word.WdWindowState.wdWindowStateMaximize)
                            {
                                document.ActiveWindow.WindowState = WindowState;
                            }
                        }

                        Marshal.FinalReleaseComObject(document);
                    }
                    else
                    RaiseException(MSWordErrorCode.FileOpenError);

					Marshal.FinalReleaseComObject(word);
				}
				else
				{
					RaiseException(MSWordErrorCode.ApplicationNotFound);
				}
			}
		}
		/// <summary>
		/// Opens FileName, replaces fields from MergeSource and leaves Word shown. When no Word
		/// application can be obtained, the file is handed to the shell's default application
		/// instead, without any merge. ExecuteInDefaultApplicationError is thrown only if that
		/// launch fails.
		/// </summary>
		public void DocumentMailMerge(Dictionary<string, string> MergeSource, string FileName, string WindowCaption = "")
		{
			lock(BlockWordOperation)
			{
				Word.Application word = GetWordApplication(GlobalWordObjectName);
				if(word != null)
				{
					// GetWordDocument returns null after a swallowed COM error, and that is
					// reported here as FileOpenError.
					Word.Document		document = GetWordDocument(FileName, word, WindowCaption, true);
					if(document != null)
					{
						ReplaceMailMergeField(MergeSource, document, word);
						Marshal.FinalReleaseComObject(document);
					}
					else RaiseException(MSWordErrorCode.FileOpenError);
					Marshal.FinalReleaseComObject(word);
				}
				else 
				{
					if(TryToExecuteInDefaultApplication(FileName) == false) RaiseException(MSWordErrorCode.ExecuteInDefaultApplicationError);
				}
			}
		}

		/// <summary>
		/// Hides Word for the replacement and then shows and activates it, since
		/// DoReplaceMailMergeField leaves visibility alone.
		/// </summary>
		private void ReplaceMailMergeField(Dictionary<string, string> dictionary, Word.Document document, Word.Application word)
		{
			word.Visible = false;
			DoReplaceMailMergeField(dictionary, document, word);
			word.Visible = true;
			word.Activate();
		}
		/// <summary>
		/// Fills merge fields in the current page header, the current page footer and the main
		/// document, in that order. SeekView for headers and footers is only set under print
		/// layout, so the view is switched first. Afterwards the pane returns to the main document,
		/// and the document is saved only when Word marks it unsaved.
		/// </summary>
		private void DoReplaceMailMergeField(Dictionary<string, string> dictionary, Word.Document document, Word.Application word)
		{
			if(document.ActiveWindow.ActivePane.View.Type != Word.WdViewType.wdPrintView)
			{
				document.ActiveWindow.ActivePane.View.Type = Word.WdViewType.wdPrintView;
			}

			ProcessHeaderFooterFields(dictionary, Word.WdSeekView.wdSeekCurrentPageHeader, document, word);
			ProcessHeaderFooterFields(dictionary, Word.WdSeekView.wdSeekCurrentPageFooter, document, word);			
			ProcessMainDocumentsFields(dictionary, document, word);

			// Moves the pane back from the footer to the main document before saving.
			if(document.ActiveWindow.ActivePane.View.Type == Word.WdViewType.wdPrintView)
				if(document.ActiveWindow.ActivePane.View.SeekView != Word.WdSeekView.wdSeekMainDocument)
					document.ActiveWindow.ActivePane.View.SeekView = Word.WdSeekView.wdSeekMainDocument;
				
			if(document.Saved == false)
			{
				document.Save();
			}
		}

		/// <summary>
		/// Treats each value whose key contains PICTURE as a file path and deletes it, ignoring
		/// failures. The same key test selects picture insertion during replacement.
		/// </summary>
		private void DeleteTempPictureFiles(Dictionary<string, string> dictionary)
		{
			IEnumerable<string> items = dictionary.Where(item => item.Key.Contains(MSWordConst.PICTURE)).Select(item => item.Value);
			if(items != null)
			{
				foreach(var item in items)
				{
					TryToDeleteTmpFile(item);
				}
			}
		}
		/// <summary>
		/// Walks the document's mail-merge fields with the pane set to the main document. Nothing
		/// happens unless the view is print layout, which DoReplaceMailMergeField sets beforehand.
		/// </summary>
		private void ProcessMainDocumentsFields(Dictionary<string, string> dictionary, Word.Document document, Word.Application word)
		{
			Word.MailMerge mailMerge = document.MailMerge;
			if(mailMerge != null)
			{
				if(document.ActiveWindow.ActivePane.View.Type == Word.WdViewType.wdPrintView)
				{
					document.ActiveWindow.ActivePane.View.SeekView = Word.WdSeekView.wdSeekMainDocument;
					// The fields are copied to a list first because typing over, inserting into or
					// deleting fields changes the live collection during the loop.
					foreach(Word.MailMergeField field in mailMerge.Fields.Cast<Word.MailMergeField>().ToList())
						ProcessMailMergeField(dictionary, field, word);
				}
			}
		}
		/// <summary>
		/// Keys are tried in dictionary enumeration order, and only the first matching key is
		/// applied. An empty or null value deletes the field. A key containing PICTURE treats the
		/// value as an image path, and any other key has its value typed in place of the field.
		/// </summary>
		private void ProcessMailMergeField(Dictionary<string, string> dictionary, Word.MailMergeField field, Word.Application word)  
		{
			// Field codes are searched for "MERGEFIELD  {key}" with two spaces, the name followed by
			// white space or the end of the code, so "Name" does not match "NameFull".
			if(field.Code == null) return;
			if(string.IsNullOrEmpty(field.Code.Text)) return;
			foreach(string key in dictionary.Keys)
			{
				string pattern = String.Format(MSWordConst.MERGEFIELD_PATTERN_0, key);
				if(IsFieldNameMatch(field.Code.Text, pattern))
				{
					string	value = dictionary[key];
					if(string.IsNullOrEmpty(value))
					{
						field.Delete();
						break;
					}
					if(key.IndexOf(MSWordConst.PICTURE) > -1)
					{
						// Main-document pictures keep their own size, because scale is false here
						// and the 300-point cap is skipped.
						InsertPicture(field, word, value, false);
					}
					else
					{
						InsertText(field, word, value);
					}
                    break;
				}
			}
		}
		/// <summary>
		/// Selects the field and replaces it with the picture at file. With scale set, width and
		/// height are each capped at 300 points, tested separately. Any exception, such as one for
		/// a missing image file, is swallowed and the field stays in place.
		/// </summary>
		private void InsertPicture(Word.MailMergeField field, Word.Application word, string file, bool scale = true)
		{
			try
			{
				object missing		= System.Type.Missing;
				field.Select();
				Word.InlineShape shape	= word.Selection.InlineShapes.AddPicture(file, ref missing, ref missing, ref missing);
				if (scale)
				{
					if (shape != null)
					{
						if (shape.Width > (float)300.0)
						{
							shape.Width = 300;
						}
						if (shape.Height > (float)300.0)
						{
							shape.Height = 300;
						}

					}
				}

			}
			catch
			{
				
			}
		}
		/// <summary>
		/// Finds pattern in code at a position where it is followed by white space or the end of
		/// the string. Example: code " MERGEFIELD  Name \* MERGEFORMAT " with pattern "MERGEFIELD
		/// Name" matches because a space follows. For " MERGEFIELD  NameFull " the next character
		/// is F, so the search resumes one character later and finds nothing. The search is
		/// case-sensitive.
		/// </summary>
		private static bool IsFieldNameMatch(string code, string pattern)
		{
			int index = code.IndexOf(pattern);
			while(index > -1)
			{
				int end = index + pattern.Length;
				if(end == code.Length || char.IsWhiteSpace(code[end]))
					return true;
				index = code.IndexOf(pattern, index + 1);
			}
			return false;
		}
		/// <summary>
		/// Typing over the selected field replaces it, so the field code is gone afterwards.
		/// </summary>
		private static void InsertText(Word.MailMergeField field, Word.Application word, string text)
		{
			field.Select();
			word.Selection.TypeText(text);
		}

		/// <summary>
		/// Moves the pane into the header or footer of the page holding the selection and processes
		/// each field in that range with the same key rules as the main document. Only that one
		/// range is visited, so headers and footers of other sections are not touched here.
		/// </summary>
		private void ProcessHeaderFooterFields(Dictionary<string, string> dictionary, Word.WdSeekView view, Word.Document document, Word.Application word)
		{
			if(document.ActiveWindow.ActivePane.View.Type == Word.WdViewType.wdPrintView)
			{
				document.ActiveWindow.ActivePane.View.SeekView = view;
				Word.HeaderFooter headerFooter = word.Selection.HeaderFooter;
				if(headerFooter != null)
				{
					// This is a snapshot for the same reason as in the main-document loop.
					foreach(Word.Field field in headerFooter.Range.Fields.Cast<Word.Field>().ToList())
						ProcessWordField(dictionary, field, word);
				}
			}
		}
		/// <summary>
		/// Applies the same matching and replacement rules as ProcessMailMergeField to general
		/// Field objects from a header or footer range, and pictures here are scaled.
		/// </summary>
		private void ProcessWordField(Dictionary<string, string> dictionary, Word.Field field, Word.Application word)
		{
			if(field.Code == null) return;
			if(string.IsNullOrEmpty(field.Code.Text)) return;
			foreach(string key in dictionary.Keys)
			{
				string pattern = String.Format(MSWordConst.MERGEFIELD_PATTERN_0, key);
				if(IsFieldNameMatch(field.Code.Text, pattern))
				{
					string	value = dictionary[key];
					if(string.IsNullOrEmpty(value))
					{
						field.Delete();
						break;
					}
					if(key.IndexOf(MSWordConst.PICTURE) > -1)
					{
						InsertPicture(field, word, value, true);
					}
					else
					{
						InsertText(field, word, value);
					}
					break;
				}
			}
		}
		/// <summary>
		/// Header and footer pictures are capped at 100 points per dimension, each side tested
		/// separately. Exceptions are swallowed as in the main-document variant.
		/// </summary>
		private void InsertPicture(Word.Field field, Word.Application word, string file, bool scale = true)
		{
			try
			{
				object missing		= System.Type.Missing;
				field.Select();
				Word.InlineShape shape	= word.Selection.InlineShapes.AddPicture(file, ref missing, ref missing, ref missing);
				if (scale)
				{
					if (shape != null)
					{
						if (shape.Width > (float)100.0)
						{
							shape.Width = 100;
						}
						if (shape.Height > (float)100.0)
						{
							shape.Height = 100;
						}

					}
				}

			}
			catch
			{
			}
		}
		private void InsertText(Word.Field field, Word.Application word, string text)
		{
			field.Select();
			word.Selection.TypeText(text);
		}

        /// <summary>
        /// Opens TargetFile, optionally fills its merge fields from MergeObject, appends
        /// InsertedFile and saves. Without a Word application it throws OperationNotSupported
        /// rather than ApplicationNotFound. COM errors are handled as in OpenFile.
        /// </summary>
        public void DocumentMerge(string TargetFile, string InsertedFile, object MergeObject = null, string WindowCaption = "")
        {
            lock (BlockWordOperation)
            {
                Word.Application word = null;
                Word.Document document = null;
				try
				{
					word = GetWordApplication(GlobalWordObjectName);
					if(word != null)
					{
						document = GetWordDocument(TargetFile, word, WindowCaption, true);
						if(document != null)
						{
                            // dictionary may be null, and InsertFileIntoDocument then skips the
                            // merge but still inserts the file.
                            Dictionary<string, string> dictionary = CreateMergeDictionary(MergeObject);
                            InsertFileIntoDocument(InsertedFile, dictionary, word, document);
							word.Visible = true;
							word.Activate();
						}
						else
						{
							RaiseException(MSWordErrorCode.FileOpenError);
						}
					}
					else
					{
						RaiseException(MSWordErrorCode.OperationNotSupported);
					}
				}
				catch(COMException cex)
				{
					ProcessCOMException(cex);
				}
				finally
				{
					if(word != null)
					{
						word.Visible = true;
						Marshal.FinalReleaseComObject(word);
						word = null;
					}
					if(document != null)
					{
						Marshal.FinalReleaseComObject(document);
						document = null;
					}
				}
            }
        }

        /// <summary>
        /// Rejects the merge when the two files together on disk exceed MaxDocumentFileSize. For
        /// example, 300 MB plus 250 MB is 576,716,800 bytes and raises FileIsTooBig, while 200 MB
        /// plus 300 MB (524,288,000 bytes) passes. Fields are filled before the insertion, so
        /// fields brought in by InsertedFile stay as they are. FileInfo.Length throws
        /// FileNotFoundException for a missing file, and DocumentMerge does not catch it.
        /// </summary>
        private void InsertFileIntoDocument(string InsertedFile, Dictionary<string, string> MergeSource, Word.Application word, Word.Document document)
        {
            FileInfo insertFileInfo = new FileInfo(InsertedFile);
            FileInfo documentFileInfo = new FileInfo(document.FullName);
            long totalLentgh = insertFileInfo.Length + documentFileInfo.Length; 
            if(totalLentgh <= MSWordConst.MaxDocumentFileSize)
            {
                if (MergeSource != null)
                {
                    DoReplaceMailMergeField(MergeSource, document, word);
                }

                // false means no page break is placed before the inserted content.
                InsertFileIntoDocument(InsertedFile, document, word, false);
                if (!document.Saved) document.Save();
            }
            else
            {
                RaiseException(MSWordErrorCode.FileIsTooBig);
            }
        }

        /// <summary>
        /// Positions the selection and inserts the file there. With more than one section, the
        /// insertion point is one character before the last section starts, ahead of the break that
        /// opens it. For example, a last section starting at 1200 gives a collapsed range at 1199.
        /// Otherwise, or when that position is 0 or less, the selection moves to the end of the
        /// main story.
        /// </summary>
        private void InsertFileIntoDocument(string InsertedFile, Word.Document document, Word.Application word, bool BreakPageRequired = true)
        {
            document.Activate();
            if (document.ActiveWindow.ActivePane.View.Type != Word.WdViewType.wdPrintView)
                document.ActiveWindow.ActivePane.View.Type = Word.WdViewType.wdPrintView;
            if (document.ActiveWindow.ActivePane.View.SeekView != Word.WdSeekView.wdSeekMainDocument)
                document.ActiveWindow.ActivePane.View.SeekView = Word.WdSeekView.wdSeekMainDocument;

            if (document.Sections.Count > 1)
            {
                Word.Section section = document.Sections.Last;
                if (section != null)
                {
                    int start = section.Range.Start - 1;
                    if (start > 0)
                    {
                        object start1 = start;
                        document.Range(ref start1, ref start1).Select();
                        InsertIntoSelection(InsertedFile, word, BreakPageRequired);
                        return;
                    }
                }
            }

            object missed = Type.Missing;
            object extend = Word.WdUnits.wdStory;
            // EndKey with wdStory moves the insertion point to the end of the document; Extend is
            // left missing, so nothing is selected.
            word.Selection.EndKey(ref extend, ref missed);
            InsertIntoSelection(InsertedFile, word, BreakPageRequired);
        }

        /// <summary>
        /// Optionally inserts a page break, then calls InsertFile with Range missing and
        /// ConfirmConversions, Link and Attachment false, so the file's content is embedded at the
        /// selection.
        /// </summary>
        private void InsertIntoSelection(string FileName, Word.Application word, bool BreakPageRequired)
        {
            object page = Word.WdBreakType.wdPageBreak;
            if (BreakPageRequired)
                word.Selection.InsertBreak(ref page);

            object missed = Type.Missing;
            object falseValue = false;

            word.Selection.InsertFile(FileName, ref missed, ref falseValue, ref falseValue, ref falseValue);
        }

        /// <summary>
        /// Exports SourceFile to DestinationFile as PDF and returns DestinationFile. It returns an
        /// empty string when a COM error ended the call without being rethrown. If the source is
        /// already open in Word, that open document is exported as it is and MergeObject is
        /// ignored. Otherwise a document is created from SourceFile, saved as RTF back to
        /// SourceFile's path, merged when MergeObject yields a dictionary, exported and closed.
        /// Word is quit afterwards only when this call started it.
        /// </summary>
        public string ConverToPdf(string SourceFile, string DestinationFile, object MergeObject = null)
		{		
			string result = string.Empty;
            lock(BlockWordOperation)
            {
				Word.Application	word = null;
				Word.Document	document = null;
				bool isNewInstance = false;

			    try
			    {
				    word = GetWordApplication(ref isNewInstance, GlobalWordObjectName);
				    if(word != null)
				    {
				        // The inner finally restores the caller's visibility after the temporary
				        // document is closed.
				        bool visible = word.Visible;

					    foreach(Word.Document d in word.Documents)
					    {
 						    if(d.FullName.Equals(SourceFile, StringComparison.CurrentCultureIgnoreCase))
						    {
							    DocumentExportAs(DestinationFile, d, Word.WdExportFormat.wdExportFormatPDF);
							    result = DestinationFile;
							    break;
						    }
					    }
			
					    if(string.IsNullOrEmpty(result))					    
					    {					    
						    document = word.Documents.Add(SourceFile);
						    if(document != null)
						    {
                                DocumentSaveAs(SourceFile, document, Word.WdSaveFormat.wdFormatRTF);
							    try
							    {
				    				word.Visible = false;
                                    Dictionary<string, string> dictionary = CreateMergeDictionary(MergeObject);
                                    if(dictionary != null)
                                        DoReplaceMailMergeField(dictionary, document, word);

								    DocumentExportAs(DestinationFile, document, Word.WdExportFormat.wdExportFormatPDF);
								    result = DestinationFile;
							    }
							    finally
							    {
								    document.Close();
								    word.Visible = visible;
							    }
						    }
						    else
						    {
							    RaiseException(MSWordErrorCode.FileOpenError);
						    }
					    }
				    }
				    else
				    {
					    RaiseException(MSWordErrorCode.ApplicationNotFound);
				    }
			    }
			    catch(COMException cex)
			    {
				    ProcessCOMException(cex);
			    }
			    finally
			    {
			        if (word != null)
				    {
					    if(isNewInstance)
						    word.Quit();
					    Marshal.FinalReleaseComObject(word);
					    word = null;
				    }
				    if(document != null)
				    {
					    Marshal.FinalReleaseComObject(document);
					    document = null;
				    }
			    }
			}
			return result;
		}

		/// <summary>
		/// Versioned ProgID suffixes probed by GetWordApplicationVersion, in ascending order.
		/// </summary>
		private readonly string[] SupportedWordProdID = new string[] { "12", "14", "15", "16" };		
		/// <summary>
		/// Returns an empty string when WordObjectName itself is not registered. Otherwise it
		/// returns the last suffix in SupportedWordProdID whose versioned ProgID is registered, or
		/// "UnsupportedVersion" if none is. Example: with Word.Application.14 and
		/// Word.Application.16 registered, the loop ends with "16". Only ProgID registration is
		/// checked, and Word is not started.
		/// </summary>
		public string GetWordApplicationVersion(string WordObjectName = GlobalWordObjectName)
		{
			string result = string.Empty;
			Type wordType = Type.GetTypeFromProgID(WordObjectName);
			if(wordType != null)
			{
				result = "UnsupportedVersion";
				foreach (var version in SupportedWordProdID)
				{
					wordType = Type.GetTypeFromProgID(string.Format("{0}.{1}", WordObjectName, version));
					if (wordType != null)
						result = version;
				}
			}
			return result;
		}
		/// <summary>
		/// Attaches to a running Word through GetActiveObject and, when none is active, creates a
		/// new instance from the ProgID. Returns null if the ProgID is unknown or creation fails.
		/// Callers report that as ApplicationNotFound or OperationNotSupported, or fall back to the
		/// shell.
		/// </summary>
		private Word.Application GetWordApplication(string WordObjectName = GlobalWordObjectName)
		{
			Word.Application word = null;
			try
			{
				word = (Word.Application)Marshal.GetActiveObject(WordObjectName);
			}

			catch (System.Runtime.InteropServices.COMException)
			{
				// Create a new instance of MS Office Word.
				Type wordType = Type.GetTypeFromProgID(WordObjectName);
				if(wordType != null)
				{
					try
					{
						word = (Word.Application)Activator.CreateInstance(wordType);
					}
					catch
					{
						word = null;
					}
				}
			}
			return word;
		}
		/// <summary>
		/// Attaches only to an already running Word and returns null otherwise. It never starts
		/// one, so CheckDocumentStatus has no effect on Word's lifetime.
		/// </summary>
		private Word.Application GetActiveWordApplication(string WordObjectName = GlobalWordObjectName)
		{
			Word.Application word = null;
			try
			{
				word = (Word.Application)Marshal.GetActiveObject(WordObjectName);
			}

			catch (System.Runtime.InteropServices.COMException)
			{
				word	= null;
			}
			return word;
		}
		/// <summary>
		/// Same lookup as GetWordApplication, but it reports through IsCreatedWordInstance whether
		/// the instance was created here. ConverToPdf uses that to quit only a Word it started.
		/// </summary>
		private Word.Application GetWordApplication(ref bool IsCreatedWordInstance, string WordObjectName = GlobalWordObjectName)
		{
			Word.Application word = null;
			bool isNewInstance = false;
			try
			{
				word = (Word.Application)Marshal.GetActiveObject(WordObjectName);
			}

			catch(System.Runtime.InteropServices.COMException)
			{
				// Create a new instance of MS Office Word.
				Type wordType = Type.GetTypeFromProgID(WordObjectName);
				if(wordType != null)
				{
					try
					{
						word = (Word.Application)Activator.CreateInstance(wordType);
						isNewInstance	= true;
					}
					catch
					{
						word = null;
					}
				}
			}
			IsCreatedWordInstance = isNewInstance;
			return word;
		}
		/// <summary>
		/// Opens FileName with ConfirmConversions, ReadOnly and AddToRecentFiles all false and sets
		/// the window caption when one is given. If asked, it activates the window and restores it
		/// from minimized to normal. Returns null when Open itself raised a COM error, unless
		/// ProcessCOMException throws for the call-rejected case.
		/// </summary>
		private Word.Document GetWordDocument(string FileName, Word.Application WordApplication, string WindowCaption = "", bool ActivateWindow = true)
		{
			Word.Document document = null;
			try
			{
				object confirmConversions	= false;
				object readOnly				= false;
				object addToRecentFiles		= false;
				document = WordApplication.Documents.Open(FileName, confirmConversions, readOnly, addToRecentFiles);
				if(!string.IsNullOrEmpty(WindowCaption))
					document.ActiveWindow.Caption	= WindowCaption;
				if(ActivateWindow)
				{
					document.Activate();
					if(WordApplication.ActiveWindow.WindowState == Word.WdWindowState.wdWindowStateMinimize) WordApplication.ActiveWindow.WindowState = Word.WdWindowState.wdWindowStateNormal;
				}
			}
			catch(COMException cex)
			{
				ProcessCOMException(cex);
			}
			return document;
		}
        /// <summary>
        /// Turns a COM failure of SaveAs into SaveAsConvertedFileError, while other exception types
        /// pass through.
        /// </summary>
        private void DocumentSaveAs(string DestinationFile, Word.Document Document, Word.WdSaveFormat Format)
        {
            try
            {
                Document.SaveAs(DestinationFile, Format);
            }
            catch(COMException)
            {
                RaiseException(MSWordErrorCode.SaveAsConvertedFileError);
            }        
        }

		/// <summary>
		/// Exports the whole document, optimized for print, with no bookmarks, document structure
		/// tags on and IRM kept. Any exception, not only COM ones, becomes
		/// SaveAsConvertedFileError.
		/// </summary>
		private void DocumentExportAs(string DestinationFile, Word.Document Document, Word.WdExportFormat Format)
		{
			try
			{
                object missing = Type.Missing;
                Document.ExportAsFixedFormat(DestinationFile, Format, false,
						Word.WdExportOptimizeFor.wdExportOptimizeForPrint,
						Word.WdExportRange.wdExportAllDocument, 
						1, 
						1, 
						Word.WdExportItem.wdExportDocumentContent, 
						false, 
						true, 
						Word.WdExportCreateBookmarks.wdExportCreateNoBookmarks, 
						true, 
						true, 
                        false, 
						ref missing);
			}
			catch
			{
				RaiseException(MSWordErrorCode.SaveAsConvertedFileError);
			}
		}
        /// <summary>
        /// Attaches only to a running Word, closes its active document with changes saved, and then
        /// quits that Word instance. With no running Word, GetActiveObject raises a COM error that
        /// goes to ProcessCOMException.
        /// </summary>
        public void SaveAndCloseActiveDocument()
        {
            Word._Application   application = null;
            Word._Document document = null;
            try
            {
                application = (Word.Application)Marshal.GetActiveObject(GlobalWordObjectName);
                document = application.ActiveDocument;
                if (document != null)
                {
                    object missing = Type.Missing;
                    object saveOption = Word.WdSaveOptions.wdSaveChanges;
                    document.Close(ref saveOption, ref missing, ref missing);
                }
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                ProcessCOMException(cex);
            }
            finally
            {
                if (document != null)
                {
                    Marshal.FinalReleaseComObject(document);
                }
                if(application != null)
                {
                    application.Quit();
                    Marshal.FinalReleaseComObject(application);
                }
            }
        }
		/// <summary>
		/// Reports whether a running Word has FileName open, comparing full paths
		/// case-insensitively. It returns false when Word is not running and does not start it.
		/// </summary>
		public bool CheckDocumentStatus(string FileName)
		{
			bool result = false;
			lock(BlockWordOperation)
			{
				Word.Application word = null;
				try
				{
 					word = GetActiveWordApplication(GlobalWordObjectName);
				    if(word != null && word.Documents != null)
				    {
					    result = DocumentsContain(FileName, word.Documents);
				    }
				}
				catch(COMException cex)
				{
					ProcessCOMException(cex);
				}
				finally
				{
					if(word != null)
					{
						Marshal.FinalReleaseComObject(word);
						word = null;
					}
				}
			}
            return result;
		}

		/// <summary>
		/// Static, so one lock covers every instance of the service in the process.
		/// </summary>
		private static object BlockWordOperation	= new object();

		private bool DocumentsContain(string FileName, Word.Documents documents)
		{
			bool result	= false;
			foreach(Word.Document document in documents)
			{
				if(document.FullName.Equals(FileName, StringComparison.CurrentCultureIgnoreCase))
				{
					result = true;
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// Only the COM error code compared here is turned into RpcECallRejected. Any other COM
		/// error returns normally, and the caller continues after its catch block.
		/// </summary>
		private void ProcessCOMException(COMException exception)
		{
			if(exception.ErrorCode == -2147418111)
				RaiseException(MSWordErrorCode.RpcECallRejected);
		}

		/// <summary>
		/// Builds merge values by reflection from public properties marked with MergeCodeAttribute,
		/// but only when the object's type carries MergeObjectAttribute; for null or an unmarked
		/// type it returns null and callers skip the merge. String properties are taken as they
		/// are, including null. DateTime values are written as day/month/four-digit year. Every
		/// other property type yields an empty string, which deletes the matching field. When two
		/// properties share a merge code, the first one reflected wins.
		/// </summary>
		private Dictionary<string, string> CreateMergeDictionary(object MergeObject)
		{
			Dictionary<string, string> dictionary = null;
			if(MergeObject != null)
			{
				Type sourceType = MergeObject.GetType();
				if(Attribute.IsDefined(sourceType, typeof(MergeObjectAttribute)) == true)
				{
					dictionary	= new Dictionary<string, string>();
					foreach(PropertyInfo property in sourceType.GetProperties())
					{
						MergeCodeAttribute codes = property.GetCustomAttributes(typeof(MergeCodeAttribute), true).FirstOrDefault() as MergeCodeAttribute;
						if(codes != null)
						{
							string	key		= codes.MergeCode;
							string	value	= string.Empty;
                            if(property.PropertyType == typeof(string))
                            {
                                value   = (string)property.GetValue(MergeObject, null);
                            }
                            else if(property.PropertyType == typeof(DateTime))
                            {
                                // The invariant culture keeps the slash separators fixed whatever
                                // the current culture's date separator is.
                                value  = ((DateTime)property.GetValue(MergeObject, null)).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                            }
							if(dictionary.ContainsKey(key) == false) dictionary.Add(key, value);
						}
					}
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Casts the error enum to uint for MSWordInteropException, and ErrorMessage stays null
		/// when no text is given.
		/// </summary>
		private static void RaiseException(MSWordErrorCode Code, string MessageText = null)
		{
			if(MessageText != null)
				throw new MSWordInteropException(((uint)Code), MessageText);
			throw new MSWordInteropException(((uint)Code));
		}
		/// <summary>
		/// Hands the path to Process.Start, relying on the file association, and returns false
		/// instead of throwing on any failure.
		/// </summary>
		private static bool TryToExecuteInDefaultApplication(string ExecFile)
		{
			bool result	= true;
			try
			{
				Process.Start(ExecFile);
			}
			catch(Exception)
			{
				// just ignore
				result	= false;
			}
			return result;
		}
		/// <summary>
		/// Deletes file when it exists and ignores any failure, for example a file that is still
		/// locked.
		/// </summary>
		private void TryToDeleteTmpFile(string file)
		{
			try
			{
				if(File.Exists(file))
				{
					File.Delete(file);
				}
			}
			catch (Exception)
			{
				//ignore exception
			}
		}
		/// <summary>
		/// Copies in 32,768-byte chunks. The source is opened with FileShare.ReadWrite so a file
		/// that another process holds open for writing can still be read. The destination is
		/// created or truncated.
		/// </summary>
		private void CopyToFile(string SourceFile, string DestinationFile)
		{
			Stream source = File.Open(SourceFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			Stream destination = File.Open(DestinationFile, FileMode.Create);
			byte[] buffer = new byte[32768];
			int read;
			while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
				destination.Write(buffer, 0, read);
			if(source != null) source.Close();
			if(destination != null) destination.Close();
		}
		/// <summary>
		/// ProgID used both to attach to a running Word and to create one.
		/// GetWordApplicationVersion appends ".12" and the other suffixes to it.
		/// </summary>
		public const string GlobalWordObjectName	= "Word.Application";

		/// <summary>
		/// Public numeric copies of MSWordErrorCode values, for comparing against
		/// MSWordInteropException.ErrorCode without the enum.
		/// </summary>
		public const uint MSWORD_UNKNOWN_ERROR							= (uint)MSWordErrorCode.UnknownError;
		public const uint MSWORD_FILE_CONCLUSION_FILE_OPEN_ERROR		= (uint)MSWordErrorCode.FileOpenError;
		public const uint MSWORD_FILE_CONCLUSION_FILE_SAVE_ERROR		= (uint)MSWordErrorCode.FileSaveError;
		public const uint MSWORD_CONCLUSION_SACE_PDF_ERROR				= (uint)MSWordErrorCode.SaveAsConvertedFileError;
		public const uint MSWORD_FILE_CONCLUSION_FILE_REANONLY_ERROR	= (uint)MSWordErrorCode.FileReadOnly;
		public const uint MSWORD_FILE_CONCLUSION_MERGING_ERROR			= (uint)MSWordErrorCode.FileIsTooBig;
		public const uint MSWORD_FILE_MERGE_DOCUMENT_NOT_FOUND			= (uint)MSWordErrorCode.MergeDocumentNotFound;
		public const uint MSWORD_FILE_MERGE_DOCUMENT_EMPTY_ERROR		= (uint)MSWordErrorCode.MergeDocumentEmpty;
		public const uint MSWORD_FILE_EQUIPMENT_NOT_INSTALLED			= (uint)MSWordErrorCode.ApplicationNotFound;
	}

    internal class			MSWordConst
    {
        public const string	MERGEFIELD			= "MERGEFIELD";
        /// <summary>
        /// Matched anywhere in a key and case-sensitively, so a key such as LOGO_PICTURE selects
        /// picture insertion.
        /// </summary>
        public const string PICTURE				= "PICTURE";
        /// <summary>
        /// {0} is the merge code. IsFieldNameMatch checks the boundary after it.
        /// </summary>
        public const string MERGEFIELD_PATTERN_0 = "MERGEFIELD  {0}";
        public const string INSERT_SECTION = "INSERT_SECTION";
        /// <summary>
        /// 1024*1024*512 is 536,870,912 bytes, compared with the sum of both file lengths in
        /// InsertFileIntoDocument.
        /// </summary>
        public const int MaxDocumentFileSize = 1024*1024*512; // 512 MB is the max file size to word provides correct behaviour
    }

	/// <summary>
	/// Carries the numeric code and optional text in its own properties. No message is passed to
	/// the base Exception, so Message holds the default text.
	/// </summary>
	public class MSWordInteropException : Exception
	{
		public uint ErrorCode		{ get; private set; }
		public string ErrorMessage	{ get; private set; }

		public MSWordInteropException(uint ErrorCode)
		{
			this.ErrorCode		= ErrorCode;
		}
		public MSWordInteropException(uint ErrorCode, string ErrogMessage)
		{
			this.ErrorCode		= ErrorCode;
			this.ErrorMessage	= ErrogMessage;
		}
	}
}
