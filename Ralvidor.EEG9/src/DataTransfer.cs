/*
 * Runs the streaming export of capture data through static shared state. Start builds a
 * TransferSession for the configured mode and, for LSL export, an LSL transmitter whose Start runs
 * on a separate thread. OnDataTranslated then passes each batch of new ticks to that session,
 * which queues the samples and calls the transmitter's Send. SwitchState flips the ready flag and
 * starts or stops streaming to match. RaiseEventServerDown clears both flags when a session cannot
 * find its data.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Ralvidor.ObsaNor;
using Ralvidor.GARLARAView;
using Ralvidor.Parameters;
using Ralvidor.EEG9.Protection;


namespace Ralvidor.EEG9
{
    public class DataTransfer
    {
        public enum StreamingExportType
        {
            MATLAB = 0,
            LSL = 1
        }
        public static DataTransfer.StreamingExportType ExportType = StreamingExportType.MATLAB;

        /// <summary>
        /// The empty delegate lets the event be raised without a null check when nobody has
        /// subscribed.
        /// </summary>
        public static event EventHandler EventServerDown = delegate { };

        public static bool isServerStarted = false;
        public static bool isServerReady = false;
        public static bool isProcessedDataMode
        {
            get
            {
                return myTransferSession != null && myTransferSession.ProcessedDataModeEnabled;
            }
        }

        internal static TransferSession myTransferSession;

        internal static ITransmitter Transmitter;

        private static Thread ServerThread;

        public DataTransfer()
        {
            Protector.Instance.EnabledChanged += OnProtectionKeys_Changed;
        }

        public void Start()
        {
            SystemParameters.LSLDataTransferMode DataMode = Config.Data.SysPar.LSLTransferMode;

            // The session is built before the ready check below. If it cannot find its data
            // sources, it calls RaiseEventServerDown, which clears isServerReady, so no server
            // thread starts.
            myTransferSession = new TransferSession(DataMode, this);

            if (ExportType == StreamingExportType.LSL)
                Transmitter = new LSL_Transfer(Program.DeviceController, DataMode);
            else
                MessageBox.Show(@"Direct MathLab export is not longer supported. Use LSL function.");

            // MATLAB export creates no transmitter here, so the thread starts only when
            // isServerReady is set and a transmitter exists.
            if (isServerReady && Transmitter != null)
            {
                isServerStarted = true;

                ServerThread = new Thread(new ThreadStart(Thread_Start));
                ServerThread.Start();
            }
        }

        public void Stop()
        {
            // Stop keeps isServerReady, unlike ShutDown, which clears it too.
            isServerStarted = false;

            if (Transmitter != null)
            {
                Transmitter.Stop(); // Stop LSL
            }
        }

        public void ShutDown()
        {
            isServerStarted = false;
            isServerReady = false;

            if (Transmitter != null)
            {
                Transmitter.Stop(); // Stop LSL
            }
        }

        public void SwitchState(Session CaptureSession, SystemParameters.LSLDataTransferMode DataMode)
        {
            // Each call flips the mode. A ready server is stopped, and a stopped one is started
            // only when CaptureSession.Parameters.Inputing is true.
            isServerReady = !isServerReady;

            if (isServerReady == false)
            {
                Stop();
            }
            else if (CaptureSession != null && CaptureSession.Parameters.Inputing == true)
            {
                Start();
            }
        }

        internal static void OnDataTranslated(int TranslatedTickCount)
        {
            // Start must have run first, since myTransferSession is used here without a null
            // check.
            if (myTransferSession.ProcessedDataModeEnabled)
                myTransferSession.UpdateViewData(TranslatedTickCount);
            else
                myTransferSession.UpdateRawData(TranslatedTickCount);
        }

        private void OnProtectionKeys_Changed(object sender, EnabledFeaturesChangedEventArgs e)
        {
        }

        internal static void RaiseEventServerDown()
        {
            isServerStarted = false;
            isServerReady = false;

            EventServerDown(null, new EventArgs());
        }

        private void Thread_Start()
        {
            Transmitter.Start();
        }
    }
}
