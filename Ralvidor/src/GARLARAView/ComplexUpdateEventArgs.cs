using System;
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// An update of a plot view, its dashboard and its derivation panel together.
    /// </summary>
    public class ComplexUpdateEventArgs : EventArgs
    {
        public PlotViewUpdateMode PlotViewUpdateMode;
        public DashboardUpdateMode DashboardUpdateMode;
        public DerivationsUpdateMode DerivationsUpdateMode;

        public ComplexUpdateEventArgs(PlotViewUpdateMode PlotViewUpdateMode, DashboardUpdateMode DashboardUpdateMode, DerivationsUpdateMode DerivationsUpdateMode)
        {
            this.PlotViewUpdateMode = PlotViewUpdateMode;
            this.DashboardUpdateMode = DashboardUpdateMode;
            this.DerivationsUpdateMode = DerivationsUpdateMode;
        }
    }
}
