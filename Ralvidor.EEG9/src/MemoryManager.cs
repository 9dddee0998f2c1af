/*
 * Decides whether a memory-heavy operation may start by predicting its cost from earlier runs and
 * comparing that with the headroom left under a virtual-memory ceiling. BeginOperation takes a
 * baseline of the process's current and peak virtual memory and predicts the cost. The next
 * BeginOperation or FixStatistics call measures how far memory grew and records that growth for
 * the operation type and parameter. The singleton holds this learned history for the life of the
 * process.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Ralvidor.EEG9
{
    class MemoryManager
    {
        static MemoryManager m_instance = null;
        public static MemoryManager Instance { get { if (m_instance == null) m_instance = new MemoryManager(); return m_instance; } }

        static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Baseline taken when the last operation was allowed, used later to measure its growth.
        /// </summary>
        struct mem_op_state
        {
            public ResourceAllocationType operation;
            public long op_parameter;
            public long current_index_value;
            public long peak_index_value;
        }
        mem_op_state last_op;
        public long OperationMemoryRequirements { get; set; }
        public long Trash { get; set; }

        /// <summary>
        /// The statistics field initializer runs before this body, so an empty history list exists
        /// for every ResourceAllocationType value and later lookups by any defined value succeed.
        /// </summary>
        MemoryManager() 
        {
            var ras = Enum.GetValues(typeof(ResourceAllocationType));
            foreach(ResourceAllocationType ra in ras)
            {
                statistics.Add(ra, new List<op_stat>());
            }
            OperationMemoryRequirements = 100 * 1024 * 1024; //100Mb
            Trash = 1792L * 1024 * 1024; //1,75Gb
        }

        struct op_stat
        {
            public long parameter;
            public long index_value; //the max diference in peak memory usage during the operation execution
        }
        bool stat_fixed = true;
        Dictionary<ResourceAllocationType, List<op_stat>> statistics = new Dictionary<ResourceAllocationType, List<op_stat>>();
        /// <summary>
        /// The prediction is the largest recorded growth for the same parameter. Failing that, it
        /// is the first recorded entry with a larger parameter, in insertion order rather than the
        /// nearest one. With no history it falls back to OperationMemoryRequirements.
        /// </summary>
        public bool BeginOperation(ResourceAllocationType ra, long param)
        {
            //fix the previous operation statistiscs if it was not fixed already
            FixStatistics();
            //initiates the next operation update
            long current_mem, peak_mem;
            GetIndex(out current_mem, out peak_mem);
            last_op.current_index_value = current_mem;
            last_op.peak_index_value = peak_mem;
            last_op.operation = ra;
            last_op.op_parameter = param;
            //check for memory consumption of the operation
            long pv = -1L;
            var l = statistics[ra];
            if (l.Count > 0)
            {
                var lparam = l.FindAll(x => x.parameter == param);
                if (lparam.Count > 0)
                {
                    pv = lparam.Max(x => x.index_value);
                }
                else
                {
                    var op = l.Where(x => x.parameter > param).Cast<op_stat?>().FirstOrDefault();
                    if (op != null)
                        pv = op.Value.index_value;
                }
            }
            bool bAllow = false;
            if (pv >= 0)
            {
                logger.Debug("CheckForMem, operation {0} with param {1} predicted to : {2}", ra, param, pv);
            }
            else
            {
                logger.Debug("CheckForMem, operation {0} with param {1} not predicted - use MinGap: {2}", ra, param, OperationMemoryRequirements);
                pv = OperationMemoryRequirements;
            }
            // With the default ceiling of 1792 MiB, a process already at 1700 MiB has 92 MiB of
            // headroom, which is below the 100 MiB default prediction, so the operation is
            // refused.
            bAllow = Trash - last_op.current_index_value > pv;
            logger.Debug("CheckForMem, operation {0} with param {1} enabled: {2}", ra, param, bAllow);
            // Only an allowed operation is left pending measurement. A refused one records
            // nothing.
            stat_fixed = !bAllow;
            return bAllow;
        }

        public void FixStatistics()
        {
            //fix the previous operation
            if (!stat_fixed)
            {
                // Collecting first keeps garbage that has already been freed from counting toward
                // the operation's growth.
                GC.Collect();

                long current_mem, peak_mem;
                GetIndex(out current_mem, out peak_mem);
                current_mem -= last_op.current_index_value;
                peak_mem -= last_op.peak_index_value;
                // Peak growth is zero when an earlier peak was already higher, so the
                // current-memory delta also counts. Non-positive results are not stored.
                long iv = Math.Max(current_mem, peak_mem);
                logger.Debug("FixStatistics, got index: {0} for operation: {1} with param {2}", iv, last_op.operation, last_op.op_parameter);
                if (iv > 0)
                    statistics[last_op.operation].Add( new op_stat()
                    {
                        index_value = iv,
                        parameter = last_op.op_parameter
                    });
                stat_fixed = true;
            }
        }

        /// <summary>
        /// Reads virtual memory, not managed heap size. The GC and private-memory figures are only
        /// logged.
        /// </summary>
        static private void GetIndex(out long curent_value, out long peak_value)
        {
            using (var process = Process.GetCurrentProcess())
            {
                curent_value = process.VirtualMemorySize64;
                peak_value = process.PeakVirtualMemorySize64;
                logger.Debug("CheckForMem, GC.GetTotalMemory: {0}", GC.GetTotalMemory(false));
                logger.Debug("CheckForMem, Process.VirtualMemorySize64: {0}", process.VirtualMemorySize64);
                logger.Debug("CheckForMem, Process.PrivateMemorySize64: {0}", process.PrivateMemorySize64);
            }
        }
    }
}
