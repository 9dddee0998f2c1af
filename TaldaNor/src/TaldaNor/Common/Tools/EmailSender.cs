using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TaldaNor.Common.Tools {
    /// <summary>
    /// Opens a new message of the user's mail program, files attached, through Simple MAPI.
    /// </summary>
    public class EmailSender {
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;
        private const int MAPI_TO = 1;

        private readonly Control owner;

        public EmailSender(Control owner) {
            this.owner = owner;
        }

        /// <summary>
        /// Returns the MAPI result code: 0 when sent, 1 when the user cancelled.
        /// </summary>
        public int Send(string[] files, EmailOptions options) {
            int fileSize = Marshal.SizeOf(typeof(MapiFileDesc));
            IntPtr fileArray = Marshal.AllocHGlobal(fileSize * files.Length);
            IntPtr recipient = IntPtr.Zero;
            try {
                for (int i = 0; i < files.Length; i++) {
                    MapiFileDesc file = new MapiFileDesc { position = -1, path = files[i], name = System.IO.Path.GetFileName(files[i]) };
                    Marshal.StructureToPtr(file, new IntPtr(fileArray.ToInt64() + i * fileSize), false);
                }
                MapiMessage message = new MapiMessage {
                    subject = options.Subject, noteText = options.Body,
                    fileCount = files.Length, files = files.Length > 0 ? fileArray : IntPtr.Zero
                };
                if (!string.IsNullOrEmpty(options.RecipientAddress)) {
                    recipient = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiRecipDesc)));
                    Marshal.StructureToPtr(new MapiRecipDesc { recipClass = MAPI_TO, name = options.RecipientAddress, address = "SMTP:" + options.RecipientAddress }, recipient, false);
                    message.recipCount = 1;
                    message.recips = recipient;
                }
                IntPtr handle = owner != null && owner.IsHandleCreated ? owner.Handle : IntPtr.Zero;
                return MAPISendMail(IntPtr.Zero, handle, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally {
                for (int i = 0; i < files.Length; i++) {
                    Marshal.DestroyStructure(new IntPtr(fileArray.ToInt64() + i * fileSize), typeof(MapiFileDesc));
                }
                Marshal.FreeHGlobal(fileArray);
                if (recipient != IntPtr.Zero) {
                    Marshal.DestroyStructure(recipient, typeof(MapiRecipDesc));
                    Marshal.FreeHGlobal(recipient);
                }
            }
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiRecipDesc {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }
    }
}
