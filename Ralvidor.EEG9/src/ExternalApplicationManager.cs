/*
 * Defines the common base for managers that talk to an external application on behalf of a
 * document form. Create picks the subclass from the mode and falls back to DefaultManager for any
 * mode other than WebEEG and DataStudio. ActivateProcessID reads a process id from the patient
 * record and hands it to the subclass's Activate. Commands then arrive through Execute and queries
 * through DoVerb.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using NLog;
using System;

namespace Ralvidor.EEG9
{
    abstract class ExternalApplicationManager : IDisposable
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        protected bool DebugMessages;

        protected DocumentForm owner;

        /// <summary>
        /// Set to ERR_Unknown by the constructor; only this class and its subclasses can change it.
        /// </summary>
        public EEG9ErrorCode ErrorCode { get; protected set; }
        public ExternalApplicationMode Mode { get; protected set; }

        public ExternalApplicationManager(DocumentForm owner)
        {
            this.owner = owner;
            this.ErrorCode = EEG9ErrorCode.ERR_Unknown;
            this.IsActive = false;
        }

        public static ExternalApplicationManager Create(DocumentForm owner, ExternalApplicationMode Mode)
        {
            _logger.Debug("ExternalApplicationManager::Create(...) " + Mode.ToString());
            switch (Mode)
            {
                case ExternalApplicationMode.WebEEG:
                    return new WebEEGManager(owner);
                case ExternalApplicationMode.DataStudio:
                    return new DataStudioManager(owner);
                default: return new DefaultManager(owner);
            }
        }

        /// <summary>
        /// A null PatInfo skips activation entirely. A missing or non-numeric DataStudioID makes
        /// TryParse leave ID at 0, so Activate is still called with 0; a value of "1234" activates
        /// with 1234.
        /// </summary>
        public void ActivateProcessID(PatientInformation PatInfo)
        {
            if (PatInfo != null)
            {
                int ID = 0;
                string value = PatInfo.GetValue(PatInfoIDEx.DataStudioID);
                int.TryParse(value, out ID);
                Activate(ID);
            }
        }

        protected abstract void Activate(int ExternalAppProcessID);

        public virtual void ActivateDocs(PatientInformation PatInfo)
        {
            
        }

        public abstract void Deactivate();

        public abstract void Execute(string command, params object[] arguments);
        public abstract void Execute(string command, Guid examGuid_, params object[] arguments);

        public abstract object DoVerb(string command, params object[] arguments);


        /// <summary>
        /// Sets the exam guid
        /// </summary>
        /// <param name="guid">new ExamGuid </param>
        public virtual void SetExamGuid(Guid guid)
        {

        }

        /// <summary>
        /// Gets the exam guid
        /// </summary>
        public virtual Guid GetExamGuid()
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Is the app active
        /// </summary>
        public virtual bool IsActive { get; protected set; }

        #region IDisposable Members
        /// <summary>
        /// Has an empty body, so disposing a manager leaves IsActive and any external application
        /// as they were.
        /// </summary>
        public void Dispose()
        {

        }
        #endregion

        /// <summary>
        /// Produces a one-line summary; a new DefaultManager gives "EAMan. Mode:Default
        /// Error:ERR_Unknown Active:False".
        /// </summary>
        public override string ToString()
        {
            return "EAMan. Mode:" + Mode.ToString() + " Error:" + ErrorCode.ToString() + " Active:" + IsActive.ToString();
        }
    }
}
