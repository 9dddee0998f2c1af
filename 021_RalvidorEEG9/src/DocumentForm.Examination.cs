using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// A new examination: CreateExamManager asks for what the examination's method needs (the
	/// patient, or the wizard's pages) and the form opens the document as it answers.
	/// </summary>
	internal partial class DocumentForm
	{
		/// <summary>
		/// Starts a new examination of the options' method for the patient of their patient file;
		/// true when a document opened.
		/// </summary>
		public bool CreateNewExamination(OpenDocumentOptions options)
		{
			OpenDocumentOptions Options = (options == null) ? Program.GetEmptyDefaultOptions(SessionExaminationMode.Interactive) : (OpenDocumentOptions)options.Clone();
			PatientInformation PatInfo = PatientInformation.LoadPatientData(Options.PatientDataFileName, false) ?? new PatientInformation();

			NewExamInterfaceMode mode = NewExamInterfaceMode.Simple;
			switch (Options.MethodID)
			{
				case ExaminationMethodId.Ambulatory:
					mode = NewExamInterfaceMode.AmbulatoryNew;
					break;
				case ExaminationMethodId.Biofeedback:
					mode = NewExamInterfaceMode.BiofeedbackPrimary;
					// With no earlier examination's file to go on, the wizard starts a primary session
					// (as CreateExamManager does for a file without sessions).
					if (string.IsNullOrEmpty(Options.GetFirstOpenFileName()))
						Config.Data.InputDefPar.ActivateParametersSet(InputParametersSetType.Biofeedback_Primary);
					break;
			}

			switch (CreateExamManager.Launch(mode, PatInfo, Options, this))
			{
				case CreateExamManagerResult.OpenNew:
				case CreateExamManagerResult.OpenAmbulatoryTemporary:
				case CreateExamManagerResult.OpenBiofeedbackNew:
					return CreateAndOpenGARLARADocument(Options, PatInfo);
				case CreateExamManagerResult.OpenAmbulatoryExisting:
					return DocumentFile != null || OpenDocument(CreateExamManager.GetPatientFileName(PatInfo), Options, true);
				case CreateExamManagerResult.OpenBiofeedbackExisting:
					return OpenDocument(Options.GetFirstOpenFileName(), Options, true);
				default:
					return DocumentFile != null;
			}
		}
	}
}
