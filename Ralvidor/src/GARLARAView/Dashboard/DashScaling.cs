/*
 * Holds the vertical margins and the list of scale parameters that one dashboard slot's fillers
 * compute for its rulers. The single-value constructor gives both margins the same value. The
 * fillers' PrepareScaling methods replace Params with a fresh list on each call and add one entry.
 * Readers test ScaleParametersVaild before using the list.
 */
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.Essentials;

namespace Ralvidor.GARLARAView.Dashboard
{
    public class DashScaling
    {
        public DashScaling(int HighlightMargin, int ShadowMargin)
        {
            this.HighlightMargin = HighlightMargin;
            this.ShadowMargin = ShadowMargin;
        }
        public DashScaling(int BaseScaleMargin)
        {
            this.HighlightMargin = BaseScaleMargin;
            this.ShadowMargin = BaseScaleMargin;
        }
        public int HighlightMargin { get; private set; }
        public int ShadowMargin { get; private set; }
        /// <summary>
        /// Stays null until a filler's PrepareScaling assigns a new list, so readers must check for
        /// null or use ScaleParametersVaild.
        /// </summary>
        public List<ScaleParameters> Params;
        public int PartialDrawLeft = -1;
        public int PartialDrawRight = -1;
        public bool ScaleParametersVaild
        {
            get
            {
                // False for both a null list and an empty list, so a single check covers "not
                // prepared yet" and "prepared with nothing".
                return ((Params != null) && (Params.Count > 0));
            }
        }
        static ScaleParameters CalculateDefaultScaleParameters()
        {
            ScaleParameters Scale = new ScaleParameters();

            ScaleParameters Out = new ScaleParameters();
            // Only SymbolHeight is taken from the freshly constructed Scale instance; every other
            // field is set explicitly below.
            Out.SymbolHeight = CommonProc.FloorDown(Scale.SymbolHeight);
            Out.ScaleMode = VerticalScaleMode.LowHigh;
            Out.Levels = new List<RulerLevel>();
            Out.Levels.Add(new RulerLevel("NOP", 0));
            Out.TargetY = 5;
            Out.TargetHeight = 10;
            Out.RulerAttributes = ScaleDrawAttributes.AutoRangeH | ScaleDrawAttributes.BarHorizontal | ScaleDrawAttributes.SingleRuler | ScaleDrawAttributes.SharedRulerYProhibit;
            Out.GridAttributes = ScaleDrawAttributes.FLAG_3;

            return Out;
        }
        public override string ToString()
        {
            // Describes the scaling by the mode of its first parameter entry, and adds the hash
            // code so separate instances can be told apart.
            if ((Params != null) && (Params.Count > 0))
            {
                return Params[0].ScaleMode.ToString() + " H:" + GetHashCode().ToString();
            }
            else return "NO Scale PArAMS H:" + GetHashCode().ToString();
        }
    }
}
