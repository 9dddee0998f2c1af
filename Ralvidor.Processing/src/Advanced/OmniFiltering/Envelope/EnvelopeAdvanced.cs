/*
 * Turns a block of samples into an envelope: each sample is squared or rectified, the block is
 * smoothed by the FilterData a subclass supplies, and the result is mapped back to amplitude and
 * scaled by the gain. Subclasses supply Create and FilterData, and the dData field carries the
 * rectified block between the two passes.
 */
using System;
using Ralvidor.Essentials;
using Ralvidor.CommonData;


namespace Ralvidor.Processing.Advanced.OmniFiltering.Envelope
{
    class EnvelopeAdvanced : EnvelopeBase
    {
        protected Double[] dData;

        public EnvelopeAdvanced(EnvelopeSpecification Env_Spec, Double SamplingFrequency) : base(Env_Spec, SamplingFrequency)
        {

        }

        public override void ProcessData(Double[] Data, Double[] historyData, Int64 StartTic, Int64 StopTic)
        {
            // Only StopTic - StartTic samples are processed, read from index 0 of Data, so Data
            // must hold at least that many values.
            Int64 count = StopTic - StartTic;
            dData = new Double[count];

            for (Int32 i = 0; i < count; i++)
            {
                if (Spec.Square)
                {
                    dData[i] = (Double)(Data[i] * Data[i]);
                }
                else
                {
                    dData[i] = (Double)(System.Math.Abs(Data[i]));
                }
            }

            FilterData(dData, historyData);

            // Gain is in thousandths, so Gain 2500 multiplies by 2.5; a gain of zero or below
            // leaves the output unscaled.
            Double val = (Spec.Gain) / 1000.0;

            for (Int32 i = 0; i < count; i++)
            {
                Double tmp = 0;
                if (Spec.Square)
                {
                    // A filter can swing below zero, so the root keeps the sign: dData -4 gives
                    // tmp -2 and an output of -4 after doubling.
                    if (dData[i] > 0)
                    {
                        tmp = System.Math.Sqrt(dData[i]);
                    }
                    else if (dData[i] < 0)
                    {
                        tmp = -System.Math.Sqrt(-dData[i]);
                    }
                    else
                    {
                        tmp = 0;
                    }
                    Data[i] = (Single)(tmp * 2.0);
                }
                else
                {
                    Data[i] = (Single)(dData[i]);
                }
                if (Spec.Gain > 0)
                {
                    Data[i] *= val;
                }
            }
        }
    }
}
