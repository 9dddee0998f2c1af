/*
 * Shows the biofeedback value as an upward bar gauge that fills its panel, with an optional audio
 * switcher that is added only when the media-switcher flags in the description enable audio.
 * CreateControl builds the gauge and keeps it in gaugeControl, and DestroyControl releases it.
 * LaunchStage pushes the stage banner and the first values to the gauge, and
 * AdjustFeedbackParameters repeats the value update while the presentation is started. Every gauge
 * call is skipped while gaugeControl is null, that is, before CreateControl or after
 * DestroyControl.
 */
using System;

using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.Media;

using Ralvidor.EEG9.Dialogs;

namespace Ralvidor.EEG9.BioFeedback
{
	class BarPresenter : MediaSwitcherPresenterEx
	{
		/// <summary>
		/// Holds the gauge from CreateControl until DestroyControl; null means there is nothing to
		/// update.
		/// </summary>
		BioGaugeControl gaugeControl = null;


		protected override void InitPresenterProperties()
		{
			Props = new PresenterProperties
			{
				SupportsSettings = true,
				WindowMode = PresenterWindowMode.AutoShow
			};
		}


		protected override void CreateSwitchers()
		{
			// With no description, or with parameters of another type than
			// PresenterParametersMediaSwitcher, no switchers are registered at all.
			if (Description == null)
				return;

			var mediaSwitcherPrams = Description.PresenterParameters as PresenterParametersMediaSwitcher;
			if (mediaSwitcherPrams != null)
			{
				if(mediaSwitcherPrams.Flags.AudioEnabled())
					AddSwitcher(new MediaAudioSwitcher(docForm.BFBMan, false));
			}
		}


		public BarPresenter(DocumentForm docForm, PresenterDescription Desc)
								: base(docForm, Desc)
		{

		}


		protected override IBioFeedbackControl CreateControl()
		{
			// The flexible width of 25, the 3-pixel line, the hidden arrow and BarMode.Up together
			// give a plain upward bar.
			gaugeControl = new BioGaugeControl(GaugeWidthMode.Flexible);
			gaugeControl.SetFlexibleWidth(25);
			gaugeControl.Style.LineWidth = 3;
			gaugeControl.Style.DrawArrowEnabled = false;
			gaugeControl.Style.Mode = Ralvidor.EEG9.Dialogs.BarMode.Up;
			gaugeControl.SkinBackgroundColor = Skin.GetPanelBackColor();
			gaugeControl.Dock = System.Windows.Forms.DockStyle.Fill;
			return gaugeControl;
		}


		protected override void DestroyControl()
		{
			if (gaugeControl != null)
			{
				gaugeControl.Destroy();
				gaugeControl = null;
			}
		}


		public override void LaunchStage(PresenterStageCondition _condition)
		{
			// The base call runs first so that the stage type and Props values read below are
			// current.
			base.LaunchStage(_condition);

			if (gaugeControl != null)
			{
				// The result of SetBanner decides whether the edge lines are drawn in the valid
				// case; an invalid stage always passes true for that argument.
				bool ShowED = gaugeControl.SetBanner(_presenterstageType.ToString());
				if (_condition == PresenterStageCondition.Valid)
				{
					gaugeControl.SetParameters(Props.FeedbackValue, Props.Edge, Props.EdgePercent, FeedbackProcessStageType.None, true, ShowED);
				}
				else
				{
					// Outside a valid stage the bar is drawn at 0 and the fourth flag is false,
					// while the edge and edge percent are still passed on.
					gaugeControl.SetParameters(0, Props.Edge, Props.EdgePercent, FeedbackProcessStageType.None, false, true);
				}
			}
		}


		protected override void AdjustFeedbackParameters(BasePresenter.FeedbackValueChangeLevel ChangeLevel)
		{
			// The as cast yields null unless the registered audio switcher is a
			// MediaAudioSwitcher, for example when CreateSwitchers added none.
			MediaAudioSwitcher switcher = GetSwitcher(MediaSwitcherType.Audio) as MediaAudioSwitcher;
			bool bImageShown = AdjustAudio(switcher);

			if (State == BioFeedbackPresenterState.Started)
			{
				// for level EgdePercentChanged - show no ED lines
				if (gaugeControl != null)
				{
					gaugeControl.SetParameters(Props.FeedbackValue, Props.Edge, Props.EdgePercent, FeedbackProcessStageType.None, true, false);
				}
			}
		}


		public override bool IsValidForVisible()
		{
			return true;
			// Gauge presenter does not paint anything itself
		}

	}
}
