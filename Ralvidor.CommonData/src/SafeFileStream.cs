using System;
using System.IO;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Writes to a temporary file beside the target and moves it into place when disposed, so
    /// readers never see a half-written target. With Backup the previous file stays as ".bak".
    /// </summary>
    public sealed class SafeFileStream : IDisposable
    {
        private readonly string target;
        private readonly string temporary;
        private readonly bool backup;
        private FileStream stream;

        public SafeFileStream(string FileName, FileMode Mode, FileAccess Access, bool Backup = true)
        {
            target = FileName;
            backup = Backup;
            temporary = FileName + ".tmp";
            stream = new FileStream(temporary, Mode, Access, FileShare.None);
        }

        public Stream Stream
        {
            get { return stream; }
        }

        public void Dispose()
        {
            if (stream == null) return;
            stream.Dispose();
            stream = null;
            if (File.Exists(target))
            {
                if (backup)
                {
                    if (File.Exists(target + ".bak")) File.Delete(target + ".bak");
                    File.Move(target, target + ".bak");
                }
                else
                    File.Delete(target);
            }
            File.Move(temporary, target);
        }
    }
}
