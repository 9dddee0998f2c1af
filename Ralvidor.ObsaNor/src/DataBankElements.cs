/*
 * Stores a traced bank's elements in a typed list and implements the element operations declared
 * by DataBankTracedElements. New elements come from CreateDataElement, sized by ValuesArrayLength,
 * and are appended through AddDataElement. TransferElements appends another bank's elements,
 * shifts that bank's trace positions past this bank's last one, and merges its statistics.
 * GetExportText writes one line per trace element, pairing trace i with element i.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ralvidor.ObsaNor
{
    // derived from DataBankTracedElements, uses tracing
    public class DataBankElements<T> : DataBankTracedElements where T : DataElementBase, new()
    {
        #region "Constructor"
        public DataBankElements(TrendKind Kind)
            : base(Kind)
        {
        }
        #endregion

        #region "Elements"
        /// <summary>
        /// Null until the first add or count read; ClearDataElements sets it back to null.
        /// </summary>
        protected List<T> DataElementList = null;

        /// <summary>
        /// Reading the count creates an empty list when none exists, so the list is not null
        /// afterwards.
        /// </summary>
        public override int DataElementCount
        {
            get
            {
                if (DataElementList == null)
                {
                    DataElementList = new List<T>();
                }

                return DataElementList.Count;
            }
        }

        public override void ClearDataElements()
        {
            DataElementList = null;
        }

        /// <summary>
        /// Builds an element sized to ValuesArrayLength but does not store it; callers add it with
        /// AddDataElement. Example: with ValuesArrayLength 3 and T a DataElementArray, Values gets
        /// three slots.
        /// </summary>
        public override DataElementBase CreateDataElement()
        {
            T t = new T();
            t.SetElementSize(this.ValuesArrayLength);
            return t;
        }

        public void AddDataElement(T e)
        {
            if (this.DataElementList == null)
            {
                this.DataElementList = new List<T>();
            }

            this.DataElementList.Add(e);
        }

        #region "DataBankTrendElements impl"
        public override void AddDataElement(DataElementBase e)
        {
            if (this.DataElementList == null)
            {
                this.DataElementList = new List<T>();
            }
            
            // Capacity is raised straight to 1024, then grown by a quarter once Count reaches
            // Capacity - 1. Example: at Count 1023 with Capacity 1024, it becomes 1280.
            if (this.DataElementList.Capacity < 1024)
            {
                this.DataElementList.Capacity = 1024;
            }
            else if (this.DataElementList.Count >= (this.DataElementList.Capacity - 1))
            {
                this.DataElementList.Capacity +=  this.DataElementList.Capacity / 4;
            }

            // The as cast stores null for an element that is not a T.
            this.DataElementList.Add(e as T);
        }

        public override DataElementBase GetDataElement(int Index)
        {
            if (this.DataElementList != null && Index >= 0 && Index < this.DataElementList.Count)
            {
                return this.DataElementList[Index];
            }
            return null;
        }

        public override DataElementBase GetLastDataElement()
        {
            if ((this.DataElementList != null) && (this.DataElementList.Count > 0))
            {
                return this.DataElementList[this.DataElementList.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// Does nothing unless otherbank is a DataBankElements of the same T. Element instances are
        /// appended as they are, not cloned. Each of the other bank's traces is copied with both
        /// offsets shifted by 1000 plus this tracer's last collapsed offset. Example: with a last
        /// collapsed offset of 5000, a trace at E 20 C 20 becomes E 6020 C 6020, and
        /// LastCollapseOffset receives 5000; it is set only when the other bank had traces.
        /// </summary>
        public override void TransferElements(DataBankTracedElements otherbank, ref long LastCollapseOffset)
        {
            long defaultOffsetInc = 1000;

            if (otherbank != null)
            {
                if (this.DataElementList == null)
                {
                    this.DataElementList = new List<T>();
                }

                DataBankElements<T> thisbank = otherbank as DataBankElements<T>;
                if (thisbank != null)
                {
                    if (thisbank.DataElementList != null)
                    {
                        this.DataElementList.AddRange(thisbank.DataElementList);
                    }

                    //NB: copy all the tracers too
                    if (this.Tracer == null)
                    {
                        // A bank without a tracer gets a new one under the other bank's group ID,
                        // created here for this bank alone.
                        this.Tracer = new DataBankTracer(otherbank.TracerGroupID);
                    }
                    if (this.Tracer.DataElementList == null)
                    {
                        this.Tracer.DataElementList = new List<DataElementTrace>();
                    }

                    if ((thisbank.Tracer != null) && (thisbank.Tracer.DataElementList != null))
                    {

                        long lastCollOffs = 0;
                        DataElementTrace lastElem = this.Tracer.GetLastDataElement();
                        if (lastElem != null)
                        {
                            lastCollOffs = lastElem.CollapsedOffset;
                        }

                        foreach (DataElementTrace t in thisbank.Tracer.DataElementList)
                        {
                            this.Tracer.DataElementList.Add(new DataElementTrace(t, defaultOffsetInc + lastCollOffs));
                        }
                        
                        LastCollapseOffset = lastCollOffs;
                    }

                    if (this.Stats == null)
                    {
                        this.Stats = new DataStats();
                    }

                    // Merges the other bank's min, max and value count; otherbank.Stats must be
                    // non-null.
                    this.Stats.CheckMin(otherbank.Stats.ValueMin);
                    this.Stats.CheckMax(otherbank.Stats.ValueMax);
                    this.Stats.IncValueCount(otherbank.Stats.ValueCount);
                    this.Stats.CheckNegative(otherbank.Stats.ValueMin);

                }
            }
        }
        #endregion

        /// <summary>
        /// Each line holds the trace element's time from its expanded offset, a tab, then the data
        /// element's text. Trace i is paired with element i, so Tracer must be set and there must
        /// be at least as many data elements as trace elements.
        /// </summary>
        public override StringBuilder GetExportText(Session session)
        {
            const char delimiter = '\t';
            StringBuilder sb = new StringBuilder();
        
            if (this.DataElementList != null)
            {
                for (int i = 0; i < this.Tracer.DataElementCount; i++)
                {
                    DataElementTrace padElem = this.Tracer.DataElementList[i];

                    DateTime tim = session.GetAbsoluteDateTime_ExportDefault(padElem.ExpandedOffset);
                    sb.Append(tim.ToDetailedTimeString(true));
                    sb.Append(delimiter);

                    T dataElem = this.DataElementList[i];
                    sb.Append(dataElem.GetElementExportText());
                    sb.Append(Environment.NewLine);
                }
            }
            return sb;
        }
        #endregion
    }
}
