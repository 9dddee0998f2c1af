/*
 * Event data for a depository state change: it carries the new state, a global occurrence type,
 * the occurrence it concerns and an integer tag.
 */
using System;
using ObsaNor = Ralvidor.ObsaNor;
using Ralvidor.CommonData ;

namespace Ralvidor.GARLARAView
{
    public class DeposistoryStateChangedEventArgs:EventArgs
    {
        public DepositoryChangeState State;
        public GlobalOccurrenceType GlobaType;
        public ObsaNor.Depository.Occurrence TargetOccurrence;
        public int Tag;
        /// <summary>
        /// Tag defaults to 0 when the caller omits it; the constructor stores each argument
        /// unchanged in its public field.
        /// </summary>
        public DeposistoryStateChangedEventArgs(DepositoryChangeState State, GlobalOccurrenceType GlobaType, ObsaNor.Depository.Occurrence TargetOccurrence, int Tag = 0)
        {
            this.State = State;
            this.GlobaType = GlobaType;
            this.TargetOccurrence = TargetOccurrence;
            this.Tag = Tag;
        }
    }
}
