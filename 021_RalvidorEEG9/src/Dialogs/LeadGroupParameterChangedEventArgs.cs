using System;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Commands;
using Ralvidor.HAL.LeadGroups;
using Ralvidor.Media.Montages;
using Ralvidor.Media.MontageFilters;
using Ralvidor.Filters;
using Ralvidor.Filters.Parameters;
using Ralvidor.Media;
using Ralvidor.Media.LeadGroups;
using Ralvidor.Media.Montages.LeadGroups;
using Ralvidor.Parameters.Instances;
using Ralvidor.Parameters.Types;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Montages;
using Ralvidor.Media.LeadGroups.EventDetectors;
using Ralvidor.Parameters;
using Ralvidor.Negotiations;

namespace Ralvidor.EEG9.Dialogs
{
    //аргументы события, возникающего при изменении параметра LeadGroup
    public class LeadGroupParameterChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Identifies which LeadGroup parameter changed; GroupID names the group so a handler can
        /// tell which one to refresh.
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
