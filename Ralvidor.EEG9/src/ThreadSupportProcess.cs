/*
 * Runs the device input loop on a background thread. The loop calls DeviceController.GatherData at
 * a steady period measured in Stopwatch ticks and adjusts that period by how late or early each
 * step comes. Launch resets the two shared events and starts Run. The loop ends when EventBreak is
 * set, either from outside or after CriticalTerminate. It then sets EventStopped, stores the tuned
 * period in the configuration and, after a critical terminate, asks listeners to terminate input.
 */
using System.Threading;
using System.Diagnostics;
using Ralvidor.CommonData;
using Ralvidor.Win32API;

namespace Ralvidor.EEG9
{
    class ThreadSupportProcess
    {
        public Thread thread;

		private ManualResetEvent EventBreak;
		private ManualResetEvent EventStopped;

        public TerminateInputEventHandler EventTerminateInputRequest;
        
        private DeviceController DeviceCon;

        private long TickPeriodMin = 100L;
        private long TickPeriodMax = 100000L;

        /// <summary>
        /// The flag is volatile so that a CriticalTerminate call from another thread is seen by the
        /// loop on its next check.
        /// </summary>
        private volatile bool _criticalterminate = false;
        
        private int PrefferedProcessorIndex = 2;

        public ThreadSupportProcess(DeviceController DeviceCon, ManualResetEvent EventBreak, ManualResetEvent EventStopped)
        {
            this.DeviceCon = DeviceCon;
            this.EventBreak = EventBreak;
            this.EventStopped = EventStopped;
        }

		/////////////////////////////////
		
		public void Launch()
		{
			// Both events are reset first, because a still-set EventBreak would end the new loop
			// after its first pass.
			EventBreak.Reset();
			EventStopped.Reset();

            thread = new Thread(new ThreadStart(Run));
            thread.Name = "InputThread";
			thread.SetApartmentState(ApartmentState.STA);
			thread.Priority = ThreadPriority.BelowNormal;
			thread.IsBackground = true;
            thread.Start();
		}

        /////////////////////////////////

        public void Kill()
        {
            thread = null;
        }
		
		/////////////////////////////////

		public void CriticalTerminate()
		{
			_criticalterminate = true;
		}
		
		/////////////////////////////////

		public bool IsTerminating
		{
			get { return _criticalterminate; }
		}

        /////////////////////////////////

        public void Run()
        {
            // Run reads the thread field, so it must be started through Launch. The BelowNormal
            // priority set there is raised here.
            thread.Priority = ThreadPriority.AboveNormal;

             if (System.Environment.ProcessorCount > 1)
             {
                 // With two processors the thread is pinned to processor 0; with more, to
                 // processor 2, giving mask 1 << 2 = 4.
                 if (System.Environment.ProcessorCount == 2)
                     PrefferedProcessorIndex = 0;

                 int AffinityMask = (int)(1 << PrefferedProcessorIndex);
                 Win32.SetThreadAffinityMask(Win32.GetCurrentThread(), new System.IntPtr(AffinityMask));
             }

            Stopwatch sw = new Stopwatch();
            sw.Reset();
            sw.Start();

            long Start = 0L;

            long TickPeriod = 5045;

            if (Config.Data.TunePar.DeviceThreadFrame != 0)
                TickPeriod = Config.Data.TunePar.DeviceThreadFrame;

            long Curr = 0;
            bool Active = true;

            do
            {
                if (_criticalterminate)
                    Active = false;

				Thread.Sleep(0);

                if (Active)
                {
					//--- Вычисляем и выдерживаем точное время между шагами
					Curr = sw.ElapsedTicks;

					// Period is the time left until the next step. Example with TickPeriod 5045
					// and Start 0: at 5700 it is -655, late by more than 500, so the period grows
					// to 5055. At 4000 it is 1045, early by more than 500, so it shrinks to 5035.
					// All adjustments stay within TickPeriodMin and TickPeriodMax.
					long Period = Start + TickPeriod - Curr;
					if (Period <= 0)
					{
						if (Period < -500L)
						{
							TickPeriod += 10;
                            if (TickPeriod > TickPeriodMax)
                                TickPeriod = TickPeriodMax;
						}

						// Restarting from the current time, rather than from Start + TickPeriod,
						// keeps lateness from carrying into the next step.
						Start = Curr;
						//--- КОНЕЦ БЛОКА

						Thread.Sleep(0);

						//--- здесь выполняется функция чтения данных из устройства и перезапись файлов на диске
						if (!DeviceCon.GatherData())
							Thread.Sleep(1);
					}
					else
					{
						if (Period > 500L)
						{
							TickPeriod -= 10;
                            if (TickPeriod < TickPeriodMin)
                                TickPeriod = TickPeriodMin;
						}

						Thread.Sleep(1);
						Thread.Yield();
					}
                }

				Thread.Sleep(1);

                if (_criticalterminate)
                {
                    Active = false;
                    EventBreak.Set();
                }
            }
			while (!EventBreak.WaitOne(0, true));

			EventStopped.Set();

            // Saving the tuned period lets the next run start from it instead of from 5045.
            Config.Data.TunePar.DeviceThreadFrame = TickPeriod;

            int BaseAffinityMask = (int)(0);
            Win32.SetThreadAffinityMask(Win32.GetCurrentThread(), new System.IntPtr(BaseAffinityMask));

            if (_criticalterminate && EventTerminateInputRequest != null)
            {
                bool unexpectedTerminate = false;
                bool terminateDevice = true;

                EventTerminateInputRequest(this, new TerminateInputEventArgs(
                    unexpectedTerminate, terminateDevice));
            }
        }
    }
}
