/*
 * Wraps calls to a Guardant access service behind a lazily created shared instance, running each
 * call on a thread-pool worker while the caller polls for completion with a time limit. Both
 * public methods take the Sync lock, so only one service call is in flight at a time. Before each
 * call the service host is brought up if it reports being down, and a call that does not finish in
 * time takes the host down. Key IDs returned by the service are wrapped as HardwareKey objects
 * that keep a reference back to this manager.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Diagnostics;
using GuardantAccessController.ServiceContract;

namespace Ralvidor.EEG9.Protection
{
    internal sealed class HardwareKeysManager
    {
        /// <summary>
        /// Length of one WaitOne slice in the polling loops; the overall limit is
        /// GetAvailableKeysTimeout, so a call is given up after roughly 30 slices of 100 ms.
        /// </summary>
        private readonly TimeSpan WaitReadySingleShotTimeout = TimeSpan.FromMilliseconds(100);
        private readonly TimeSpan GetAvailableKeysTimeout = TimeSpan.FromSeconds(3);
        private readonly TimeSpan EncryptTimeout = TimeSpan.FromSeconds(2);

        private ServiceHostController ServiceController = new ServiceHostController();
        /// <summary>
        /// Serializes GetAvailableKeys and Decrypt so that the host and its timeout handling serve
        /// one caller at a time.
        /// </summary>
        private object Sync = new object();
        private bool DebugMessages = false;

        private static HardwareKeysManager m_Instance;
        private static object CSync = new object();

        public HardwareKeysManager()
        {
        }

        public static HardwareKeysManager Instance
        {
            get
            {
                // Creation happens under CSync so concurrent first callers share one instance; the
                // constructor is public, so other instances can still be made directly.
                lock (CSync)
                {
                    if (m_Instance == null)
                    {
                        m_Instance = new HardwareKeysManager();
                    }
                }
                return m_Instance;
            }
        }

        public List<HardwareKey> GetAvailableKeys()
        {
            List<HardwareKey> l = new List<HardwareKey>();
            lock(Sync)
            {
                l = SingleThreadGetAvailableKeys();

                if (DebugMessages)
                {
                    StringBuilder sb = new StringBuilder("Got " + l.Count.ToString() + " keys.");
                    if (l.Count > 0)
                    {
                        sb.Append(" Keys ID: ");
                    }
                    foreach (HardwareKey key in l)
                    {
                        sb.Append("0x" + key.ID.ToString("X") + " ");
                    }
                }
            }
            return l;
        }
        public bool Decrypt(UInt32 keyID, UInt32 algorithm, byte[] in_data, byte[] iv, out byte[] out_data)
        {
            bool rv;
            lock(Sync)
            {
                rv = SingleThreadDecrypt(keyID, algorithm, in_data, iv, out out_data);
            }
            return rv;
        }

        private bool SingleThreadDecrypt(UInt32 keyID, UInt32 algorithm, byte[] in_data, byte[] iv, out byte[] out_data)
        {
            bool rv = false;
            if (!ServiceController.HostIsUp)
            {
                if (!ServiceController.HostUp())
                {
                    out_data = new byte[0];
                    return false;
                }
            }
            // The worker sets ended only after the service action returns; if the action throws,
            // ended stays unset and the wait below runs until the time limit.
            ManualResetEvent ended = new ManualResetEvent(false);
            byte[] d = null;
            ThreadPool.QueueUserWorkItem(new WaitCallback((object a) =>
            {
                try
                {
                    Action<IGuardantAccessChannel> action = (IGuardantAccessChannel channel) =>
                    {
                        rv = channel.Decrypt(keyID, algorithm, in_data, iv, out d);
                    };
                    ServiceController.ActionOnService<IGuardantAccessChannel>(action);
                    ended.Set();
                }
                catch (Exception ex)
                {
                    if (DebugMessages)
                    {
                        Console.WriteLine("SingleThreadGetAvailableKeys " + ex.Message);
                    }
                }
            }));
            var waiter = Stopwatch.StartNew();
            // Polls in 100 ms slices until the worker signals or 3 seconds pass; ended.WaitOne(0)
            // below then tests the signal without blocking, to tell success from timeout.
            do
            {

            } while (!ended.WaitOne(WaitReadySingleShotTimeout) && (waiter.Elapsed < GetAvailableKeysTimeout));
            if (ended.WaitOne(0))
            {
                // The result is copied into a fresh array so out_data does not share the buffer
                // the worker wrote, and a null result becomes an empty array.
                if (d == null)
                {
                    out_data = new byte[0];
                }
                else
                {
                    out_data = new byte[d.Length];
                    d.CopyTo(out_data, 0);
                }
            }
            else
            {
                out_data = new byte[0];
                if (DebugMessages)
                {
                    Console.WriteLine("KillHost");
                }
                // Takes the host down after a timeout; if HostIsUp then reports false, a later
                // call goes through HostUp again before using the service.
                ServiceController.HostDown();
            }
            return rv;
        }

        private List<HardwareKey> SingleThreadGetAvailableKeys()
        {
            List<HardwareKey> l = new List<HardwareKey>();
            if (!ServiceController.HostIsUp)
            {
                if (!ServiceController.HostUp())
                {
                    return l;
                }
            }
            // Starts as an empty list, so a failed host start, a thrown call or a timeout before
            // the assignment yields no keys.
            List<UInt32> idl = new List<uint>();
            ManualResetEvent ended = new ManualResetEvent(false);
            ThreadPool.QueueUserWorkItem(new WaitCallback((object a) =>
            {
                try
                {
                    Action<IGuardantAccessChannel> action = (IGuardantAccessChannel channel) =>
                    {
                        idl = channel.GetAvailableKeys();
                    };
                    ServiceController.ActionOnService<IGuardantAccessChannel>(action);
                    ended.Set();
                }
                catch (Exception)
                {
                }
            }));
            var waiter = System.Diagnostics.Stopwatch.StartNew();
            while (!ended.WaitOne(WaitReadySingleShotTimeout) && (waiter.Elapsed < GetAvailableKeysTimeout))
            {
                Thread.Sleep(1);
            }
            if (!ended.WaitOne(0))
            {
                ServiceController.HostDown();
            }
            // Each returned ID becomes a HardwareKey bound to this manager.
            foreach (UInt32 id in idl)
            {
                l.Add(new HardwareKey(id, this));
            }
            return l;
        }

        ~HardwareKeysManager()
        {
        }
    }
}
