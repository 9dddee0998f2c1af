/*
 * Counts how often each pair of a UID and a scope UID is seen, and separately how often each scope
 * is seen. It then reports the pair and the scope with the highest counts. Matching uses
 * AreRelatedReferents rather than equality, so a related UID adds to the first stored entry it
 * matches. Entries whose scope is UID.RAW are counted but never returned as a maximum.
 */
using System.Collections.Generic;
using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
    class ReferentManager
    {
        public class RefReference
        {
            public UID uid;
            public UID scopeuid;

            public int Count;

            public RefReference(UID uid, UID scopeuid, int Count)
            {
                this.uid = uid;
                this.scopeuid = scopeuid;
                this.Count = Count;
            }

            public override string ToString()
            {
                return "UID: " + uid.ToString() + " SCOPE: " + scopeuid.ToString() + "  C= " + Count.ToString();
            }
        }

        private List<RefReference> RefList = new List<RefReference>();
        private List<RefReference> ScopeRefList = new List<RefReference>();

        public void Increment(UID uid, UID scopeuid)
        {
            UID TestUID = uid;
            UID TestScopeUID = scopeuid;

            bool IsFound = false;

            // Update UID value
            for (int n = 0; n < (int)RefList.Count; n++)
            {
                // Example, with A, B, S and T unrelated: calling Increment(A,S) twice and
                // Increment(B,T) once leaves RefList as (A,S,2) and (B,T,1), and ScopeRefList as
                // (RAW,S,2) and (RAW,T,1).
                if (RefList[n].uid.AreRelatedReferents(TestUID) && RefList[n].scopeuid.AreRelatedReferents(TestScopeUID))
                {
                    RefList[n].Count++;
                    IsFound = true;
                    break;
                }
            }

            // Add if not found
            if (!IsFound)
            {
                RefList.Add(new RefReference(TestUID, TestScopeUID, 1));
            }

            // Update scope value
            IsFound = false;
            for (int n = 0; n < (int)ScopeRefList.Count; n++)
            {
                if (ScopeRefList[n].scopeuid.AreRelatedReferents(TestScopeUID))
                {
                    ScopeRefList[n].Count++;
                    IsFound = true;
                    break;
                }
            }

            // Add if not found
            if (!IsFound)
            {
                // Scope entries store UID.RAW as their uid, because only the scope is matched and
                // reported for them.
                ScopeRefList.Add(new RefReference(UID.RAW, TestScopeUID, 1));
            }
        }

        public RefReference GetMaxRefReference()
        {
            RefReference Ret = null;

            int NMax = 0;
            for (int n = 0; n < (int)RefList.Count; n++)
            {
                if (RefList[n].scopeuid != UID.RAW &&
                    RefList[n].Count > NMax)
                {
                    Ret = RefList[n];
                    NMax = RefList[n].Count;
                }
            }

            return Ret;
        }

        public UID GetMaxScopeUID()
        {
            UID Ret = UID.RAW;

            int NMax = 0;
            for (int n = 0; n < (int)ScopeRefList.Count; n++)
            {
                // Returns UID.RAW when no scope other than RAW has been counted.
                if (ScopeRefList[n].scopeuid != UID.RAW &&
                    ScopeRefList[n].Count > NMax)
                {
                    Ret = ScopeRefList[n].scopeuid;
                    NMax = ScopeRefList[n].Count;
                }
            }

            return Ret;
        }
    }
}
