/*
 * Wraps a few desktop composition functions from dwmapi.dll and declares the managed layout of the
 * timing structure they fill. The IsCompositionEnabled property turns the composition query into a
 * plain bool and falls back to false on any failure. GetCompositionTimingInfo checks that property
 * first, so the timing query runs only while composition is on. A DwmTimingInfo is allocated,
 * sized, passed to the native call and read back, and its ToString dumps every field for
 * diagnostics.
 */
using System;

using System.Security;
using System.Runtime.InteropServices;

namespace MediaLibrary.Common
{
    public class DwmApi
    {
        /// <summary>
        /// Shared module name for every import below.
        /// </summary>
        const string dwmapidll = "dwmapi.dll";

        [DllImport(dwmapidll)]
        public static extern int DwmIsCompositionEnabled(out bool isEnabled);

        public static bool IsCompositionEnabled
        {
            get {
                bool isEnabled;
                try
                {
                    // A failing HRESULT becomes an exception here. That exception, or a failure to
                    // load the library, is caught below, so the property never throws and reports
                    // false instead.
                    Marshal.ThrowExceptionForHR(DwmIsCompositionEnabled(out isEnabled));
                }
                catch
                {
                    isEnabled = false;
                }
                return isEnabled;
            }
        }

        /// <summary>
        /// This import and the next return the raw HRESULT. Unlike the timing query, nothing here
        /// checks it, so callers must test the result themselves.
        /// </summary>
        [DllImport(dwmapidll)]
        public static extern int DwmFlush();

        [DllImport(dwmapidll)]
        public static extern int DwmEnableMMCSS(bool fEnable);

        /// <summary>
        /// Private because Size must be set before the call. The class instance is passed as a
        /// reference, so the native function writes into the same object the wrapper returns.
        /// </summary>
        [DllImport(dwmapidll)]
        static extern int DwmGetCompositionTimingInfo(IntPtr hwnd, DwmTimingInfo timingInfo);

        public static DwmTimingInfo GetCompositionTimingInfo(IntPtr hwnd)
        {
            // Stays null when composition is off, so callers must check for null before reading
            // any field.
            DwmTimingInfo timingInfo = null;
            if (IsCompositionEnabled) {
                timingInfo = new DwmTimingInfo();
                // Size holds the marshaled byte count of the whole layout below. It is computed
                // from the object rather than hard-coded, so it follows any change to the field
                // list.
                timingInfo.Size = (uint)Marshal.SizeOf(timingInfo);
                
                // A failing HRESULT throws here, unlike IsCompositionEnabled, which swallows
                // errors.
                Marshal.ThrowExceptionForHR(DwmGetCompositionTimingInfo(hwnd, timingInfo));
            }

            return timingInfo;
        }

        /// <summary>
        /// Two 32-bit unsigned values laid out back to back, 8 bytes in all, used for the two rate
        /// fields of DwmTimingInfo.
        /// </summary>
        public struct UnsignedRatio
        {
            public uint Numerator;
            public uint Denominator;

            public UnsignedRatio(uint numerator, uint denominator)
            {
                Numerator = numerator;
                Denominator = denominator;
            }

            /// <summary>
            /// Formats as numerator, slash, denominator: Numerator 60 and Denominator 1 give
            /// "60/1". A zero denominator is printed as is, since no division happens.
            /// </summary>
            public override string ToString()
            {
                return Numerator.ToString() + "/" + Denominator.ToString();
            }
        }

        /// <summary>
        /// Field order and packing define the native byte layout. With Pack = 1 no padding goes
        /// between 4-byte and 8-byte members, so Size sits at offset 0, RateRefresh at 4 and
        /// QpcRefreshPeriod at 12. Adding, removing, reordering or retyping a field shifts every
        /// later offset and changes Size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class DwmTimingInfo
        {
            /// <summary>
            /// Internal, so code outside the assembly cannot set it. GetCompositionTimingInfo fills
            /// it before the native call.
            /// </summary>
            internal uint Size;
            public UnsignedRatio RateRefresh;
            public UInt64 QpcRefreshPeriod;
            public UnsignedRatio RateCompose;
            public UInt64 QpcVBlank;
            public UInt64 Refresh;
            public uint DXRefresh;
            public UInt64 QpcCompose;
            public UInt64 Frame;
            public uint DXPresent;
            public UInt64 RefreshFrame;
            public UInt64 FrameSubmitted;
            public uint DXPresentSubmitted;
            public UInt64 FrameConfirmed;
            public uint DXPresentConfirmed;
            public UInt64 RefreshConfirmed;
            public uint DXRefreshConfirmed;
            public UInt64 FramesLate;
            public uint FramesOutstanding;
            public UInt64 FrameDisplayed;
            public UInt64 QpcFrameDisplayed;
            public UInt64 RefreshFrameDisplayed;
            public UInt64 FrameComplete;
            public UInt64 QpcFrameComplete;
            public UInt64 FramePending;
            public UInt64 QpcFramePending;
            public UInt64 FramesDisplayed;
            public UInt64 FramesComplete;
            public UInt64 FramesPending;
            public UInt64 FramesAvailable;
            public UInt64 FramesDropped;
            public UInt64 FramesMissed;
            public UInt64 RefreshNextDisplayed;
            public UInt64 RefreshNextPresented;
            public UInt64 RefreshesDisplayed;
            public UInt64 RefreshesPresented;
            public UInt64 RefreshStarted;
            public UInt64 PixelsReceived;
            public UInt64 PixelsDrawn;
            public UInt64 BuffersEmpty;

            /// <summary>
            /// Writes one "Name value" line per field, Size included. Each line ends with
            /// Environment.NewLine, so the result ends with a newline too.
            /// </summary>
            public override string ToString()
            {
                return "Size " + Size.ToString() + Environment.NewLine +
                   "RateRefresh " + RateRefresh.ToString() + Environment.NewLine +
                   "QpcRefreshPeriod " + QpcRefreshPeriod.ToString() + Environment.NewLine +
                   "RateCompose " + RateCompose.ToString() + Environment.NewLine +
                   "QpcVBlank " + QpcVBlank.ToString() + Environment.NewLine +
                   "Refresh " + Refresh.ToString() + Environment.NewLine +
                   "DXRefresh " + DXRefresh.ToString() + Environment.NewLine +
                   "QpcCompose " + QpcCompose.ToString() + Environment.NewLine +
                   "Frame " + Frame.ToString() + Environment.NewLine +
                   "DXPresent " + DXPresent.ToString() + Environment.NewLine +
                   "RefreshFrame " + RefreshFrame.ToString() + Environment.NewLine +
                   "FrameSubmitted " + FrameSubmitted.ToString() + Environment.NewLine +
                   "DXPresentSubmitted " + DXPresentSubmitted.ToString() + Environment.NewLine +
                   "FrameConfirmed " + FrameConfirmed.ToString() + Environment.NewLine +
                   "DXPresentConfirmed " + DXPresentConfirmed.ToString() + Environment.NewLine +
                   "RefreshConfirmed " + RefreshConfirmed.ToString() + Environment.NewLine +
                   "DXRefreshConfirmed " + DXRefreshConfirmed.ToString() + Environment.NewLine +
                   "FramesLate " + FramesLate.ToString() + Environment.NewLine +
                   "FramesOutstanding " + FramesOutstanding.ToString() + Environment.NewLine +
                   "FrameDisplayed " + FrameDisplayed.ToString() + Environment.NewLine +
                   "QpcFrameDisplayed " + QpcFrameDisplayed.ToString() + Environment.NewLine +
                   "RefreshFrameDisplayed " + RefreshFrameDisplayed.ToString() + Environment.NewLine +
                   "FrameComplete " + FrameComplete.ToString() + Environment.NewLine +
                   "QpcFrameComplete " + QpcFrameComplete.ToString() + Environment.NewLine +
                   "FramePending " + FramePending.ToString() + Environment.NewLine +
                   "QpcFramePending " + QpcFramePending.ToString() + Environment.NewLine +
                   "FramesDisplayed " + FramesDisplayed.ToString() + Environment.NewLine +
                   "FramesComplete " + FramesComplete.ToString() + Environment.NewLine +
                   "FramesPending " + FramesPending.ToString() + Environment.NewLine +
                   "FramesAvailable " + FramesAvailable.ToString() + Environment.NewLine +
                   "FramesDropped " + FramesDropped.ToString() + Environment.NewLine +
                   "FramesMissed " + FramesMissed.ToString() + Environment.NewLine +
                   "RefreshNextDisplayed " + RefreshNextDisplayed.ToString() + Environment.NewLine +
                   "RefreshNextPresented " + RefreshNextPresented.ToString() + Environment.NewLine +
                   "RefreshesDisplayed " + RefreshesDisplayed.ToString() + Environment.NewLine +
                   "RefreshesPresented " + RefreshesPresented.ToString() + Environment.NewLine +
                   "RefreshStarted " + RefreshStarted.ToString() + Environment.NewLine +
                   "PixelsReceived " + PixelsReceived.ToString() + Environment.NewLine +
                   "PixelsDrawn " + PixelsDrawn.ToString() + Environment.NewLine +
                   "BuffersEmpty " + BuffersEmpty.ToString() + Environment.NewLine;
            }
        }
    }
}
