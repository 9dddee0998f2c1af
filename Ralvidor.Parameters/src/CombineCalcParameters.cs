/*
 * Spectrum calculation settings extended with a set of measures to combine. The set is hidden from
 * XML, so after loading it is null, and Validate rebuilds it as a fixed list of nine measures.
 * Clone copies the set deeply.
 */
using Ralvidor.CommonData;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    public class CombineCalcParameters : SpectrumCalcParameters
    {
        [XmlIgnore]
        public MeasureSet Set;

        public CombineCalcParameters()
        {
            
        }

        public override void Validate()
        {
            base.Validate();

            bool Create = false;

            // A null set and a set with zero entries both trigger the rebuild. A non-empty set is
            // kept unchanged.
            if (this.Set == null)
                Create = true;
            else
                if (this.Set.Count == 0)
                    Create = true;

            if (Create)
            {
                this.Set = new MeasureSet();
                this.Set.items.Add(new MeasureItem(MeasureID.Delta, true));
                this.Set.items.Add(new MeasureItem(MeasureID.Theta, true));
                this.Set.items.Add(new MeasureItem(MeasureID.Alpha1, true));
                this.Set.items.Add(new MeasureItem(MeasureID.Slow, true));
                this.Set.items.Add(new MeasureItem(MeasureID.Alpha, true));
                this.Set.items.Add(new MeasureItem(MeasureID.Beta, true));
                this.Set.items.Add(new MeasureItem(MeasureID.Betta1, true));
                this.Set.items.Add(new MeasureItem(MeasureID.TotalPower, true));
                this.Set.items.Add(new MeasureItem(MeasureID.DeltaRelative, true));
            }
        }

        public override void SetDefaults()
        {
            // Base defaults run first, so this window width index overrides whatever the base
            // sets.
            base.SetDefaults();

            this.WindowWidthIndex = 1;
        }

        public override object Clone()
        {
            CombineCalcParameters T = (CombineCalcParameters)base.Clone();

            // Cloning the set keeps the copy's measure list separate from this instance's list.
            if (this.Set != null)
                T.Set = (MeasureSet) this.Set.Clone();
            else
                T.Set = null;

            return T;
        }
    }
}
