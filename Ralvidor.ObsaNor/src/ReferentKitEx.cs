/*
 * Extends a referent kit with a snapshot of referent channel states taken from an input composite.
 * The copying constructor fills the inherited scope list with a clone of every scope from the
 * given kit.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System.Collections.Generic;

namespace Ralvidor.ObsaNor
{
    public class ReferentKitEx : ReferentKit
    {
        private REFChannelStates rstates;

        public ReferentKitEx() { }

        public ReferentKitEx(ReferentKit refKit)
        {
            rslist = new List<ReferentScope>();
            for (int i = 0; i < refKit.Count; i++)
            {
                ReferentScope rscope = refKit.GetReferentScope(i);
                rslist.Add(rscope.Clone() as ReferentScope);
            }
        }

        public ReferentKitEx(ReferentOperationMode mode) : base(mode)
        { }

        public REFChannelStates GetStates()
        {
            // Null until UpdateREFChannelStates runs.
            return rstates;
        }

        public void UpdateREFChannelStates(InputComposite input)
        {
            // A null input stores a newly constructed REFChannelStates.
            if (input != null)
                rstates = input.GetReferentChannelStates();
            else rstates = new REFChannelStates();
        }
    }
}
