/*
 * Event data asking listeners to update the info panels of one session's plot view. It carries the
 * session ID, the panel type and two flags. The constructor copies each argument unchanged into a
 * public field, so any field can still be changed later.
 */
using System;
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// The info panels of a session's plot view need an update.
    /// </summary>
    public class InfoPanelUpdateEventArgs : EventArgs
    {
        public string sessionID;
        public InfoPanelType PanelType;
        public bool UpdatePanelStatesEnabled;
        public bool Forced;

        public InfoPanelUpdateEventArgs(string sessionID, InfoPanelType PanelType, bool UpdatePanelStatesEnabled, bool Forced)
        {
            this.sessionID = sessionID;
            this.PanelType = PanelType;
            this.UpdatePanelStatesEnabled = UpdatePanelStatesEnabled;
            this.Forced = Forced;
        }
    }
}
