/*
 * Runs protection update actions at startup, after an activation code change and on hardware
 * changes, then reports trial-time problems through ErrorManager. A static volatile Ready flag,
 * shared by all instances, is cleared while an action runs and set again in finally blocks. Each
 * launch path refuses to start while it is false, except the hardware path, which waits up to
 * three seconds and then proceeds. Each static entry point creates a fresh instance, so its
 * delegates and error state belong to that one call. After an action, CheckErrors scans the
 * restricted features and ProcessError reports the resulting state.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Ralvidor.EEG9.Protection;


namespace Ralvidor.EEG9
{
	internal sealed class ProtectionUpdater
	{
		object MainFormLocker=new object();

		/// <summary>
		/// A time-restricted feature that checked successfully but has less than three days left to
		/// its deadline raises the expires-soon warning in CheckErrors.
		/// </summary>
		readonly TimeSpan ToDeadlineWarrningTrash=TimeSpan.FromDays(3);

		System.Action _visualized_update_action;

		ProtectorErrorState errorState=ProtectorErrorState.InProgress;

		/// <summary>
		/// Volatile because it is written from worker and UI threads and read from others; true
		/// means no update action currently holds the protector.
		/// </summary>
		static volatile bool _Ready=true;
		static bool Ready
		{
			get { return _Ready; }
			set { _Ready=value; }
		}

		public static bool IsReady
		{
			get { return Ready; }
		}

		public static bool LaunchForSplash(ProtectionUpdateAction _udpateactionex, System.Windows.Forms.Form splash_form)
		{
			ProtectionUpdater updater=new ProtectionUpdater();
			return updater.LaunchForSplashInternal(_udpateactionex, splash_form);
		}

		/// <summary>
		/// Returns true as soon as the worker thread starts, not when the action finishes; errors
		/// are checked on the splash form's next visibility change, whether or not the action has
		/// completed by then.
		/// </summary>
		private bool LaunchForSplashInternal(ProtectionUpdateAction _udpateactionex, System.Windows.Forms.Form splash_form)
		{
			if(splash_form==null || splash_form.IsDisposed)
				return false;

			if(_udpateactionex==null)
				return false;

			if(!Protector.DetectableFeaturesPresent || Protector.Instance.IsAllEnable)
				return false;

			if(!IsReady)
				return false;

			// Captured on the calling thread so the worker runs with the same UI culture for any
			// localized text it produces.
			System.Globalization.CultureInfo _cc=System.Threading.Thread.CurrentThread.CurrentUICulture;

			if(splash_form!=null) splash_form.VisibleChanged+=OnSplashFormVisibleChanged;

			System.Threading.Thread thr=new System.Threading.Thread(()=>
			{
				try
				{
					Ready=false;

					System.Threading.Thread.CurrentThread.CurrentUICulture=_cc;

					_udpateactionex();
				}
				finally
				{
					Ready=true;
				}
			});

			thr.Start();

			return true;
		}

		/// <summary>
		/// Unsubscribes first, so the check runs only once per launch, on the first visibility
		/// change.
		/// </summary>
		void OnSplashFormVisibleChanged(object sender, EventArgs e)
		{
			((System.Windows.Forms.Form)sender).VisibleChanged-=OnSplashFormVisibleChanged;
			CheckErrors();
		}

		public static bool Launch(ProtectionUpdateAction _udpateactionex, System.Windows.Forms.Form first_form)
		{
			ProtectionUpdater updater=new ProtectionUpdater();
			return updater.LaunchInternal(_udpateactionex, first_form);
		}

		private bool LaunchInternal(ProtectionUpdateAction _udpateactionex, System.Windows.Forms.Form first_form)
		{
			if(first_form==null || first_form.IsDisposed)
				return false;

			if(_udpateactionex==null)
				return false;

			if(!Protector.DetectableFeaturesPresent || Protector.Instance.IsAllEnable)
				return false;

			if(!Ready)
				return false;

			// Регулирует возможность повторного входа.
			_visualized_update_action=delegate()
			{
				// BeginInvoke queues the work on the form's UI thread; the finally block runs
				// CheckErrors and restores Ready even if the action throws.
				first_form.BeginInvoke((MethodInvoker)delegate()
				{
					try
					{
						Ready=false;

						ProtectedFeaturesScanVisualiserEx visualizer=new ProtectedFeaturesScanVisualiserEx();
						visualizer.Start(first_form, Protector.Instance, delegate()
						{
							_udpateactionex();
						});
					}
					finally
					{
						CheckErrors();
						Ready=true;
					}
				});
			};

			// Визуализатором обычно является диалог, задача - отрисовать его. Если форма еще не была вызвана -
			// запустим ожидание события Visible. Иначе просто уходим на выполнение.
			if(first_form.Visible)
				_visualized_update_action();
			else
				first_form.VisibleChanged+=OnFormVisibleChanged;

			return true;
		}

		/// <summary>
		/// One-shot handler: it detaches itself before running the deferred action, so later
		/// visibility changes do not repeat the update.
		/// </summary>
		void OnFormVisibleChanged(object sender, EventArgs e)
		{
			((System.Windows.Forms.Form)sender).VisibleChanged-=OnFormVisibleChanged;
			_visualized_update_action();
		}

		public static bool LaunchForCodeChange(System.Windows.Forms.Form _form, string ActivationText)
		{
			ProtectionUpdater updater=new ProtectionUpdater();
			return updater.LaunchForCodeChangeInternal(_form, ActivationText);
		}

		/// <summary>
		/// Checks only for detectable features and readiness; if all features are already enabled,
		/// Start returns without calling UpdateActivationCode, but CheckErrors still runs.
		/// </summary>
		private bool LaunchForCodeChangeInternal(System.Windows.Forms.Form _form, string ActivationText)
		{
			if(!Protector.DetectableFeaturesPresent)
				return false;

			if(!IsReady)
				return false;

			ProtectedFeaturesScanVisualiserEx visualizer=new ProtectedFeaturesScanVisualiserEx();
			_form.BeginInvoke((MethodInvoker)delegate()
			{
				try
				{
					Ready=false;
					visualizer.Start(_form, Protector.Instance, delegate()
					{
						Protector.Instance.UpdateActivationCode(ActivationText, false);
					});
				}
				finally
				{
					CheckErrors();
					Ready=true;
				}
			});

			return true;
		}

        public static void LaunchForHardwareChange(System.Windows.Forms.Form _form, bool VisualizationEnabled)
        {
            ProtectionUpdater updater = new ProtectionUpdater();
            updater._LaunchForHardwareChange(_form, VisualizationEnabled);
        }

        static bool FormValid(Form f)
        {
            return f != null && !f.IsDisposed && !f.Disposing && f.IsHandleCreated;
        }

        private void _LaunchForHardwareChange(System.Windows.Forms.Form _form, bool VisualizationEnabled)
		{
			// Taken on the calling thread before the worker starts, because
			// SynchronizationContext.Current is per thread and the worker posts the rescan back
			// through this one.
			SynchronizationContext SyncContext=SynchronizationContext.Current;

            if (!FormValid(_form))
                return;

            // Подождать, пока не получим доступ к защите. Дальше Protector будет работать в многопоточном режиме.
			Stopwatch x=new Stopwatch();
			// Spins for up to 3000 ms waiting for another action to release Ready; after the
			// timeout it continues and clears Ready itself.
			x.Restart();
			while(!IsReady)
			{
				if(x.ElapsedMilliseconds>3000)
				{
					break;
				}
			}

            // Временно блокируем использование протектора.
            Ready = false;

            System.Threading.Thread th = new System.Threading.Thread(() =>
            {
                lock (MainFormLocker)
                {
                    System.Collections.Generic.List<HardwareKey> NewKeyList = null;

                    // IsHardwareChanges fills NewKeyList; only on a reported change is the rescan
                    // posted to the captured context, where Ready stays false until the scan ends.
                    // Otherwise Ready is restored directly on this worker thread.
                    if (Protector.Instance.IsHardwareChanges(ref NewKeyList))
                    {
                        SyncContext.Post(_ =>
                        {
                            try
                            {
                                Ready = false;

                                // The form is checked again because it may have been closed while
                                // the hardware check ran on the worker thread.
                                if (FormValid(_form))
                                {
                                    if (VisualizationEnabled)
                                    {
                                        ProtectedFeaturesScanVisualiserEx visualizer = new ProtectedFeaturesScanVisualiserEx();
                                        visualizer.Start(_form, Protector.Instance, () =>
                                        {
                                            Protector.Instance.ScanHardwareKeys(NewKeyList);
                                        });
                                    }
                                    else
                                    {
                                        Protector.Instance.ScanHardwareKeys(NewKeyList);
                                    }
                                }
                            }
                            finally
                            {
                                Ready = true;
                            }
                        }, null);
                    }
                    else
                    {
                        // Восстановим работоспособность
                        Ready = true;
                    }
                }
            });
            // Being a background thread, it does not keep the process alive on exit, and lowest
            // priority leaves the UI thread ahead of it.
            th.IsBackground = true;
            th.Priority = ThreadPriority.Lowest;
            th.Start();
        }

		/// <summary>
		/// Starts from InProgress and lets each problem feature overwrite the state, so the last
		/// one enumerated decides. For example, an expired feature followed by one with two days
		/// left yields Time_TrialExpiredSoon. If no feature changed it, InProgress becomes OK.
		/// </summary>
		void CheckErrors()
		{
			Protector p=Protector.Instance;

			errorState=ProtectorErrorState.InProgress;

			foreach(RestrictedFeatures f in p)
			{
				RestrictedFeature rf=p[f];

				if(rf.LastCheckResult==CheckResult.DEADLINE_OVERRUN)
					errorState=ProtectorErrorState.Time_TrialExpired;
				else if(rf.LastCheckResult==CheckResult.SERVICE_ACCESS_ERROR)
					errorState=ProtectorErrorState.Time_ServiceAccessError;
				else if(rf.LastCheckResult==CheckResult.SUCCESS && rf.IsTimeRestricted && (rf.ToDeadline<ToDeadlineWarrningTrash))
					errorState=ProtectorErrorState.Time_TrialExpiredSoon;
			}

			if(errorState==ProtectorErrorState.InProgress)
				errorState=ProtectorErrorState.OK;

			ProcessError();
		}

		void ProcessError()
		{
			// Only the three time-related states map to an error code; any other state leaves _ec
			// at zero, so nothing is reported, and the text passed is always null.
			if(errorState==ProtectorErrorState.OK)
				return;

			Ralvidor.Essentials.EEG9ErrorCode _ec=0;
			string _text=null;

			switch(errorState)
			{
				case ProtectorErrorState.Time_TrialExpiredSoon:
					_ec=Ralvidor.Essentials.EEG9ErrorCode.ProtectorTimeWarrning;
					break;
				case ProtectorErrorState.Time_TrialExpired:
					_ec=Ralvidor.Essentials.EEG9ErrorCode.ProtectorTimeExpired;
					break;
				case ProtectorErrorState.Time_ServiceAccessError:
					_ec=Ralvidor.Essentials.EEG9ErrorCode.ProtectorTimeAccessError;
					break;
			}

			if(_ec!=0)
				ErrorManager.ProcessError(_ec, _text, null);
		}
	}
}
