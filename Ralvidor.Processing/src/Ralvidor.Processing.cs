/*
 * Wraps a double-precision FIR state from the Ipp library. CreateAllFilters copies a specification
 * and recalculates it for the sampling rate, CreateFIR turns its taps into a native state,
 * ProcessDataFIR filters a sample range in place, and DestroyAllFilters frees the state. The
 * filter history lives in a caller-supplied delay-line array that is loaded before and saved after
 * each ProcessDataFIR call, so consecutive ranges are filtered as one continuous signal.
 */
using System;

using Ralvidor.CommonData;
using ipp = Ralvidor.Ipp;
using Ralvidor.Processing.Advanced.OmniFiltering;
using Ralvidor.Essentials;
using Ralvidor.Parameters;

using Ralvidor.ObsaNor;

namespace Ralvidor.Processing
{
    internal class OmniFilteringFIR : OmniFilteringBase
    {
        /// <summary>
        /// Native state owned by this object and released through DestroyFIR.
        /// </summary>
        protected unsafe ipp.IppsFIRState_64f* firstate = null;
        public FirSpecification Fir_Spec { get; protected set; }

        public unsafe OmniFilteringFIR() : base() { }

        public virtual bool CreateAllFilters(
            int SamplingFrequency, Ralvidor.CommonData.FirSpecification Fir_Spec = null)
        {
            ErrorCode = OmniFilteringError.OK;

            if (Fir_Spec != null)
            {
                // Cloned so that recalculating for this rate leaves the caller's specification
                // unchanged.
                this.Fir_Spec = (Fir_Spec as Ralvidor.CommonData.LibraryItem).Clone() as Ralvidor.CommonData.FirSpecification;
            }
            else
            {
                this.Fir_Spec = null;
            }
            if (this.Fir_Spec != null)
            {
                this.Fir_Spec.RecalculateCoefficients(SamplingFrequency);
            }
            return CreateFIR(this.Fir_Spec);
        }
        public override void DestroyAllFilters()
        {
            DestroyFIR();
            base.DestroyAllFilters();
        }

        // FIR filter helper functions
        protected unsafe bool CreateFIR(Ralvidor.CommonData.FirSpecification firSpec_)
        {
            // Copies the first Order taps into a managed array pinned for the native call; the
            // result is true only when a state was created.
            firstate = null;
            if (firSpec_ != null)
            {
                int Order = firSpec_.Order;

                double[] Coefs = new double[Order];
                for (int n = 0; n < Order; n++)
                {
                    Coefs[n] = firSpec_.Coef[n];
                }
                if(firSpec_.Coef != null)
                {
                    fixed (double* coeff = &Coefs[0])
                    {
                        firstate = InitFIR(coeff, Order, null);
                    }
                }
            }

            return (firstate == null) ? false : true;
        }
        /// <summary>
        /// Nulling the pointer after freeing keeps a second call from freeing the same state again.
        /// </summary>
        private unsafe void DestroyFIR()
        {
            if (firstate != null)
            {
                ipp.sp.ippsFIRFree_64f(firstate);
            }
            firstate = null;
        }
        protected unsafe ipp.IppsFIRState_64f* InitFIR(double* coeff, int nOrder, double* dl)
        {
            ipp.IppsFIRState_64f* firstate = null;
            try
            {
                ipp.sp.ippsFIRInitAlloc_64f(
                    &firstate, // FIR state
                    coeff,                            // raw FIR taps
                    nOrder,                           // number of FIR taps
                    dl);                       // no delay line, delays are zerood
                return firstate;
            }
            catch (Exception)
            {
                // Failure is reported through ErrorCode and a null state, which CreateFIR turns
                // into false.
                ErrorCode = OmniFilteringError.IPPFIRInitError;
            }

            return null;
        }
        public unsafe void ProcessDataFIR(
            double[] Data, double[] DelayedData,
            long StartTic, long StopTic)
        {
            ProcessDataFIR(firstate, Data, DelayedData, StartTic, StopTic);
        }
        protected unsafe void ProcessDataFIR(
            ipp.IppsFIRState_64f* _firstate,
            double[] Data, double[] DelayedData,
            long StartTic, long StopTic)
        {
            if (firstate == null)
            {
                return;
            }

            // The input range is [StartTic, StopTic); it is copied out first because the results
            // overwrite Data at the same positions.
            long len = StopTic - StartTic;
            double[] dout = new double[len];
            
            int len_ = 0;
            for (int n = 0; n < len; n++)
            {
                // Input is read from Data starting at StartTic, where output is also written.
                dout[n] = Data[StartTic + n];
            }
            len_ = (int)StartTic;

            double yn = 0;

            fixed (double* ptrData = &Data[0], ptrDout = &dout[0], dl = &DelayedData[0])
            {
                double* _yn = & yn;

                ipp.IppsFIRState_64f* firstate = _firstate;

                // Initialize delay line
                ipp.sp.ippsFIRSetDlyLine_64f(firstate, dl);

                // Filters one sample at a time, writing each output back where its input was.
                for (int n = 0; n < len; n++)
                {
                    ipp.sp.ippsFIROne_64f(ptrDout[n], _yn, firstate);

                    ptrData[len_] = yn;

                    len_++;
                }

                // Save delay line
                ipp.sp.ippsFIRGetDlyLine_64f(firstate, dl);
            }
        }

        /// <summary>
        /// 0 when no specification is held.
        /// </summary>
        public virtual int GetFIROrder()
        {
            if (Fir_Spec != null)
                return Fir_Spec.Order;
            else
                return 0;
        }
    }
}
