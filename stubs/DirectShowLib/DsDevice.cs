// Stand-in for DirectShowLib's device enumeration: this machine has no DirectShow capture devices.
using System;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    public class DsDevice : IDisposable
    {
        public string Name { get; private set; }
        public string DevicePath { get; private set; }
        public IMoniker Mon { get; private set; }

        /// <summary>
        /// This always returns an empty array, whatever the category. DirectShowLib lists the
        /// devices registered under that category.
        /// </summary>
        public static DsDevice[] GetDevicesOfCat(Guid category)
        {
            return new DsDevice[0];
        }

        public void Dispose()
        {
            if (Mon != null)
                System.Runtime.InteropServices.Marshal.ReleaseComObject(Mon);
            Mon = null;
        }
    }

    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public static class PinCategory
    {
        public static readonly Guid Capture = new Guid("FB6C4281-0353-11D1-905F-0000C0CC16BA");
    }

    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
    }

    public static class MediaSubType
    {
        public static readonly Guid ARGB32 = new Guid("773C9AC0-3274-11D0-B724-00AA006C1A01");
    }

    public static class FormatType
    {
        public static readonly Guid VideoInfo = new Guid("05589F80-C356-11CE-BF01-00AA0055595A");
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
                System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(hr);
        }
    }

    public static class DsUtils
    {
        public static void FreePinInfo(PinInfo info)
        {
        }

        public static void FreeAMMediaType(AMMediaType type)
        {
        }
    }

    public static class DsFindPin
    {
        /// <summary>
        /// This always returns null. DirectShowLib returns the filter's pin at that index among
        /// those with the given direction.
        /// </summary>
        public static IPin ByDirection(IBaseFilter filter, PinDirection direction, int index)
        {
            return null;
        }
    }
}
