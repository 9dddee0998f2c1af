/*
 * Opens a packaged GARLARA document from the source file, lets callers read or delete its sessions
 * through an operation code, and writes the package back on close only if something was removed.
 * OpenSourceFile must succeed before PerformOperation or PreProcessData is used, because both work
 * on the document it loads. SessionRemove is the only operation that changes the document. It sets
 * SourceChanged, which CloseSourceFile checks to decide between saving and just closing.
 * PreProcessData copies the document's patient information into PatInfo for the shared import
 * pipeline.
 */
using System;
using System.IO;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;

namespace Ralvidor.Converters.Import {

    public class ImportDataProcessorGARLARA : ImportBase {

        /// <summary>
        /// Created by OpenSourceFile and reset to null by CloseSourceFile; PerformOperation
        /// dereferences it without a null check, so it may only be called while the file is open.
        /// </summary>
        GARLARADocument SourceGARLARADoc;

        public ImportDataProcessorGARLARA(string SourceFileName, string DestinationFileName, ImportTypeParametersBase Params): base(SourceFileName, DestinationFileName, Params) {
        
        }

        /// <summary>
        /// Reset to false on each successful open and set to true by SessionRemove; this is the
        /// only thing that makes CloseSourceFile call SaveDocument.
        /// </summary>
        public bool SourceChanged { get; private set; }

        protected override bool OpenSourceFile() {
            // A missing file is reported before any document is created, with the file name itself
            // as the error message, so no package is left half-open.
            if (!File.Exists(SourceFileName)) {
                ErrorMessage = SourceFileName;
                ErrorCode = (EEG9ErrorCode)GeneralConversionErrors.SourceFileNotFound;
                return false;
            }
            try {
                SourceGARLARADoc = new GARLARADocument();
                SourceGARLARADoc.OpenDocument(SourceFileName, false);
            } catch (Exception e) {
                ErrorCode = (EEG9ErrorCode)CommonProc.GetEncodedExceptionCode(e);
                ErrorMessage = CommonProc.GetEncodedExceptionMessage(e);
                // When the exception carries no encoded code, the generic UnspecifiedError is
                // replaced by the more specific package-open error so callers still see why
                // opening failed.
                if (ErrorCode==EEG9ErrorCode.UnspecifiedError) {
                    ErrorCode = (EEG9ErrorCode)SysGARLARAErrors.Cannot_open_package;
                }
                return false;
            }
            SourceChanged = false;
            return true;
        }

        /// <summary>
        /// Session-based operations accept Param as either a string or an int, each passed to the
        /// matching GetSession overload; any other type, including null, finds no session, and the
        /// operation then returns its empty result instead of throwing.
        /// </summary>
        public object PerformOperation(GARLARAProcessOperationCode code, object Param=null) {
            switch (code) {
                case GARLARAProcessOperationCode.SessionCount: {
                    if (SourceGARLARADoc.root != null && SourceGARLARADoc.root.Sessions != null) {
                        return SourceGARLARADoc.root.Sessions.Count;
                    }
                    else {
                        return 0;
                    }
                }
                case GARLARAProcessOperationCode.SessionID: {
                    string SessionID = "";
                    Session session = null;
                    if (Param is string) {
                        string strParam = (string)Param;
                        session = SourceGARLARADoc.GetSession(strParam);
                    } else if (Param is int) {
                        session = SourceGARLARADoc.GetSession((int)Param);
                    }
                    if (session != null) {
                        SessionID = session.ID;
                    }
                    // Returns an empty string rather than null when no session matched, so callers
                    // can use the result as text directly.
                    return SessionID;
                }
                case GARLARAProcessOperationCode.SessionInfo: {
                    Session session = null;
                    if (Param is string) {
                        string strParam = (string)Param;
                        session = SourceGARLARADoc.GetSession(strParam);
                    } else if (Param is int) {
                        session = SourceGARLARADoc.GetSession((int)Param);
                    }
                    SessionInformation SessionInfo = null;
                    if (session != null) {
                        SessionInfo = session.Info;
                    }
                    return SessionInfo;
                }
                case GARLARAProcessOperationCode.MediaInfo: {
                    Session session = null;
                    if (Param is string) {
                        string strParam = (string)Param;
                        session = SourceGARLARADoc.GetSession(strParam);
                    } else if (Param is int) {
                        session = SourceGARLARADoc.GetSession((int)Param);
                    }
                    MediaInformation MediaInfo = null;
                    if (session != null) {
                        // A session without a Depository yields null here, the same as a session
                        // that was not found.
                        MediaInfo = session.Depository?.MediaInfo;
                    }
                    return MediaInfo;
                }

                case GARLARAProcessOperationCode.SessionRemove: {
                    Session session = null;
                    if (Param is string) {
                        string strParam = (string)Param;
                        session = SourceGARLARADoc.GetSession(strParam);
                    } else if (Param is int) {
                        session = SourceGARLARADoc.GetSession((int)Param);
                    }
                    if (session != null) {
                        // Matching binary parts are collected first and deleted in a second loop,
                        // so the package's part collection is not changed while it is being
                        // enumerated.
                        System.Collections.Generic.List<System.IO.Packaging.PackagePart> UremovableBinaryParts = new System.Collections.Generic.List<System.IO.Packaging.PackagePart>();
                        System.Collections.Generic.IEnumerable<System.IO.Packaging.PackagePart> Parts = SourceGARLARADoc.Filepackage.GetParts();
                        foreach (System.IO.Packaging.PackagePart part in Parts) {
                            var uri = part.Uri;
                            string ext = Path.GetExtension(uri.OriginalString);
                            // Only parts with the .bin extension are offered to BelongsAsBinary,
                            // so any other part the session uses stays in the package.
                            if (ext == ".bin" && session.BelongsAsBinary(uri.OriginalString)) {
                                UremovableBinaryParts.Add(part);
                            }
                        }
                        foreach (var urb in UremovableBinaryParts) {
                            SourceGARLARADoc.Filepackage.DeletePart(urb.Uri);
                        }
                        SourceGARLARADoc.root.Sessions.Remove(session);
                        // Marks the document dirty so the removal, including the deleted parts, is
                        // saved when the source file is closed.
                        SourceChanged = true;
                    }
                    return null;
                }
                default: {
                // Operation codes with no case here do nothing and return true.
                return true;
                }
            }
        }

        protected override void CloseSourceFile() {
            if (SourceGARLARADoc!=null) {
                if (SourceChanged) {
                    SourceGARLARADoc.SaveDocument();
                }
                // Closing also runs when nothing changed; setting the field to null afterwards
                // makes a second call a no-op.
                SourceGARLARADoc.CloseDocument();
                SourceGARLARADoc = null;
            }
        }

        public override bool PreProcessData(bool StandardMode) {

            if (SourceGARLARADoc != null) {
                // The base PreProcessData is not called here; patient information is taken only
                // from the opened document, and the method reports success even when no document
                // is open.
                this.PatInfo = SourceGARLARADoc.GetPatientInformation(true, false);
            }

            return true;
        }

    }
}
