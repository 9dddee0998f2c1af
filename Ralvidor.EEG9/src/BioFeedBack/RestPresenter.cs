/*
 * Plays pictures and audio through two media switchers during the Rest and Baseline stages and
 * stays silent in Feedback. CheckStageConditions stores the stage type, classifies it and forwards
 * the result to every switcher. LaunchStage then starts or stops the presentation from that stored
 * stage type, so it has to run after CheckStageConditions. AdoptParameters picks the play lists:
 * for each kind, an active secondary list on the current main presenter wins over this presenter's
 * own common list. It also works out ShowPicturesAllowed from the chosen picture list.
 */
using System.Linq;

using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.Media;

namespace Ralvidor.EEG9.BioFeedback
{
	class RestPresenter : MediaSwitcherPresenterEx
	{
		protected override void InitPresenterProperties()
		{
			Props = new PresenterProperties
					{
						SupportsSettings = true,
						WindowMode = PresenterWindowMode.DoesNotMatter
					};
		}


		protected override void CreateSwitchers()
		{
			if (Description == null)
				return;

			// The picture switcher is added before the audio switcher, and both get true as their
			// second argument, while BarPresenter passes false.
			AddSwitcher(new MediaPictureSwitcher(docForm.BFBMan, true));
			AddSwitcher(new MediaAudioSwitcher(docForm.BFBMan, true));
		}


		/// <summary>
		/// Starts as true, but every AdoptParameters call resets it to false before deciding it
		/// again.
		/// </summary>
		public bool ShowPicturesAllowed { get; private set; } = true;



		public RestPresenter(DocumentForm docForm, PresenterDescription Description)
								: base(docForm, Description)
		{
		}


		public override bool CanSupportStageType(FeedbackProcessStageType stageType)
		{
			// Only Rest and Baseline are supported; Feedback and every other stage type return
			// false.
			if (stageType == FeedbackProcessStageType.Feedback)
				return false;

			if (stageType == FeedbackProcessStageType.Rest)
				return true;

			if (stageType == FeedbackProcessStageType.Baseline)
				return true;

			return false;
		}


		public override void LaunchStage(PresenterStageCondition _condition)
		{
			// Starting and stopping only happen on a change, so a repeated launch of the same
			// stage leaves a running presentation untouched.
			if (_presenterstageType == FeedbackProcessStageType.Rest
				|| _presenterstageType == FeedbackProcessStageType.Baseline)
			{
				if (State != BioFeedbackPresenterState.Started)
					PresentationStart();
			}
			else
			{
				if (State == BioFeedbackPresenterState.Started)
					PresentationStop();
			}
		}


		public override void AdoptParameters()
		{
			// The flag stays false on every early exit below, for example when there is no current
			// presenter or no picture list.
			ShowPicturesAllowed = false;

			BasePresenter Presenter = docForm.BFBMan.CurrentPresenter;
			if (Presenter == null)
				return;

			if (Description != null)
			{
				Description.ValidateParameters();
			}
		
			// Description may be null here, so the null-conditional access makes
			// mediaSwitcherPrams null and skips all list setup.
			var mediaSwitcherPrams = this.Description?.PresenterParameters as PresenterParametersCommon;
			if (mediaSwitcherPrams != null)
			{


                FilePlayListParameters AudioPlayList = null;
                FilePlayListParameters PicturePlayList = null;

                // When the current presenter's parameters are not PresenterParametersFileList2,
                // both lists stay null and the switchers below receive null lists.
                var BFMediaPresenter = Presenter.Description.PresenterParameters as PresenterParametersFileList2;
                if (BFMediaPresenter != null)
                {
                    // audio
                    if (BFMediaPresenter.SecondaryAudioPlayList != null)
                    {
                        // An inactive secondary list falls back to this presenter's own audio
                        // list; a missing secondary list leaves AudioPlayList null.
                        if(BFMediaPresenter.SecondaryAudioPlayList.Active)
                            AudioPlayList = BFMediaPresenter.SecondaryAudioPlayList;
                        else
                            AudioPlayList = mediaSwitcherPrams.AudioPlayList;
                    }

                    // picture
                    if (BFMediaPresenter.SecondaryPicturePlayList != null)
                    {
                        if (BFMediaPresenter.SecondaryPicturePlayList.Active)
                            PicturePlayList = BFMediaPresenter.SecondaryPicturePlayList;
                        else
                            PicturePlayList = mediaSwitcherPrams.PicturePlayList;
                    }

                }




				if (SwitcherList != null)
				{
					foreach (var switcher in SwitcherList)
					{
						switch (switcher.SwitcherType)
						{
							case MediaSwitcherType.Picture:
								switcher.SetFileList(PicturePlayList);
								break;

							case MediaSwitcherType.Audio:
								switcher.SetFileList(AudioPlayList);
								break;

							case MediaSwitcherType.Video:
								// Video switchers take the picture play list, because only audio
								// and picture lists are chosen here.
								switcher.SetFileList(PicturePlayList);
								break;
						}
						// Every switcher is set to ignore the feedback factor and gets effect id
						// 0, so rest media does not react to the feedback value.
						switcher.FactorMode = FactorTreatMode.Ignore;
						switcher.EffectID = 0;
					}
				}


				// Control from bio feedback settings if picture mode is correct.
				// This code is here to to keep compatibility for recordings created in versions up to 1.17.5411
				if (PicturePlayList != null)
				{
					// For example, a list in Original mode gives false and any other mode gives
					// true.
					ShowPicturesAllowed = PicturePlayList.Mode != PresenterPlayListCustomizationMode.Original;
				}
			}
		}


		public override PresenterStageCondition CheckStageConditions(FeedbackProcessStageType _presenterstageType, bool ForcedResetEnabled)
		{
			// The stored stage type is the one that LaunchStage reads afterwards.
			this._presenterstageType = _presenterstageType;
			PresenterStageCondition Condition = PresenterStageCondition.Invalid;

			if (_presenterstageType == FeedbackProcessStageType.Rest
				|| _presenterstageType == FeedbackProcessStageType.Baseline)
			{
				if (CanSupportStageType(_presenterstageType))
				{
					var mediaSwitcherPrams = (this.Description.PresenterParameters as PresenterParametersCommon);
					// Baseline is Blank unless the calibration settings are inherited from rest;
					// Rest is always Valid; Off gives Off; anything else stays Invalid.
					if (_presenterstageType == FeedbackProcessStageType.Baseline && !mediaSwitcherPrams.ClibrationSettingsInhertedFromRest)
					{
						Condition = PresenterStageCondition.Blank;
					}
					else
					{
						Condition = PresenterStageCondition.Valid;
					}
				}
			}
			else
				if (_presenterstageType == FeedbackProcessStageType.Off)
				Condition = PresenterStageCondition.Off;


			// Switchers are told to stay silent for every condition except Blank.
			bool Silent = true;
			if (Condition == PresenterStageCondition.Blank)
				Silent = false;

			if (SwitcherList != null)
			{
				foreach (var switcher in SwitcherList)
				{
					switcher.CheckStageConditions(Condition, Silent, ForcedResetEnabled);
				}
			}

			return Condition;
		}


		public override bool ShowSettingsDialog()
		{
			return false;
		}

	}
}
