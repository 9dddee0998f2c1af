/*
 * Keeps a static, sorted table of ligature rules for ordered pairs of electrode identifiers, plus
 * an index from the first identifier to that identifier's first rule in the table. Offers helpers
 * that pick the sign of a curve factor and that detect whether the straight segment between two
 * active electrodes passes near a third one. The table and the index are shared by all instances
 * and rebuilt by every constructor call, and GetRule finds nothing until CreateLigatureRules has
 * run. The segment test reads positions from ActiveCoordList_.
 */
using System;
using System.Collections.Generic;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using LigatureRender = Ralvidor.Parameters.LigatureRender;

namespace Ralvidor.Processing
{
    public class MapLigatureSupport:
        MapStructureSupport
    {
        #region Support for Rendering Ligatures

        /// <summary>
        /// Slot k of RuleIndexArray holds the position in RuleList of the first rule whose UID1 is
        /// UID.FP1 + k, or -1 if there is none. Identifiers outside FP1..FP1+511 are never indexed.
        /// </summary>
        private static int RuleIndexCount = 512;
        private static int[] RuleIndexArray = new int[RuleIndexCount];
        private static List<LigatureRule> RuleList = new List<LigatureRule>();
        /// <summary>
        /// List of links used by active mesurements
        /// </summary>
        public List<Parameters.LigatureRender> MasterLigList;

        public static void CreateLigatureRules()
        {
            // Clearing first lets repeated calls, one per constructor, rebuild the list without
            // duplicates.
            RuleList.Clear();

            // layers
            RuleList.Add(new LigatureRule(UID.FP1, UID.F7, -0.39F, -0.50F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.F7, UID.T3, -0.39F, -0.50F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.T3, UID.T5, -0.39F, -0.50F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.T5, UID.O1, -0.39F, -0.50F, LigatureRuleFlags.Mandatory));

            RuleList.Add(new LigatureRule(UID.FP2, UID.F8, 0.39F, 0.50F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.F8, UID.T4, 0.39F, 0.50F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.T4, UID.T6, 0.39F, 0.50F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.T6, UID.O2, 0.39F, 0.50F, LigatureRuleFlags.Mandatory));

            RuleList.Add(new LigatureRule(UID.FP1, UID.T3, -0.60F, 0.45F, LigatureRuleFlags.None));
            RuleList.Add(new LigatureRule(UID.T3, UID.O1, -0.60F, 0.45F, LigatureRuleFlags.None));

            RuleList.Add(new LigatureRule(UID.FP2, UID.T4, 0.60F, -0.45F, LigatureRuleFlags.None));
            RuleList.Add(new LigatureRule(UID.T4, UID.O2, 0.60F, -0.45F, LigatureRuleFlags.None));

            RuleList.Add(new LigatureRule(UID.FP1, UID.F8, 0.40F, 0.40F, LigatureRuleFlags.None));
            RuleList.Add(new LigatureRule(UID.FP2, UID.F7, -0.40F, -0.40F, LigatureRuleFlags.None));

            RuleList.Add(new LigatureRule(UID.O1, UID.T6, -0.40F, -0.40F, LigatureRuleFlags.None));
            RuleList.Add(new LigatureRule(UID.O2, UID.T5, 0.40F, 0.40F, LigatureRuleFlags.None));

            // lateral
            RuleList.Add(new LigatureRule(UID.F4, UID.FP1, -0.60F, -0.45F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.F4, UID.T4, 0.60F, 0.45F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.F3, UID.FP2, 0.60F, 0.45F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.F3, UID.T3, -0.60F, -0.45F, LigatureRuleFlags.Mandatory));

            RuleList.Add(new LigatureRule(UID.P4, UID.O1, 0.60F, 0.45F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.P4, UID.T4, -0.60F, -0.45F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.P3, UID.O2, -0.60F, -0.45F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.P3, UID.T3, 0.60F, 0.45F, LigatureRuleFlags.Mandatory));

            RuleList.Add(new LigatureRule(UID.F3, UID.F4, 0.76F, -0.63F, LigatureRuleFlags.None));
            RuleList.Add(new LigatureRule(UID.P3, UID.P4, -0.76F, 0.63F, LigatureRuleFlags.None));

            RuleList.Add(new LigatureRule(UID.F3, UID.P3, -0.80F, 0.70F, LigatureRuleFlags.None));
            RuleList.Add(new LigatureRule(UID.F4, UID.P4, 0.80F, -0.70F, LigatureRuleFlags.None));

            // funky
            RuleList.Add(new LigatureRule(UID.FZ, UID.C3, -0.77F, 0.61F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.FZ, UID.C4, 0.77F, -0.61F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.PZ, UID.C3, 0.77F, -0.61F, LigatureRuleFlags.Mandatory));
            RuleList.Add(new LigatureRule(UID.PZ, UID.C4, -0.77F, 0.61F, LigatureRuleFlags.Mandatory));

            // restore orders
            RuleList.Sort();
            // Resetting to -1 before refilling keeps slots empty for identifiers that have no
            // rules after a rebuild.
            for (int i = 0; i < RuleIndexArray.Length; i++)
            {
                RuleIndexArray[i] = -1;
            }

            for (int i = 0; i < RuleList.Count; i++)
            {
                // After the sort, the first i met for a given UID1 is its lowest position, and
                // later rules with that UID1 leave the slot unchanged. GetRule scans forward from
                // this slot and expects equal UID1 rules to be adjacent, with UID2 ascending.
                int index = (int)RuleList[i].UID1 - (int)UID.FP1;
                if (index >= 0 && index < RuleIndexCount)
                    if (RuleIndexArray[index] == -1)
                        RuleIndexArray[index] = i;
            }
        }

        public static float DetectCurveFactor(Electrode Electrode1, Electrode Electrode2, float InitialCurve)
        {
            // The result is InitialCurve, kept or negated. The first test below that matches
            // decides, and if none matches the sign is flipped, because invert starts true.
            float result = InitialCurve;

            bool invert = true;

            // Example: phi 60 and 120 with theta 45 and 60 fail both phi tests, then match both
            // theta below 90, and return InitialCurve unchanged. The later tests need exact
            // equality with 90.0.
            if (Electrode1.Coords.Phi > 90.0 && Electrode2.Coords.Phi > 90.0)
            {
                invert = false;
            }
            else if (Electrode1.Coords.Phi < 90.0 && Electrode2.Coords.Phi < 90.0)
            {
                invert = true;
            }
            else if (Electrode1.Coords.Theta < 90.0 && Electrode2.Coords.Theta < 90.0)
            {
                invert = false;
            }
            else if (Electrode1.Coords.Theta > 90.0 && Electrode2.Coords.Theta > 90.0)
            {
                invert = true;
            }
            else if (Electrode1.Coords.Theta == 90.0 && Electrode1.Coords.Phi < Electrode2.Coords.Phi)
            {
                invert = false;
            }
            else if (Electrode2.Coords.Theta == 90.0 && Electrode1.Coords.Phi < Electrode2.Coords.Phi)
            {
                invert = true;
            }
            else if (Electrode1.Coords.Phi == 90.0 && Electrode1.Coords.Theta < Electrode2.Coords.Phi)
            {
                invert = true;
            }
            else if (Electrode2.Coords.Phi == 90.0 && Electrode1.Coords.Theta < Electrode2.Coords.Theta)
            {
                invert = true;
            }

            if (invert)
                result = -result;


            return result;
        }

        /// <summary>
        /// Inverted is written only when a rule is found. It is false for the given order and true
        /// when only the swapped pair (Uid2, Uid1) has a rule; on null the caller's value is kept.
        /// </summary>
        public static LigatureRule GetRule(UID Uid1, UID Uid2, ref bool Inverted)
        {
            LigatureRule result;

            result = GetRule(Uid1, Uid2);
            if (result != null)
            {
                Inverted = false;
                return result;
            }

            result = GetRule(Uid2, Uid1);
            if (result != null)
            {
                Inverted = true;
                return result;
            }

            return null;
        }

        public static LigatureRule GetRule(UID Uid1, UID Uid2)
        {
            LigatureRule result = null;

            // Identifiers below FP1 or past the index range return null without a scan.
            int index = (int)Uid1 - (int)UID.FP1;

            if (index >= 0 && index < RuleIndexCount)
            {
                int ListIndex = RuleIndexArray[index];
                if (ListIndex != -1)
                {
                    // The scan stops at the first rule with another UID1, and also stops once UID2
                    // passes Uid2, so a missing pair only costs that UID1's rules up to that
                    // point.
                    for (int i = ListIndex; i < RuleList.Count; i++)
                    {
                        if (Uid1 != RuleList[i].UID1)
                            break;

                        if (Uid2 == RuleList[i].UID2)
                        {
                            result = RuleList[i];
                            break;
                        }

                        if (RuleList[i].UID2 > Uid2)
                            break;
                    }
                }
            }


            return result;
        }

        /// <summary>
        /// Возвращает ссылку на идентификатор электрода наложенный на линию (протяжку)
        /// </summary>
        /// <param name="lig">Ссылка, содержащая ноды протяжек</param>
        /// <returns>Номер электрода или же -1</returns>
        public int GetIntersectionElectrodeIndex(Parameters.LigatureRender lig)
        {
            if (lig.ElectrodeIndex1 == -1)
                return -1;
            if (lig.ElectrodeIndex2 == -1)
                return -1;

            // Endpoints are truncated to int and walked with Bresenham's integer line algorithm.
            // Example: from (0,0) to (4,2) the walk tests (0,0), (1,0), (2,1) and (3,1), then
            // stops at (4,2) without testing it.
            int x0 = (int)ActiveCoordList_[lig.ElectrodeIndex1].X,
                x1 = (int)ActiveCoordList_[lig.ElectrodeIndex2].X,
                y0 = (int)ActiveCoordList_[lig.ElectrodeIndex1].Y,
                y1 = (int)ActiveCoordList_[lig.ElectrodeIndex2].Y,
                dx = Math.Abs(x1 - x0),
                dy = Math.Abs(y1 - y0),
                sx = x0 < x1 ? 1 : -1,
                sy = y0 < y1 ? 1 : -1,
                err = dx - dy,
                e2;

            int ResIndex = -1;
            // An electrode counts as hit when both its X and Y lie within prec of the current
            // point, forming a 3 by 3 box.
            int prec = 1;

            // If both endpoints truncate to the same point, the loop never runs and the result is
            // -1.
            while (x0 != x1 || y0 != y1)
            {
                // The ligature's own two electrodes are skipped and the first other index in list
                // order wins. The inner break only leaves the for loop, so the check that follows
                // ends the walk.
                for (int i = 0; i < ActiveCoordList_.Count; i++)
                    if (i != lig.ElectrodeIndex1 && i != lig.ElectrodeIndex2)
                        if (ActiveCoordList_[i].X >= (x0 - prec) && ActiveCoordList_[i].X <= (x0 + prec) && ActiveCoordList_[i].Y >= (y0 - prec) && ActiveCoordList_[i].Y <= (y0 + prec))
                        {
                            ResIndex = i;
                            break;
                        }

                if (ResIndex != -1)
                    break;

                // err carries the accumulated offset from the ideal line; doubling it decides
                // whether x, y or both advance by one step.
                e2 = err * 2;
                if (e2 > -dy)
                {
                    err = err - dy;
                    x0 = x0 + sx;
                }
                if (e2 < dx)
                {
                    err = err + dx;
                    y0 = y0 + sy;
                }
            }

            return ResIndex;
        }

        /// <summary>
        /// Also true when either end index is -1, because the search then returns -1 at once.
        /// </summary>
        public bool IsStraight(Parameters.LigatureRender lig)
        {
            return GetIntersectionElectrodeIndex(lig) == -1;
        }

        public MapLigatureSupport()
        {
            // Rebuilds the shared static table on every construction, replacing the rules and the
            // index seen by all instances.
            MapLigatureSupport.CreateLigatureRules();
        }
        #endregion
    }
}
