/*
 * Shows one recorded session of the open document as a wizard page, with a two-column grid of
 * named session facts above a hardware section. Initialize picks the session by the page's data
 * index, creates the grid, the characteristics control and the hardware list in code, and then
 * calls ProcessSessionData once. ProcessSessionData walks the session's channels, resources,
 * referent modes, info and media segments into sessionDataList and sets HardwareCount. BeforeEnter
 * copies that list into the grid and uses HardwareCount to choose among the hardware list, the
 * characteristics panel and the no-hardware placeholder. Selection events from the hardware list
 * go to SelectHardwareInfo, which redraws the characteristics for the chosen device.
 */
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Smart;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.EEG9.Controls.TableSupport;
using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using HardwareDescription = Ralvidor.Hardware.DeviceDescription;

namespace Ralvidor.EEG9.Dialogs.Wizard
{
	internal class WizardSessionDataPage : WizardPage
	{
		/// <summary>
		/// The session shown on this page. It stays null when there is no parent document form or
		/// no session at the page's index, and then every session row is skipped.
		/// </summary>
		private Session localsession;
		/// <summary>
		/// Set only when the page has a parent document form. Its file name feeds the case name
		/// row.
		/// </summary>
		private GARLARADocument document;
		private DataGridView dataGridSessionData;
		private DeviceCharacteristics Chars;
		private HardwareListBox listBoxHardware;
		/// <summary>
		/// Number of hardware entries returned by listBoxHardware.Setup. It stays 0 without a
		/// session, so the no-hardware panel is shown.
		/// </summary>
		private int HardwareCount;
		/// <summary>
		/// Rows built by ProcessSessionData and read by UpdateSessionDataTable. It starts empty, so
		/// a page whose list is never filled shows the no-data panel.
		/// </summary>
		private List<SessionInfoField> sessionDataList = new List<SessionInfoField>();
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// NAME_COL and VALUE_COL name the grid columns when they are created, and Localize and
		/// UpdateSessionDataTable use the same names to look up columns and cells.
		/// </summary>
		private const string NAME_COL = "NameColumn";
		private const string CODE_COL = "CodeColumn";
		private const string VALUE_COL = "ValueColumn";

		private Elegant.Ui.Panel panelNoData;
		private Elegant.Ui.Label labelNoData;
		private TableLayoutPanel tableLayoutMain;
		private Elegant.Ui.Label labelSessionDataPageCaption;
		private Separator separatorHardwareData;
		private Separator separatorSessionData;
		private ToggleButton buttonDevice0;
		private ToggleButton buttonDevice1;
		private FlowLayoutPanel flowLayoutPanelDeviceSelect;
		private Elegant.Ui.Panel panelNoHardwareData;
		private Elegant.Ui.Label labelNoHardwareData;

		public WizardSessionDataPage(WizardPageParameters Pars)
			: base(Pars)
		{
			InitializeComponent();
			// The designer table is handed to the base class's layoutPanel field only after
			// InitializeComponent has created it.
			layoutPanel = tableLayoutMain;
		}

		internal override void Initialize(WizardDlg ParentDlg)
		{
			base.Initialize(ParentDlg);

			// The three code-built controls are created before the document check, so BeforeEnter,
			// Localize and Destroy find them even when there is no parent document form.
			CreateSessionDataGrid();
			CreateDeviceChars();
			CreateHardwareListBox();

			if (ParentDocForm == null)
				return;

			// The session list is read from the document's root, so the document must be set
			// before the index lookup below.
			document = ParentDocForm.DocumentFile;

			int indx = Pars.PageKind.DataIndex;

			var sessions = document.root.Sessions;

			if (sessions != null)
			{
				// An index of -1 means the first session. An index out of range leaves
				// localsession null and the page shows no data.
				if (indx == -1 && sessions.Count > 0)
					localsession = sessions[0];
				else if (indx >= 0 && indx < sessions.Count)
					localsession = sessions[indx];
			}

			// ProcessSessionData reads localsession and fills listBoxHardware, so it must run
			// after both the session lookup and CreateHardwareListBox.
			ProcessSessionData();
		}

		/// <summary>
		/// The grid is created in code, not in InitializeComponent, so it is disposed here
		/// explicitly.
		/// </summary>
		public override void Destroy()
		{
			// Base.Destroy runs after the grid is disposed, so the base cleanup never sees a live
			// grid that this page created.
			dataGridSessionData.Dispose();
			base.Destroy();
		}

		public override void TuneViewInternal()
		{
			bool debugmode = DebugMode;

			// The null check covers a call that comes before Initialize has created the
			// characteristics control.
			if (Chars != null)
				Chars.TuneView();
		}

		protected override void Localize()
		{
			bool debugmode = DebugMode;

			// The caption and separator texts replace the underscored designer placeholders with
			// localized strings.
			labelSessionDataPageCaption.Text = GetCaption(Strings.CaseInformationDlgEx_PageSessionCaption);
			separatorSessionData.Text = Strings.CaseInformationDlgEx_separatorSessionStructure;
			// Each separator is invalidated after its text changes, so it repaints with the new
			// caption.
			separatorSessionData.Invalidate();

			separatorHardwareData.Text = Strings.CaseInformationDlgEx_separatorSessionHardware;
			separatorHardwareData.Invalidate();

			labelNoData.Text = Strings.CaseInformationDlgEx_NoData_Text;
			labelNoHardwareData.Text = Strings.CaseInformationDlgEx_NoData_Text;

			// The grid is created in Initialize, so a Localize call that comes earlier skips the
			// column headers.
			if (dataGridSessionData != null)
			{
				DataGridViewColumn columnName = dataGridSessionData.Columns[NAME_COL];
				columnName.HeaderText = Strings.CaseInformationDlgEx_grid_Name_Text;
				columnName.ToolTipText = Strings.CaseInformationDlgEx_grid_Name_Tip;
				DataGridViewColumn columnValue = dataGridSessionData.Columns[VALUE_COL];
				columnValue.HeaderText = Strings.CaseInformationDlgEx_grid_Value_Text;
				columnValue.ToolTipText = Strings.CaseInformationDlgEx_grid_Value_Tip;
			}
		}

		public override void BeforeEnter()
		{
			bool debugmode = DebugMode;

			// The order matters: the grid is filled first, then the hardware controls are shown or
			// hidden by HardwareCount, and only then is the current selection drawn into the
			// characteristics control.
			UpdateSessionDataTable();

			UpdateHardwareInfoLayout();

			SelectHardwareInfo(null);

			UpdateButtons();
		}

		private void CreateSessionDataGrid()
		{
			// The grid is placed at column 0, row 2 and spans all six columns. Row 2 is the only
			// percent row, so the grid takes the height left over by the other rows.
			dataGridSessionData = new DataGridView();
			dataGridSessionData.Visible = true;
			SetGridOptions(dataGridSessionData);

			tableLayoutMain.SetColumnSpan(dataGridSessionData, 6);
			tableLayoutMain.SetRowSpan(dataGridSessionData, 1);
			tableLayoutMain.Controls.Add(dataGridSessionData, 0, 2);

			DataGridViewColumn NameColumn = new DataGridViewColumn();

			NameColumn.CellTemplate = new TextBoxCell();
			NameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			NameColumn.Name = NAME_COL;
			// The name column keeps a fixed 200 pixels, and the Fill mode on the value column
			// gives that column the rest of the grid width.
			NameColumn.Width = 200;
			NameColumn.ReadOnly = false;
			NameColumn.HeaderText = "_Name";

			dataGridSessionData.Columns.Add(NameColumn);

			DataGridViewColumn ValueColumn = new DataGridViewColumn();

			ValueColumn.CellTemplate = new TextBoxCell();
			ValueColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			ValueColumn.Name = VALUE_COL;
			ValueColumn.ReadOnly = false;
			ValueColumn.Width = 50;
			ValueColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			ValueColumn.HeaderText = "_Value";

			dataGridSessionData.Columns.Add(ValueColumn);
		}

		/// <summary>
		/// The characteristics control goes into column 2 (the 350-pixel absolute column) at row 4
		/// and spans rows 4 and 5. Layout is suspended in a try/finally, so the table resumes even
		/// if adding the control throws.
		/// </summary>
		private void CreateDeviceChars()
		{
			try
			{
				tableLayoutMain.SuspendLayout();

				Chars = new DeviceCharacteristics();
				Chars.Dock = DockStyle.Fill;

				// The right margin of 14 keeps a gap to the hardware list in the next column.
				Chars.Margin = new Padding(0, 0, 14, 0);

				tableLayoutMain.SetColumnSpan(Chars, 1);
				tableLayoutMain.SetRowSpan(Chars, 2);
				tableLayoutMain.Controls.Add(Chars, 2, 4);
			}
			finally
			{
				tableLayoutMain.ResumeLayout();
			}
		}

		/// <summary>
		/// The hardware list sits at column 3, row 4 and spans three columns and two rows, beside
		/// the characteristics control. Its HardwareInformationChanged event drives
		/// SelectHardwareInfo.
		/// </summary>
		private void CreateHardwareListBox()
		{
			listBoxHardware = new HardwareListBox();
			listBoxHardware.AutoScroll = true;
			listBoxHardware.BackgroundImageLayout = ImageLayout.None;
			listBoxHardware.Dock = DockStyle.Fill;
			listBoxHardware.ForeColor = SystemColors.ControlText;
			listBoxHardware.FormattingEnabled = false;
			listBoxHardware.ItemDrawMode = ListBoxItemDrawMode.OwnerDrawFixed;
			// This placeholder item is replaced when Setup runs with the session hardware.
			listBoxHardware.Items.AddRange(new object[] { "111111111111111111111111111" });

			listBoxHardware.Margin = new Padding(0, 0, 14, 14);
			listBoxHardware.MultipleSelection = false;
			listBoxHardware.Name = "listBoxHardware";
			listBoxHardware.Size = new Size(266, 58);
			listBoxHardware.UserDefinedFixedHeight = 18;

			listBoxHardware.HardwareInformationChanged += ListBoxHardware_HardwareInformationChanged;

			tableLayoutMain.SetColumnSpan(listBoxHardware, 3);
			tableLayoutMain.SetRowSpan(listBoxHardware, 2);

			// The height is five fixed rows of 18 pixels, which is 90 pixels.
			listBoxHardware.Height = listBoxHardware.UserDefinedFixedHeight * 5; // Lines

			tableLayoutMain.Controls.Add(listBoxHardware, 3, 4);
		}

		/// <summary>
		/// Maps a flag to the localized present and absent texts used by the preset, compression
		/// and stimulation rows.
		/// </summary>
		private string GetPresentString(bool value)
		{
			if (!value)
				return Strings.CaseInformationDlgEx_SessionChannel_False;

			return Strings.CaseInformationDlgEx_SessionChannel_True;
		}

		/// <summary>
		/// This holds one input range per gain type, and its name is the localized label used when
		/// several ranges are listed.
		/// </summary>
		private class UPSGain
		{
			/// <summary>
			/// GType can be set to EEG after creation. Name stays empty until the naming pass after
			/// the channel loop.
			/// </summary>
			public GainType GType;
			public int GainCode;
			public float UnitsPerSample;
			public int BitsPerSample;
			public string Name;

			public UPSGain(GainType GType, int GainCode, float UnitsPerSample, int BitsPerSample)
			{
				this.GType = GType;
				this.Name = "";
				this.GainCode = GainCode;
				this.UnitsPerSample = UnitsPerSample;
				this.BitsPerSample = BitsPerSample;
			}

			/// <summary>
			/// Joins type, gain code, units per sample and name with spaces. The range rows build
			/// their text from the fields directly instead.
			/// </summary>
			public override string ToString()
			{
				return GType.ToString() + " " + GainCode.ToString() + " " + UnitsPerSample.ToString() + " " + Name;
			}
		}

		/// <summary>
		/// This builds the name and value rows for the session once, at Initialize. BeforeEnter
		/// only copies them into the grid.
		/// </summary>
		private void ProcessSessionData()
		{
			// The order of this list is the order of the rows in the grid.
			List<SessionInfoFieldID> sessioninfolist = new List<SessionInfoFieldID>() {
				SessionInfoFieldID.CurrentCaseName,
				SessionInfoFieldID.ApplicationVersion,
				SessionInfoFieldID.SessionName,
				SessionInfoFieldID.ChannelCount,
				SessionInfoFieldID.Channels,
				SessionInfoFieldID.PresetReaction,
				SessionInfoFieldID.PresetDSC,
				SessionInfoFieldID.PresetEP,
				SessionInfoFieldID.Compression,
				SessionInfoFieldID.MechanicalStimulation,
				SessionInfoFieldID.Tracks,
				SessionInfoFieldID.ElectrodesType,
				SessionInfoFieldID.ReferentMode,
				SessionInfoFieldID.SamplingFrequency,
				SessionInfoFieldID.BytesPerSample,
				SessionInfoFieldID.BitsPerSample,
				SessionInfoFieldID.DynamicRange,
				SessionInfoFieldID.RangeVoltage,
				SessionInfoFieldID.ErrorCount,
				SessionInfoFieldID.TotalSampleCount,
				SessionInfoFieldID.TotalRecordTime,
				SessionInfoFieldID.RecordTimeTarget,
				SessionInfoFieldID.PresetBackground,
				SessionInfoFieldID.Montage,
				SessionInfoFieldID.RecordStartTime,
				SessionInfoFieldID.PreviousStartTime,
				SessionInfoFieldID.PreviousStopTime,
				SessionInfoFieldID.PreviousOpenTime,
				SessionInfoFieldID.PreviousStopReason
			};

			// The list of fields is built first, but nothing is filled without a session.
			// sessionDataList then stays empty, and BeforeEnter shows the no-data panel.
			if (localsession == null)
				return;

			// The hardware count decides later whether the picker, the characteristics panel or
			// the no-hardware panel is shown.
			HardwareCount = listBoxHardware.Setup(localsession.HardwareInfo);

			// The first master resource decides whether gains are supported. With no resources, or
			// with no master among them, supported stays false and every gain entry is built with
			// gain code 0.
			List<Resource_MultiChannel> masterresources = null;
			{
				List<Resource_MultiChannel> resultresource = ResourceCommon.GetResourcesFromFileHardwareInfo(localsession);

				if (resultresource != null)
					masterresources = ResourceCommon.ExtractMasterResources<Resource_MultiChannel>(resultresource);
			}
			bool supported = false;
			Resource_MultiChannel mainmaster = null;
			if (masterresources != null && masterresources.Count > 0)
			{
				mainmaster = masterresources[0];
				supported = mainmaster.IsGainsSupported;
			}

			// The data source feeds the sampling frequency, sample count, bytes per sample and
			// time rows. When it is null, those rows are left out.
			DataSource dsrc = localsession.Input.GetDataRelatedDataSource();

			// The referent kit is used twice: here to collect referent electrodes and later to
			// build the referent mode row.
			ReferentKit refkit = localsession.GetReferentKit();
			List<UID> refelectrd = new List<UID>();
			if (localsession.Input != null && localsession.Input.Commutation != null)
			{
				// Logical UIDs of non-defective physical referent electrodes are collected so
				// their channels are grouped under the Reference gain and not EEG.
				List<ReferentOperationMode> ref_modes = refkit.GetModeList();
				// Each mode's position i is passed to both electrode lookups together with the
				// mode.
				for (int i = 0; i < ref_modes.Count; i++)
				{
					ReferentOperationMode ref_mode = ref_modes[i];
					List<UID> ph_electrodes = ReferentForge.GetPhysicalUIDListForReferentOperationMode(ref_mode, localsession.Input.Commutation.Electrodes, i);
					if (ph_electrodes != null)
					{
						foreach (UID uid in ph_electrodes)
						{
							Electrode electrode = Electrode.GetElectrodeInstanceForPhysical(localsession.Input.Commutation.Electrodes, uid, i, false);
							// Channels mapped to the bad-channel UID are skipped, so they never
							// count as referents.
							if (electrode != null && electrode.State != ElectrodeState.Defective && electrode.LogicalUID != UIDExtentions.UID_BAD_CHANNEL)
							{
								refelectrd.Add(electrode.LogicalUID);
							}
						}
					}
				}
			}

			bool isDateTimeAvailable = true;
			if (localsession.Info != null)
			{
				// When registration, record start and stop times are all equal, the times were
				// never really set, so start and stop rows are left out.
				if (localsession.Info.RegisterDateTime == localsession.Info.GlobalRecStartDateTime &&
					localsession.Info.RegisterDateTime == localsession.Info.StopDateTime)
				{
					isDateTimeAvailable = false;
				}
			}
			else
				isDateTimeAvailable = false;

			// Holds at most one entry per gain type, because a new entry is added only when no
			// entry of that type exists yet.
			List<UPSGain> gainList = new List<UPSGain>();

			bool ratesPresent = false;
			bool eogPresent = false;
			// A copy of the support flag that is passed to the range formatters.
			bool supportcharacteristic = supported;
			// Any nonzero compression value makes the compression row read as present.
			int compression = localsession.Input.DataCompression;
			InfoValueChannelFlag infotype = InfoValueChannelFlag.InfoValueRates;
			// Collects every channel name followed by two spaces. Channels Fp1 and Fp2 give "Fp1
			// Fp2  ", trailing spaces included.
			StringBuilder stb = new StringBuilder();

			int bitspersample = 0;

			foreach (InputCompositeChannel ch in localsession.Input.Channels)
			{
				// The UID type decides which gain group a channel joins: CHANNEL means EEG or
				// Reference, and INFO_VALUE means Poly or Reference.
				UTID type = UIDDefaultsEx.GetType(ch.UID);

				string channelname = ch.Name;
				if (string.IsNullOrEmpty(channelname))
					channelname = ch.UID.ToString();
				stb.Append(channelname);
				stb.Append("  ");

				if (ch.UID == UIDDefaults.UID_TRIGGER_INFO_VALUE)
				{
					// A rate info channel enables the reaction, DSC and EP preset rows. Without
					// one, all three read as absent.
					ratesPresent = true;
					infotype = (InfoValueChannelFlag)ch.CodingMode;
				}

				if (ch.UID == UIDDefaults.UID_EOG_DEFLECTION)
				{
					// An EOG deflection channel makes the mechanical stimulation row read as
					// present.
					eogPresent = true;
				}

				// get channel units per sample
				if (ch.UnitsPerSample != 0)
				{
					GainType gaintype = GainType.EEG;
					float ups = ch.UnitsPerSample;
					int bps = ch.BitsPerSample;
					// precision of signal only
					if ((type == UTID.CHANNEL) || (type == UTID.INFO_VALUE))
					{
						// Channels with negative units per sample are skipped for gain grouping
						// but still count toward bits per sample.
						if (ups > 0)
						{
							int gaincode = 0;
							// Referent membership is checked first, so a referent channel counts
							// as Reference even if its type is CHANNEL.
							if ((refelectrd != null) && refelectrd.Contains(ch.UID))
							{
								gaintype = GainType.Reference;
								gaincode = localsession.Input.GainCodeREF;
							}
							else if (type == UTID.CHANNEL)
							{
								gaintype = GainType.EEG;
								gaincode = localsession.Input.GainCodeEEG;
							}
							else if (type == UTID.INFO_VALUE)
							{
								gaintype = GainType.Poly;
								gaincode = localsession.Input.GainCodePoly;
							}
							UPSGain gain = null;
							foreach (UPSGain g in gainList)
							{
								if (g.GType == gaintype)
								{
									gain = g;
									break;
								}
							}
							// Only the first channel of each gain type fixes its units per sample
							// and bit count; later channels of the same type do not alter the
							// entry.
							if (gain == null)
							{
								// Without gain support in the master resource the gain code is
								// forced to 0, so the range text is built as if no gain stage were
								// present.
								if (supported == false)
									gaincode = 0;

								// A 32-bit channel is recorded as 24 bits for its gain entry, so
								// the 2 << bits formula later never meets a 32-bit count from the
								// first channel of a group.
								if (bps == 32)
									bps = 24;

								UPSGain newGain = new UPSGain(gaintype, gaincode, ups, bps);
								gainList.Add(newGain);
							}
							else if (gaintype == GainType.EEG && gain.GType == GainType.Poly)
							{
								gain.GType = GainType.EEG;
							}
						}
					}
				}
				if (ch.BitsPerSample != 0)
				{
					// The last channel with a nonzero bit count decides the bits per sample row.
					bitspersample = ch.BitsPerSample;
				}
			}

			if (gainList != null)
			{
				List<UPSGain> removelist = new List<UPSGain>();

				// mainGain is the first EEG entry. Without one, nothing is removed below.
				UPSGain mainGain = null;
				foreach (UPSGain gain in gainList)
				{
					if (gain.GType == GainType.EEG)
					{
						mainGain = gain;
						break;
					}
				}

				foreach (UPSGain gain in gainList)
				{
					switch (gain.GType)
					{
						case GainType.EEG:
							gain.Name = Strings.CaseInformation_Session_InputRange_Main;
							break;
						case GainType.Poly:
							gain.Name = Strings.CaseInformation_Session_InputRange_Poly;
							break;
						case GainType.Reference:
							gain.Name = Strings.CaseInformation_Session_InputRange_Reference;
							break;
					}
					// A Poly or Reference entry with the same units per sample as the main EEG
					// entry is dropped, so identical ranges are shown once under the main name.
					if (gain.GType != GainType.EEG && mainGain != null && mainGain.UnitsPerSample == gain.UnitsPerSample)
						removelist.Add(gain);
				}

				// Removal waits until after the loop, because a list cannot be changed while
				// foreach is enumerating it.
				gainList.RemoveAll(x => removelist.Contains(x));
			}

			sessionDataList = new List<SessionInfoField>();

			foreach (SessionInfoFieldID sessioninfoid in sessioninfolist)
			{
				// A field object is created for every id, but it is only added to the list when a
				// value is found.
				SessionInfoField sessioninfo = new SessionInfoField(sessioninfoid);

				string strvalue = null;
				switch (sessioninfoid)
				{
					case SessionInfoFieldID.CurrentCaseName:
						if (document != null)
							strvalue = document.DocumentFileName;

						break;

					case SessionInfoFieldID.SessionName:
						if (!String.IsNullOrWhiteSpace(localsession.Name))
							strvalue = localsession.Name;

						break;

					case SessionInfoFieldID.Channels:
						if (!String.IsNullOrEmpty(stb.ToString()))
							strvalue = stb.ToString();

						break;

					case SessionInfoFieldID.ChannelCount:
						if (localsession.Input != null && localsession.Input.Channels != null)
						{
							int channelcount = localsession.Input.Channels.Count;
							strvalue = channelcount.ToString();
						}
						break;

					case SessionInfoFieldID.ElectrodesType:
						if (localsession.Parameters != null)
						{
							// Only the exact Dry value shows as dry. Any other value, combined
							// flags included, shows as standard.
							ElectrodeHardwareFlags flag = localsession.Parameters.StaticElectrodesFlags;

							switch (flag)
							{
								default:
									strvalue = Strings.CaseInformation_Session_ElectrodesType_Std;
									break;

								case ElectrodeHardwareFlags.Dry:
									strvalue = Strings.CaseInformation_Session_ElectrodesType_Dry;
									break;
							}
						}
						break;

					case SessionInfoFieldID.SamplingFrequency:
						if (dsrc != null)
							strvalue = dsrc.SamplingFrequency.ToString();
						break;

					case SessionInfoFieldID.TotalSampleCount:
						if (dsrc != null)
							strvalue = dsrc.TotalExpandedSampleCount.ToString();
						break;

					case SessionInfoFieldID.TotalRecordTime:
					case SessionInfoFieldID.RecordTimeTarget:
						{
							// The flags are passed by ref to the formatter, so they are set again
							// for each of the two time rows.
							ShowTimeOptions ShowTimeFlags = ShowTimeOptions.HoursMin2NoVal | ShowTimeOptions.Seconds2NoVal;

							// The value -9 marks a time as unknown. Only a positive time is
							// printed, and a target of exactly 0 means an unlimited recording.
							double effectiverectimesec = -9;
							double recordtimelimit = -9;

							// In memory card mode the lengths come from the live status of the
							// first memory card, not from the file's data source.
							if (localsession.Parameters.ExamMode == ExamMode.MemoryCard)
							{
								// Both time rows run this block separately, so the live device
								// status is queried once for each row.
								DeviceInternalStatus ListPort1StatusRSP = Program.DeviceController.GetDeviceInternalStatus(DeviceStatusStateType.MemoryCard1);

								if (ListPort1StatusRSP != null && ListPort1StatusRSP.Description != null)
								{
									if (ListPort1StatusRSP.Description.ParamStatus != null)
									{
										effectiverectimesec = ListPort1StatusRSP.Description.ParamStatus.RecordLength;
										recordtimelimit = ListPort1StatusRSP.Description.ParamStatus.RecordLengthLimit;

									}
								}
							}
							else if (dsrc != null)
							{
								// Correct recordtime if session is being recorded right now
								if (localsession.Parameters.Inputing)
								{
									// While the session is still recording, conserved samples plus
									// the locked expanded maximum give the current length. At 500
									// Hz, 90000 + 10000 samples give 200 s.
									long recordedsamples2 = localsession.Parameters.TotalRecordedConservedSampleCount
										+ localsession.Parameters.LockedTotalExpandedSampleCountMax;
									effectiverectimesec = (recordedsamples2 / (double)dsrc.SamplingFrequency);
								}
								else
								{
									// For a finished recording the length is expanded samples over
									// frequency. At 500 Hz, 150000 samples give 300 s.
									effectiverectimesec = (dsrc.TotalExpandedSampleCount / (double)dsrc.SamplingFrequency);
								}
							}

							// Outside memory card mode recordtimelimit stays -9, so the target row
							// appears only for memory card sessions.
							if (sessioninfoid == SessionInfoFieldID.TotalRecordTime)
							{
								if (effectiverectimesec > 0)
									strvalue = CommonProc.ShowTimeOffset(effectiverectimesec, ref ShowTimeFlags, ShowTimeMode.Short, true, false);
							}
							else if (sessioninfoid == SessionInfoFieldID.RecordTimeTarget)
							{
								if (recordtimelimit > 0)
									strvalue = CommonProc.ShowTimeOffset(recordtimelimit, ref ShowTimeFlags, ShowTimeMode.Short, true, false);
								else if (recordtimelimit == 0)
									strvalue = Strings.CaseInformation_Session_TargetTimeUnlimited;
							}
						}
						break;

					case SessionInfoFieldID.RecordStartTime:
						if (localsession.Info != null)
						{
							// The registration time serves as the record start time, and only when
							// the three times showed that they were really set.
							if (isDateTimeAvailable == true)
								if (localsession.Info.RegisterDateTime != DateTime.MinValue)
									strvalue = ShowTime(localsession.Info.RegisterDateTime);
						}
						break;

					case SessionInfoFieldID.PreviousStartTime:
						// The previous start row needs recorded samples and a set global start
						// time, and it is never shown in memory card mode.
						if (localsession.Info != null && dsrc != null && localsession.Parameters.ExamMode != ExamMode.MemoryCard &&
							dsrc.TotalExpandedSampleCount > 0 &&
							localsession.Info.GlobalRecStartDateTime != DateTime.MinValue)
						{
							strvalue = ShowTime(localsession.Info.GlobalRecStartDateTime);
						}
						break;

					case SessionInfoFieldID.PreviousStopTime:
						// The stop row also shows the elapsed time from global start to stop in
						// brackets. For a 10:00:00 start and 10:05:30 stop it appends 330 s
						// formatted. If the stop date is hidden, strvalue is still null here and
						// the bracket follows an empty value.
						if (localsession.Info != null && localsession.Parameters.ExamMode != ExamMode.MemoryCard &&
							localsession.Info.GlobalRecStartDateTime != DateTime.MinValue &&
							localsession.Info.StopDateTime != DateTime.MinValue &&
							localsession.Info.StopDateTime != localsession.Info.RegisterDateTime)
						{
							if (localsession.Info != null && dsrc != null)
							{
								if (isDateTimeAvailable == true)
									if (dsrc.TotalExpandedSampleCount > 0)
										strvalue = ShowTime(localsession.Info.StopDateTime);
							}

							TimeSpan span = localsession.Info.StopDateTime - localsession.Info.GlobalRecStartDateTime;
							double ElapsedTimeSec = span.TotalSeconds;
							if (ElapsedTimeSec > 0)
							{
								ShowTimeOptions ShowTimeFlags = ShowTimeOptions.Hours2 | ShowTimeOptions.Minutes2Min |
										ShowTimeOptions.Seconds2 | ShowTimeOptions.DimSymbol;
								strvalue = string.Format("{0} ({1})", strvalue, CommonProc.ShowTimeOffset(ElapsedTimeSec,
										ref ShowTimeFlags, ShowTimeMode.Short, false, false));
							}
						}
						break;

					case SessionInfoFieldID.PreviousStopReason:
						// A cause of 255 means no stop cause was stored. Codes outside 0 to 5 also
						// leave the row out.
						if (localsession.Info != null && localsession.Info.RecordStopCause != 255)
						{
							switch (localsession.Info.RecordStopCause)
							{
								case 0:
									strvalue = Strings.CaseInformation_Session_CardRecordStopCause_TimeLimit;
									break;
								case 1:
									strvalue = Strings.CaseInformation_Session_CardRecordStopCause_DiskFull;
									break;
								case 2:
									strvalue = Strings.CaseInformation_Session_CardRecordStopCause_BatteryLow;
									break;
								case 3:
									strvalue = Strings.CaseInformation_Session_CardRecordStopCause_UserPowerOff;
									break;
								case 4:
									strvalue = Strings.CaseInformation_Session_CardRecordStopCause_ExtPowerOff;
									break;
								case 5:
									strvalue = Strings.CaseInformation_Session_CardRecordStopCause_AppCommand;
									break;
							}
						}
						break;

					case SessionInfoFieldID.PreviousOpenTime:
						if (localsession.Info != null)
						{
							if (localsession.Info.PreviousOpenDateTime != DateTime.MinValue)
								strvalue = ShowTime(localsession.Info.PreviousOpenDateTime);
						}
						break;

					case SessionInfoFieldID.BytesPerSample:
						if (dsrc != null)
						{
							// Bytes per sample comes from the data source, while the bits per
							// sample row comes from the channel loop.
							int bytespersample = dsrc.BytesPerSample;
							strvalue = bytespersample.ToString();
						}
						break;

					case SessionInfoFieldID.BitsPerSample:
						if (bitspersample != 0)
						{
							strvalue = bitspersample.ToString();
						}
						break;

					case SessionInfoFieldID.DynamicRange:
                        // The dynamic range row is built only in test mode. Otherwise it is always
                        // left out.
                        if (Program.TestModeEnabled)
						{
                            if (gainList.Count > 0)
                            {
                                StringBuilder stb2 = new StringBuilder();
                                // The comparer never returns 0, so entries of equal type can come
                                // out in any order. After the Reference merge each type occurs at
                                // most once, so the order here is EEG, Poly, Reference by enum
                                // value.
                                gainList.Sort((x, y) => ((int)x.GType > (int)y.GType) ? 1 : -1);
                                foreach (UPSGain gain in gainList)
                                {
                                    // The gain code is turned into a factor by SmartConst and
                                    // rounded by FloorDown before it is passed to the formatter.
                                    int gainfactor = CommonProc.FloorDown(SmartConst.GainCodeToFactor(gain.GainCode));
                                    string inputstr = null;
                                    // The type name prefix is added only when there are several
                                    // entries, and each of those entries ends with "; ".
                                    if (gainList.Count > 1)
                                    {
                                        inputstr = string.Format("{0}: {1}; ", gain.Name, CommonProc.ShowUnitsPerSample(gainfactor, gain.UnitsPerSample, supportcharacteristic));
                                    }
                                    else
                                    {
                                        inputstr = string.Format("{0}", CommonProc.ShowUnitsPerSample(gainfactor, gain.UnitsPerSample, supportcharacteristic));
                                    }
                                    stb2.Append(inputstr);
                                }
                                strvalue = stb2.ToString();
                            }
                        }
						break;

					case SessionInfoFieldID.RangeVoltage:
						if (gainList.Count > 0)
						{
							StringBuilder stb2 = new StringBuilder();
							// The same type-ordered sort as in the dynamic range row, so both rows
							// list the entries in the same order.
							gainList.Sort((x, y) => ((int)x.GType > (int)y.GType) ? 1 : -1);
							foreach (UPSGain gain in gainList)
							{
								int gainfactor = CommonProc.FloorDown(SmartConst.GainCodeToFactor(gain.GainCode));
								uint maximumcode = 0;
								if (gain.BitsPerSample == 32)
									maximumcode = UInt32.MaxValue;
								else
									// For 24 and 16 bits per sample
									maximumcode = (((uint)2) << gain.BitsPerSample);
								// Units per sample times the code count gives the span. With 0.1
								// per sample and 16 bits, 2 << 16 is 131072, which gives 13107.2
								// before the spread correction.
								Double maximumValue = ((Double)gain.UnitsPerSample) * maximumcode;
								// Correct spread for charting
								maximumValue = SmartConst.GetCorrectedSpread(gain.GainCode - 1, maximumValue);
								string inputstr = null;
								if (gainList.Count > 1)
								{

									inputstr = string.Format("{0}: {1}; ", gain.Name, CommonProc.ShowDynamicRange(gainfactor, maximumValue, true, supportcharacteristic));
								}
								else
								{
									inputstr = string.Format("{0}", CommonProc.ShowDynamicRange(gainfactor, maximumValue, true, supportcharacteristic));
								}
								stb2.Append(inputstr);
							}
							strvalue = stb2.ToString();
						}
						break;

					case SessionInfoFieldID.ErrorCount:
						// The error row is always present and reads "0" when there is no error
						// list.
						strvalue = "0";
						if (localsession.Depository != null && localsession.Depository.ErrorOccurrenceList != null)
						{
							int errorcount = localsession.Depository.ErrorOccurrenceList.Count;
							strvalue = errorcount.ToString();
						}
						break;

					case SessionInfoFieldID.ReferentMode:
						// The value is never null, so this row always appears, even with an empty
						// value when the kit has no modes.
						StringBuilder stp = new StringBuilder();
						List<ReferentOperationMode> ref_modes = refkit.GetModeList();
						foreach (ReferentOperationMode ref_mode in ref_modes)
						{
							if (stp.Length > 0)
								stp.Append(", ");
							// A disconnected first-group referent adds no name, but the separator
							// is still appended, which can leave a trailing comma.
							if (ref_mode != ReferentOperationMode.DisconnectedReferentFirstGroup)
							{
								stp.Append(ConfigExtentions.GetReferentModeName(ref_mode, localsession.Input, true));
							}
						}
						strvalue = stp.ToString();
						break;

					case SessionInfoFieldID.PresetReaction:
						// The three preset rows always appear, and each shows the absent text when
						// no rate channel was found.
						if (ratesPresent)
						{
							bool valueAvailable = localsession.IsInfoValueDataAvailable(InfoValueChannelFlag.InfoValueReaction);
							strvalue = GetPresentString(valueAvailable);
						}
						else
							strvalue = GetPresentString(false);
						break;

					case SessionInfoFieldID.PresetDSC:
						if (ratesPresent)
						{
							bool valueAvailable = localsession.IsInfoValueDataAvailable(InfoValueChannelFlag.InfoValuePolysyn3);
							strvalue = GetPresentString(valueAvailable);
						}
						else
							strvalue = GetPresentString(false);
						break;

					case SessionInfoFieldID.PresetEP:
						if (ratesPresent)
						{
							bool valueAvailable = localsession.IsInfoValueDataAvailable(InfoValueChannelFlag.InfoValuePolysyn2);
							strvalue = GetPresentString(valueAvailable);
						}
						else
							strvalue = GetPresentString(false);
						break;

					case SessionInfoFieldID.Compression:
						strvalue = GetPresentString(compression != 0);
						break;

					case SessionInfoFieldID.MechanicalStimulation:
						strvalue = GetPresentString(eogPresent);
						break;

					case SessionInfoFieldID.Tracks:
						if (localsession.Depository != null && localsession.Depository.MediaInfo != null && localsession.Depository.MediaInfo.Segments != null)
						{
							// Each segment adds its track once, keyed by the track ID's text, with
							// the first matching device's name.
							List<TrackDesc> tracks = new List<TrackDesc>();

							foreach (MediaSegment seg in localsession.Depository.MediaInfo.Segments)
							{
								bool found = false;
								foreach (TrackDesc t in tracks)
								{
									// Tracks are deduplicated by the text form of the track ID. A
									// track whose device is not in the parameter list is shown
									// with "?".
									if (seg.TrackID.ToString() == t.TrackID)
									{
										found = true;
										break;
									}
								}
								if (found == false)
								{
									string deviceName = "?";

									foreach (MediaDeviceParameters dp in localsession.Depository.MediaInfo.DeviceParamsList)
									{
										if (seg.DeviceID == dp.DeviceID)
										{
											deviceName = dp.Name;
											break;
										}
									}
									tracks.Add( new TrackDesc() { TrackID = seg.TrackID.ToString(), DeviceName = deviceName });
								}
							}

							if (tracks.Count > 0)
							{
								strvalue = "";
								foreach (TrackDesc t in tracks)
								{
									// Each track adds "[id] name " in the order first seen, so two
									// tracks give text like "[0] Front [1] ? " with a trailing
									// space.
									strvalue += String.Format("[{0}] {1} ", t.TrackID, t.DeviceName);
								}
							}
						}
						break;

					case SessionInfoFieldID.ApplicationVersion:
						if (localsession.ParentDoc != null && localsession.ParentDoc.root != null)
						{
							// The version row shows the application description stored in the
							// session's parent document root.
							strvalue = localsession.ParentDoc.root.ApplicationDescription;
						}
						break;

					case SessionInfoFieldID.PresetBackground:
						if (localsession.ViewOriginal != null)
						{
							// The background preset row shows the name from the original view's
							// parameters.
							strvalue = localsession.ViewOriginal.Parameters.Name;
						}
						break;

					case SessionInfoFieldID.Montage:
						if (localsession.Input != null && localsession.Input.Commutation != null)
						{
							strvalue = localsession.Input.Commutation.Parameters.Name;
						}
						break;

				}

				// A field whose value stays null gets no row at all. So rows appear only for data
				// the session holds, in the order of the list above.
				if (strvalue != null)
				{
					// The display name comes from the standard lookup, so UpdateSessionDataTable
					// seldom needs its own fallback.
					sessioninfo.Name = ConfigExtentions.GetStardardSessionInfoName(sessioninfoid);
					sessioninfo.Value = strvalue;
					sessionDataList.Add(sessioninfo);
				}
			}
		}

		/// <summary>
		/// Formats a time with the ToDetailedTimeString extension.
		/// </summary>
		private string ShowTime(DateTime dt)
		{
			// DateTime.MinValue stands for an unset time and is shown as "-".
			if (dt == DateTime.MinValue)
				return "-";

            return dt.ToDetailedTimeString(true);
		}

		private void buttonDevice_Click(object sender, EventArgs e)
		{

		}

		private void ListBoxHardware_HardwareInformationChanged(object sender, HardwareInformationChangedEventArgs e)
		{
			// Selection changes are ignored while interaction is suspended.
			if (InteractionSuspended)
				return;

			// The event's hardware entry is passed on directly, so the characteristics follow each
			// selection in the list.
			SelectHardwareInfo(e.hardwareInfo);
		}

		/// <summary>
		/// Layout is suspended while the rows are rebuilt and always resumed in finally, so an
		/// exception cannot leave the table frozen.
		/// </summary>
		private void UpdateSessionDataTable()
		{
			// Rows are copied from sessionDataList into a local list, and a null list counts as
			// empty.
			List<SessionInfoField> sessiondata = new List<SessionInfoField>();

			if (sessionDataList != null)
			{
				foreach (SessionInfoField sessioninfo in sessionDataList)
				{
					sessiondata.Add(sessioninfo);
				}
			}

			try
			{
				this.SuspendLayout();
				tableLayoutMain.SuspendLayout();
				dataGridSessionData.SuspendLayout();

				// Clearing first keeps rows from doubling each time the page is entered again.
				dataGridSessionData.Rows.Clear();

				// With no rows, the no-data panel takes the grid's place and margin in the table.
				if (sessiondata.Count == 0)
				{
					dataGridSessionData.Visible = false;
					// The no-data panel starts as a child of the page and is moved into the grid's
					// table cell by setting its Parent. It spans four columns.
					panelNoData.Parent = dataGridSessionData.Parent;
					panelNoData.Margin = dataGridSessionData.Margin;
					panelNoData.Bounds = dataGridSessionData.Bounds;
					panelNoData.BorderStyle = PanelBorderStyle.FrontColor;
					tableLayoutMain.SetRowSpan(panelNoData, 1);
					tableLayoutMain.SetColumnSpan(panelNoData, 4);
					panelNoData.Dock = DockStyle.Fill;
					panelNoData.Visible = true;
				}
				else
				{
					panelNoData.Visible = false;

					// Adding the rows in one call creates blank rows, which are then filled by
					// index.
					dataGridSessionData.Rows.Add(sessiondata.Count);

					for (int i = 0; i < sessiondata.Count; i++)
					{
						SessionInfoField sessioninfo = sessiondata[i];
						DataGridViewRow row = dataGridSessionData.Rows[i];

						string name;
						// An empty field name falls back to the standard name for the field's ID.
						if (string.IsNullOrEmpty(sessioninfo.Name))
						{
							name = ConfigExtentions.GetStardardSessionInfoName(sessioninfo.ID);
						}
						else
						{
							name = sessioninfo.Name;
						}

						// Only the channel list wraps, since it can be long. Other rows stay on a
						// single line.
						if (sessioninfo.ID == SessionInfoFieldID.Channels)
						{
							row.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
						}
						else
						{
							row.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
						}

						row.Cells[NAME_COL].Value = name;
						row.Cells[VALUE_COL].Value = sessioninfo.Value;
					}
					dataGridSessionData.Visible = true;
				}
			}
			finally
			{
				// Layout resumes innermost first without an immediate pass, and the explicit
				// PerformLayout calls then lay out the page, grid and table once.
				dataGridSessionData.ResumeLayout(false);
				tableLayoutMain.ResumeLayout(false);
				this.ResumeLayout(false);
				this.PerformLayout();
				dataGridSessionData.PerformLayout();
				tableLayoutMain.PerformLayout();
			}
		}

		private void UpdateHardwareInfoLayout()
		{
			try
			{
				tableLayoutMain.SuspendLayout();

				// The device button panel is always hidden here.
				bool a = false;
				flowLayoutPanelDeviceSelect.Visible = a;
				// The device button column is collapsed to zero width because the button panel is
				// always hidden.
				tableLayoutMain.ColumnStyles[1].SizeType = SizeType.Absolute;
				tableLayoutMain.ColumnStyles[1].Width = 0;

				// The picker is shown only when there are several devices. With one device its
				// characteristics are shown directly.
				listBoxHardware.Visible = (HardwareCount > 1);

				// With no hardware, the placeholder panel takes the characteristics cell at column
				// 2, row 4.
				if (HardwareCount == 0)
				{
					// The no-hardware panel is moved from the page into the table in the same way
					// as the no-data panel, spanning three columns of row 4.
					panelNoHardwareData.Parent = Chars.Parent;
					panelNoHardwareData.Margin = Chars.Margin;
					tableLayoutMain.SetColumn(panelNoHardwareData, 2);
					tableLayoutMain.SetRow(panelNoHardwareData, 4);
					tableLayoutMain.SetRowSpan(panelNoHardwareData, 1);
					tableLayoutMain.SetColumnSpan(panelNoHardwareData, 3);
					panelNoHardwareData.Dock = DockStyle.Fill;
					panelNoHardwareData.Visible = true;
				}
				else
				{
					panelNoHardwareData.Visible = false;
				}

				// The characteristics control is hidden when there is no hardware, so the
				// placeholder is the only thing shown in that cell.
				Chars.Visible = (HardwareCount > 0);
				Chars.ShowHierachyProperty = true;

				Chars.Refresh();

				// Update and Refresh repaint the table while its layout is still suspended.
				// ResumeLayout(true) in finally then applies the pending layout.
				tableLayoutMain.Update();
				tableLayoutMain.Refresh();
			}
			finally
			{
				tableLayoutMain.ResumeLayout(true);
			}
		}

		/// <summary>
		/// Converts the chosen hardware entry to a device description through ResourceCommon and
		/// shows every property except status.
		/// </summary>
		private void SelectHardwareInfo(HardwareInformation hi)
		{
			// A null argument means to use the list's current selection. BeforeEnter relies on
			// this to show the initially selected device.
			if (hi == null)
				hi = listBoxHardware.GetSelectedHardwareInfo();

			HardwareDescription hardwaredescription = null;
			if (hi != null)
			{
				hardwaredescription = ResourceCommon.ToDeviceDescription(hi);
			}

			// A null description is passed when nothing is selected. With no hardware, the
			// characteristics control is hidden anyway.
			Chars.Show(hardwaredescription, DevicePropertyType.AllExceptStatus);
		}

        public override void UpdateButtons()
        {

        }

		protected override void Dispose(bool disposing)
		{
			// components holds only designer components. The code-built grid is disposed in
			// Destroy.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the designer controls in a six-column, seven-row table: caption in row 0, session
		/// separator in row 1, hardware separator in row 3, and the device button panel at column
		/// 1, row 4. The two placeholder panels are added to the page itself, outside the table,
		/// and the update methods move them into it when needed.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardSessionDataPage));
			this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
			this.labelSessionDataPageCaption = new Elegant.Ui.Label();
			this.separatorHardwareData = new Elegant.Ui.Separator();
			this.flowLayoutPanelDeviceSelect = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonDevice0 = new Elegant.Ui.ToggleButton();
			this.buttonDevice1 = new Elegant.Ui.ToggleButton();
			this.separatorSessionData = new Elegant.Ui.Separator();
			this.panelNoHardwareData = new Elegant.Ui.Panel();
			this.labelNoHardwareData = new Elegant.Ui.Label();
			this.panelNoData = new Elegant.Ui.Panel();
			this.labelNoData = new Elegant.Ui.Label();
			this.tableLayoutMain.SuspendLayout();
			this.flowLayoutPanelDeviceSelect.SuspendLayout();
			this.panelNoHardwareData.SuspendLayout();
			this.panelNoData.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutMain
			// 
			this.tableLayoutMain.BackColor = System.Drawing.Color.Cyan;
			this.tableLayoutMain.ColumnCount = 6;
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 350F));
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.tableLayoutMain.Controls.Add(this.labelSessionDataPageCaption, 0, 0);
			this.tableLayoutMain.Controls.Add(this.separatorHardwareData, 0, 3);
			this.tableLayoutMain.Controls.Add(this.flowLayoutPanelDeviceSelect, 1, 4);
			this.tableLayoutMain.Controls.Add(this.separatorSessionData, 0, 1);
			this.tableLayoutMain.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.tableLayoutMain.Location = new System.Drawing.Point(23, 47);
			this.tableLayoutMain.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutMain.Name = "tableLayoutMain";
			this.tableLayoutMain.RowCount = 7;
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
			this.tableLayoutMain.Size = new System.Drawing.Size(721, 464);
			this.tableLayoutMain.TabIndex = 48;
			// 
			// labelSessionDataPageCaption
			// 
			this.labelSessionDataPageCaption.AutoSize = false;
			this.labelSessionDataPageCaption.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("labelSessionDataPageCaption.BackgroundImage")));
			this.labelSessionDataPageCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.tableLayoutMain.SetColumnSpan(this.labelSessionDataPageCaption, 6);
			this.labelSessionDataPageCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelSessionDataPageCaption.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelSessionDataPageCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
			this.labelSessionDataPageCaption.ImageToTextSpace = 11;
			this.labelSessionDataPageCaption.Location = new System.Drawing.Point(0, 0);
			this.labelSessionDataPageCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
			this.labelSessionDataPageCaption.Name = "labelSessionDataPageCaption";
			this.labelSessionDataPageCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
			this.labelSessionDataPageCaption.Size = new System.Drawing.Size(721, 42);
			this.labelSessionDataPageCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.CaseInfo_SessionData_32)});
			this.labelSessionDataPageCaption.TabIndex = 1;
			this.labelSessionDataPageCaption.Text = "_Session Data Page";
			this.labelSessionDataPageCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelSessionDataPageCaption.UseVisualThemeForForeground = false;
			// 
			// separatorHardwareData
			// 
			this.separatorHardwareData.AutoSize = false;
			this.tableLayoutMain.SetColumnSpan(this.separatorHardwareData, 6);
			this.separatorHardwareData.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorHardwareData.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorHardwareData.Id = "9228e9e9-df40-4830-8951-7c22c905e85c";
			this.separatorHardwareData.Location = new System.Drawing.Point(14, 371);
			this.separatorHardwareData.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorHardwareData.Name = "separatorHardwareData";
			this.separatorHardwareData.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorHardwareData.Size = new System.Drawing.Size(693, 22);
			this.separatorHardwareData.TabIndex = 3;
			this.separatorHardwareData.Text = "_Hardware data";
			// 
			// flowLayoutPanelDeviceSelect
			// 
			this.flowLayoutPanelDeviceSelect.AutoSize = true;
			this.flowLayoutPanelDeviceSelect.Controls.Add(this.buttonDevice0);
			this.flowLayoutPanelDeviceSelect.Controls.Add(this.buttonDevice1);
			this.flowLayoutPanelDeviceSelect.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanelDeviceSelect.Location = new System.Drawing.Point(28, 400);
			this.flowLayoutPanelDeviceSelect.Margin = new System.Windows.Forms.Padding(0, 0, 7, 7);
			this.flowLayoutPanelDeviceSelect.Name = "flowLayoutPanelDeviceSelect";
			this.flowLayoutPanelDeviceSelect.Size = new System.Drawing.Size(30, 49);
			this.flowLayoutPanelDeviceSelect.TabIndex = 0;
			this.flowLayoutPanelDeviceSelect.Visible = false;
			// 
			// buttonDevice0
			// 
			this.buttonDevice0.Id = "3289b645-0679-4da2-bca6-8e18610c022e";
			this.buttonDevice0.Location = new System.Drawing.Point(0, 0);
			this.buttonDevice0.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
			this.buttonDevice0.Name = "buttonDevice0";
			this.buttonDevice0.Size = new System.Drawing.Size(23, 23);
			this.buttonDevice0.TabIndex = 0;
			this.buttonDevice0.Tag = "0";
			this.buttonDevice0.Text = "1";
			this.buttonDevice0.Click += new System.EventHandler(this.buttonDevice_Click);
			// 
			// buttonDevice1
			// 
			this.flowLayoutPanelDeviceSelect.SetFlowBreak(this.buttonDevice1, true);
			this.buttonDevice1.Id = "58e7aed2-6251-445c-828d-f41f12259ed3";
			this.buttonDevice1.Location = new System.Drawing.Point(0, 26);
			this.buttonDevice1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.buttonDevice1.Name = "buttonDevice1";
			this.buttonDevice1.Size = new System.Drawing.Size(23, 23);
			this.buttonDevice1.TabIndex = 1;
			this.buttonDevice1.Tag = "1";
			this.buttonDevice1.Text = "2";
			this.buttonDevice1.Click += new System.EventHandler(this.buttonDevice_Click);
			// 
			// separatorSessionData
			// 
			this.separatorSessionData.AutoSize = false;
			this.tableLayoutMain.SetColumnSpan(this.separatorSessionData, 6);
			this.separatorSessionData.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorSessionData.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorSessionData.Id = "750ffbe7-7681-4141-a89e-8c3d572b0b52";
			this.separatorSessionData.Location = new System.Drawing.Point(14, 49);
			this.separatorSessionData.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorSessionData.Name = "separatorSessionData";
			this.separatorSessionData.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorSessionData.Size = new System.Drawing.Size(693, 22);
			this.separatorSessionData.TabIndex = 4;
			this.separatorSessionData.Text = "_Session Data List";
			// 
			// panelNoHardwareData
			// 
			this.panelNoHardwareData.Controls.Add(this.labelNoHardwareData);
			this.panelNoHardwareData.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.panelNoHardwareData.Location = new System.Drawing.Point(303, 563);
			this.panelNoHardwareData.Name = "panelNoHardwareData";
			this.panelNoHardwareData.Size = new System.Drawing.Size(227, 34);
			this.panelNoHardwareData.TabIndex = 47;
			this.panelNoHardwareData.Text = "panel1";
			this.panelNoHardwareData.UseVisualThemeForBackground = true;
			this.panelNoHardwareData.UseVisualThemeForForeground = true;
			// 
			// labelNoHardwareData
			// 
			this.labelNoHardwareData.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelNoHardwareData.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelNoHardwareData.Location = new System.Drawing.Point(0, 0);
			this.labelNoHardwareData.Name = "labelNoHardwareData";
			this.labelNoHardwareData.Size = new System.Drawing.Size(227, 15);
			this.labelNoHardwareData.TabIndex = 0;
			this.labelNoHardwareData.Text = "_no H data";
			// 
			// panelNoData
			// 
			this.panelNoData.BackColor = System.Drawing.SystemColors.Window;
			this.panelNoData.Controls.Add(this.labelNoData);
			this.panelNoData.Location = new System.Drawing.Point(23, 544);
			this.panelNoData.Name = "panelNoData";
			this.panelNoData.Size = new System.Drawing.Size(227, 79);
			this.panelNoData.TabIndex = 47;
			this.panelNoData.Text = "panel1";
			this.panelNoData.UseVisualThemeForBackground = false;
			this.panelNoData.UseVisualThemeForForeground = false;
			// 
			// labelNoData
			// 
			this.labelNoData.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelNoData.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelNoData.Location = new System.Drawing.Point(0, 0);
			this.labelNoData.Name = "labelNoData";
			this.labelNoData.Padding = new System.Windows.Forms.Padding(28, 28, 0, 0);
			this.labelNoData.Size = new System.Drawing.Size(227, 43);
			this.labelNoData.TabIndex = 0;
			this.labelNoData.Text = "_no data";
			// 
			// WizardSessionDataPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Blue;
			this.Controls.Add(this.tableLayoutMain);
			this.Controls.Add(this.panelNoHardwareData);
			this.Controls.Add(this.panelNoData);
			this.Name = "WizardSessionDataPage";
			this.Size = new System.Drawing.Size(770, 701);
			this.tableLayoutMain.ResumeLayout(false);
			this.tableLayoutMain.PerformLayout();
			this.flowLayoutPanelDeviceSelect.ResumeLayout(false);
			this.panelNoHardwareData.ResumeLayout(false);
			this.panelNoHardwareData.PerformLayout();
			this.panelNoData.ResumeLayout(false);
			this.panelNoData.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Holds one track's ID text and device name while the Tracks row is built.
		/// </summary>
		private struct TrackDesc
		{
			public string TrackID;
			public string DeviceName;
		}
	}
}
