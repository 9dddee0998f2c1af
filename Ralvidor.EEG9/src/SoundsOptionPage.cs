/*
 * Edits the first step of the manual sound program, choosing between generated impulses and a wave
 * file. With generated impulses, the left form plays in both ears unless the checkbox adds a
 * separate right form. InitializePage loads that step into the controls, SaveConfigParameters
 * writes them back and creates the step if the program has none, and CanLeave checks the chosen
 * file before the page can be left. The change handlers report edits through Changed, and
 * UpdateVisibility keeps the controls in line with the radio buttons and the checkbox.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.Essentials.Audio;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Options page of the sound stimulus the manual sound program plays: generated impulses,
	/// the same for both ears or a form for each, or a wave file.
	/// </summary>
	internal class SoundsOptionPage : ParametersPageBase
	{
		/// <summary>
		/// Single-column table, grown one row per AddControl call, that GetTableLayoutPanel hands
		/// to the base page.
		/// </summary>
		private readonly TableLayoutPanel tableLayoutPanelMain = new TableLayoutPanel();
		private readonly RadioButton radioButtonGen = new RadioButton();
		private readonly RadioButton radioButtonFromFile = new RadioButton();
		private readonly CheckBox checkBoxDiffForm = new CheckBox();
		private readonly SoundParamControl soundLeft = new SoundParamControl();
		private readonly SoundParamControl soundRight = new SoundParamControl();
		private readonly Label labelRight = new Label();
		private readonly TextBox textBoxFile = new TextBox();
		private readonly Button buttonSelectFile = new Button();

		internal SoundsOptionPage(ApplicationOptionsDlg AppOptDlg)
			: base(AppOptDlg, true)
		{
			tableLayoutPanelMain.Dock = DockStyle.Fill;
			tableLayoutPanelMain.ColumnCount = 1;
			tableLayoutPanelMain.AutoScroll = true;

			AddControl(Caption(Strings.SoundOptionsPage_Caption));
			radioButtonGen.Text = Strings.SoundOptionsPage_radioButtonGen_Text;
			radioButtonFromFile.Text = Strings.SoundOptionsPage_radioButtonFromFile_Text;
			radioButtonGen.AutoSize = radioButtonFromFile.AutoSize = true;
			// Both radio buttons share the table as parent, so checking one unchecks the other and
			// this single handler sees a switch in either direction.
			radioButtonGen.CheckedChanged += delegate { UpdateVisibility(); Changed(); };
			AddControl(radioButtonGen);

			checkBoxDiffForm.Text = Strings.SoundOptionsPage_checkBoxDiffForm_Text;
			checkBoxDiffForm.AutoSize = true;
			checkBoxDiffForm.CheckedChanged += delegate { UpdateVisibility(); Changed(); };
			AddControl(checkBoxDiffForm);
			AddControl(Caption(Strings.SoundOptionsPage_separator_soundFormLeftRight));
			AddControl(soundLeft);
			labelRight.Text = Strings.SoundOptionsPage_separator_soundFormRight;
			labelRight.AutoSize = true;
			AddControl(labelRight);
			AddControl(soundRight);
			soundLeft.SettingsChanged += delegate { Changed(); };
			soundRight.SettingsChanged += delegate { Changed(); };

			AddControl(radioButtonFromFile);
			AddControl(Caption(Strings.SoundOptionsPage_separator_WaveFile));
			FlowLayoutPanel filePanel = new FlowLayoutPanel();
			filePanel.AutoSize = true;
			textBoxFile.Width = SizingAndSpacing.ScaledPixels(320);
			textBoxFile.TextChanged += delegate { Changed(); };
			buttonSelectFile.Text = "...";
			buttonSelectFile.AutoSize = true;
			// Picking a file sets the text box, whose TextChanged handler then reports the edit.
			buttonSelectFile.Click += delegate { SelectFile(); };
			filePanel.Controls.Add(textBoxFile);
			filePanel.Controls.Add(buttonSelectFile);
			AddControl(filePanel);

			Controls.Add(tableLayoutPanelMain);
		}

		public override TableLayoutPanel GetTableLayoutPanel()
		{
			return tableLayoutPanelMain;
		}

		/// <summary>The first step of the manual sound program, which this page edits.</summary>
		private AudioStimProgramEntry GetEntry(bool Create)
		{
			AudioStimProgram program = AppSharedData.AudioStimLib.GetServiceItem(AudioStimProgLibrary.Program_Manual, false, false, true) as AudioStimProgram;
			if (program == null)
				return null;
			// With Create false, an empty program yields null instead of a new step.
			if (program.Entries.Count == 0 && Create)
				program.Entries.Add(new AudioStimProgramEntry() { Enabled = true });
			// Also null if the first entry is not an AudioStimProgramEntry.
			return (program.Entries.Count > 0) ? program.Entries[0] as AudioStimProgramEntry : null;
		}

		public override void InitializePage()
		{
			ControlsUpdating = true;
			try
			{
				soundLeft.PopulateGalleries();
				soundRight.PopulateGalleries();
				AudioStimProgramEntry entry = GetEntry(false);
				// Without a step or a left form, the page starts from default impulse parameters.
				ImpulseParameters left = (entry != null && entry.ImpLeft != null) ? entry.ImpLeft : new ImpulseParameters();
				// A step without a right form plays the left one in both ears; the right ear's form
				// starts as a copy of the left one until it is set apart.
				ImpulseParameters right = (entry == null) ? null : entry.ImpRight;
				checkBoxDiffForm.Checked = right != null;
				soundLeft.SetImpulseParameters(left);
				// The right control gets its own copy of the left form, so switching on separate
				// forms starts from the left settings.
				soundRight.SetImpulseParameters(right ?? Copy(left));
				textBoxFile.Text = (entry == null) ? "" : entry.WaveFileName ?? "";
				// A non-empty stored file name selects file mode; otherwise generator mode is
				// selected.
				radioButtonFromFile.Checked = !string.IsNullOrEmpty(textBoxFile.Text);
				radioButtonGen.Checked = !radioButtonFromFile.Checked;
				UpdateVisibility();
			}
			finally
			{
				// Reset in finally so the flag does not stay set if loading throws.
				ControlsUpdating = false;
			}
		}

		public override void TuneView()
		{
			soundLeft.TuneView();
			soundRight.TuneView();
		}

		/// <summary>
		/// Copies the listed fields and builds a new SlopeNode for each node, so the copy's slope
		/// list shares no node objects with the source.
		/// </summary>
		private static ImpulseParameters Copy(ImpulseParameters p)
		{
			ImpulseParameters copy = new ImpulseParameters
			{
				Active = p.Active, Shape = p.Shape, Length = p.Length, Frequency = p.Frequency, Plato = p.Plato,
				AmplitudeLevel = p.AmplitudeLevel, NoiseLevel = p.NoiseLevel, AmpDB = p.AmpDB,
			};
			foreach (SlopeNode node in p.SlopeNodes)
				copy.SlopeNodes.Add(new SlopeNode(node.Pos, node.Level));
			return copy;
		}

		/// <summary>A wave file that is missing or is not a wave file is refused.</summary>
		public override bool CanLeave(bool CancelSequence)
		{
			// The file is checked only when leaving normally in file mode.
			if (CancelSequence || radioButtonGen.Checked)
				return base.CanLeave(CancelSequence);
			string error = CheckWaveFile(textBoxFile.Text);
			if (error != null)
			{
				MessageBox.Show(this, error);
				return false;
			}
			return base.CanLeave(CancelSequence);
		}

		/// <summary>
		/// Returns null when the file is acceptable, else the message to show. A missing file fails
		/// before the extension is looked at; "tone.WAV" passes because the comparison ignores
		/// case, and an existing "tone.mp3" gets the not-supported message.
		/// </summary>
		private static string CheckWaveFile(string FileName)
		{
			if (string.IsNullOrEmpty(FileName) || !File.Exists(FileName))
				return Strings.SoundOptionsPage_Error_FileNotFound;
			if (!string.Equals(Path.GetExtension(FileName), ".wav", StringComparison.OrdinalIgnoreCase))
				return Strings.SoundOptionsPage_Error_FileNotSupported;
			return null;
		}

		public override void SaveConfigParameters()
		{
			AudioStimProgramEntry entry = GetEntry(true);
			if (entry != null)
			{
				entry.ImpLeft = soundLeft.GetImpulseParams();
				// Storing null when the box is unchecked is what makes the next InitializePage
				// leave it unchecked.
				entry.ImpRight = checkBoxDiffForm.Checked ? soundRight.GetImpulseParams() : null;
				// In generator mode the name is cleared, which InitializePage reads back as
				// generator mode.
				entry.WaveFileName = radioButtonFromFile.Checked ? textBoxFile.Text : null;
				// Fetched again only to flag the program as modified; a non-null entry means this
				// same lookup found it.
				AudioStimProgram program = AppSharedData.AudioStimLib.GetServiceItem(AudioStimProgLibrary.Program_Manual, false, false, true) as AudioStimProgram;
				program.Parameters.Status |= LibraryItemStatus.Modified;
			}
			// Added even when no step could be saved.
			AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.DS_AUDIO_STIM_PROGRAM_LIST;
			base.SaveConfigParameters();
		}

		private void SelectFile()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "WAVE (*.wav)|*.wav";
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					textBoxFile.Text = dialog.FileName;
					radioButtonFromFile.Checked = true;
				}
			}
		}

		private void UpdateVisibility()
		{
			bool generator = radioButtonGen.Checked;
			// Generator controls are usable only in generator mode, and the file controls only in
			// file mode.
			checkBoxDiffForm.Enabled = soundLeft.Enabled = generator;
			// The right form shows only in generator mode with separate forms checked.
			soundRight.Visible = labelRight.Visible = generator && checkBoxDiffForm.Checked;
			textBoxFile.Enabled = buttonSelectFile.Enabled = !generator;
		}

		private void Changed()
		{
			// Edits made while interaction is suspended are not reported.
			if (!InteractionSuspended)
				EditChanged(PageEditLevel.ParametersChanged);
		}

		private void AddControl(Control control)
		{
			// Postfix increment uses the current count as the row index, so the first control
			// lands in row 0 and each next one in a new row.
			tableLayoutPanelMain.Controls.Add(control, 0, tableLayoutPanelMain.RowCount++);
		}

		private Label Caption(string Text)
		{
			Label label = new Label();
			label.Text = Text;
			label.AutoSize = true;
			// Bold variant of the page's own font.
			label.Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold);
			return label;
		}
	}
}
