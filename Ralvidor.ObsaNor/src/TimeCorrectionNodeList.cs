/*
 * Keeps an ordered list of time nodes and converts between tick positions and times. Each node
 * pairs an input tick position and a recording tick position with an absolute time and a corrected
 * time. A lookup scans from the start for the last node whose key does not exceed the query, takes
 * the next node as the right neighbour, and interpolates linearly between the two. When only one
 * usable neighbour exists, it extrapolates from that node using a tick length of
 * 1000/SamplingFrequency ms. Each scan stops at the first larger key, so the list must be sorted
 * ascending by the key in use. SamplingFrequency is set only by Validate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using MS = Ralvidor.Essentials;

namespace Ralvidor.ObsaNor
{
    /// <summary>
    /// Представляет список синхронизации времени
    /// List of time synchronization nodes 
    /// </summary>
    public class TimeCorrectionNodeList<T> : System.Collections.Generic.IEnumerable<T>, System.ICloneable
        where T : TimeNode
    {
        /// <summary>
        /// Валидация узлов
        /// </summary>        
        public void Validate(int SamplingFrequency)
        {
            // Only this method sets SamplingFrequency; it also makes sure the list exists, so
            // later indexing does not meet null.
            this.SamplingFrequency = SamplingFrequency;
            if (_internal_items == null)
            {
                _internal_items = new List<T>();
            }
        }

        /// <summary>
        /// Public so that XmlSerializer writes the nodes as repeated Item elements; most members
        /// treat a null list as empty.
        /// </summary>
        [XmlElement(ElementName = "Item")]
        public List<T> _internal_items = null;
        /// <summary>
        /// Samples per second. It is private and so not serialized, which means Validate must set
        /// it again after loading; until then it is 0.
        /// </summary>
        int SamplingFrequency;

        public void Remove(List<T> list)
        {
            if ((this._internal_items != null) && (list != null))
            {
                foreach (T item in list)
                {
                    // List.Remove deletes the first element equal to each item, by reference
                    // unless T overrides Equals, and items that are not present are ignored.
                    this._internal_items.Remove(item);
                }
            }
        }

        /// проверка: если IEnumerable элементов не был создан, то создать новый
        /// validating: if IEnumerable is not created then create new one
        private void CheckItems()
        {
            if (_internal_items == null)
            {
                _internal_items = new List<T>();
            }
        }

        /// <summary>
        /// Returns null when the list was never created, but an out-of-range index on an existing
        /// list throws; without a list, the setter does nothing.
        /// </summary>
        public T this[int index]
        {
            get
            {
                if (_internal_items != null)
                {
                    return _internal_items[index];
                }

                return null;
            }
            set
            {
                if (_internal_items != null)
                {
                    _internal_items[index] = value;
                }
            }
        }

        public TimeNode GetItem(int Index)
        {
            if (_internal_items == null)
            {
                return null;
            }

            return _internal_items[Index] as TimeNode;
        }

        /// <summary>
        /// Определить длину интервала в миллисекундах для одного тика дискретизации
        /// </summary>
        public double GetTickTime()
        {
            // Example: at 500 Hz one tick lasts 1000/500 = 2 ms. A frequency of 0 gives positive
            // infinity rather than an exception.
            return 1000d / this.SamplingFrequency;
        }

        public void Add(T item)
        {
            // Add and Insert do not keep the ascending order that the lookups rely on; the caller
            // must place nodes in order or call Sort.
            CheckItems();
            _internal_items.Add(item);
        }

        public void Insert(int Index, T item)
        {
            CheckItems();
            _internal_items.Insert(Index, item);
        }

        public bool Any()
        {
            if (_internal_items == null)
            {
                return false;
            }

            return _internal_items.Any();
        }


        public void Clear()
        {
            CheckItems();
            _internal_items.Clear();
        }

        public void Sort()
        {
            // Uses the default comparer for T; unlike Add, it does not create the list first.
            _internal_items.Sort();
        }

        [XmlIgnore]
        public int Count
        {
            get
            {
                if (_internal_items != null)
                {
                    return _internal_items.Count;
                }

                return 0;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            if (_internal_items != null)
            {
                return _internal_items.GetEnumerator();
            }

            // Returns an empty enumerator, so a foreach over a list that was never created does
            // nothing.
            return Enumerable.Empty<T>().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            if (_internal_items != null)
            {
                return _internal_items.GetEnumerator();
            }

            return Enumerable.Empty<T>().GetEnumerator();
        }

        #region Calculation Functions
        private static double GetTime(long Tick, long Ticks1, long Ticks2, long TimeTicks1, long TimeTicks2)
        {
            long ticksDif = Ticks2 - Ticks1;
            // Two nodes at the same tick position give 0, which the DateTime overload turns into
            // new DateTime(0), that is DateTime.MinValue.
            if (ticksDif == 0)
            {
                return 0;
            }
            else
            {
                // Linear interpolation in integer arithmetic. For example, tick 150 between nodes
                // at 100 and 200 with times 1000 and 3000 gives 50*2000/100+1000 = 2000. The
                // product is formed in decimal so large DateTime tick spans do not overflow.
                return (long)((decimal)(Tick - Ticks1) * (TimeTicks2 - TimeTicks1) / ticksDif) + TimeTicks1;
            }
        }

        private static DateTime GetTime(long Tick, long Ticks1, long Ticks2, DateTime Time1, DateTime Time2)
        {
            return new DateTime((long)GetTime(Tick, Ticks1, Ticks2, Time1.Ticks, Time2.Ticks));
        }

        /// <summary>
        /// Inverse of GetTime: maps a time in DateTime ticks to a tick position by linear
        /// interpolation, and the result is converted to long by CommonProc.CeilUp. Example: time
        /// 2000 between node times 1000 and 3000 at positions 100 and 200 gives 1000*100/2000+100 =
        /// 150. Equal node times give 0.
        /// </summary>
        private static long GetOffset(long TimeTicks, long Ticks1, long Ticks2, long TimeTicks1, long TimeTicks2)
        {
            long timeDif = TimeTicks2 - TimeTicks1;
            if (timeDif == 0)
            {
                return 0;
            }
            
            double relative = (double)(TimeTicks - TimeTicks1) * (Ticks2 - Ticks1) / timeDif + Ticks1;
            return CommonProc.CeilUp(relative);
        }
        #endregion


        /// <summary>
        /// Returns the index of the last node whose CorrectedTime is not after the query, or -1 if
        /// the list is empty or its first node is already later. Example: corrected times 10:00,
        /// 10:05 and 10:10 with a query of 10:07 give index 1.
        /// </summary>
        public int GetItemIndex_ForCorrectedTime(DateTime CorrectedTime)
        {
            int Result = -1;

            if (_internal_items != null)
            {
                for (int i = 0; i < _internal_items.Count; i++)
                {
                    if (_internal_items[i].CorrectedTime > CorrectedTime)
                    {
                        break;
                    }

                    if (_internal_items[i].CorrectedTime <= CorrectedTime)
                    {
                        Result = i;
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Same scan as the corrected-time search, keyed on InputTicks.
        /// </summary>
        public int GetItemIndex_ForInputTicks(long Input_Ticks)
        {
            int Result = -1;

            if (_internal_items != null)
            {
                for (int i = 0; i < _internal_items.Count; i++)
                {
                    if (_internal_items[i].InputTicks > Input_Ticks)
                    {
                        break;
                    }

                    if (_internal_items[i].InputTicks <= Input_Ticks)
                    {
                        Result = i;
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Same scan keyed on RecTicks; in this class only GetAbsoluteTime_ForRecOffset calls it.
        /// </summary>
        private int GetItemIndex_ForTicks(long Ticks)
        {
            int Result = -1;

            if (_internal_items != null)
            {
                for (int i = 0; i < _internal_items.Count; i++)
                {
                    if (_internal_items[i].RecTicks > Ticks)
                    {
                        break;
                    }

                    if (_internal_items[i].RecTicks <= Ticks)
                    {
                        Result = i;
                    }
                }
            }

            return Result;
        }

        public DateTime GetAbsoluteTime_ForInputOffset(long Input_Ticks)
        {
            // The value is searched as a long, so input positions above int.MaxValue select the
            // right node.
            int Index_left = GetItemIndex_ForInputTicks(Input_Ticks);
            // A neighbour whose absolute time is DateTime.MinValue counts as missing, and the
            // right neighbour is also dropped when its NeedSearchForEstablishTime flag is set.
            TimeNode Node_left = null;
            // When the search returns -1 there is no left node and index 0 becomes the right
            // neighbour, so positions before the first node are extrapolated backward from it.
            if (Index_left >= 0 && Index_left < _internal_items.Count)
            {
                Node_left = _internal_items[Index_left] as TimeNode;
                if (Node_left.GetTime(kind) == DateTime.MinValue)
                {
                    Node_left = null;
                }
            }
            TimeNode Node_right = null;
            if (Index_left + 1 >= 0 && Index_left + 1 < Count)
            {
                Node_right = _internal_items[Index_left + 1] as TimeNode;
                if (Node_right.GetTime(kind) == DateTime.MinValue)
                {
                    Node_right = null;
                }
                if (Node_right != null && (uint)(Node_right.Flags & TimeNodeFlags.NeedSearchForEstablishTime) > 0)
                {
                    Node_right = null;
                }
            }
            //
            if (Node_left == null && Node_right != null)
            {
                long deltaTicks = Node_right.InputTicks - Input_Ticks;
                DateTime time = Node_right.GetTime(kind);
                double ms = deltaTicks * this.GetTickTime();
                if (ms != 0)
                {
                    return time.AddMilliseconds(-ms);
                }
                else
                {
                    return time;
                }
            }
            else
            {
                // With only a left node, the result steps forward from its time by the tick
                // distance times the tick length.
                if (Node_left != null && Node_right == null)
                {
                    long deltaTicks = Input_Ticks - Node_left.InputTicks;
                    DateTime time = Node_left.GetTime(kind);
                    double ms = deltaTicks * this.GetTickTime();
                    if (ms != 0)
                    {
                        return time.AddMilliseconds(ms);
                    }
                    else
                    {
                        return time;
                    }
                }
                else
                {
                    if (Node_left == null && Node_right == null)
                    {
                        // DateTime.MinValue signals that no usable node exists, for example when
                        // the list is empty.
                        return DateTime.MinValue;
                    }
                    else
                    {
                        // With both nodes, the result interpolates between their absolute times by
                        // input position; a query past the last node never reaches here, because
                        // it then has no right neighbour.
                        return GetTime(Input_Ticks, Node_left.InputTicks, Node_right.InputTicks, Node_left.GetTime(kind), Node_right.GetTime(kind));
                    }
                }
            }
        }

        public DateTime GetAbsoluteTime_ForRecOffset(long RecTicks)
        {
            // Same lookup as the input-position version, but keyed on RecTicks.
            int Index_left = GetItemIndex_ForTicks(RecTicks);
            TimeNode Node_left = null;
            if (Index_left >= 0 && Index_left < _internal_items.Count)
            {
                Node_left = _internal_items[Index_left] as TimeNode;
                if (Node_left.GetTime(kind) == DateTime.MinValue)
                {
                    Node_left = null;
                }
            }
            TimeNode Node_right = null;
            if (Index_left + 1 >= 0 && Index_left + 1 < Count)
            {
                Node_right = _internal_items[Index_left + 1] as TimeNode;
                if (Node_right.GetTime(kind) == DateTime.MinValue)
                {
                    Node_right = null;
                }
                if (Node_right != null && (uint)(Node_right.Flags & TimeNodeFlags.NeedSearchForEstablishTime) > 0)
                {
                    Node_right = null;
                }
            }
            //
            if (Node_left == null && Node_right != null)
            {
                // Backward extrapolation as in the input-position version, measured in RecTicks.
                long deltaTicks = Node_right.RecTicks - RecTicks;
                DateTime time = Node_right.GetTime(kind);
                double ms = deltaTicks * this.GetTickTime();
                if (ms != 0)
                {
                    return time.AddMilliseconds(-ms);
                }
                else
                {
                    return time;
                }
            }
            else if (Node_left != null && Node_right == null)
            {
                long deltaTicks = RecTicks - Node_left.RecTicks;
                DateTime time = Node_left.GetTime(kind);
                double ms = deltaTicks * this.GetTickTime();
                if (ms != 0 && ms != double.NaN)
                {
                    return time.AddMilliseconds(ms);
                }
                else
                {
                    return time;
                }
            }
            else if (Node_left == null && Node_right == null)
            {
                return DateTime.MinValue;                
            }
            else
            {
                // Interpolates absolute time by RecTicks, so the nodes' InputTicks play no part in
                // this conversion.
                return GetTime(RecTicks, Node_left.RecTicks, Node_right.RecTicks, Node_left.GetTime(kind), Node_right.GetTime(kind));
            }
        }

        public void ShowNodes()
        {
            if (_internal_items != null)
              foreach (T item in _internal_items)
              {
              }
        }

        public long GetOffset_ForRecTicks(DateTime TargetTime)
        {
            // The search and the interpolation below both use CorrectedTime of the same nodes.
            int Index_left = GetItemIndex_ForCorrectedTime(TargetTime);
            TimeNode Node_left = null;
            if (Index_left >= 0 && Index_left < _internal_items.Count)
            {
                Node_left = _internal_items[Index_left] as TimeNode;
                // Nodes are discarded by their absolute time, while the search and the arithmetic
                // in this method use CorrectedTime.
                if (Node_left.GetTime(kind) == DateTime.MinValue)
                {
                    Node_left = null;
                }
            }
            TimeNode Node_right = null;
            if (Index_left + 1 >= 0 && Index_left + 1 < Count)
            {
                Node_right = _internal_items[Index_left + 1] as TimeNode;
                if (Node_right.GetTime(kind) == DateTime.MinValue)
                {
                    Node_right = null;
                }
                if (Node_right != null && (uint)(Node_right.Flags & TimeNodeFlags.NeedSearchForEstablishTime) > 0)
                {
                    Node_right = null;
                }
            }
            //
            if (Node_left == null && Node_right != null)
            {
                // The time gap is converted to ticks and subtracted. Example: at 2 ms per tick, a
                // target 100 ms before a node at RecTicks 5000 gives 5000 - 50 = 4950; the cast
                // truncates toward zero.
                TimeSpan ts = Node_right.CorrectedTime - TargetTime;
                return (long)(Node_right.RecTicks - ts.TotalMilliseconds / this.GetTickTime());
            }
            else if (Node_left != null && Node_right == null)
            {
                TimeSpan ts = TargetTime - Node_left.CorrectedTime;
                return (long)(Node_left.RecTicks + ts.TotalMilliseconds / this.GetTickTime());
            }
            else if (Node_left == null && Node_right == null)
            {
                // Int64.MaxValue signals that no position could be derived.
                return Int64.MaxValue;
            }
            else
            {
                // With both nodes, the result is inverse interpolation on DateTime ticks through
                // GetOffset.
                return GetOffset(TargetTime.Ticks, Node_left.RecTicks, Node_right.RecTicks, Node_left.CorrectedTime.Ticks, Node_right.CorrectedTime.Ticks);
            }
        }

        /// <summary>
        /// Same as GetOffset_ForRecTicks, but returns an input tick position by interpolating
        /// InputTicks between the nodes found by CorrectedTime.
        /// </summary>
        public long GetOffset_ForInputTicks(DateTime TargetTime)
        {
            int Index_left = GetItemIndex_ForCorrectedTime(TargetTime);
            TimeNode Node_left = null;
            if (Index_left >= 0 && Index_left < _internal_items.Count)
            {
                Node_left = _internal_items[Index_left] as TimeNode;
                if (Node_left.GetTime(kind) == DateTime.MinValue)
                {
                    Node_left = null;
                }
            }
            TimeNode Node_right = null;
            if (Index_left + 1 >= 0 && Index_left + 1 < Count)
            {
                Node_right = _internal_items[Index_left + 1] as TimeNode;
                if (Node_right.GetTime(kind) == DateTime.MinValue)
                {
                    Node_right = null;
                }
                if (Node_right != null && (uint)(Node_right.Flags & TimeNodeFlags.NeedSearchForEstablishTime) > 0)
                {
                    Node_right = null;
                }
            }
            //
            if (Node_left == null && Node_right != null)
            {
                TimeSpan ts = Node_right.CorrectedTime - TargetTime;
                return (long)(Node_right.InputTicks - ts.TotalMilliseconds / this.GetTickTime());
            }
            else if (Node_left != null && Node_right == null)
            {
                TimeSpan ts = TargetTime - Node_left.CorrectedTime;
                return (long)(Node_left.InputTicks + ts.TotalMilliseconds / GetTickTime());
            }
            else if (Node_left == null && Node_right == null)
            {
                return Int64.MaxValue;
            }
            else
            {
                return GetOffset(TargetTime.Ticks, Node_left.InputTicks, Node_right.InputTicks, Node_left.CorrectedTime.Ticks, Node_right.CorrectedTime.Ticks);
            }
        }
        #region ICloneable Members

        public object Clone()
        {
            // MemberwiseClone carries SamplingFrequency over. The node list is rebuilt from each
            // node's own Clone so that the copy can be edited independently, and a null list stays
            // null.
            TimeCorrectionNodeList<T> Result = this.MemberwiseClone() as TimeCorrectionNodeList<T>;
            if (_internal_items != null)
            {
                Result._internal_items = new List<T>();
                foreach (T item in this._internal_items)
                {
                    Result._internal_items.Add(item.Clone() as T);
                }
            }
            else
            {
                Result._internal_items = null;
            }
            return Result;
        }
        #endregion
        /// <summary>
        /// Every conversion checks the absolute time of the nodes.
        /// </summary>
        private const TimeKind kind = TimeKind.Absolute;
    }
}
