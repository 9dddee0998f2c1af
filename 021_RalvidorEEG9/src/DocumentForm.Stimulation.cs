using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The photic stimulation's galleries on the ribbon: the flash programs (the one picked
	/// becomes the active one, which FLASHSTART runs) and the manual program's frequencies.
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
			// The lists are filled from the libraries as a document opens in the form.
			DocumentOpened += delegate { PopulateSelectors(SelectorScope.Stimulation); };
		}
	}
}
