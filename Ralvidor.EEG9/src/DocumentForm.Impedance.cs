using Ralvidor.CommandManagement;
using Ralvidor.EEG9.Dialogs.Wizard;
using Ralvidor.EEG9.Managers;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The impedance window: the wizard's impedance page in its stand-alone mode, over the devices
	/// of the input this form runs (the page starts none: it draws what they measure).
	/// </summary>
	internal partial class DocumentForm
	{
		partial void RegisterImpedanceCommands()
		{
			Register("IMP", delegate { ShowImpedance(); },
				delegate (Command cmd) { cmd.Enabled = IsInputing; });
			// The test mode's Shift+R: the device's impedance state during the input.
			Register("IMP_MON", delegate { Session session = Program.DeviceController.CaptureSession; DeviceController.SwitchImpRecord(DocumentFile.GetPatientInformation(), session.Input.Commutation, session.View, 1, 0, true); },
				delegate (Command cmd) { cmd.Enabled = IsInputing; });
		}

		/// <summary>Shows the leads' impedances on the head, as the wizard's stand-alone impedance page draws them.</summary>
		private void ShowImpedance()
		{
			// The leads of the input's montage are the ones the head shows measured.
			Program.DeviceController.UpdateInputAffectedAttibutes();
			WizardDlg dialog = new WizardDlg(this);
			try
			{
				ResourceManager resources = new ResourceManager(CaptureCandidate, Config.Data.InputDefPar, Program.CommProfileList);
				if (dialog.SetUp(WizardGlobalMode.ImpedanceStandalone, resources, WizardPageType.Default, null))
					dialog.ShowDialog(this);
			}
			finally
			{
				dialog.Destroy();
				dialog.Dispose();
			}
		}
	}
}
