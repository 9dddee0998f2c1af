/*
 * A composite filler that forwards rendering, partial-redraw bookkeeping and text export to a list
 * of child fillers, in list order. The list is null after construction and is built by subclasses;
 * every method treats a null list as having no children. The array itself holds no current value,
 * so its recalculation reports no change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;

namespace Ralvidor.GARLARAView.Dashboard
{
    public class FillerArray : Filler
    {
        protected List<Filler> Fillerlist = new List<Filler>();

        public FillerArray(DashScaling Scaling, FillerGroupingParameters Grouping, FillerRenderScope RenderScope)
            : base(Scaling, Grouping, RenderScope)
        {
            // Starts with no child list; subclasses such as FillerDataEventsEx create it when they
            // build their children.
            Fillerlist = null;
        }

        /// <summary>
        /// Children draw in list order, so later children paint over earlier ones where they
        /// overlap.
        /// </summary>
        public override void Render(Graphics g, bool Partial)
        {
            if (Fillerlist != null)
            {
                foreach (Filler Fil in Fillerlist)
                {
                    Fil.Render(g, Partial);
                }
            }
        }

        /// <summary>
        /// Returns true when any child reports that it needs an update.
        /// </summary>
        public override bool UpdatePartialStartIndex()
        {
            // The |= operator does not short-circuit, so every child refreshes its start index
            // even after one has already reported that it needs an update.
            bool NeedUpdate = false;
            if (Fillerlist != null)
            {
                foreach (Filler Fil in Fillerlist)
                {
                    NeedUpdate |= Fil.UpdatePartialStartIndex();
                }
            }

            return NeedUpdate;
        }

        public override void ResetPartialStartIndex()
        {
            if (Fillerlist != null)
            {
                foreach (Filler Fil in Fillerlist)
                {
                    Fil.ResetPartialStartIndex();
                }
            }
        }
        /// <summary>
        /// The container has no value of its own; the current values live in the children.
        /// </summary>
        protected override CurrentValueRecalculateResult DoRecalculateCurrentValue(long ViewOffset, bool InputMode)
        {
            return CurrentValueRecalculateResult.NothingChanged;
        }

        public override StringBuilder GetExportText()
        {
            // Joins each child's export text directly, in list order, with no separator added
            // between children.
            StringBuilder Out = new StringBuilder();

            if (Fillerlist != null)
            {
                foreach (Filler Fil in Fillerlist)
                {
                    Out.Append(Fil.GetExportText());
                }
            }
            return Out;
        }
    }
}
