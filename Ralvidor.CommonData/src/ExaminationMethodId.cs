namespace Ralvidor.CommonData
{
    /// <summary>
    /// Examination methods. A document form's layout is its method's value (OpenDocumentOptions.LayoutID);
    /// the records program hands its methodic codes (EEG recording input 0x00010002, registration
    /// 0x00040001) in the patient file's examination field, which GetExaminationID reads as this type.
    /// </summary>
    public enum ExaminationMethodId
    {
        Unknown = 0,
        UniversalData = 1,
        /// <summary>The records program's EEG recording input.</summary>
        SimpleEEG = 0x00010002,
        /// <summary>The records program's registration in sessions (ambulatory recording).</summary>
        AmbulatoryEEG = 0x00040001,
        BFB = 4,
        VideoEEGRecord = 5,
        VEP = 6,
        CFM = 7,
        PolySomnoGraphy = 8,
        Reoenceaphalography = 9,
        All = 10,
        /// <summary>
        /// The layout with video (the video options page, the full-screen video of MediaManager): the
        /// examination EEGStudio opens its documents and new examinations with, and the plain EEG
        /// layout a new EEG or video-EEG examination is given.
        /// </summary>
        Deferred = 0x00010004,
        EEGStudio = Deferred,
        EEG = Deferred,
        Polysomnography = 12,
        Ambulatory = 13,
        ViewEEG = 14,
        Biofeedback = 15,
        Cognitive = 16,
        EEG_Competition = 19,
        EEG_Biography = 20,
        EEG_BirthDataMapping = 21,
        EEG_Active = 22,
        FunctionalTest = 23,
        None = 24,
        RevExaminationMethod = 25,
        RevExaminationMethod_Persist = 26,
        AmbulantExam = 27,
        BiofeedbackExam = 28,
        ViewSessionByOnce = 29,
        PSGExam = 30,
        Virtual = 31,
    }
}
