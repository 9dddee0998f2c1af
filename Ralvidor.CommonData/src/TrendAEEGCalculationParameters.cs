/*
 * Adds an envelope mode, a FIR profile choice and an envelope specification to the shredder trend
 * settings. GetEnvelope returns a clone of that specification with its Mode set to the one asked
 * for. Clone replaces the copy's Envelope with a clone of its own.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of the amplitude-integrated EEG trend.</summary>
    [Serializable]
    public class TrendAEEGCalculationParameters : TrendShredderCalculationParameters
    {
        public EnvelopeMode EnvMode = EnvelopeMode.IIR;
        public FirProfileSelectionMode FIRMode = FirProfileSelectionMode.ServiceItem;
        /// <summary>The envelope's filter settings; GetEnvelope gives them with the mode asked for.</summary>
        public EnvelopeSpecification Envelope = new EnvelopeSpecification();

        public TrendAEEGCalculationParameters()
        {
        }

        public TrendAEEGCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }

        public EnvelopeSpecification GetEnvelope(EnvelopeMode Mode)
        {
            // A null Envelope gives a new default specification for this call only, and the field
            // stays null.
            EnvelopeSpecification result = (EnvelopeSpecification)(Envelope ?? new EnvelopeSpecification()).Clone();
            result.Mode = Mode;
            return result;
        }

        public override object Clone()
        {
            TrendAEEGCalculationParameters result = (TrendAEEGCalculationParameters)base.Clone();
            if (Envelope != null) result.Envelope = (EnvelopeSpecification)Envelope.Clone();
            return result;
        }
    }
}
