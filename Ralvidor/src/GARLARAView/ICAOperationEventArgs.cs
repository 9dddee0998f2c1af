/*
 * Event data naming one ICA operation and the component index it targets, copied by the
 * constructor into public fields.
 */
using System;
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// An operation on one ICA component.
    /// </summary>
    public class ICAOperationEventArgs : EventArgs
    {
        public ICAOperation Operation;
        /// <summary>
        /// The index is stored unchecked; receivers must check its range.
        /// </summary>
        public int ComponentIndex;

        public ICAOperationEventArgs(ICAOperation Operation, int ComponentIndex)
        {
            this.Operation = Operation;
            this.ComponentIndex = ComponentIndex;
        }
    }
}
