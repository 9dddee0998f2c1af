/*
 * Declares the abstract base for processors that compute a result from a session and an
 * occurrence, each holding its own DataProcessManager instance.
 */
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.EEG9
{
    internal abstract class AutoDescriptionProcessor
    {
        public abstract AutoDescriptionResult Calculate(Session session, Occurrence occurrence);
        protected DataProcessManager ProcessManager = new DataProcessManager();
        protected AutoDescriptionProcessor()
        {
        }
    }
    internal abstract class AutoDescriptionResult
    {
        protected AutoDescriptionResult()
        {
        }
    }
}
