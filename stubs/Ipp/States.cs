// Stand-in for Intel IPP: the opaque state handles of its FIR, IIR and FFT calls.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ralvidor.Ipp
{
    public struct IppsFIRState_64f { internal int Handle; }

    public struct IppsIIRState_64f { internal int Handle; }

    public struct IppsFFTSpec_C_32f { internal int Handle; }

    /// <summary>Keeps the managed state behind each native-style handle.</summary>
    internal static unsafe class Handles
    {
        static readonly Dictionary<IntPtr, object> states = new Dictionary<IntPtr, object>();

        public static IntPtr Add(object state)
        {
            IntPtr p = Marshal.AllocHGlobal(sizeof(int));
            *(int*)p = 0;
            lock (states) states[p] = state;
            return p;
        }

        public static T Get<T>(void* handle) where T : class
        {
            object state;
            lock (states) states.TryGetValue((IntPtr)handle, out state);
            return state as T;
        }

        public static void Free(void* handle)
        {
            bool known;
            lock (states) known = states.Remove((IntPtr)handle);
            if (known) Marshal.FreeHGlobal((IntPtr)handle);
        }
    }

    /// <summary>Taps and delay line of a FIR filter: y[n] = sum taps[k] * x[n-k].</summary>
    internal class FirState
    {
        public double[] Taps;
        /// <summary>The last inputs, newest first.</summary>
        public double[] Delay;
    }

    /// <summary>Taps (b0..bN, a0..aN) and delay line of an IIR filter, direct form II transposed.</summary>
    internal class IirState
    {
        public double[] B;
        public double[] A;
        public double[] Delay;
    }

    internal class FftSpec
    {
        public int Order;
        public int Flag;
    }
}
