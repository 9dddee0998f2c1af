/*
 * Holds the parts of a BrainLoc file in memory and writes them to a stream as consecutive binary
 * structs. The order is one header, then every electrode, every average-referent electrode, every
 * channel, and finally the codepage chunk.
 */
using System.Collections.Generic;
using Ralvidor.CommonData.BinarySerialization;
using System.IO;
using Ralvidor.Essentials;

namespace Ralvidor.Converters.BrainLoc
{
    class BrainLocFileDef
    {
        internal BrainLocHeader Header;
        internal List<BrainLocElectrode> Electrodes;        
        internal List<BrainLocAvReferentElectrode> AvReferents;
        internal List<BrainLocChannel> Channels;
        internal BrainLocCodepageChunk Codepage; 

        /// <summary>
        /// The three lists start empty, so Serialize writes no records for them until callers add
        /// items. Header and Codepage stay at their default values unless they are assigned.
        /// </summary>
        internal BrainLocFileDef()
        {
            Electrodes = new List<BrainLocElectrode>();
            AvReferents = new List<BrainLocAvReferentElectrode>();
            Channels = new List<BrainLocChannel>();
        }

        internal void Serialize(Stream FileStream)
        {
            BinarySerializer.WriteStruct(FileStream, Header);
            foreach (BrainLocElectrode electrode in Electrodes)
            {
                BinarySerializer.WriteStruct(FileStream, electrode);
            }
            foreach (BrainLocAvReferentElectrode average_referent in AvReferents)
            {
                BinarySerializer.WriteStruct(FileStream, average_referent);
            }
            foreach (BrainLocChannel channel in Channels)
            {
                BinarySerializer.WriteStruct(FileStream, channel);
            }
            BinarySerializer.WriteStruct(FileStream, Codepage);
        }
    }
}
