using System;
using System.ComponentModel;
using System.Linq;

using Elegant.Ui;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.EEG9.LSL;
using Ralvidor.Essentials;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The add-on page of the document form: the plug-ins (the gallery of the library's plug-ins and
	/// the processing module), the communication over LSL (sending the input, the listener, the
	/// transfer options), and the pulse oximetry and body position panels' buttons.
	/// </summary>
	internal partial class DocumentForm
	{
		public BindingList<GalleryValue<PlugInDescription>> PlugInGallerySource { get; } = new BindingList<GalleryValue<PlugInDescription>>();

		private Gallery galleryPlugIns;

		/// <summary>The LSL marker inlet: it listens while the input runs, when the settings enable it.</summary>
		internal LslInletManager LslInletMan { get; private set; }

		/// <summary>The input's transfer over LSL; its state is shared by all forms.</summary>
		private DataTransfer dataTransfer;

		partial void RegisterAddOnCommands()
		{
			Command.UpdateHandler DocumentOpen = delegate (Command cmd) { cmd.Enabled = DocumentFile != null; };
			Register("PLUGIN_PROCESS", delegate { PlugInManager.Launch(this, Program.PlugInDescriptionList.GetServiceItem(PlugInDescriptionLibrary.ProcessLaunchID)); }, DocumentOpen);

			Register("LSL_SEND", delegate { SwitchDataTransfer(); }, delegate (Command cmd) { cmd.Checked = DataTransfer.isServerReady; });
			Register("LSL_RECEIVE", delegate { new LslListenerForm(this).Show(this); }, null);
			Register("DATATRANSFER", delegate { ShowApplicationOptions(typeof(PluginOptionsPage), ApplicationOptionsFlags.Single); }, null);

			Register("PULSEOXY", delegate { SwitchContentState(ContentType.PulseOxyInfoPanel); },
				delegate (Command cmd) { cmd.Checked = IsContentShowed(DockManager.GetContent(ContentType.PulseOxyInfoPanel, false)); });
			Register("BODYPOS", delegate { SwitchContentState(ContentType.BodyPosInfoPanel); },
				delegate (Command cmd) { cmd.Checked = IsContentShowed(DockManager.GetContent(ContentType.BodyPosInfoPanel, false)); });

			LslInletMan = new LslInletManager(this);
			DataTransfer.EventServerDown += OnDataTransferServerDown;
			DeviceControllerStateChanged += OnAddOnsDeviceControllerStateChanged;
			FormClosed += delegate
			{
				DataTransfer.EventServerDown -= OnDataTransferServerDown;
				LslInletMan.Close();
			};
		}

		/// <summary>The add-on page's groups; the plug-in gallery ends its group.</summary>
		private void CreateAddOnPages()
		{
			AddPage(Strings.Ribbon_TabPageAddOn_Text, null,
				Strings.Ribbon_GroupPlugIns_Text, new string[] { "PLUGIN_PROCESS", Strings.Ribbon_buttonPlugInProcess_Text });
			galleryPlugIns = AddGallery<PlugInDescription>("PLUGINS", Strings.Ribbon_GalleryPlugIns_Tip, PlugInGallerySource, plugin => PlugInManager.Launch(this, plugin), () => null, () => DocumentFile != null);
			AddPage(Strings.Ribbon_TabPageAddOn_Text, null,
				Strings.Ribbon_GroupCommunications_Text, new string[] { "LSL_SEND", Strings.Ribbon_Button_LSL_Send_Tip, "LSL_RECEIVE", Strings.Ribbon_Button_LSL_Receive_Tip, "DATATRANSFER", Strings.Ribbon_launcherDataTransfer_Tip });
			AddPage(Strings.Ribbon_TabPageWork_Text, null, Strings.Ribbon_GroupViewPanels_Text, new string[] { });
			AddControl(new Elegant.Ui.CheckBox(), controller["PULSEOXY"], Strings.Ribbon_CheckBoxPulseOxyPanel_Text);
			AddControl(new Elegant.Ui.CheckBox(), controller["BODYPOS"], Strings.Ribbon_CheckBoxBodyPosPanel_Text);
			PopulatePlugInGallery();
		}

		#region Plug-ins

		/// <summary>The library's active plug-ins but the processing module (it has its button), the built-in ones first.</summary>
		private void PopulatePlugInGallery()
		{
			PlugInGallerySource.Populate(() =>
			{
				foreach (PlugInDescription plugin in Program.PlugInDescriptionList.Where(p => p.Active && p.Parameters.ServiceID != PlugInDescriptionLibrary.ProcessLaunchID).OrderBy(p => !p.IsService))
					PlugInGallerySource.Add(new GalleryValue<PlugInDescription>(plugin, plugin.Parameters.Name, null,
						plugin.IsService ? Strings.Ribbon_galleryPlugIns_CategoryStandard : Strings.Ribbon_galleryPlugIns_CategoryCustom, plugin.ExecutableStr, GalleryValueFlags.Default));
			});
		}

		#endregion

		#region LSL

		/// <summary>
		/// Sends the input over LSL, or stops sending: the transfer starts at once while the
		/// input runs, else with the input.
		/// </summary>
		private void SwitchDataTransfer()
		{
			if (dataTransfer == null)
				dataTransfer = new DataTransfer();
			DataTransfer.ExportType = DataTransfer.StreamingExportType.LSL;
			dataTransfer.SwitchState(Program.DeviceController.CaptureSession, Config.Data.SysPar.LSLTransferMode);
			UpdateCommands();
		}

		private void OnAddOnsDeviceControllerStateChanged(bool InputStateChanged, bool RecordStateChanged)
		{
			LslInletMan.DeviceControllerStateChanged(InputStateChanged, RecordStateChanged);
			if (!InputStateChanged || dataTransfer == null)
				return;
			Ralvidor.ObsaNor.Session session = Program.DeviceController.CaptureSession;
			if (session != null && session.Parameters.Inputing && DataTransfer.isServerReady && !DataTransfer.isServerStarted)
				dataTransfer.Start();
			else if (DataTransfer.isServerStarted && (session == null || !session.Parameters.Inputing))
				dataTransfer.Stop();
		}

		/// <summary>The transfer could not take the input's data: it is off, and the user is told.</summary>
		private void OnDataTransferServerDown(object sender, EventArgs e)
		{
			ErrorManager.ProcessError(EEG9ErrorCode.DEVICE_RTO_DATA_TRANSFER_DOWN);
			UpdateCommands();
		}

		#endregion
	}
}
