using System;
using System.IO;
using System.Runtime.InteropServices;

namespace TaldaNor.Common.Tools {
    /// <summary>
    /// Asks Windows to tell a window (WM_DEVICECHANGE) when a drive comes or goes, and reads the
    /// drive from such a message.
    /// </summary>
    public class UsbNotificator {
        private const int DBT_DEVTYP_VOLUME = 2;
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        private IntPtr notification = IntPtr.Zero;

        /// <summary>
        /// deviceType is the DBT_DEVTYP_* kind of device to be told of (2 for volumes).
        /// </summary>
        public void RegisterHandle(IntPtr windowHandle, int deviceType) {
            DEV_BROADCAST_HDR filter = new DEV_BROADCAST_HDR { dbch_size = Marshal.SizeOf(typeof(DEV_BROADCAST_HDR)), dbch_devicetype = deviceType };
            IntPtr buffer = Marshal.AllocHGlobal(filter.dbch_size);
            try {
                Marshal.StructureToPtr(filter, buffer, false);
                notification = RegisterDeviceNotification(windowHandle, buffer, DEVICE_NOTIFY_WINDOW_HANDLE);
            }
            finally {
                Marshal.FreeHGlobal(buffer);
            }
        }

        public void Unregister() {
            if (notification != IntPtr.Zero) {
                UnregisterDeviceNotification(notification);
                notification = IntPtr.Zero;
            }
        }

        /// <summary>
        /// The drive of a volume message's first drive letter; false for other devices.
        /// </summary>
        public static bool TryGetDriveInfo(IntPtr lParam, ref DriveInfo driveInfo) {
            if (lParam == IntPtr.Zero) {
                return false;
            }
            DEV_BROADCAST_HDR header = (DEV_BROADCAST_HDR)Marshal.PtrToStructure(lParam, typeof(DEV_BROADCAST_HDR));
            if (header.dbch_devicetype != DBT_DEVTYP_VOLUME) {
                return false;
            }
            DEV_BROADCAST_VOLUME volume = (DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(lParam, typeof(DEV_BROADCAST_VOLUME));
            for (int i = 0; i < 26; i++) {
                if ((volume.dbcv_unitmask & (1 << i)) != 0) {
                    driveInfo = new DriveInfo(((char)('A' + i)) + ":\\");
                    return true;
                }
            }
            return false;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);

        [DllImport("user32.dll")]
        private static extern bool UnregisterDeviceNotification(IntPtr handle);

        [StructLayout(LayoutKind.Sequential)]
        private struct DEV_BROADCAST_HDR {
            public int dbch_size;
            public int dbch_devicetype;
            public int dbch_reserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct DEV_BROADCAST_VOLUME {
            public int dbcv_size;
            public int dbcv_devicetype;
            public int dbcv_reserved;
            public int dbcv_unitmask;
            public short dbcv_flags;
        }
    }
}
