/*
 * Moves bytes between unmanaged memory and managed code: one method dumps a native buffer to a
 * file, and two static helpers convert strings to and from zero-terminated UTF-8 blocks. A block
 * made by NativeUtf8FromString can be read back by StringFromNativeUtf8.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace MediaLibrary.Common
{
    class Utils
    {
        /// <summary>
        /// Copies exactly length bytes starting at buffer, so the caller must guarantee that many
        /// readable bytes; FileMode.Create overwrites any existing file.
        /// </summary>
        public unsafe void SaveToFile(IntPtr buffer, int length, string filename)
        {
            try 
            {
                using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
                using (UnmanagedMemoryStream s = new UnmanagedMemoryStream((byte*)(void*)buffer, length))
                {
                    s.CopyTo(fs);
                    fs.Close();
                    s.Close();
                }
            }
            catch (Exception) { throw; }
        }

        public static IntPtr NativeUtf8FromString(string managedString)
        {
            // Counts encoded bytes, not characters: "hé" gives 3 bytes, so the buffer is 4.
            int len = Encoding.UTF8.GetByteCount(managedString);
            // One extra byte holds the terminating zero, which GetBytes leaves at its default
            // value.
            byte[] buffer = new byte[len + 1];
            Encoding.UTF8.GetBytes(managedString, 0, managedString.Length, buffer, 0);
            // The caller owns this block and must release it with Marshal.FreeHGlobal.
            IntPtr nativeUtf8 = Marshal.AllocHGlobal(buffer.Length);
            Marshal.Copy(buffer, 0, nativeUtf8, buffer.Length);
            return nativeUtf8;
        }

        public static string StringFromNativeUtf8(IntPtr nativeUtf8)
        {
            int len = 0;
            while (Marshal.ReadByte(nativeUtf8, len) != 0) ++len;
            byte[] buffer = new byte[len];
            Marshal.Copy(nativeUtf8, buffer, 0, buffer.Length);
            return Encoding.UTF8.GetString(buffer);
        }
    }
}
