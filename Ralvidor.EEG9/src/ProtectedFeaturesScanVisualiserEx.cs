/*
 * Shows a progress window while a protection action runs in the background. Start sets the meter
 * to a 0..100 range at position 0 and hands the launcher a task that subscribes to the protector's
 * scan-step and enabled events only while the action runs. It then begins and ends that task. Each
 * scan step is turned into text by Protector.Convert and sent to the meter. Nothing runs if the
 * action is null, all features are enabled, or no detectable features exist.
 */
using System;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Protection;
using System.Windows.Forms;


namespace Ralvidor.EEG9
{
	sealed class ProtectedFeaturesScanVisualiserEx
	{
		BackgroundTaskLauncherEx launcher=new BackgroundTaskLauncherEx();

		public void Start(IWin32Window owner_, Protector protector, System.Action ToDo)
		{
            // Либо был передан ToDo=null, либо активированы все возможности.
			if(ToDo==null || protector.IsAllEnable)
				return;

			if(!Protector.DetectableFeaturesPresent)
				return;

			ProgressOptions progress_options_=ProgressOptions.VisualProgressUndetermined;

			launcher.LaunchProgressMeterCommand(ProgressMeterCommand.ResetProgressMeter,	100);
			launcher.LaunchProgressMeterCommand(ProgressMeterCommand.ProgressPosSet,		0);
			// BeginTask and EndTask run only if the launcher accepts the task.
			if(launcher.SetTask(()=>
			{
				launcher.UpdateCulture();

				protector.FeaturesScanStep+=FeaturesScanStepHandler;
				protector.EnabledChanged+=EnabledFeaturesChanged;
				ToDo();
				protector.EnabledChanged-=EnabledFeaturesChanged;
				protector.FeaturesScanStep-=FeaturesScanStepHandler;
            }))
			{
				launcher.BeginTask(progress_options_, Strings.Licence_RestrictedFeaturesStateForm_Caption, null);
				launcher.EndTask();
			}
		}

		void FeaturesScanStepHandler(object sender, FeaturesScanStepEventArgs e)
		{
			if(launcher!=null)
			{
				string _st=Protector.Convert(e.Step, e.Feature);
				launcher.LaunchProgressMeterCommand(ProgressMeterCommand.ProgressStepNotification, _st);
			}
		}

		void EnabledFeaturesChanged(object sender, EnabledFeaturesChangedEventArgs e)
		{
		}
	}
}
