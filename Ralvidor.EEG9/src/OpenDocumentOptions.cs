/*
 * Holds the settings used when a document is opened: public fields, auto-properties and a private
 * flag set read through the Is* properties. The setters for ExternalAppMode, MethodID and
 * GeneratorParameters also change flags, and MethodID can rewrite ExamMode. Because of this the
 * order of assignments matters, and whichever of ExternalAppMode or MethodID is assigned last
 * decides VideoFunctionAvailable. Reset restores the defaults through those same setters.
 */
namespace Ralvidor.EEG9
{
    using System;
    using System.Text;

    using Ralvidor.CommonData;
    using Ralvidor.ObsaNor;


    /// <summary>
    /// Represents extended options for opening document
    /// </summary>
    public class OpenDocumentOptions : ICloneable
    {
        public string RecentOpenFileName;

        /// <summary>
        /// Changed only by Reset, SetFlagState, ClearAutoCommands and the property setters.
        /// </summary>
        private DocumentOptionsFlags Flags;

        public string DeviceIDStr;

        public bool LiveSessionAddEnabled;

        /// <summary>
        /// Also overwritten by the MethodID setter.
        /// </summary>
        public SessionExaminationMode ExamMode;

        public bool Cancelled;

        /// <summary>
        /// Initializes a new instance of the OpenDocumentOptions class.
        /// </summary>
        public OpenDocumentOptions()
        {
            Reset();
        }

        /// <summary>
        /// Trace: Flags becomes None, then ExternalAppMode None sets VideoFunctionAvailable.
        /// MethodID None then falls to the default case, which clears that flag again and sets
        /// ExamMode to UserDefined, so a reset object reports no video function. RecentOpenFileName
        /// keeps its value.
        /// </summary>
        public void Reset()
        {
            PatientDataFileName = null;
            ExternalGUID = Guid.Empty;
            Flags = DocumentOptionsFlags.None;
            DeviceIDStr = null;
            LiveSessionAddEnabled = false;
            GeneratorParameters = null;
            ExamMode = SessionExaminationMode.UserDefined;
            ExternalAppMode = ExternalApplicationMode.None;
            MethodID = ExaminationMethodId.None;
            AutoPluginServiceID = null;
            SessionId = "";
            Cancelled = false;
        }

        /// <summary>
        /// Only the three auto bits and the plugin ID are cleared; every other flag is kept.
        /// </summary>
        public void ClearAutoCommands()
        {
            Flags &= ~(DocumentOptionsFlags.AutoStart | DocumentOptionsFlags.AutoRecord | DocumentOptionsFlags.AutoReconstructRoot);
            AutoPluginServiceID = null;
        }

        private ExternalApplicationMode _ExternalAppMode;

        public ExternalApplicationMode ExternalAppMode
        {
            get { return _ExternalAppMode; }
            // None and ExportSession enable the video function, and every other mode disables it.
            set
            {
                _ExternalAppMode = value;
                switch (_ExternalAppMode)
                {
                    case ExternalApplicationMode.ExportSession:
                    case ExternalApplicationMode.None:
                        Flags |= DocumentOptionsFlags.VideoFunctionAvailable;
                        break;
                    default:
                        Flags &= ~DocumentOptionsFlags.VideoFunctionAvailable;
                        break;
                }
            }
        }

        public ExaminationMethodId MethodID
        {
            get { return _MethodID; }
            // The two Rev methods are the only ones that enable video. The ambulant, biofeedback
            // and PSG methods keep ExamMode when it already belongs to their family and otherwise
            // pick a default from it, so setting AmbulantExam leaves an ambulant ExamMode
            // unchanged.
            set
            {
                _MethodID = value;
                switch (_MethodID)
                {
                    case ExaminationMethodId.RevExaminationMethod:
                    case ExaminationMethodId.RevExaminationMethod_Persist:
                        SetFlagState(DocumentOptionsFlags.VideoFunctionAvailable, true);
                        ExamMode = SessionExaminationMode.None;
                        break;
                    case ExaminationMethodId.AmbulantExam:
                        SetFlagState(DocumentOptionsFlags.VideoFunctionAvailable, false);
                        if (!ExamMode.IsAmbulant())
                            ExamMode = SessionExaminationMode.Ambulant;
                        break;
                    case ExaminationMethodId.BiofeedbackExam:
                        SetFlagState(DocumentOptionsFlags.VideoFunctionAvailable, false);
                        if (!ExamMode.IsBiofeedback())
                            ExamMode = SessionExaminationMode.BiofeedbackOneChannel;
                        break;
                    case ExaminationMethodId.ViewSessionByOnce:
                        SetFlagState(DocumentOptionsFlags.VideoFunctionAvailable, false);
                        ExamMode = SessionExaminationMode.None;
                        break;
                    case ExaminationMethodId.PSGExam:
                        SetFlagState(DocumentOptionsFlags.VideoFunctionAvailable, false);
                        if (!ExamMode.IsPSG())
                            ExamMode = SessionExaminationMode.PSGClinical;
                        break;
                    default:
                        SetFlagState(DocumentOptionsFlags.VideoFunctionAvailable, false);
                        ExamMode = SessionExaminationMode.UserDefined;
                        break;
                }
            }
        }
        private ExaminationMethodId _MethodID;

        public uint LayoutID
        {
            // Numeric value of MethodID as an unsigned number.
            get { return (uint)MethodID; }
        }

        public string PatientDataFileName { get; set; }

        public Guid ExternalGUID { get; set; }
        private string _GeneratorParameters;

        public string SessionId;

        public string GetFirstOpenFileName()
        {
            return RecentOpenFileName;
        }

        /// <summary>
        /// Uses OR and AND-NOT, so several bits can be set or cleared in one call.
        /// </summary>
        public void SetFlagState(DocumentOptionsFlags Flag, bool State)
        {
            if (State)
            {
                Flags |= Flag;
            }
            else
            {
                Flags &= ~Flag;
            }
        }
        public bool IsVideoFunctionAvailable
        {
            get { return (Flags & DocumentOptionsFlags.VideoFunctionAvailable) != 0; }
        }
        public bool IsTemporaryDocument
        {
            get { return (Flags & DocumentOptionsFlags.TemporaryDocument) != 0; }
        }
        public bool IsCompletedDocument
        {
            get { return (Flags & DocumentOptionsFlags.CompletedDocument) != 0; }
        }
        public bool IsResurrectedDocument
        {
            get { return (Flags & DocumentOptionsFlags.ResurrectedDocument) != 0; }
        }
        public bool IsGenerateddDocument
        {
            get { return (Flags & DocumentOptionsFlags.GeneratedDocument) != 0; }
        }
        public bool IsAutoStart
        {
            get { return (Flags & DocumentOptionsFlags.AutoStart) != 0; }
        }
        public bool IsAutoRecord
        {
            get { return (Flags & DocumentOptionsFlags.AutoRecord) != 0; }
        }
        public bool IsAutoReconstructRoot
        {
            get { return (Flags & DocumentOptionsFlags.AutoReconstructRoot) != 0; }
        }
        public string GeneratorParameters
        {
            get { return _GeneratorParameters; }
            // Any non-empty value marks the document as generated, and null or an empty string
            // clears the mark.
            set
            {
                _GeneratorParameters = value;
                bool HasGeneratorParameters = !string.IsNullOrEmpty(_GeneratorParameters);
                SetFlagState(DocumentOptionsFlags.GeneratedDocument, HasGeneratorParameters);
            }
        }
        public string AutoPluginServiceID { get; set; }

        /// <summary>
        /// Returns open document options in a presentation format
        /// </summary>
        /// <returns>Converted string</returns>
        public override string ToString()
        {
            StringBuilder output = new StringBuilder();
            return output.ToString();
        }

        /// <summary>
        /// MemberwiseClone copies every field, including Flags, without running the setters. All
        /// the fields are strings, enums, bools or a Guid, so changing the copy leaves the original
        /// unchanged.
        /// </summary>
        public object Clone()
        {
            OpenDocumentOptions crt = MemberwiseClone() as OpenDocumentOptions;
            return crt;
        }
    }
}
