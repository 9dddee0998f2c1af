/*
 * Holds a list of trace positions shared by the traced banks of one group, each position pairing
 * an expanded and a collapsed sample offset. Banks append positions through AddDataElement.
 * Lookups map a collapsed offset to an element index by linear or binary search, and Transform
 * recomputes collapsed offsets from expanded ones. PartialStartIndex keeps the index recorded by
 * the first UpdatePartialStartIndex call.
 */
using Ralvidor.CommonData;
using System.Collections.Generic;
using System.Text;

namespace Ralvidor.ObsaNor
{
    public class DataBankTracer : DataBankBase
    {
        public int TracerGroupID;
        public long DefaultOffsetInc;
        public List<DataElementTrace> DataElementList;

        /// <summary>
        /// Counter used by ReassignTracers to number the banks sharing this tracer.
        /// </summary>
        public int TraceUseIndex = -1;
        public int? PartialStartIndex;

        public DataBankTracer(int TracerGroupID)
        {
            this.TracerGroupID = TracerGroupID;
        }

        #region "Elements"
        /// <summary>
        /// Reading the count creates the list if needed.
        /// </summary>
        public int DataElementCount
        {
            get
            {
                if (DataElementList == null)
                {
                    DataElementList = new List<DataElementTrace>();
                }

                return DataElementList.Count;
            }
        }

        public void ClearDataElements()
        {
            DataElementList = null;
        }

        public void AddDataElement(DataElementTrace e)
        {
            if (this.DataElementList == null)
            {
                this.DataElementList = new List<DataElementTrace>();
            }

            this.DataElementList.Add(e);
        }

        /// <summary>
        /// No null or range check.
        /// </summary>
        public DataElementTrace GetDataElement(int Index)
        {
            return DataElementList[Index];
        }

        /// <summary>
        /// Scans linearly for the last element whose collapsed offset is at most CollapsedOffset,
        /// assuming ascending offsets. Returns 0 for a non-positive offset or when the first
        /// element is already past it. Example: offsets 0, 10, 20 and a query of 15 give 1.
        /// </summary>
        public int GetDataElementIndex(long CollapsedOffset)
        {
            int result = 0;
            if (CollapsedOffset > 0)
            {
                for (int i = 0; i < this.DataElementList.Count; i++)
                {
                    DataElementTrace elem = this.DataElementList[i];
                    if (elem.CollapsedOffset > CollapsedOffset)
                    {
                        break;
                    }
                    result = i;
                }
            }
            return result;
        }

        public DataElementTrace GetFirstDataElement()
        {
            if ((this.DataElementList != null) && (this.DataElementList.Count > 0))
            {
                return this.DataElementList[0];
            }
            return null;
        }

        public DataElementTrace GetLastDataElement()
        {
            if ((this.DataElementList != null) && (this.DataElementList.Count > 0))
            {
                return this.DataElementList[this.DataElementList.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// Returns Count - 1, so -1 for an empty list, but 0 when there is no list.
        /// </summary>
        public int GetLastDataElementIndex()
        {
            if (this.DataElementList != null)
            {
                return this.DataElementList.Count - 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Binary search with a halving step for the last element whose collapsed offset is at most
        /// CollapsedOffset; offsets must be ascending. Example: with offsets 0, 10, ..., 70 and a
        /// query of 25, the search starts at i = 4 (40), steps to 2, and stops there because 20
        /// &lt;= 25 &lt; 30. An offset before the first element gives 0, and an empty list gives
        /// -1.
        /// </summary>
        public int GetFastDataElementIndex(long CollapsedOffset)
        {
            //Binary search
            int step = this.DataElementList.Count / 2;
            if (step == 0) { step = 1; }

            if (this.DataElementList.Count == 0)
            {
                return -1;
            }

            if (CollapsedOffset < this.DataElementList[0].CollapsedOffset)
            {
                return 0;
            }

            int i = this.DataElementList.Count / 2;
            while (true)
            {
                if (CollapsedOffset < this.DataElementList[i].CollapsedOffset)
                {
                    if (step > 1)
                    {
                        step /= 2;
                    }
                    i -= step;
                    if (i == -1)
                    {
                        break;
                    }
                }
                else if (((i + 1) == this.DataElementList.Count) || (CollapsedOffset < this.DataElementList[i + 1].CollapsedOffset))
                {
                    break;
                }
                else
                {
                    if (step > 1)
                    {
                        step /= 2;
                    }
                    i += step;
                }
            }

            if (i >= 0 && i < this.DataElementList.Count)
            {
                return i;
            }
            return -1;
        }

        /// <summary>
        /// Set once to the last index; later calls keep the earlier value.
        /// </summary>
        public void UpdatePartialStartIndex()
        {
            if (!PartialStartIndex.HasValue)
            {
                PartialStartIndex = DataElementCount - 1;
            }
        }

        /// <summary>
        /// Rewrites each element's collapsed offset from its expanded one. Outside inputting mode
        /// it goes through the session's exclusion list, which must then be non-null; while
        /// inputting it is a plain copy. Returns false only for a null or empty list.
        /// </summary>
        public bool Transform(Session session)
        {
            if ((this.DataElementList != null) && (this.DataElementList.Count > 0))
            {
                foreach (DataElementTrace elem in this.DataElementList)
                {
                    if (!session.Parameters.Inputing)
                    { //expanded mode
                        elem.CollapsedOffset = session.Depository.ExcludeIntervalList.GetCollapsedOffset(elem.ExpandedOffset);
                    }
                    else
                    {
                        elem.CollapsedOffset = elem.ExpandedOffset;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region "Overrides"
        /// <summary>
        /// Shows the hash code, the group ID in hex and the use index.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("TRACER ");
            sb.Append(" [" + this.GetHashCode().ToString("X8") + "]");
            sb.Append(" ID:" + this.TracerGroupID.ToString("X8"));
            sb.Append(" UI:" + this.TraceUseIndex.ToString());

            return sb.ToString();
        }
        #endregion
    }
}
