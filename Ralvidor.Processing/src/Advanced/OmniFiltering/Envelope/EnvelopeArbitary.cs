/*
 * Filters a block in place with an ArbitaryOrderFilter that is set up for the sampling frequency
 * and the specification's order, then computed at the specification's base frequency. Create must
 * run first; until then FilterData leaves the data unchanged and the history length is zero.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System.Linq;

namespace Ralvidor.Processing.Advanced.OmniFiltering.Envelope
{
    class EnvelopeArbitary:EnvelopeAdvanced
    {
        ArbitaryOrderFilter alpfilter;

        public EnvelopeArbitary(EnvelopeSpecification Env_Spec, double SamplingFrequency)
            : base(Env_Spec, SamplingFrequency)
        {
        }
        override public bool Create()
        {
            double freq = Spec.GetFreqBase();
            alpfilter = new ArbitaryOrderFilter(SamplingFrequency, Spec.Order);
            alpfilter.Compute(freq);
            return true;
        }
        override public void Destroy()
        {
            alpfilter = null;
        }
        protected override void FilterData(double[] Data, double[] historyData)
        {
            if (alpfilter == null)
                return;
            // Loading the history before the loop and saving it afterwards lets consecutive blocks
            // filter as one continuous signal.
            alpfilter.SetHistoryData(historyData);
            for (int i = 0; i < Data.Length; i++)
                Data[i] = alpfilter.Apply(Data[i]);
            alpfilter.GetHistoryData(historyData);
        }
        public override int GetHistorylength()
        {
            if (alpfilter != null)
                return alpfilter.GetHistoryLength();
            return 0;

        }
    }
}
