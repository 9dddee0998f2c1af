using System;
using System.Collections.Generic;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Chunk lengths in seconds a processing window offers, and the chosen one (0 = no chunking).
    /// </summary>
    [Serializable]
    public class ChunkingModeList : ICloneable
    {
        public bool Enabled;

        public int Index;

        public List<float> Items = new List<float>();

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>The chosen chunk length, 0 when none is chosen.</summary>
        public float Seconds
        {
            get { return (Index >= 0 && Index < Items.Count) ? Items[Index] : 0; }
        }

        /// <summary>The offered lengths, in list order.</summary>
        public float[] SecondsArray
        {
            get { return Items.ToArray(); }
        }

        /// <summary>Back to no chunking.</summary>
        public void Reset()
        {
            Index = -1;
        }

        /// <summary>The offered lengths anew: the chosen length stays chosen when they offer it, else the first is.</summary>
        public void PopulateList(float[] seconds)
        {
            float chosen = Seconds;
            Items = new List<float>(seconds);
            Index = Math.Max(0, Items.IndexOf(chosen));
        }

        /// <summary>The lengths another list offers (the chosen one kept, as above).</summary>
        public void PopulateList(ChunkingModeList other)
        {
            PopulateList(other.SecondsArray);
        }

        /// <summary>Chooses the length of the given seconds; no chunking when the list lacks it.</summary>
        public void SetIndex(float Seconds)
        {
            Index = Items.IndexOf(Seconds);
        }

        public object Clone()
        {
            ChunkingModeList result = (ChunkingModeList)MemberwiseClone();
            result.Items = new List<float>(Items);
            return result;
        }
    }
}
