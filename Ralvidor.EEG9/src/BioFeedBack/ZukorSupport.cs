using Ralvidor.CommonData;
using System;
using System.IO;
using System.Windows.Forms;
using ObreRen;
using NLog;
using System.Resources;
using System.Diagnostics;

namespace Ralvidor.EEG9.BioFeedback
{
    /// <summary>
    /// Provides integration with ObreRen System.
    /// </summary>
    public class ZukorSupport
    {
        private bool DebugMessages = false;

        private AlnoTia _zfs = null;
        private SelreroGlobals.SourceID sID = SelreroGlobals.SourceID.Source1;
        /// <summary>
        /// Holds the status last sent, or null once it has been replayed to a connecting client;
        /// null until the first Start, Stop, Pause or Exit.
        /// </summary>
        private SelreroGlobals.Status? LastStatus;
        private static int c;

        /// <summary>
        /// Indicates that integration object is created with current settings.
        /// </summary>
        public bool Created { get; private set; }

        /// <summary>
        /// Create integration object and obtain settings for current protocol.
        /// </summary>
        /// <returns>Returns true if object is created successfully.</returns>
        public bool Create()
        {
            // Reset first so that a failed attempt leaves Created false and no status from an
            // earlier session is replayed.
            Created = false;
            LastStatus = null;

            string APP_NAME = "EEGStudio";
            SelreroGlobals.SystemID system = SelreroGlobals.SystemID.HeartRateNotNeeded;
            // The static Create must run before Created and Instance are read; when it fails, this
            // method returns false without any message.
            AlnoTia.Create(system, APP_NAME);
            if (AlnoTia.Created == true)
            {
                _zfs = AlnoTia.Instance;
                if (_zfs != null)
                {
                    if (_zfs.IsSelreroLauncherInstalled())
                    {
                        // Subscribed only when the launcher is installed, so Destroy unhooks the
                        // handler only when Created is true.
                        _zfs.OnClientConnected += On_zfs_OnClientConnected;
                        _zfs.SetSourceName(sID, "Ralvidor train parameter");

                        Created = true;
                        return true;
                    }
                    else
                    {
                        // A missing launcher is the only failure that is shown to the user; the
                        // other failure paths return false silently.
                        MBox.Show(Strings.BioPresentationWindow_Error_ZukorNotInstalled, "", System.Drawing.SystemIcons.Error);
                    }
                }
            }

            return false;
        }

        private void ObreRenSystem_OnLogEntry(string entry)
        {
        }

        /// <summary>
        /// Destroy integration object and release any unmanaged resources.
        /// </summary>
        public void Destroy()
        {
            if (Created)
            {
                _zfs.OnClientConnected -= On_zfs_OnClientConnected;
            }
        }

        /// <summary>
        /// Start ZUKOR launcher process.
        /// </summary>
        public void StartLauncher()
        {
            // Checks by process name so that a launcher started outside this class is not launched
            // a second time.
            if (IsLauncherRunning() == false)
            {
                if (_zfs != null)
                {
                    _zfs.StartSelreroLauncher();
                }
            }
        }

        /// <summary>
        /// Indicate that ZUKOR launcher process running.
        /// </summary>
        public bool IsLauncherRunning()
        {
            // The name has no ".exe" suffix, because GetProcessesByName matches on the process
            // name alone.
            Process[] process = Process.GetProcessesByName("Zukor Launcher");
            return process.Length > 0;
        }

        /// <summary>
        /// Start ZUKOR connection service.
        /// </summary>
        public void StartConnection()
        {
            if (_zfs != null)
            {
                _zfs.Start();
            }
        }

        /// <summary>
        /// Stop ZUKOR connection service.
        /// </summary>
        public void StopConnection()
        {
            if (_zfs != null)
            {
                _zfs.Stop();
            }
        }

        /// <summary>
        /// Send Start command to ZUKOR application.
        /// </summary>
        public void Start()
        {
            SendStatus(SelreroGlobals.Status.Started);
        }

        /// <summary>
        /// Send Stop command to ZUKOR application.
        /// </summary>
        public void Stop()
        {
            SendStatus(SelreroGlobals.Status.Stopped);
        }

        /// <summary>
        /// Send Pause command to ZUKOR application.
        /// </summary>
        public void Pause()
        {
            SendStatus(SelreroGlobals.Status.Paused);
        }

        /// <summary>
        /// Send Exit command to ZUKOR application.
        /// </summary>
        public void Exit()
        {
            SendStatus(SelreroGlobals.Status.Exit);
        }

        private void SendStatus(SelreroGlobals.Status status)
        {
            if (_zfs != null)
            {
                // The status is recorded even when _zfs is null or no client is connected, so a
                // later connection still receives it.
                _zfs.SendStatus(status);
            }

            LastStatus = status;
        }

        /// <summary>
        /// Send biofeedback parameter changes to ZUKOR application.
        /// </summary>
        /// <param name="Value">Current feedback value.</param>
        /// <param name="Edge">Threshold edge.</param>
        public void SendParameters(float Value, float Edge)
        {
            bool ec = false;
            if (DebugMessages)
            {
                // The static counter is shared by all instances and advances only when
                // DebugMessages is on, so ec is true on every tenth call; ec is not read
                // afterwards.
                ec = (c++ % 10 == 0);
            }

            if (_zfs != null)
            {
                // The library call takes the edge before the value, the reverse of this method's
                // own parameter order.
                _zfs.SendData(sID, Edge, Value);
            }
        }

        private void AddLogEntry(string entry)
        {
        }

        private void On_zfs_OnClientConnected()
        {
            if (_zfs != null)
            {
                AddLogEntry("Client Connected");
                // Every newly connected client is told the training rule first: success means the
                // parameter is above the edge.
                _zfs.SetTrainigInfo(sID, SelreroGlobals.TrueWhen.ParameterIsAboveEdge, SelreroGlobals.TrainingType.BiofeedbackFeedback, 0, 0);

                // Replays the last command so that a client connecting after Start, Stop or Pause
                // sees the current state. It is cleared afterwards, so only the first client to
                // connect gets the replay.
                if (LastStatus.HasValue)
                {
                    SendStatus(LastStatus.Value); // resend last sent status
                    LastStatus = null;
                }
            }
        }
    }

    public static class ZukorSupportChecker
    {
        /// <summary>
        /// Indicate that ZUKOR application is installed on system.
        /// </summary>
        public static bool ZukorInstalled()
        {
            // Checks the install folder on disk and does not depend on a ObreRenSystem
            // instance, so it can run before Create.
            string ProgramDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string appPath = Path.Combine(ProgramDataPath, "Zukor");

            if (!string.IsNullOrEmpty(appPath) && Directory.Exists(appPath))
            {
                string ExePath = Path.Combine(appPath, Path.Combine("launcher", "Zukor Launcher.exe"));
                if (File.Exists(ExePath))
                {
                    return true;
                }
            }
            return false;
        }
    }

}
