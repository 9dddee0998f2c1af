/*
 * Describes a photic stimulator's abilities as plain fields; GetFlashPatternCount returns the
 * stored count unchanged.
 */
using System;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// The resource of a photic stimulator.
    /// </summary>
    [Serializable]
    public class Resource_Flash : Resource_Auxiliary
    {
        public bool RedWhiteSupported;
        public bool LeftRightSupported;
        public bool OddEvenSupported;
        public int FlashPatternCount;

        public int GetFlashPatternCount()
        {
            return FlashPatternCount;
        }
    }
}
