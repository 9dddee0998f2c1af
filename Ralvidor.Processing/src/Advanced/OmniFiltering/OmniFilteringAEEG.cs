/*
 * Builds an aEEG filter chain on top of the FIR filtering class. CreateAllFilters first prepares a
 * FIR specification: a copy of the caller's, or a default one when none is given. It recalculates
 * that specification's coefficients for the sampling rate, builds an envelope stage chosen by the
 * envelope mode, and then creates the FIR. DestroyAllFilters releases the envelope before the
 * inherited filters. GetFIRDelay reports half the FIR order, and GetEnvelopeHistoryLength reports
 * the envelope's history length.
 */
using Ralvidor.CommonData;
using Ralvidor.Processing.Advanced.OmniFiltering.Envelope;

namespace Ralvidor.Processing.Advanced.OmniFiltering
{
    class OmniFilteringAEEG : OmniFilteringFIR
    {
        EnvelopeSpecification Env_Spec = null;
        EnvelopeBase envelope;

        public bool CreateAllFilters(int SamplingFrequency, FirSpecification Fir_Spec, EnvelopeSpecification Env_Spec)
        {
            // ErrorCode is reset to OK on every call, so any error it later holds comes from this
            // call only.
            ErrorCode = OmniFilteringError.OK;

            // The caller's specification is cloned, so later changes the caller makes to its own
            // object do not reach these filters.
            if (Fir_Spec != null)
                this.Fir_Spec = Fir_Spec.Clone() as FirSpecification;
            else
                this.Fir_Spec = new FirSpecification(2.0, 15.0, 640);

            // Coefficients depend on the sampling rate, so they are rebuilt before the FIR is
            // created; a failed rebuild stops setup before any filter exists.
            if (this.Fir_Spec != null && !this.Fir_Spec.RecalculateCoefficients(SamplingFrequency))
                return false;


            // The envelope specification is kept as given, without a copy, and CreateEnvelope
            // reads its Mode next.
            this.Env_Spec = Env_Spec;

            CreateEnvelope(SamplingFrequency);
            if (!CreateFIR(this.Fir_Spec))
                return false;


            return true;
        }

        public override void DestroyAllFilters()
        {
            DestroyEnvelope();
            base.DestroyAllFilters();
        }

        /// <summary>
        /// Integer division drops the remainder: an order of 640 gives 320, and an order of 641
        /// also gives 320.
        /// </summary>
        public int GetFIRDelay(bool ParksMode)
        {
            int historylength = this.GetFIROrder() / 2;
            return historylength;
        }

        public EnvelopeBase Envelope
        {
            get
            {
                return this.envelope;
            }
        }

        /// <summary>
        /// Maps the envelope mode to its class, and any mode without a case falls back to
        /// EnvelopeBase. The result is true only when an envelope exists and its Create succeeds.
        /// </summary>
        bool CreateEnvelope(int SamplingFrequency)
        {
            switch (Env_Spec.Mode)
            {
                case EnvelopeMode.Arbitary:
                    envelope = new EnvelopeArbitary(Env_Spec, SamplingFrequency);
                    break;

                case EnvelopeMode.IIR:
                    envelope = new EnvelopeIIR(Env_Spec, SamplingFrequency);
                    break;

                case EnvelopeMode.Inflection:
                    envelope = new EnvelopeInflection(Env_Spec, SamplingFrequency);
                    break;

                case EnvelopeMode.Average:
                    envelope = new EnvelopeAverage(Env_Spec, SamplingFrequency);
                    break;

                case EnvelopeMode.AEEG_B:
                    envelope = new EnvelopeB(Env_Spec, SamplingFrequency);
                    break;

                case EnvelopeMode.AEEG_F:
                    envelope = new EnvelopeF(Env_Spec, SamplingFrequency);
                    break;

                case EnvelopeMode.AEEG_BW5:
                    envelope = new EnvelopeBW5(Env_Spec, SamplingFrequency);
                    break;

                default:
                    envelope = new EnvelopeBase(Env_Spec, SamplingFrequency);
                    break;
            }

            return envelope != null && envelope.Create();
        }

        /// <summary>
        /// Returns 0 when no envelope has been built, for example before CreateAllFilters runs.
        /// </summary>
        public int GetEnvelopeHistoryLength()
        {
            if (envelope != null)
                return envelope.GetHistorylength();

            return 0;
        }

        void DestroyEnvelope()
        {
            if (envelope != null)
                envelope.Destroy();
        }
    }
}
