/*
 * Replaces each sample with the last local peak, and switches to a new peak when the signal turns
 * from rising to falling. The previous sample, the held value and the direction persist across
 * calls.
 */
using Ralvidor.CommonData;

namespace Ralvidor.Processing.Advanced.OmniFiltering.Envelope
{
    class EnvelopeInflection:EnvelopeBase
    {
        private double  px;
        private double  cx;
        private int dir = 1;
        public EnvelopeInflection(EnvelopeSpecification Env_Spec, double SamplingFrequency)
            : base(Env_Spec,  SamplingFrequency)
        {
        }
        override public void ProcessData( double[] Data, double[] historyData, long StartTic, long StopTic)
        {

            for (int i = 0; i < Data.Length; i++)
            {
                double x = Data[i];
               
                // From the initial state, inputs 1, 3, 2 give 0, 0, 3.
                if ((dir == 1) && (x < px))
                {
                    cx = px;
                    dir = -1;
                }
                if ((dir == -1) && (x > px))
                {
                    dir = 1;
                }
                Data[i] = cx;
                px = x;
            }


        }

    }
}
