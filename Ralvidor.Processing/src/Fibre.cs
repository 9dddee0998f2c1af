/*
 * Holds fibres of float sample data split into fractions. Each fraction is a growable float buffer
 * filled in sequence through AddData. A Fibre sets its Length and Density through SetParameters,
 * which also builds its fractions with CreateFractions, and AddFraction appends one more fraction
 * sized to Length. Each FibreFraction keeps a private load position that AddData advances and
 * ResetDataLoad rewinds, growing its array by FractionExtender or by the size of the incoming
 * block. Clone on either type deep-copies the sample arrays, so a clone shares no buffers with its
 * source.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Ralvidor.Processing
{
    public class Fibre: ICloneable
    {
        public int RefCount;
        public List<FibreFraction> Fractions;

        public int Length { get; private set; }

        /// <summary>
        /// A Count of zero or less leaves Fractions null rather than empty. A Length of zero or
        /// less leaves each fraction's Data null, so the first AddData call allocates it.
        /// </summary>
        public void CreateFractions(int Count, int Length, int FractionExtender)
        {
            if (Count > 0)
            {
                Fractions = new List<FibreFraction>();
                for (int i = 0; i < Count; i++)
                {
                    FibreFraction F = new FibreFraction(FractionExtender);
                    if (Length > 0)
                        F.Data = new float[Length];
                    Fractions.Add(F);
                }
            }
            else Fractions = null;
        }

        /// <summary>
        /// Zeroes samples in place without reallocating. Each fraction's load position is left
        /// unchanged, so refilling from the start also needs ResetDataLoad.
        /// </summary>
        public void ClearFractions()
        {
            if (Fractions != null)
            for (int i = 0; i < Fractions.Count; i++)
            {
                FibreFraction F = Fractions[i];
                if (F.Data != null)
                    for (int j = 0; j < F.Data.Length; j++)
                        F.Data[j] = 0;
            }
        }

        public double Density { get; private set; }

        internal void SetParameters(int FractionsCount, int Length, double Density, int FractionExtender)
        {
            // Setting parameters resets RefCount to zero and replaces any existing fractions with
            // new ones.
            RefCount = 0;

            this.Length = Length;
            this.Density = Density;

            CreateFractions(FractionsCount, Length, FractionExtender);
        }
        
        internal void Clear()
        {
            ClearFractions();
        }

        /// <summary>
        /// This fraction uses the parameterless constructor, so its growth step is the default 100,
        /// not a FractionExtender given to SetParameters. Its Data is preallocated to Length.
        /// </summary>
        internal FibreFraction AddFraction()
        {
            FibreFraction F = new FibreFraction();
            F.Data = new float[Length];
            if (Fractions == null)
                Fractions = new List<FibreFraction>();
            Fractions.Add(F);
            return F;
        }

        public object Clone()
        {
            // MemberwiseClone copies RefCount, Length and Density as values; only the fraction
            // list is rebuilt, so each clone owns its fractions.
            Fibre clone = MemberwiseClone() as Fibre;
            if (Fractions != null)
            {
                clone.Fractions = new List<FibreFraction>();
                foreach (var item in Fractions)
                {
                    clone.Fractions.Add(item.Clone() as FibreFraction);
                }
            }
            else clone.Fractions = null;
            return clone;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (Fractions != null)
            {
                sb.Append(" Fractions= " + Fractions.Count.ToString());
                if (Fractions.Count > 0)
                {
                    if (Fractions[0].Data != null)
                        sb.Append(" DataLength= " + Fractions[0].Data.Length.ToString());
                    else sb.Append(" no data");
                }
            }
            else sb.Append(" No Fractions");
            sb.Append(" Length= " + Length.ToString());
            return sb.ToString();
        }
    };

    public class FibreFraction: ICloneable
    {
        public float[] Data;
        /// <summary>
        /// Next write position in Data, equal to the number of values loaded since the last
        /// ResetDataLoad.
        /// </summary>
        private int DataLoadIndex;

        /// <summary>
        /// Growth step for the single-value AddData, and its initial size when Data is null.
        /// </summary>
        private int FractionExtender = 100;

        public FibreFraction()
        {}

        public FibreFraction(int FractionExtender)
        {
            this.FractionExtender = FractionExtender;
        }

        public void ResetDataLoad()
        { DataLoadIndex = 0; }
        public void AddData(float v)
        {
            if (Data == null)
            {
                int DataLength = FractionExtender;
                Data = new float[DataLength];
            }
            // Grows only when full, by FractionExtender elements: with the default 100, the 101st
            // value reallocates Data to 200 and copies the first 100.
            if (DataLoadIndex == Data.Length)
            {
                float[] t = new float[Data.Length + FractionExtender];
                Data.CopyTo(t, 0);
                Data = t;
            }
            Data[DataLoadIndex] = v;
            DataLoadIndex++;
        }

        /// <summary>
        /// DataCount must not exceed vdata.Length, or the block copy throws. A null vdata is
        /// ignored and the load position stays put.
        /// </summary>
        public void AddData(float[] vdata, int DataCount)
        {
            if (vdata == null) return;
            if (Data == null)
            {
                int DataLength = DataCount;
                Data = new float[DataLength];
            }
            // Growing by DataCount always suffices because the load position never passes
            // Data.Length: with Data of 50, position 40 and 20 new values, 60 exceeds 50, so Data
            // becomes 70 long.
            if (DataLoadIndex + DataCount > Data.Length)
            {
                float[] t = new float[Data.Length + DataCount];
                Data.CopyTo(t, 0);
                Data = t;
            }
            // Buffer.BlockCopy takes byte offsets and counts, so element positions are scaled by
            // four: position 40 and 20 values copy 80 bytes starting at byte 160.
            int SourceDataByteSize = sizeof(float);
            Buffer.BlockCopy(vdata, 0, Data, DataLoadIndex * SourceDataByteSize, DataCount * SourceDataByteSize);
            DataLoadIndex += DataCount;
        }

        public object Clone()
        {
            // The load position and growth step carry over, so further AddData on the copy
            // continues where the source stopped, but writes into its own array.
            FibreFraction copy = MemberwiseClone() as FibreFraction;
            if (Data != null)
            {
                copy.Data = new float[Data.Length];
                Data.CopyTo(copy.Data, 0);
            }
            else copy.Data = null;
            return copy;
        }
    }
}
