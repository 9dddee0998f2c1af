/*
 * Groups the sample sequence races and sample sequences of one view, with lookups of a race by
 * lead data source ID and of a sequence by channel UID or position, and Clear to unlink and drop
 * both lists.
 */
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView.Dashboard;
using Elegant.Ui;
using Ralvidor.Parameters;
using MV = Ralvidor.GARLARAView;

namespace Ralvidor.GARLARAView
{
    class ViewCompound
    {
        //
        // DATA OBJECTS
        //
        internal List<SampleSequenceRace> Races = new List<SampleSequenceRace>();
        internal List<SampleSequence> Sequences = new List<SampleSequence>();
        internal float ComplexWeight;
        public List<SampleSequence> ExtraSequenceList;

        // --------------------------------------
        public SampleSequenceRace GetRace(string LeadDataSourceID)
        {
            // An empty ID or no matching race falls back to the first race, so Races must hold at
            // least one entry.
            if (LeadDataSourceID == "")
                return Races[0];

            foreach (SampleSequenceRace race in Races)
            {
                if (race.DataSourceLink.ID == LeadDataSourceID)
                    return race;
            }
            return Races[0];
        }
        // --------------------------------------
        public SampleSequenceRace ScaleRace
        {
            // The first race also serves as the scale race.
            get { return Races[0]; }
        }
        // --------------------------------------
        public SampleSequence GetSequence(UID uid, bool CheckDisplayed = false)
        {
            // Returns the first sequence whose composite channel UID matches; with CheckDisplayed,
            // channels whose Display is 0 are skipped.
            foreach (SampleSequence sq in Sequences)
            {
                if (CheckDisplayed && sq.CompositeChannelLink.Display == 0)
                    continue;

                if (((CompositeChannel)sq.CompositeChannelLink).UID == uid)
                    return sq;
            }
            return null;
        }
        // --------------------------------------
        public SampleSequence GetSequenceByPosition(int PositionIndex)
        {
            // Returns the first match by PositionIndex, or null if none matches.
            foreach (SampleSequence sq in Sequences)
            {
                if (sq.CompositeChannelLink.PositionIndex == PositionIndex)
                    return sq;
            }
            return null;
        }
        // --------------------------------------
        public void Clear()
        {
            // After each sequence and race is unlinked, both lists are set to null, so lookups on
            // this instance fail afterwards.
            if (Sequences != null)
            {
                foreach (SampleSequence sq in Sequences)
                {
                    sq.CompositeChannelLink = null;
                    sq.Race = null;
                }
                Sequences.Clear();
                Sequences = null;
            }

            if (Races != null)
            {
                foreach (SampleSequenceRace r in Races)
                {
                    r.DataSourceLink = null;
                }
                Races.Clear();
                Races = null;
            }
        }
    }
}
