/*
 * Plot processing slice that passes its plot layout parameters to the base slice and also keeps
 * them in the public Pars field.
 */
namespace Ralvidor.EEG9
{
    using Ralvidor.Parameters;

    internal class PlotProcessContainerSlice : ProcessContainerSlice
    {
        public SliceLayoutPlotParameters Pars;
        public PlotProcessContainerSlice(int GroupID)
            : base(GroupID)
        {
        }

        public void SetParameters(SliceLayoutPlotParameters Pars)
        {
            base.SetParameters(Pars);

            this.Pars = Pars;
        }
    }
}
