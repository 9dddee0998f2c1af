/*
 * Registers a media-switcher presenter that auto-shows its window and offers settings, but adds no
 * switchers of its own.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.Media;

using Ralvidor.EEG9.Dialogs;

namespace Ralvidor.EEG9.BioFeedback
{
	class SlideShowPresenter : MediaSwitcherPresenterEx
	{


		protected override void InitPresenterProperties()
		{
			Props = new PresenterProperties
			{
                SupportsSettings = true, 
				WindowMode = PresenterWindowMode.AutoShow
			};
		}


		/// <summary>
		/// Left empty, so this presenter has no media switchers.
		/// </summary>
		protected override void CreateSwitchers()
		{

		}


		public SlideShowPresenter(DocumentForm docForm, PresenterDescription Desc)
								: base(docForm, Desc)
		{

		}



	}
}
