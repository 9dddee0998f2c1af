using System;
using System.Collections.Generic;

namespace Ralvidor.Essentials.Audio
{
    /// <summary>
    /// One acoustic stimulus impulse: form, length in ms, tone frequency in Hz, plateau, added
    /// noise level, amplitude and its slope: the rise node (the first) and the fall node (the
    /// second), positions per mille of the length.
    /// </summary>
    [Serializable]
    public class ImpulseParameters
    {
        public bool Active { get; set; } = true;
        public ImpulseType Shape { get; set; } = ImpulseType.Sin;
        public int Length { get; set; }
        public double Frequency { get; set; }
        public double Plato { get; set; }
        public byte AmplitudeLevel { get; set; }
        public byte NoiseLevel { get; set; }
        public double AmpDB { get; set; }
        public List<SlopeNode> SlopeNodes { get; set; } = new List<SlopeNode>();

        /// <summary>
        /// Keeps the nodes inside the impulse and the rise before the fall: when they cross, the
        /// node not named by Mode follows the other (Increase moves the fall node, Decrease the
        /// rise node; AdjustBoth meets in the middle). True when a node was moved.
        /// </summary>
        public bool ValidateSlopes(ValidateSlopeNodesMode Mode)
        {
            if (SlopeNodes == null || SlopeNodes.Count < 2) return false;
            bool changed = false;
            foreach (SlopeNode node in SlopeNodes)
            {
                double pos = Math.Min(Math.Max(node.Pos, 0), 1000);
                if (pos != node.Pos) { node.Pos = pos; changed = true; }
            }
            SlopeNode rise = SlopeNodes[0], fall = SlopeNodes[1];
            if (rise.Pos <= fall.Pos) return changed;
            switch (Mode)
            {
                case ValidateSlopeNodesMode.Increase:
                case ValidateSlopeNodesMode.AdjustRight:
                    fall.Pos = rise.Pos;
                    break;
                case ValidateSlopeNodesMode.Decrease:
                case ValidateSlopeNodesMode.AdjustLeft:
                    rise.Pos = fall.Pos;
                    break;
                default:
                    rise.Pos = fall.Pos = (rise.Pos + fall.Pos) / 2;
                    break;
            }
            return true;
        }
    }
}
