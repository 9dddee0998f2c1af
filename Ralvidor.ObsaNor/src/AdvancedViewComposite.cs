/*
 * Extends the view composite with two settings that are not persisted, plus lookups that find a
 * channel by its position or give the position of a channel with a given UID and referent UID.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;

namespace Ralvidor.ObsaNor
{
    public class AdvancedViewComposite : ViewComposite
    {
        /// <summary>
        /// Marked XmlIgnore, so this and ComplexWeight are not saved with the library XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SpacialFilterMode SpacialMode;

        [System.Xml.Serialization.XmlIgnore]
        public float ComplexWeight;

        public AdvancedViewComposite() : base() { }

        public ViewCompositeChannel GetChannelByPosition(int PositionIndex)
        {

            foreach (ViewCompositeChannel ch in Channels)
            {

                if (ch.PositionIndex == PositionIndex)
                    return ch;
            }
            return null;
        }

        /// <summary>
        /// Returns the first match, or -1 when no channel pairs these two UIDs.
        /// </summary>
        public int GetPosition(UID uid, UID ref_uid)
        {
            foreach (ViewCompositeChannel ch in Channels)
            {
                if (ch.UID == uid && ch.REF_UID == ref_uid)
                    return ch.PositionIndex;
            }
            return -1;
        }

        public override string ToString()
        {
            return "AVIEW HASH:" + GetHashCode().ToString("X8");
        }
    }


}
