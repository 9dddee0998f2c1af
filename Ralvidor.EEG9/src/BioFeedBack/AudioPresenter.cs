/*
 * Plays audio biofeedback and shows a filled banner control that mirrors the feedback value, edge
 * and stage. An audio switcher is added only when the description's media-switcher flags enable
 * audio. LaunchStage pushes starting values to the banner after the base launch.
 * AdjustFeedbackParameters adjusts the audio on value changes and, while started, refreshes the
 * banner. CreateControl and DestroyControl create and release the banner.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.EEG9.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Ralvidor.EEG9.BioFeedback
{
	internal class AudioPresenter : MediaSwitcherPresenterEx
	{
		AudioBannerControl bannerControl;

		protected override void InitPresenterProperties()
		{
			Props = new PresenterProperties
			{
				WindowMode = PresenterWindowMode.DoesNotMatter
			};
		}

		protected override void CreateSwitchers()
		{
			// Without a description there are no parameters to read, so no switcher is added.
			if (Description == null)
				return;
			PresenterParametersMediaSwitcher Params = Description.PresenterParameters as PresenterParametersMediaSwitcher;
			if (Params != null)
			{
				if (Params.Flags.AudioEnabled())
				{
					AddSwitcher(new MediaAudioSwitcher(docForm.BFBMan, false));
				}
			}
		}

		public AudioPresenter(DocumentForm docForm, PresenterDescription Desc)
			: base(docForm, Desc)
		{
		}

		protected override IBioFeedbackControl CreateControl()
		{
			bannerControl = new AudioBannerControl();
			bannerControl.Location = new Point(5, 5);
			bannerControl.Size = new Size(100, 100);
			bannerControl.Dock = DockStyle.Fill;

			return bannerControl;
		}

		protected override void DestroyControl()
		{
			if (bannerControl != null)
			{
				bannerControl.Destroy();
				bannerControl?.Dispose();
				bannerControl = null;
			}
		}

		public override void LaunchStage(PresenterStageCondition _condition)
		{
			base.LaunchStage(_condition);
			if (bannerControl != null)
			{
				// The banner is chosen by the stage type's name; the returned availability reaches
				// the banner only for a Valid condition.
				bool avaliable = bannerControl.SetBanner(_presenterstageType.ToString());
				if (_condition == PresenterStageCondition.Valid)
				{
					string Err = null;
					bannerControl.ErrorPresent = (GetErrorCode(ref Err) != 0);
					bannerControl.SetParameters(Props.FeedbackValue, Props.Edge, Props.EdgePercent, FeedbackProcessStageType.Begin, false, avaliable);
				}
				else
				{
					// For any condition other than Valid the banner gets a zero feedback value and
					// no error flag.
					bannerControl.ErrorPresent = false;
					bannerControl.SetParameters(0, Props.Edge, Props.EdgePercent, FeedbackProcessStageType.Begin, false, true);
				}
			}
		}

		protected override void AdjustFeedbackParameters(FeedbackValueChangeLevel ChangeLevel)
		{
			// A change of edge percent alone skips both the audio adjustment and the banner
			// refresh.
			if (ChangeLevel == FeedbackValueChangeLevel.EgdePercentChanged)
				return;
			var audioSwitcher = this.GetSwitcher(MediaSwitcherType.Audio) as MediaAudioSwitcher;
			var AudioLevelChanged = AdjustAudio(audioSwitcher);
			if (State == BioFeedbackPresenterState.Started && bannerControl != null)
			{
				bannerControl.SetParameters(Props.FeedbackValue, Props.Edge, Props.EdgePercent, FeedbackProcessStageType.Begin, AudioLevelChanged, false);
			}
		}

		public override bool IsValidForVisible()
		{
			return true;
		}
	}
}
