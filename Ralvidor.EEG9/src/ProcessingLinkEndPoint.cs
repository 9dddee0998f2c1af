/*
 * Describes one end of a processing link by UID, wrapper index and electrode index. TheSameAs
 * matches on those three values and ignores ElectrodeLink.
 */
using Ralvidor.Essentials;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
    public class ProcessingLinkEndPoint
    {
        // User filled part

        public UID UID = UID.RAW;

		// INC section

		public Electrode ElectrodeLink = null;
		public int WrapperIndex = -1;
		public int ElectrodeIndex = -1;
		
		// End INC section


        public bool TheSameAs(ProcessingLinkEndPoint other)
        {
            return
                UID == other.UID &&
                WrapperIndex == other.WrapperIndex &&
                ElectrodeIndex == other.ElectrodeIndex;
        }
    };
}
