using System;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9.Controls
{
    /// <summary>
    /// One choice of a UID selector's gallery: an electrode with its referent (_991__main for the
    /// main referent), or a channel matrix named by its compact file name.
    /// </summary>
    public class ChannelConfigSelectionEx
    {
        /// <summary>An empty cell that pads a gallery row.</summary>
        public static ChannelConfigSelectionEx NOP
        {
            get { return new ChannelConfigSelectionEx("", UID.NOP, UID.NOP); }
        }

        public string Name;

        public UID uid;

        public UID ref_uid;

        public GenericAlign Align = GenericAlign.Unknown;

        public string ChannelMatrix;

        public ChannelConfigSelectionEx(string Name, UID uid, UID ref_uid)
        {
            this.Name = Name;
            this.uid = uid;
            this.ref_uid = ref_uid;
        }

        public ChannelConfigSelectionEx(string Name, string ChannelMatrix)
            : this(Name, UID.NOP, UID.NOP)
        {
            this.ChannelMatrix = ChannelMatrix;
        }

        public ChannelConfigSelectionEx(UIDItem item, string Name)
            : this(Name, item.uid, UID._991__main)
        {
            this.Align = item.Align;
        }

        public ChannelConfigSelectionEx(ViewCompositeChannel channel)
            : this(channel.Name, channel.UID, channel.REF_UID)
        {
        }

        /// <summary>
        /// Gives a selection without a name the name of its matrix or of its electrode.
        /// </summary>
        public void Validate()
        {
            if (String.IsNullOrEmpty(Name))
            {
                Name = ChannelMatrix ?? uid.ToString();
            }
        }
    }
}
