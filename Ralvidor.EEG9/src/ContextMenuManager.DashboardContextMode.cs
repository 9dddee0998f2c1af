/*
 * Defines bit flags marking which dashboard areas a context menu applies to, with scroll kinds in
 * the low nibble and trend areas in the high nibble.
 */
using System;
using System.Windows.Forms;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.EEG9.Controls;
using Ralvidor.Media;
using Ralvidor.Processing;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.SharedTypes;

namespace Ralvidor.EEG9
{
    partial class ContextMenuManager : UserControl
    {


        [Flags]
        private enum DashboardContextMode : byte
        {
			Common = 0,
			MasterScroll = 0x01,
			VerticalScroll = 0x02,
			MasterScrollInternalArea = 0x04,
            BigScroll = 0x10,
            TrendScroll = 0x20,

            /// <summary>The trend areas, whose trends can all be copied out.</summary>
            CopyToX = BigScroll | TrendScroll,

            /// <summary>
            /// AND with this is nonzero for any trend flag, e.g. BigScroll gives 0x10.
            /// </summary>
            TrendsMask = 0xF0
        }

	}
}
