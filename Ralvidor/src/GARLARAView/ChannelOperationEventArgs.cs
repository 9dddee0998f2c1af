using System;
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// A plot view's channels changed; ZoomChanged when their zoom did.
    /// </summary>
    public class ChannelOperationEventArgs : EventArgs
    {
        public string sessionID;
        public bool ZoomChanged;

        public ChannelOperationEventArgs(string sessionID, bool ZoomChanged)
        {
            this.sessionID = sessionID;
            this.ZoomChanged = ZoomChanged;
        }
    }
}
