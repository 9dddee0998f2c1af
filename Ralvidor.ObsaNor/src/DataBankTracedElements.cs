/*
 * Base class for banks whose elements are positioned by a shared tracer. Its element methods are
 * no-op defaults returning 0 or null, which DataBankElements overrides. The tracing fields link a
 * bank to a DataBankTracer. The bank with TraceUseIndex 0 is the one that appends trace positions
 * in CheckTracer or extends them in ExtendTracer, once the tracer is marked recalculated.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System;
using System.Linq;
using System.Text;

namespace Ralvidor.ObsaNor
{
    public class DataBankTracedElements : DataBankGeneric
    {
        #region "Constructor"
        public DataBankTracedElements(TrendKind Kind)
            : base(Kind)
        {
        }
        #endregion

        #region "Elements"
        public virtual int DataElementCount
        {
            get
            {
                return 0;
            }
        }

        public virtual void ClearDataElements()
        {
        }

        public virtual void AddDataElement(DataElementBase e)
        {
        }

        public virtual DataElementBase CreateDataElement()
        {
            return null;
        }

        public virtual DataElementBase GetDataElement(int Index)
        {
            return null;
        }

        public virtual DataElementBase GetLastDataElement()
        {
            return null;
        }

        public int ValuesArrayLength
        {
            get;
            protected set;
        }

        /// <summary>
        /// Sets the length used when new elements are created; existing elements keep their size.
        /// </summary>
        public virtual void SetArrayLength(int ValuesArrayLength)
        {
            this.ValuesArrayLength = ValuesArrayLength;
        }

        /// <summary>
        /// Decides from the first element only, so an empty bank reports false.
        /// </summary>
        public virtual bool IsArrayedElements()
        {
            DataElementBase elem = this.GetDataElement(0);
            if ((elem != null) && (elem is DataElementArray))
            {
                return true;
            }
            return false;
        }

        public virtual void TransferElements(DataBankTracedElements otherbank, ref long StartOffset)
        {
        }
        #endregion

        #region "Transform"
        /// <summary>
        /// Default result when a derived bank does not override it.
        /// </summary>
        public virtual TrendErrorState TransformValues(TrendSlotLayout slotLayout, long TotalSamples, Session session)
        {
            return TrendErrorState.WrongPrerequisite;
        }

        #endregion

        #region "Statistics"

        /// <summary>
        /// NoStats skips everything, and ExStats also updates sums. The value count goes up by one
        /// per element, whatever its array length, and negativity is checked on the running
        /// minimum.
        /// </summary>
        public virtual void UpdateElementStats(DataElementBase elem, UpdateStatsMode StatsMode, int MasterElementIndex = -1)
        {
            if (StatsMode != UpdateStatsMode.NoStats)
            {
                if (this.Stats == null)
                {
                    this.Stats = new DataStats();
                }
                elem.UpdateStatsEx(this.Stats, StatsMode == UpdateStatsMode.ExStats, MasterElementIndex);

                this.Stats.IncValueCount();
                this.Stats.CheckNegative(this.Stats.ValueMin);
            }
        }
        #endregion

        #region "Tracing"
        public DataBankTracer Tracer;
        public int TracerGroupID;
        /// <summary>
        /// Set by ReassignTracers: 0 marks the bank that writes into the shared tracer, and -1
        /// means unassigned.
        /// </summary>
        public int TraceUseIndex = -1;

        /// <summary>
        /// Appends one trace position for Offset, but only when this bank owns the tracer and the
        /// tracer is recalculated; returns true only then. Outside inputting mode with an exclusion
        /// list, Offset is mapped to an expanded offset and back to a collapsed one; otherwise both
        /// offsets equal Offset.
        /// </summary>
        public bool CheckTracer(Session session, long Offset)
        {
            bool result = false;
            if ((this.TraceUseIndex == 0) && (this.Tracer != null))
            {
                if (this.Tracer.Recalculated)
                {
                    long xOffset = Offset;
                    long coffset = Offset;
                    if (!session.Parameters.Inputing)
                    { //expanded mode
                        if (session.Depository.ExcludeIntervalList != null)
                        {
                            xOffset = session.Depository.ExcludeIntervalList.GetExpandedOffset(Offset, false);
                            coffset = session.Depository.ExcludeIntervalList.GetCollapsedOffset(xOffset);
                        }
                    }

                    DataElementTrace elem = new DataElementTrace(xOffset, coffset);
                    this.Tracer.AddDataElement(elem);
                    // Records this element's index only if no partial start index is set yet, so
                    // the first recorded index is kept.
                    this.Tracer.UpdatePartialStartIndex();
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Same gating as CheckTracer, but it adds no element and only ensures that a partial start
        /// index is recorded.
        /// </summary>
        public bool ExtendTracer()
        {
            bool result = false;
            if ((this.TraceUseIndex == 0) && (this.Tracer != null))
            {
                if (this.Tracer.Recalculated)
                {
                    this.Tracer.UpdatePartialStartIndex();
                    result = true;
                }
            }
            return result;
        }
        #endregion

        #region "Overrides"
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append(base.ToString());
            s.Append(" UI:" + this.TraceUseIndex.ToString());

            if (this.Tracer != null)
            {
                s.Append(" { " + this.Tracer.ToString() + " }");
            }
            else
            {
                s.Append(" {not traced}");
            }

            return s.ToString();
        }
        #endregion
    }
}
