/*
 * Models tick ranges as intervals and maintains a sorted, merged list of them. The list converts
 * positions between an expanded timeline and a collapsed one from which the listed intervals are
 * cut out. TickInterval carries live Start and Stop plus ComplexLength, the summed length of all
 * earlier intervals in the list. TickIntervalBase holds the expanded offsets that XML
 * serialization writes as the Start and Stop attributes. TickIntervalList.Compact sorts and merges
 * its input and then assigns running ComplexLength values; every offset conversion depends on that
 * ordering and those sums. Lookups step through the sorted list, optionally within an index
 * window, and TickIntervalSimple stores the collapsed results for a span.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralvidor.Essentials
{
	public static class IntervalCompositionExtentions
	{
		/// <summary>
		/// True when the composition value shares any bit with IntersectMask.
		/// </summary>
		public static bool IsIntersects(this IntervalComposition mode)
		{
			return (mode & IntervalComposition.IntersectMask) != 0;
		}
	}

	[Serializable]
	public class TickInterval : TickIntervalBase, IComparable, ICloneable
	{
		[System.Xml.Serialization.XmlIgnore]
		public long Start {get; set;}
    	[System.Xml.Serialization.XmlIgnore]
		public long Stop {get; set;}
    	[System.Xml.Serialization.XmlIgnore]
		public double MappedStart {get; set;}
    	[System.Xml.Serialization.XmlIgnore]
		public double MappedStop {get; set;}
    	[System.Xml.Serialization.XmlIgnore]
		public double MappedLength { get { return MappedStop - MappedStart; } }
		[System.Xml.Serialization.XmlIgnore]
		public bool Broken = false;
		/// <summary>
		/// Summed Length of all intervals that come before this one in the compacted list. Compact
		/// and Invert set it, and every expanded-to-collapsed conversion subtracts it.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public long ComplexLength = 0;
		[System.Xml.Serialization.XmlIgnore]
		public long DiscardedLength = 0;
		[System.Xml.Serialization.XmlIgnore]
		public long CollapsedLength = 0;
     	public TickInterval():base()
		{
		}
    	/// <summary>
    	/// The constructors store the same bounds both in Start and Stop and in the base's expanded
    	/// offsets.
    	/// </summary>
    	public TickInterval(long Start, long Stop)
    		:base(Start, Stop)
		{
			this.Start = Start;
			this.Stop = Stop;
			this.CollapsedState = 0;
		}
    	public TickInterval(long Start, long Stop, int Attributes)
    		:base(Start, Stop)
		{
			this.Start = Start;
			this.Stop = Stop;
			this.CollapsedState = Attributes;
		}
    	[System.Xml.Serialization.XmlIgnore]
		public long Length
		{
			get { return Stop - Start; }
		}
    	[System.Xml.Serialization.XmlIgnore]
		public long CollapsedStart
		{
			// The interval's start on the collapsed timeline. For example, with [10,20) and
			// [30,40) the second interval has ComplexLength 10, so its collapsed start is 20.
			get {return Start - ComplexLength;}
		}
		/// <summary>
		/// The checks run in order and the first match wins. Because the apart tests are strict,
		/// intervals that share an endpoint count as overlapping. For example, [0,10] against
		/// [5,20] fails the apart, coincide, included, contains and right tests, and returns
		/// OverlapsLeft.
		/// </summary>
		public static IntervalComposition GetIntervalComposition(TickInterval interval1, TickInterval interval2)
		{
			if (interval1.Stop < interval2.Start) return IntervalComposition.ApartLeft;
			else if (interval2.Stop < interval1.Start) return IntervalComposition.ApartRight;
			else if (interval1.Start == interval2.Start && interval1.Stop == interval2.Stop) return IntervalComposition.Coincide;
			else if (interval1.Start >= interval2.Start && interval1.Stop <= interval2.Stop) return IntervalComposition.Included; 
			else if (interval2.Start >= interval1.Start && interval2.Stop <= interval1.Stop) return IntervalComposition.Contains; 
			else if (interval1.Start >= interval2.Start && interval1.Stop >= interval2.Stop) return IntervalComposition.OverlapsRight; 
			else if (interval1.Start <= interval2.Start && interval1.Stop <= interval2.Stop) return IntervalComposition.OverlapsLeft;
			else return IntervalComposition.None;
		}
		/// <summary>
		/// The intersection runs from the later start to the earlier stop. It is null whenever the
		/// composition has no IntersectMask bit.
		/// </summary>
		public static IntervalComposition GetIntervalComposition(TickInterval interval1, TickInterval interval2, ref TickInterval IntersectionInterval)
		{
			IntervalComposition ic = GetIntervalComposition(interval1, interval2);
			TickInterval iic = null;
			if (ic.IsIntersects())
			{
				long StartI = interval1.Start >= interval2.Start ? interval1.Start : interval2.Start;
				long StopI = interval1.Stop <= interval2.Stop ? interval1.Stop : interval2.Stop;
				iic = new TickInterval(StartI, StopI);
			}
			IntersectionInterval = iic;
			return ic;
		}
		/// <summary>
		/// Unlike GetIntervalComposition, intervals that only touch give null here. For example,
		/// [0,10] against [10,20] stops at the second test because 10 &gt;= 10.
		/// </summary>
		public TickInterval GetIntersection(TickInterval interval_)
		{
			if (this.Start >= interval_.Stop) return null;
			if (interval_.Start >= Stop) return null;
			long StartI = this.Start >= interval_.Start ? Start : interval_.Start;
			long StopI = this.Stop <= interval_.Stop ? Stop : interval_.Stop;
			return new TickInterval(StartI, StopI);
		}
		/// <summary>
		/// True when this interval lies inside the argument, with both ends inclusive.
		/// </summary>
		public bool IsConcluded(TickInterval interval)
		{
			if ((this.Start >= interval.Start) && (this.Stop <= interval.Stop)) return true;
			return false;
		}
		/// <summary>
		/// Gaps up to Threshold count as connected. For example, [0,10] and [12,20] with Threshold
		/// 2 connect, because 10+2 is not less than 12.
		/// </summary>
		public bool IsOverlappedOrConnected(TickInterval interval, int Threshold)
		{
			if (this.Stop + Threshold < interval.Start) return false;
			if (this.Start - Threshold > interval.Stop) return false;
			return true;
		}
		public override string ToString()
		{
			return "[" + Start.ToString() + "-" + Stop.ToString() + "] len= " + Length.ToString() + "  cpxlen= " + ComplexLength.ToString() + " {" + MappedStart.ToString() + "-" + MappedStop.ToString() + "}";
		}
		/// <summary>
		/// Orders by Start only; the Sort call in Compact relies on this.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			if (this.Start < ((TickInterval)obj).Start) return -1;
			else if (this.Start > ((TickInterval)obj).Start) return 1;
			else return 0;
		}
		/// <summary>
		/// Shallow copy, which is enough because all fields are value types.
		/// </summary>
		public override object Clone()
		{
			return this.MemberwiseClone();
		}
	}
	
	[Serializable]
	public class TickIntervalBase : IComparable, ICloneable
	{
		/// <summary>
		/// When intervals merge, Compact keeps the larger of their values.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public int CollapsedState = 0;
    	[System.Xml.Serialization.XmlAttribute(AttributeName="Start")]
		public long ExpandedOffsetStart = 0;
    	[System.Xml.Serialization.XmlAttribute(AttributeName="Stop")]
		public long ExpandedOffsetStop = 0;
		[System.Xml.Serialization.XmlIgnore]
		public long ExpandedLength = 0;
		
		public TickIntervalBase()
		{
		}
		
		public TickIntervalBase(long ExpandedOffsetStart, long ExpandedOffsetStop)
		{
			this.ExpandedOffsetStart = ExpandedOffsetStart;
			this.ExpandedOffsetStop = ExpandedOffsetStop;
		}
		int IComparable.CompareTo(object obj)
		{
			if (this.ExpandedOffsetStart < ((TickIntervalBase)obj).ExpandedOffsetStart) return -1;
			else if (this.ExpandedOffsetStart > ((TickIntervalBase)obj).ExpandedOffsetStart) return 1;
			else return 0;
		}
		public virtual object Clone()
		{
			return this.MemberwiseClone();
		}
		public override string ToString()
		{
			return "["+ ExpandedOffsetStart.ToString() + " - " + ExpandedOffsetStop.ToString() + "]";
		}
	}
	
	public class TickIntervalList :System.Collections.IEnumerable, ICloneable
	{
		#region private

		/// <summary>
		/// After Compact, the list is sorted by Start and contains no overlapping or touching
		/// intervals. fullComplexLength is the summed Length of those intervals.
		/// </summary>
		private List<TickInterval> compactintervals = new List<TickInterval>();
		private long fullComplexLength;
		public TickInterval GetInterval(int Index)
		{
			if (compactintervals == null) return null;
			if ((Index >= 0) && (Index < compactintervals.Count))
				return compactintervals[Index];
			return null;
		}
		public int GetIntervalCount()
		{
			if (compactintervals == null) return 0;
			return compactintervals.Count;
		}
		public long FullCollapsedLength { get { return fullComplexLength; } }
		/// <summary>
		/// Merges the given intervals into compactintervals and then assigns each one the running
		/// sum of the lengths before it. For example, [10,20) and [30,45) receive ComplexLength 0
		/// and 10, and the method returns 25. The input objects are mutated and may become list
		/// members themselves.
		/// </summary>
		public long Compact(List<TickInterval> intervals)
		{
			Compact(intervals, ref compactintervals);
			fullComplexLength = 0;
			foreach (var item in compactintervals) 
			{
				item.ComplexLength = fullComplexLength;
				fullComplexLength += item.Length;
			}
			return fullComplexLength;
		}
		/// <summary>
		/// Replaces the list with the gaps between its intervals from 0 up to TotalStop, and
		/// assumes the list is sorted. For example, [10,20) and [30,40) with TotalStop 50 become
		/// [0,10), [20,30) and [40,50), with ComplexLength values 0, 10 and 20.
		/// </summary>
		public void Invert(long TotalStop )
		{
			List<TickInterval> newintervals = new List<TickInterval>();
			long start = 0;
			long stop = 0;
			fullComplexLength = 0;
			if (compactintervals != null)
			{
				for (int i = 0; i < compactintervals.Count; i++)
				{
					stop = compactintervals[i].Start;
					if (stop > start)
					{
						TickInterval ti = new TickInterval(start, stop);
						ti.ComplexLength = fullComplexLength;
						fullComplexLength += ti.Length;
						newintervals.Add(ti);
					}
					start = compactintervals[i].Stop;
				}
			}
			if (start < TotalStop)
			{
				TickInterval ti = new TickInterval(start, TotalStop);
				ti.ComplexLength = fullComplexLength;
				newintervals.Add(ti);
			}
			compactintervals = newintervals;
		}
		/// <summary>
		/// Clones the current intervals so that the merge mutates copies. NewInterval itself enters
		/// the merge and may be modified.
		/// </summary>
		public void AddCompacted(TickInterval NewInterval)
		{
			List<TickInterval> newintervals = new List<TickInterval>();
			foreach (TickInterval i in compactintervals)
			{
				newintervals.Add((TickInterval)i.Clone());
			}
			newintervals.Add(NewInterval);
			this.Compact(newintervals);
		}
		
		/// <summary>
		/// Swaps reversed bounds, sorts by Start, clamps negative starts to 0 and drops intervals
		/// that end at or before 0. Each remaining interval is then widened into the first result
		/// it overlaps or touches within Threshold, or appended as a new result. For example,
		/// [0,5], [5,8] and [10,12] with Threshold 0 give [0,8] and [10,12]. Widening copies the
		/// matching expanded offset along with the bound.
		/// </summary>
		public static void Compact(List<TickInterval> intervals, ref List<TickInterval> resultintervals, int Threshold = 0)
		{
			if (resultintervals == null) resultintervals = new List<TickInterval>();
			else resultintervals.Clear();
			
			foreach (TickInterval i in intervals)
			{
				// The swap has to happen before sorting so that ordering uses each interval's
				// lower bound.
				if (i.Start > i.Stop)
				{
					long t = i.Start;
					i.Start = i.Stop;
					i.Stop = t;
				}
			}
			intervals.Sort();
			int nextindex = 0;
			foreach (TickInterval i in intervals)
			{
				if (i.Start < 0) i.Start = 0;
				if (i.Start > i.Stop)
				{
					long t = i.Start;
					i.Start = i.Stop;
					i.Stop = t;
				}
				if (i.Stop <= 0) continue;
				
				bool match = false;
				for (int j = nextindex; j < resultintervals.Count; j++)
				{
					TickInterval ii = resultintervals[j];
					// Results that end before the current start cannot match later, sorted inputs,
					// so the next scan starts further along.
					if (i.Start > ii.Stop) nextindex = j;
					if (i.IsOverlappedOrConnected(ii, Threshold))
					{
						if (i.Start < ii.Start) 
						{
							ii.Start = i.Start;
							ii.ExpandedOffsetStart = i.ExpandedOffsetStart;
						}
						if (i.Stop > ii.Stop) 
						{
							ii.Stop = i.Stop;
							ii.ExpandedOffsetStop = i.ExpandedOffsetStop;
						}
						if (ii.CollapsedState < i.CollapsedState) ii.CollapsedState = i.CollapsedState;
						match = true;
						break;
					}
				}

				if (match)
				{
					continue;
				}
				resultintervals.Add(i);
			}
		}
		/// <summary>
		/// Returns the interval with the greatest Start at or before the offset; that interval need
		/// not contain the offset.
		/// </summary>
		public TickInterval GetExact(long ExpandedOffset)
		{
			TickInterval ti = GetExpandedInterval(ExpandedOffset, true);
			return ti;
		}
		#endregion
		
		#region transformation
		/// <summary>
		/// Finds the interval by its collapsed start and adds back the removed lengths before it.
		/// For example, with [10,20) and [30,40), collapsed 25 lands on the second interval: the
		/// result is 25+10+10=45, or 35 when LeftInclusive is true, which places it inside that
		/// interval.
		/// </summary>
		public long GetExpandedOffset(long CollapsedOffset, bool LeftInclusive = false)
		{
			long ret = CollapsedOffset;
			int index = GetCollapsedIntervalIndex(CollapsedOffset);
			if (index != -1)
			{
				ret += compactintervals[index].ComplexLength;
				if (LeftInclusive == false)
					ret += compactintervals[index].Length;
			}
			return ret;
		}
		public long GetCollapsedOffset(long ExpandedOffset)
		{
			bool Swallowed = false;
			return GetCollapsedOffset(ExpandedOffset, ref Swallowed);
		}
		/// <summary>
		/// Subtracts all cut length before the interval, and also the whole interval when the
		/// offset is at or past its Stop. An offset inside the interval is clamped to the
		/// interval's collapsed start and flagged Swallowed. For example, with [10,20) and [30,40),
		/// expanded 35 gives 35-10-5=20, swallowed. PreventSelfSwallow stops an offset exactly at
		/// Start from being flagged.
		/// </summary>
		private long ExpandedToCollapsed(long ExpandedOffset, TickInterval interval, ref bool Swallowed, bool PreventSelfSwallow = false)
		{
			Swallowed = false;
			long col = ExpandedOffset;
			if (interval != null)
			{
				col -= interval.ComplexLength;
				if (ExpandedOffset >= interval.Stop) 
				{
					col -= interval.Length;
				}
				else
				{
					if (PreventSelfSwallow)
					{
						if (ExpandedOffset > interval.Start)
						{
							Swallowed = true; col -= ExpandedOffset - interval.Start;
						}
					}
					else
					{
						if (ExpandedOffset >= interval.Start)
						{
							Swallowed = true; col -= ExpandedOffset - interval.Start;
						}
					}
				}
			}
			return col;
		}
		public long GetCollapsedOffset(long ExpandedOffset, ref bool Swallowed, bool PreventSelfSwallow = false)
		{
			TickInterval ti = GetExpandedInterval(ExpandedOffset, true);
			return ExpandedToCollapsed(ExpandedOffset, ti, ref Swallowed, PreventSelfSwallow);
		}
		/// <summary>
		/// Searches only within the StartIndex to StopIndex window and advances StartIndex to each
		/// hit, so ascending spans processed in turn narrow later searches. The stop offset reuses
		/// the start's interval if it lies before the next interval's Start; otherwise it searches
		/// again. Swallowed is set only when both ends fall in cut intervals and collapse to the
		/// same offset.
		/// </summary>
		public void UpdateCollapsedOffsets(TickIntervalSimple sinterval, ref int StartIndex, ref int StopIndex, ref bool Swallowed)
		{
			TickInterval ti = null;
			TickInterval ti1 = null;
			bool s = false;
			int index = GetExpandedIntervalIndex(sinterval.ExpandedOffsetStart, StartIndex, StopIndex, true);
			if (index != -1)
			{
				int ii = index + 1;
				if (ii < compactintervals.Count) ti = compactintervals[ii];
				ti1 = compactintervals[index];
				StartIndex = index;
			}
			sinterval.CollapsedOffsetStart = ExpandedToCollapsed(sinterval.ExpandedOffsetStart, ti1, ref s);
			bool s1 = false;
			if (ti != null)
			{
				if (sinterval.ExpandedOffsetStop < ti.Start)
				{
					
				}
				else ti1 = null;
			}
			else ti1 = null;
			if (ti1 == null)
			{
				index = GetExpandedIntervalIndex(sinterval.ExpandedOffsetStop, StartIndex, StopIndex, true);
				if (index != -1)
				{
					ti1 = compactintervals[index];
					StartIndex = index;
				}
			}
			sinterval.CollapsedOffsetStop = ExpandedToCollapsed(sinterval.ExpandedOffsetStop, ti1, ref s1);

			Swallowed = s&&s1&&(sinterval.CollapsedOffsetStart == sinterval.CollapsedOffsetStop)? true : false;
		}
		
		/// <summary>
		/// The lookup skips an interval that starts exactly at the offset, so such an offset maps
		/// past the previous interval instead. For example, with [10,20) and [30,40), offset 30
		/// gives 30-10=20, not swallowed. Swallowed requires the offset to lie strictly inside the
		/// interval.
		/// </summary>
		public long GetRightEdgeCollapsedOffset(long ExpandedOffset, ref bool Swallowed)
		{
			Swallowed = false;
			long col = ExpandedOffset;
			TickInterval ti = GetExpandedInterval(ExpandedOffset, false);
			if (ti != null)
			{
				col -= ti.ComplexLength;
				if (ExpandedOffset > ti.Stop) 
				{
					col -= ti.Length;
				}
				else
				{
					if (ExpandedOffset > ti.Start)
					{
						Swallowed = ExpandedOffset < ti.Stop; col -= ExpandedOffset - ti.Start;
					}
				}
			}
			return col;
		}
		public long GetLeftEdgeCollapsedOffset(long ExpandedOffset, ref bool Swallowed)
		{
			return GetCollapsedOffset(ExpandedOffset, ref Swallowed);
		}
		#endregion
		#region process routines
		/// <summary>
		/// If the offset lies inside an interval, returns that interval's Stop; otherwise returns
		/// the offset unchanged.
		/// </summary>
		public long GetFirstOpen(long ExpandedOffset)
		{
			int index = GetExpandedIntervalIndex(ExpandedOffset, true);
			if (index != -1)
			{
				TickInterval ti = compactintervals[index];
				if ((ti.Start <= ExpandedOffset) && (ExpandedOffset < ti.Stop))
				{
					return ti.Stop;
				}
			}
			return ExpandedOffset;
		}
		
		/// <summary>
		/// Returns the offset itself when it lies inside an interval. Otherwise it returns the next
		/// interval's Start, or -1 when none follows. A -1 index from the search makes the next
		/// index 0.
		/// </summary>
		public long GetFirstHidden(long ExpandedOffset)
		{
			int index = GetExpandedIntervalIndex(ExpandedOffset, true);
			if (index != -1)
			{
				TickInterval ti = compactintervals[index];
				if ((ti.Start <= ExpandedOffset) && (ExpandedOffset < ti.Stop))
				{
					return ExpandedOffset;
				}
			}
			int ii = index + 1;
			if (ii < compactintervals.Count)
			{
				return compactintervals[ii].Start;
			}
			return -1;
		}
		#endregion
		#region interval search in sorted interval list
		/// <summary>
		/// Starts at the middle and moves by a step that halves down to 1. It stops at the interval
		/// whose Start is at or below the offset while the next Start is above it, and gives -1
		/// when the offset precedes the first interval. For example, with starts 0, 10, 20 and 30,
		/// offset 25 stops at index 2 on the first check. With StartMatchEnabled false, an exact
		/// Start match returns the preceding index.
		/// </summary>
		public int GetExpandedIntervalIndex(long ExpandedOffset, bool StartMatchEnabled)
		{
			if (compactintervals.Count == 0) return -1;
			int step = compactintervals.Count/2;
			if (step == 0) step = 1;
			int index = compactintervals.Count/2;
			while (true)
			{
				if (ExpandedOffset < compactintervals[index].Start)
				{
					if (step > 1) step/=2;
					index -= step;
					if (index == -1) break;
				}
				else
				{
					int ii = index + 1;
					if (ii == compactintervals.Count) break;
					if (ExpandedOffset < compactintervals[ii].Start) break;
					if (step > 1) step/=2;
					index += step;
				}
			}
			if (index != -1)
			{
				if (!StartMatchEnabled)
				{
					if (compactintervals[index].Start == ExpandedOffset)
					{
						int rt = index - 1;
						if (rt >= 0)
						return rt;
						else return -1;
					}
				}
				return index;
			}
			return -1;
		}
		
		/// <summary>
		/// The same search limited to indices from StartIndex up to but excluding StopIndex; an
		/// empty window returns -1.
		/// </summary>
		public int GetExpandedIntervalIndex(long ExpandedOffset, int StartIndex, int StopIndex, bool StartMatchEnabled)
		{
			int lenght = StopIndex - StartIndex;
			if (lenght <= 0) return -1;
			int step = lenght/2;
			if (step == 0) step = 1;
			int index = lenght/2 + StartIndex;
			while (true)
			{
				if (ExpandedOffset < compactintervals[index].Start)
				{
					if (step > 1) step/=2;
					index -= step;
					if (index < StartIndex) break;
				}
				else
				{
					int ii = index + 1;
					if (ii >= StopIndex) break;
					if (ExpandedOffset < compactintervals[ii].Start) break;
					if (step > 1) step/=2;
					index += step;
				}
			}
			if (index != -1)
			{
				if (!StartMatchEnabled)
				{
					if (compactintervals[index].Start == ExpandedOffset)
					{
						int rt = index - 1;
						if (rt >= 0)
						return rt;
						else return -1;
					}
				}
				return index;
			}
			return -1;
		}
		
		private TickInterval GetExpandedInterval(long ExpandedOffset, bool StartMatchEnabled)
		{
			int index = GetExpandedIntervalIndex(ExpandedOffset, StartMatchEnabled);
			if (index != -1) return compactintervals[index];
			return null;
		}
		/// <summary>
		/// The same stepping search, run on each interval's collapsed start, Start minus
		/// ComplexLength. It returns -1 when the offset precedes the first one.
		/// </summary>
		public int GetCollapsedIntervalIndex(long CollapsedOffset)
		{
			if (compactintervals.Count == 0) return -1;
			int step = compactintervals.Count/2;
			if (step == 0) step = 1;
			int index = compactintervals.Count/2;
			while (true)
			{
				long cs = compactintervals[index].Start - compactintervals[index].ComplexLength;
				if (CollapsedOffset < cs)
				{
					if (step > 1) step/=2;
					index -= step;
					if (index == -1) break;
				}
				else
				{
					int ii = index + 1;
					if (ii == compactintervals.Count) break;
					long cs1 = compactintervals[ii].Start - compactintervals[ii].ComplexLength;
					if (CollapsedOffset < cs1) break;
					if (step > 1) step/=2;
					index += step;
				}
			}
			
			return index;
		}
		#endregion
		public override string ToString()
		{
			string str = "";
			foreach (TickInterval ti in compactintervals) {str += ti.ToString() +"\n";}
			return str;
		}
		#region IEnumerable
		public System.Collections.IEnumerator GetEnumerator()
		{
			return ((System.Collections.IEnumerable)(compactintervals)).GetEnumerator();
		}
		#endregion

		
		public int Count
		{
			get 
			{
				if (compactintervals != null)
					return compactintervals.Count;
				return 0;
			}
		}
		
		public TickInterval this[int Index]
		{
			get 
			{
				if (compactintervals != null)
					return compactintervals[Index];
				return null;
			}
		}
		/// <summary>
		/// Deep-copies the interval list so that later Compact or Invert calls on either object
		/// leave the other unchanged.
		/// </summary>
		public object Clone()
		{
			TickIntervalList st = this.MemberwiseClone() as TickIntervalList;
			if (this.compactintervals != null)
			{
				st.compactintervals = new List<TickInterval>();
				foreach (TickInterval i in this.compactintervals)
				{
					TickInterval ii = i.Clone() as TickInterval;
					st.compactintervals.Add(ii);
				}
			}
			else
				st.compactintervals = null;
			return st;
		}
		
	}

	/// <summary>
	/// UpdateCollapsedOffsets fills the collapsed offsets, which are not serialized. Contains
	/// treats them as a half-open range that includes the start but not the stop.
	/// </summary>
	[Serializable]
	public class TickIntervalSimple : TickIntervalBase
	{
		[System.Xml.Serialization.XmlIgnore]
    	public long CollapsedOffsetStart = 0;
    	[System.Xml.Serialization.XmlIgnore]
    	public long CollapsedOffsetStop = 0;
    	public TickIntervalSimple():base()
    	{
    	}
		public TickInterval GetCollapsedInterval()
		{
			return new TickInterval(this.CollapsedOffsetStart, this.CollapsedOffsetStop);
		}
    	public bool Contains(long CollapsedOffset)
    	{
    		return ((CollapsedOffset >= CollapsedOffsetStart) && (CollapsedOffset < CollapsedOffsetStop));
    	}
	}
}
