/*
 * Answers the controller members used by the ERP instructor and wizard with fixed values and keeps
 * no state. No test is ever reported as running or paused, and starting, pausing and resuming are
 * refused. Stopping is allowed but has no effect, and no EP signal info is offered.
 */
using Ralvidor.CommonData.ERP;
using Ralvidor.CommonData.ERP.Data;
using Ralvidor.EEG9.ERP.PresentationServiceControlling;
using Ralvidor.EEG9.ERP.TestFlow;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9.ERP
{
    /// <summary>
    /// Объект, способный выполнять методы контроллера, необходимые для спинструктора и мастера ERP.
    /// </summary>
    sealed class ErpController : IERPGeneralyazedStateObserver, IGetEPSignalInfo
    {
        /// <summary>
        /// Always reads as FreeState and discards any assigned value, so code that sets a state and
        /// reads it back never sees a change.
        /// </summary>
        private EEGState CurrentState
        {
            get { return EEGState.FreeState; }
            set { }
        }

        public bool CanExecuteStartTest()
        {
            return false;
        }

        public bool CanExecuteStopCurrentTest()
        {
            // Reports stopping as allowed even though IsTestInProgress is false; StopCurrentTest
            // then does nothing.
            return true;
        }

        public bool CanExecutePauseOrResumeCurrentTest()
        {
            return false;
        }

        public void StopCurrentTest()
        { 
        }

        public void PauseOrResumeCurrentTest()
        {
        }

        public bool IsTestInProgress()
        {
            return false;
        }


        public bool IsRunnigTestPaused()
        {
            return false;
        }

        public EPSignalInfo GetEPSignalInfo()
        {
            // Returns null on every call, so any caller that uses the result needs a null check.
            return null;
        }

        /// <summary>
        /// State change notifications are accepted and ignored.
        /// </summary>
        public void StateChangedTo(ERPProgramState new_state)
        {
        }
    }
}
