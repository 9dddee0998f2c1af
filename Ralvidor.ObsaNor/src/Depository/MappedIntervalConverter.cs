/*
 * Maps a set of tick intervals onto a continuous scale from 0 to TOTAL (100), and converts both
 * ways between tick offsets and positions on that scale. UpdateMappedIntervals must run first: it
 * compacts the source intervals into CurrentIntervalList and gives each one a mapped span. The
 * size of each span is the interval's length scaled by the value that Compact returns.
 * OffsetToMappedValue and MappedValueToOffset read only that list and return -1 until it holds at
 * least one interval. The overloads for occurrences and tail clusters first reduce each item to
 * its collapsed interval.
 */
using System;
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.Essentials;

namespace Ralvidor.ObsaNor.Depository
{
	public class MappedIntervalConverter
	{
		private Session session;
		public MappedIntervalConverter( Session session )
		{
			this.session = session;
			CurrentIntervalList = null;
		}

		public TickIntervalList CurrentIntervalList {
			get;
			private set;
		}

		private double TOTAL = 100;
		public void UpdateMappedIntervals( List<TickInterval> SourceIntervalList )
		{
			// Each call replaces the list, so earlier mappings are dropped even when the new
			// source is empty.
			CurrentIntervalList = new TickIntervalList();
			var NeedToRecalc = CurrentIntervalList.Compact( SourceIntervalList );
			if( CurrentIntervalList.Count > 0 ) {
				TickInterval TI_Prev = null;
				for( int i = 0; i < CurrentIntervalList.Count; ++i ) {
					var TI = CurrentIntervalList[ i ];
					if( TI_Prev != null ) {
						// For example, if Compact returns 200 and the lengths are 50 and 150, the
						// spans are 0–25 and 25–100. Each step also closes the previous span at
						// the current start.
						TI.MappedStart = TI_Prev.MappedStart + TI_Prev.Length * TOTAL / NeedToRecalc;
						TI_Prev.MappedStop = TI.MappedStart;
						if( i == CurrentIntervalList.Count - 1 ) {
							TI.MappedStop = TOTAL;
						}
					} else {
						TI.MappedStart = 0;
						// The first span gets TOTAL as its stop so that a single interval covers
						// 0–100; the next step overwrites that stop.
						TI.MappedStop = TOTAL;
					}
					TI_Prev = TI;
				}
			}
		}

        public void UpdateMappedIntervals( List<Occurrence> SourceIntervalList )
		{
			// A null list keeps the current mapping; an empty list clears it.
			if( SourceIntervalList == null )
				return;

			var intervalList = new List<TickInterval>();

            foreach (var Interval in SourceIntervalList)
            {
                intervalList.Add(Interval.GetCollapsedInterval());
            }
			
			UpdateMappedIntervals( intervalList );
		}

        public void UpdateMappedIntervals(List<TailCluster> SourceIntervalList)
        {
            if (SourceIntervalList == null)
                return;

            var intervalList = new List<TickInterval>();

            foreach (var Interval in SourceIntervalList)
            {
                intervalList.Add(Interval.GetCollapsedInterval());
            }

            UpdateMappedIntervals(intervalList);
        }

        /// <summary>
        /// Works in the interval whose range contains the offset, with the stop end excluded, and
        /// interpolates linearly. For Start 1000, Length 100, MappedStart 20 and MappedLength 10,
        /// offset 1050 gives 25.
        /// </summary>
        public double OffsetToMappedValue( long Offset, bool Snap = true )
		{
			if( CurrentIntervalList == null )
				return -1;
			if( CurrentIntervalList.Count == 0 )
				return -1;
			foreach( TickInterval TI in CurrentIntervalList ) {
				if( Offset >= TI.Start && Offset < TI.Stop ) {
					if( Offset == TI.Start ) {
						return TI.MappedStart;
					}
					return ( Offset - TI.Start ) * TI.MappedLength / TI.Length + TI.MappedStart;
				} else {
					// An offset in a gap before an interval snaps to that interval's mapped start,
					// or gives -1 when Snap is off. An offset past every interval gives TOTAL or
					// -1.
					if( Offset < TI.Start ) {
						if( Snap )
							return TI.MappedStart;
						else
							break;
					}
				}
			}
			if( Snap ) {
				return TOTAL;
			}
			return -1;
		}

		/// <summary>
		/// Inverts OffsetToMappedValue: values at or outside the ends return the first Start or the
		/// last Stop.
		/// </summary>
		public long MappedValueToOffset( double MappedValue )
		{
			if( CurrentIntervalList == null )
				return -1;
			if( CurrentIntervalList.Count == 0 )
				return -1;

			if( MappedValue <= 0 )
				return CurrentIntervalList[ 0 ].Start;
			
			if( MappedValue >= TOTAL )
				return CurrentIntervalList[ CurrentIntervalList.Count - 1 ].Stop;

			foreach( TickInterval TI in CurrentIntervalList ) {
				if( MappedValue >= TI.MappedStart && MappedValue < TI.MappedStop ) {
					// Rounds to the nearest tick: 25 in the span above gives 5 × 100 / 10 + 0.5,
					// which truncates to 50, plus 1000, so 1050.
					return (int)( ( MappedValue - TI.MappedStart ) * TI.Length / TI.MappedLength + 0.5 ) + TI.Start;
				}
			}

			return -1;
		}
	}

    /// <summary>
    /// A tick interval with an optional explicit ID, a fallback DefaultID and a Tag, ordered by
    /// ExpandedOffsetStart.
    /// </summary>
    public class TailCluster : TickIntervalSimple, IComparable
    {
        [System.Xml.Serialization.XmlIgnore]
        public long ExpandedInputOffsetStart = -1;
        [System.Xml.Serialization.XmlIgnore]
        public long ExpandedInputOffsetStop = -1;
        [System.Xml.Serialization.XmlIgnore]
        private int id = -1;
        [System.Xml.Serialization.XmlIgnore]
        public int DefaultID = -1;
        [System.Xml.Serialization.XmlIgnore]
        public int Tag = -1;

        public TailCluster(long ExpandedOffsetStart, long ExpandedOffsetStop)
        {
            this.ExpandedOffsetStart = ExpandedOffsetStart;
            this.ExpandedOffsetStop = ExpandedOffsetStop;
        }

        /// <summary>
        /// Gives the expanded and collapsed spans the same length: SetOffsets(100, 40) gives E
        /// 100–103 and C 40–43.
        /// </summary>
        public void SetOffsets(long ExpandedOffset, long CollapsedOffset, long length = 3)
        {
            this.ExpandedOffsetStart = ExpandedOffset;
            this.ExpandedOffsetStop = ExpandedOffset + length;
            this.CollapsedOffsetStart = CollapsedOffset;
            this.CollapsedOffsetStop = CollapsedOffset + length;
        }
        public void SetBounds(TickIntervalSimple TickInt)
        {
            ExpandedOffsetStart = TickInt.ExpandedOffsetStart;
            ExpandedOffsetStop = TickInt.ExpandedOffsetStop;
            CollapsedOffsetStart = TickInt.CollapsedOffsetStart;
            CollapsedOffsetStop = TickInt.CollapsedOffsetStop;
        }
        public TailCluster()
        {

        }
        public TailCluster(int ID)
        {
            this.id = ID;
        }

        public TailCluster(int ID, long ExpandedOffsetStart, long ExpandedOffsetStop)
        {
            this.id = ID;
            this.ExpandedOffsetStart = ExpandedOffsetStart;
            this.ExpandedOffsetStop = ExpandedOffsetStop;
        }

        /// <summary>
        /// Swaps each pair whose stop is before its start, so both spans run forward afterwards.
        /// </summary>
        public void ValidateBounds()
        {
            if (ExpandedOffsetStop < ExpandedOffsetStart) {
                var t = ExpandedOffsetStop;
                ExpandedOffsetStop = ExpandedOffsetStart;
                ExpandedOffsetStart = t;
            }
            if (CollapsedOffsetStop < CollapsedOffsetStart) {
                var t = CollapsedOffsetStop;
                CollapsedOffsetStop = CollapsedOffsetStart;
                CollapsedOffsetStart = t;
            }

        }

        [System.Xml.Serialization.XmlIgnore]
        public int ID
        {
            // An id of -1 means it was never set, and DefaultID is used instead.
            get { return id == -1 ? DefaultID : id; }
           
        }
        [System.Xml.Serialization.XmlAttribute(AttributeName="ID")]
        public string __ID
        {
            get {
                // The ID is written only when it differs from DefaultID, so an explicit id equal
                // to DefaultID is also omitted. A value that does not parse clears the id back to
                // -1.
                return ID == DefaultID ? null : ID.ToString(); }
            set {
                int val = 0;
                if (int.TryParse(value, out val))
                    id = val;
                else
                    id = -1;
            }
        }

        /// <summary>
        /// Compares only ExpandedOffsetStart; the other object is cast to TickIntervalBase.
        /// </summary>
        int IComparable.CompareTo(Object obj)
        {
            if (this.ExpandedOffsetStart < ((TickIntervalBase)obj).ExpandedOffsetStart)
                return -1;
            if (this.ExpandedOffsetStart > ((TickIntervalBase)obj).ExpandedOffsetStart)
                return 1;
            return 0;
        }

        public override string ToString()
        {
            return ("E=" + ExpandedOffsetStart.ToString() + "-" + ExpandedOffsetStop.ToString() + "  C=" + CollapsedOffsetStart.ToString() + "-" + CollapsedOffsetStop.ToString() + "   ID: " + ID.ToString() + "  Tag: " + Tag.ToString() + "  HASH: " + this.GetHashCode().ToString());
        }
    }
}
