/*
 * Filters each block in place through a Butterworth lowpass built with the IPP signal-processing
 * calls, with its cutoff taken as the specification's base frequency over the sampling frequency.
 * Create designs the taps and allocates a native filter state, FilterData pushes samples through
 * that state one by one, and Destroy frees it. Before each block the caller's delay-line array is
 * loaded into the state, and afterwards it is read back into the same array, which carries the
 * filter across blocks.
 */
using Ralvidor.Ipp;
using ipp = Ralvidor.Ipp;
using Ralvidor.CommonData;
using System.Windows.Forms;

namespace Ralvidor.Processing.Advanced.OmniFiltering.Envelope
{
    class EnvelopeIIR:EnvelopeAdvanced
    {
        unsafe IppsIIRState_64f* iirState = null;
        public unsafe EnvelopeIIR(EnvelopeSpecification Env_Spec, double SamplingFrequency)
            : base(Env_Spec , SamplingFrequency)
        {
        }
        override public unsafe bool Create()
        {
            int order = Spec.Order;
            double freq = Spec.GetFreqBase();
            double ripple = 0;
            // IPP expects 2*(order+1) taps, so an order of 4 needs 10.
            int tabLen = 2 * (order + 1);
            double[] tabs = new double[tabLen];

            fixed (double* ptabs = &tabs[0])
            {
                IppStatus status = ipp.sp.ippsIIRGenLowpass_64f(freq / SamplingFrequency, ripple, order, ptabs, IppsIIRFilterType.ippButterworth);
                // On a failed design the status is shown and Create returns false without
                // allocating a state, so FilterData then returns at once.
                if (status != 0)
                {
                    MessageBox.Show(status.ToString());
                    return false;
                }
            }

            IppsIIRState_64f* state;

            fixed (double* ptabs = &tabs[0])
            {
                ipp.sp.ippsIIRInitAlloc_64f(&state, ptabs, order, null);
                iirState = state;
            }
            return true;
        }
        override public unsafe void Destroy()
        {
            if (iirState != null)
                sp.ippsIIRFree_64f(iirState);

        }
     protected override unsafe void FilterData(double[] Data, double[] DelayedData)
        {
            if (iirState == null)
                return;
          
            // The copy is read as input while the results are written back over Data.
            double[] ipp_dst = new double[Data.Length];
            for (int i = 0; i < Data.Length; i++)
            {
                ipp_dst[i] = Data[i];
            }
            {
                int j = 0;
                double Output = 0;

                fixed (double* pDest = &(Data[0])) fixed (double* pSrc = &(ipp_dst[0])) fixed (double* src = &(DelayedData[0]))
                    {

                    double* pOutput = &Output;
                    IppsIIRState_64f* iirState = this.iirState;
                    ipp.sp.ippsIIRSetDlyLine_64f(iirState, src);

                        for (int i = 0; i < Data.Length; i++)
                        {
                            sp.ippsIIROne_64f(pSrc[i], pOutput, iirState);
                            pDest[j] = *pOutput;
                            j++;
                        }
                    ipp.sp.ippsIIRGetDlyLine_64f(iirState, src);
                 } 
                
          }
      
        }
    }
}
