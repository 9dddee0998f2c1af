/*
 * Carries to event handlers which kind of lead group parameter changed and that group's ID.
 */
using System;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Media;
using Ralvidor.EEG9.Controls;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9.Dialogs
{
    //аргументы события, возникающего при изменении параметра LeadGroup
    public class LeadGroupParameterChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are set once by the constructor and read by handlers as public fields.
        /// </summary>
        public LeadGroupParameterType ParamType;
        public int GroupID;

        public LeadGroupParameterChangedEventArgs(LeadGroupParameterType ParamType, int GroupID)
        {
            this.ParamType = ParamType;
            this.GroupID = GroupID;
        }
    }
}
