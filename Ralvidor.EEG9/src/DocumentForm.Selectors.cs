/*
 * Fills the binding lists that the form's galleries show from the program libraries, enum values
 * and fixed number ranges, then refreshes the navigator's selectors and the ribbon commands.
 * Callers pass a SelectorScope flag set, and each refresh step runs only when its flags are
 * present. PopulateSelectors always finishes by calling UpdateSelectors with the same scope.
 * Selections in the navigator's galleries come back through GallerySelectedItemChanged, which uses
 * the gallery's Tag to decide which program or factor to change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Elegant.Ui;

using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Essentials;
using Ralvidor.EEG9.Dialogs;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The lists the form's galleries show (labels, probes, flash and sound programs, frequencies and periods), how
	/// they are filled, and how the selectors follow the state of the form.
	/// </summary>
	internal partial class DocumentForm
	{
		/// <summary>
		/// Long-lived lists that the galleries bind to; the populate steps below add their items
		/// inside a Populate call.
		/// </summary>
		public BindingList<GalleryValue<OccurrenceTemplate>> LabelGallerySource { get; } = new BindingList<GalleryValue<OccurrenceTemplate>>();
		public BindingList<GalleryValue<OccurrenceTemplate>> ProbeGallerySource { get; } = new BindingList<GalleryValue<OccurrenceTemplate>>();
		public BindingList<GalleryValue<FlashStimProgram>> FlashStimProgramGallerySource { get; } = new BindingList<GalleryValue<FlashStimProgram>>();
		public BindingList<GalleryValue<int>> FlashFreqGallerySource { get; } = new BindingList<GalleryValue<int>>();
		public BindingList<GalleryValue<AudioStimProgram>> AudioStimProgramGallerySource { get; } = new BindingList<GalleryValue<AudioStimProgram>>();
		public BindingList<GalleryValue<int>> AudioPeriodGallerySource { get; } = new BindingList<GalleryValue<int>>();

		private const string FlashFreqCategory = "Frequency";
		private const string AudioPeriodCategory = "Period";
		/// <summary>
		/// Upper bound of the period gallery, so it offers the periods 1 to 10.
		/// </summary>
		private const int AudioPeriodMax = 10;

		/// <summary>
		/// Fills the galleries' lists anew from the libraries for the scope, then sets the
		/// selectors.
		/// </summary>
		public void PopulateSelectors(SelectorScope Scope)
		{
			// A plain bit test: Scope = Occurrences | Chart refills both the label and probe lists
			// and the trend galleries, and then updates selectors for both flags.
			if ((Scope & (SelectorScope.Occurrences | SelectorScope.OCCURRENCE_TYPES)) != 0)
			{
				PopulateOccurrenceGallery(LabelGallerySource, GlobalOccurrenceType.Label);
				PopulateOccurrenceGallery(ProbeGallerySource, GlobalOccurrenceType.Probe);
			}
			// Both the program list and the frequency list are rebuilt whenever any one of these
			// three flags is set.
			if ((Scope & (SelectorScope.Stimulation | SelectorScope.DS_FLASH_STIM_PROGRAM_LIST | SelectorScope.ALL_STIM_PROGRAM_LISTS)) != 0)
			{
				FlashStimProgramGallerySource.Populate(() =>
				{
					foreach (FlashStimProgram program in Program.FlashStimProgList)
						FlashStimProgramGallerySource.Add(new GalleryValue<FlashStimProgram>(program, program.Parameters.Name, program.GetThumbnail(), program.IsService ? "Service" : "User", null, GalleryValueFlags.Default));
				});
				FlashFreqGallerySource.Populate(() =>
				{
					// Offers 1 to FrequencyMax, the same range that SetManualFactor clamps the
					// flash frequency to.
					for (int frequency = 1; frequency <= FlashStimProgram.FrequencyMax; frequency++)
						FlashFreqGallerySource.Add(new GalleryValue<int>(frequency, frequency.ToString(), null, FlashFreqCategory, null, GalleryValueFlags.Default));
				});
			}
			if ((Scope & (SelectorScope.Stimulation | SelectorScope.DS_AUDIO_STIM_PROGRAM_LIST | SelectorScope.ALL_STIM_PROGRAM_LISTS)) != 0)
			{
				AudioStimProgramGallerySource.Populate(() =>
				{
					foreach (AudioStimProgram program in Program.AudioStimProgList)
						AudioStimProgramGallerySource.Add(new GalleryValue<AudioStimProgram>(program, program.Parameters.Name, program.GetThumbnail(), program.IsService ? "Service" : "User", null, GalleryValueFlags.Default));
				});
				AudioPeriodGallerySource.Populate(() =>
				{
					for (int period = 1; period <= AudioPeriodMax; period++)
						AudioPeriodGallerySource.Add(new GalleryValue<int>(period, period.ToString(), null, AudioPeriodCategory, null, GalleryValueFlags.Default));
				});
			}
			if ((Scope & SelectorScope.PlugIn) != 0)
				PopulatePlugInGallery();
			if ((Scope & SelectorScope.Chart) != 0)
				PopulateTrendGalleries();
			if ((Scope & SelectorScope.MontageLibrary) != 0)
				PopulateMontageGallery();
			UpdateSelectors(Scope);
		}

		private static void PopulateOccurrenceGallery(BindingList<GalleryValue<OccurrenceTemplate>> source, GlobalOccurrenceType type)
		{
			source.Populate(() =>
			{
				foreach (OccurrenceTemplate template in Program.OccurrenceTemplateList)
				{
					// Only non-service templates of the requested type are listed, so the label
					// and probe lists never share a template.
					if (template.GlobalType == type && !template.IsService)
						source.Add(new GalleryValue<OccurrenceTemplate>(template, template.Parameters.Name));
				}
			});
		}

		/// <summary>Sets the ribbon's commands and the navigator's selectors of the scope anew.</summary>
		public void UpdateSelectors(SelectorScope Scope)
		{
			// An empty scope does nothing at all, not even the command update.
			if (Scope == SelectorScope.None)
				return;
			NavigationBarHostWindow navigator = DockManager.GetContent(ContentType.NavigatorWindow, false) as NavigationBarHostWindow;
			// The navigator may not be present; the timer and command updates below still run
			// without it.
			if (navigator != null)
				navigator.UpdateSelectors(Scope, GetActiveDocumentWindow(true));
			// The navigator's own update takes no timer: its timer group is set from the session's timers.
			if ((Scope & SelectorScope.TimerFeatures) != 0)
				UpdateTimerFeatures();
			// Every non-empty scope ends with the ribbon's commands being refreshed.
			UpdateCommands();
		}

		public void OnUpdateSelectors(object sender, ParametricEventArgs e)
		{
			// e.Param must hold a SelectorScope, or the unboxing cast throws InvalidCastException.
			UpdateSelectors((SelectorScope)e.Param);
		}

		public void OnPopulateSelectors(object sender, ParametricEventArgs e)
		{
			PopulateSelectors((SelectorScope)e.Param);
		}

		/// <summary>A selection in one of the galleries the navigator hands on to the form.</summary>
		public void GallerySelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
		{
			Gallery gallery = sender as Gallery;
			// A selection made while CommandsUpdating is set is ignored, and so is a cleared
			// selection.
			if (gallery == null || gallery.SelectedItem == null || CommandsUpdating)
				return;

			// A null Tag is treated as Undefined, which matches no case, so only Focus runs.
			switch ((GallerySelectorID)(gallery.Tag ?? GallerySelectorID.Undefined))
			{
				case GallerySelectorID.ScenarioProgramsGallery:
					{
						GalleryValue<ScenarioProgram> value = gallery.SelectedItem as GalleryValue<ScenarioProgram>;
						if (value != null)
							AdoptScenarioProgram(value.Value);
					}
					break;
				// A flash program picked here becomes active, but with TryKeepRunning it is
				// started only if stimulation is already running.
				case GallerySelectorID.WindowSignal:
					{
						GalleryValue<FlashStimProgram> value = gallery.SelectedItem as GalleryValue<FlashStimProgram>;
						if (value != null)
							SelectFlashStimProgram(value.Value, StimulationState.TryKeepRunning);
					}
					break;
				// The chosen number goes through Set mode, so the frequency is clamped to the
				// range 1 to FrequencyMax.
				case GallerySelectorID.SmallButtons:
					{
						GalleryValue<int> value = gallery.SelectedItem as GalleryValue<int>;
						if (value != null)
							SetFlashStimulationFrequency(FactorSetMode.Set, value.Value);
					}
					break;
			}
			// Reached for every handled selection, including tags that match no case.
			Focus();
		}

		/// <summary>The gallery's tip names the selected entry when there is one.</summary>
		public void SetTooltipBySelected(Gallery gallery, string Tip, string SelectedTip)
		{
			// With SelectedTip "Program: {0}", the tip reads "Program: " followed by the selected
			// item's ToString().
			if (gallery.SelectedItem != null)
				gallery.ScreenTip.Text = string.Format(SelectedTip, gallery.SelectedItem.ToString());
			else
				gallery.ScreenTip.Text = Tip;
		}

		/// <summary>Fills a sensitivity gallery with every gain, titled by its microvolts a millimetre.</summary>
		public static void PopulateSensGallery(Gallery gallery, BindingList<GalleryValue<GainCode>> source)
		{
			source.Populate(() =>
			{
				// Enum.GetValues yields every GainCode, sorted by value, and each one is captioned
				// with its gain factor.
				foreach (GainCode code in Enum.GetValues(typeof(GainCode)))
					source.Add(new GalleryValue<GainCode>(code, code.GainCodeToGainFactor().ToString(), null, "Value", null, GalleryValueFlags.Default));
			});
			gallery.DataSource = source;
		}

		/// <summary>The categories of the flash program gallery: the programs' own categories, in their order.</summary>
		public List<CategoryDescription> GetFlashProgramCategoryList()
		{
			List<CategoryDescription> list = new List<CategoryDescription>();
			// Distinct keeps first-occurrence order, so the categories Service, User, Service give
			// [Service, User]. An empty source gives an empty list.
			foreach (string category in FlashStimProgramGallerySource.Select(x => x.Category).Distinct())
				list.Add(new CategoryDescription() { Name = category, Caption = category, Expandable = false, Expanded = true });
			return list;
		}

		public List<CategoryDescription> GetFlashFreqCategoryList()
		{
			// A single category whose Name matches the category given to every frequency item.
			return new List<CategoryDescription>()
			{
				new CategoryDescription() { Name = FlashFreqCategory, Caption = CommonStrings.Herz, Expandable = false, Expanded = true }
			};
		}
	}
}
