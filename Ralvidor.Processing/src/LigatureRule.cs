/*
 * Holds one rule for a pair of UIDs, with two curve factors and flags, and orders rules by that
 * pair so a list of them can be sorted or searched. The comparison looks at UID1 first and uses
 * UID2 only to break a tie.
 */
using System;
using Ralvidor.Essentials;

namespace Ralvidor.Processing
{
    public class LigatureRule : IComparable
    {
        public UID UID1 = UID.UINVALID;
        public UID UID2 = UID.UINVALID;

        public LigatureRuleFlags Flags = LigatureRuleFlags.None;

        public float PrimaryCurveFactor;
        public float SecondaryCurveFactor;

        public LigatureRule(UID UID1, UID UID2, float PrimaryCurveFactor, float SecondaryCurveFactor, LigatureRuleFlags Flags = LigatureRuleFlags.None)
        {
            this.UID1 = UID1;
            this.UID2 = UID2;
            this.PrimaryCurveFactor = PrimaryCurveFactor;
            this.SecondaryCurveFactor = SecondaryCurveFactor;
            this.Flags = Flags;
        }

        /// <summary>
        /// When only one factor is given, it is used for both the primary and the secondary factor.
        /// </summary>
        public LigatureRule(UID UID1, UID UID2, float PrimaryCurveFactor,LigatureRuleFlags Flags = LigatureRuleFlags.None)
        {
            this.UID1 = UID1;
            this.UID2 = UID2;
            this.PrimaryCurveFactor = PrimaryCurveFactor;
            this.SecondaryCurveFactor = PrimaryCurveFactor;
            this.Flags = Flags;
        }

        /// <summary>
        /// Equal pairs give 0. Otherwise the result is -1 when the other rule's UID is the smaller
        /// one, so rules sort in descending pair order. Example: this rule (5,9) compared with
        /// (5,3) gives -1.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            LigatureRule v = obj as LigatureRule;
            if (v.UID1 == UID1)
            {
                if (v.UID2 == UID2)
                {
                    return 0;
                }
                else
                {
                    return v.UID2 < UID2 ? -1 : 1;
                }
            }
            return (v.UID1 < UID1 ? -1 : 1);
        }

        public override string ToString()
        {
            return UID1.ToString() +"  "+ UID2.ToString() + " " + PrimaryCurveFactor.ToString()+ " "+ SecondaryCurveFactor.ToString();
        }
    }
}
