using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The stimulation's galleries on the ribbon: the flash and sound programs (the one picked
	/// becomes the active one, which FLASHSTART or AUDIOSTART runs) and the manual programs'
	/// flash frequencies and sound periods.
	/// </summary>
	internal partial class DocumentForm
	{
		private void AddStimulationGalleries()
		{
			AddPage(Strings.Ribbon_TabPageWork_Text, null, Strings.Ribbon_GroupPhotic_Text, new string[0]);
			AddGallery(FlashStimProgramGallerySource, Strings.Ribbon_GalleryPhoticTestList_Tip,
				item => SelectFlashStimProgram(((GalleryValue<FlashStimProgram>)item).Value, StimulationState.TryKeepRunning));
			AddGallery(FlashFreqGallerySource, Strings.Ribbon_GalleryPhoticFreq_Tip,
				item => SetFlashStimulationFrequency(FactorSetMode.Set, ((GalleryValue<int>)item).Value));
			AddPage(Strings.Ribbon_TabPageWork_Text, null, Strings.Ribbon_GroupAcoustic_Text, new string[0]);
			AddGallery(AudioStimProgramGallerySource, Strings.Ribbon_GalleryAcousticTestList_Tip,
				item => SelectAudioStimProgram(((GalleryValue<AudioStimProgram>)item).Value, StimulationState.TryKeepRunning));
			AddGallery(AudioPeriodGallerySource, Strings.Ribbon_GalleryAudioPeriod_Tip,
				item => SetAudioStimulationPeriod(FactorSetMode.Set, ((GalleryValue<int>)item).Value));
			// The lists are filled from the libraries as a document opens in the form.
			DocumentOpened += delegate { PopulateSelectors(SelectorScope.Stimulation); };
		}
	}
}
