using System;
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// An operation on the occurrence of index OccIndex.
    /// </summary>
    public class OccurrenceOperationEventArgs : EventArgs
    {
        public OccurrenceOperationCode Code;
        public int OccIndex;

        public OccurrenceOperationEventArgs(OccurrenceOperationCode Code, int OccIndex)
        {
            this.Code = Code;
            this.OccIndex = OccIndex;
        }
    }
}
