/*
 * Wraps Desktop Window Manager functions from dwmapi.dll and reads its composition timing data
 * into a managed class. IsCompositionEnabled turns the HRESULT of the native check into a plain
 * bool and answers false on any failure. GetCompositionTimingInfo calls it first, so timing is
 * queried only while composition is on. DwmTimingInfo mirrors the native timing record field by
 * field with one-byte packing, and UnsignedRatio holds its numerator/denominator rates; both
 * override ToString for readable dumps. DwmFlush and DwmEnableMMCSS are exposed raw and leave
 * their HRESULTs to the caller.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Media
{
    /// <summary>
    ///     Функции DWM API
    /// </summary>
    public class DwmApi
    {
        #region Приватные константы

        /// <summary>
        /// Module name shared by every DllImport below; if the library cannot be loaded, the first
        /// call throws instead of returning an HRESULT.
        /// </summary>
        private const string dwmapidll = "dwmapi.dll";
        #endregion

        #region Импортируемые DLL функции

        /// <summary>
        /// Returns an HRESULT rather than throwing, so the result must be checked;
        /// IsCompositionEnabled does this through ThrowExceptionForHR.
        /// </summary>
        [DllImport(dwmapidll, EntryPoint = "DwmIsCompositionEnabled")]
        public static extern int DwmIsCompositionEnabled(out bool isEnabled);

        /// <summary>
        /// Public and unchecked: the returned HRESULT goes straight to the caller, who must test
        /// it.
        /// </summary>
        [DllImport(dwmapidll, EntryPoint = "DwmFlush")]
        public static extern int DwmFlush();

        /// <summary>
        /// The bool parameter is marshalled as a four-byte Win32 BOOL by default, and the HRESULT
        /// result is likewise left to the caller.
        /// </summary>
        [DllImport(dwmapidll, EntryPoint = "DwmEnableMMCSS")]
        public static extern int DwmEnableMMCSS(bool fEnable);

        /// <summary>
        /// Reached only through GetCompositionTimingInfo, which presets Size; passing the class
        /// instance gives the native side a pointer to its fields, so what it writes lands in that
        /// object.
        /// </summary>
        [DllImport(dwmapidll, EntryPoint = "DwmGetCompositionTimingInfo")]
        private static extern int DwmGetCompositionTimingInfo(IntPtr hwnd, DwmTimingInfo timingInfo);
        #endregion

        #region Публичные методы

        /// <summary>
        /// Признак того, что композиция окон включена
        /// </summary>
        public static bool IsCompositionEnabled
        {
            // Makes a native call on every read, and nothing is cached.
            get
            {
                bool result;
                try
                {
                    // ThrowExceptionForHR does nothing for success codes and throws for failing
                    // ones, so a failed check jumps to the catch.
                    Marshal.ThrowExceptionForHR(DwmIsCompositionEnabled(out result));
                }
                catch
                {
                    // The bare catch also covers a missing library or entry point, so any failure
                    // reads as composition disabled.
                    result = false;
                }
                return result;
            }
        }

        /// <summary>
        /// Получить информацию о таймингах композиции
        /// </summary>
        /// <param name="hwnd">Дескриптор окна</param>
        public static DwmTimingInfo GetCompositionTimingInfo(IntPtr hwnd)
        {
            // Stays null when composition is off, so callers must handle a null result.
            DwmTimingInfo info = null;
            if (IsCompositionEnabled)
            {
                info = new DwmTimingInfo();
                // The native call reads this byte count to learn the caller's structure size. With
                // Pack = 1 it is the plain sum of the field sizes: 7 uints (28) + 2 ratios (16) +
                // 31 ulongs (248) = 292.
                info.Size = (uint)Marshal.SizeOf(info);
                // A failing HRESULT throws here instead of returning a partly filled object.
                Marshal.ThrowExceptionForHR(DwmGetCompositionTimingInfo(hwnd, info));
            }
            return info;
        }

        #endregion

        /// <summary>
        /// Field order and types define the byte layout the native call fills, so reordering,
        /// inserting or retyping a field shifts every later value and changes Size. Pack = 1 leaves
        /// no padding, so a ulong that follows a uint starts at the very next byte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class DwmTimingInfo
        {
            /// <summary>
            /// Internal so only this assembly sets it; GetCompositionTimingInfo fills it before the
            /// call.
            /// </summary>
            internal uint Size;
            /// <summary>
            /// Printed through UnsignedRatio.ToString; for example, numerator 60 and denominator 1
            /// show as 60/1.
            /// </summary>
            public UnsignedRatio RateRefresh;
            public ulong QpcRefreshPeriod;
            public UnsignedRatio RateCompose;
            public ulong QpcVBlank;
            public ulong Refresh;
            public uint DXRefresh;
            public ulong QpcCompose;
            public ulong Frame;
            public uint DXPresent;
            public ulong RefreshFrame;
            public ulong FrameSubmitted;
            public uint DXPresentSubmitted;
            public ulong FrameConfirmed;
            public uint DXPresentConfirmed;
            public ulong RefreshConfirmed;
            public uint DXRefreshConfirmed;
            public ulong FramesLate;
            public uint FramesOutstanding;
            public ulong FrameDisplayed;
            public ulong QpcFrameDisplayed;
            public ulong RefreshFrameDisplayed;
            public ulong FrameComplete;
            public ulong QpcFrameComplete;
            public ulong FramePending;
            public ulong QpcFramePending;
            public ulong FramesDisplayed;
            public ulong FramesComplete;
            public ulong FramesPending;
            public ulong FramesAvailable;
            public ulong FramesDropped;
            public ulong FramesMissed;
            public ulong RefreshNextDisplayed;
            public ulong RefreshNextPresented;
            public ulong RefreshesDisplayed;
            public ulong RefreshesPresented;
            public ulong RefreshStarted;
            public ulong PixelsReceived;
            public ulong PixelsDrawn;
            public ulong BuffersEmpty;

            /// <summary>
            /// Emits one "Name value" line per field in declaration order, Size included, each
            /// ended by Environment.NewLine, so the text ends with a line break.
            /// </summary>
            public override string ToString()
            {
                return
                    "Size " + Size + System.Environment.NewLine +
                    "RateRefresh " + RateRefresh + System.Environment.NewLine + 
                    "QpcRefreshPeriod " + QpcRefreshPeriod + System.Environment.NewLine +
                    "RateCompose " + RateCompose + System.Environment.NewLine +
                    "QpcVBlank " + QpcVBlank + System.Environment.NewLine + 
                    "Refresh " + Refresh + System.Environment.NewLine +
                    "DXRefresh " + DXRefresh + System.Environment.NewLine +
                    "QpcCompose " + QpcCompose + System.Environment.NewLine + 
                    "Frame " + Frame + System.Environment.NewLine +
                    "DXPresent " + DXPresent + System.Environment.NewLine +
                    "RefreshFrame " + RefreshFrame + System.Environment.NewLine + 
                    "FrameSubmitted " + FrameSubmitted + System.Environment.NewLine +
                    "DXPresentSubmitted " + DXPresentSubmitted + System.Environment.NewLine +
                    "FrameConfirmed " + FrameConfirmed + System.Environment.NewLine + 
                    "DXPresentConfirmed " + DXPresentConfirmed + System.Environment.NewLine +
                    "RefreshConfirmed " + RefreshConfirmed + System.Environment.NewLine +
                    "DXRefreshConfirmed " + DXRefreshConfirmed + System.Environment.NewLine + 
                    "FramesLate " + FramesLate + System.Environment.NewLine +
                    "FramesOutstanding " + FramesOutstanding + System.Environment.NewLine +
                    "FrameDisplayed " + FrameDisplayed + System.Environment.NewLine + 
                    "QpcFrameDisplayed " + QpcFrameDisplayed + System.Environment.NewLine +
                    "RefreshFrameDisplayed " + RefreshFrameDisplayed + System.Environment.NewLine +
                    "FrameComplete " + FrameComplete + System.Environment.NewLine + 
                    "QpcFrameComplete " + QpcFrameComplete + System.Environment.NewLine +
                    "FramePending " + FramePending + System.Environment.NewLine +
                    "QpcFramePending " + QpcFramePending + System.Environment.NewLine + 
                    "FramesDisplayed " + FramesDisplayed + System.Environment.NewLine +
                    "FramesComplete " + FramesComplete + System.Environment.NewLine +
                    "FramesPending " + FramesPending + System.Environment.NewLine +
                    "FramesAvailable " + FramesAvailable + System.Environment.NewLine +
                    "FramesDropped " + FramesDropped + System.Environment.NewLine + 
                    "FramesMissed " + FramesMissed + System.Environment.NewLine +
                    "RefreshNextDisplayed " + RefreshNextDisplayed + System.Environment.NewLine +
                    "RefreshNextPresented " + RefreshNextPresented + System.Environment.NewLine +
                    "RefreshesDisplayed " + RefreshesDisplayed + System.Environment.NewLine +
                    "RefreshesPresented " + RefreshesPresented + System.Environment.NewLine +
                    "RefreshStarted " + RefreshStarted + System.Environment.NewLine +
                    "PixelsReceived " + PixelsReceived + System.Environment.NewLine +
                    "PixelsDrawn " + PixelsDrawn + System.Environment.NewLine +
                    "BuffersEmpty " + BuffersEmpty + System.Environment.NewLine;
            }
        }

        /// <summary>
        /// Plain struct of two uints, eight bytes in all, stored inline within DwmTimingInfo.
        /// </summary>
        public struct UnsignedRatio
        {
            public uint Numerator;
            public uint Denominator;

            public UnsignedRatio(uint numerator, uint denominator)
            {
                this.Numerator = numerator;
                this.Denominator = denominator;
            }

            /// <summary>
            /// Only formats the two parts and never divides, so a zero denominator prints as, say,
            /// 0/0 without error.
            /// </summary>
            public override string ToString()
            {
                return Numerator.ToString() + "/" + Denominator.ToString();
            }
        }
    }
}
