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
					// A patient whose record was started on a recorder (its dx32Epoch) opens that
					// examination again.
					mode = string.IsNullOrEmpty(PatInfo.GetValue(PatInfoIDEx.dx32Epoch)) ? NewExamInterfaceMode.AmbulatoryNew : NewExamInterfaceMode.AmbulatoryOpen;
					break;
				case ExaminationMethodId.Biofeedback:
					mode = NewExamInterfaceMode.BiofeedbackPrimary;
					// With no earlier examination's file to go on, the wizard starts a primary session
					// (as CreateExamManager does for a file without sessions).
					if (string.IsNullOrEmpty(Options.GetFirstOpenFileName()))
						Config.Data.InputDefPar.ActivateParametersSet(InputParametersSetType.Biofeedback_Primary);
					break;
			}

			CreateExamManagerResult result = CreateExamManager.Launch(mode, PatInfo, Options, this);
			// The wizard's finish started the record on the recorder (Options.DeviceIDStr): the
			// patient keeps it, in the patient's file too.
			if (result == CreateExamManagerResult.OpenAmbulatoryTemporary && Options.DeviceIDStr != null)
			{
				PatInfo.SetValue(PatInfoIDEx.dx32Epoch, Options.DeviceIDStr);
				if (!string.IsNullOrEmpty(Options.PatientDataFileName))
					PatientDataDictionary.Write(Options.PatientDataFileName, PatInfo);
			}
			switch (result)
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
