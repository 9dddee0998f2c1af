/*
 * Provides binary-link implementations that store a whole block in one unit. BlockPackagedFile
 * keeps it as a part inside a System.IO.Packaging package, named after the file-name portion of
 * BaseFileName; BlockPhysicFile writes it to a disk file. Both send writes through the shared
 * protected AppendWrite, which seeks to the end when the target already existed and writes at most
 * buffer.Length bytes. Open and Close do nothing and return true. Only the packaged variant
 * supports reading; the base and physical-file Read return false.
 */
namespace Ralvidor.ObsaNor
{
    using System;
    using System.IO;
    using System.IO.Packaging;
    using Ralvidor.CommonData;

    /// <summary>
    /// By default Read and the public AppendWrite report failure, so a subclass must override them
    /// to do anything.
    /// </summary>
    public abstract class BlockFileBase : IBinaryLink
    {
        public BlockFileBase()
            : base()
        {
        }

        public BlockFileBase(string BaseFileName)
            : base()
        {
            this.BaseFileName = BaseFileName;
        }

        public string BaseFileName;

        public virtual bool Open()
        {
            return true;
        }

        public virtual bool Close()
        {
            return true;
        }


        public virtual bool Read(byte[] buffer, long Count, long Offset, long Align, ref long Processed)
        {
            return false;
        }

        public virtual bool AppendWrite(byte[] buffer, long Count, ref long Processed)
        {
            return false;
        }

        /// <summary>
        /// Disposing the BinaryWriter at the end also closes fileStream. Append seeks to the end;
        /// otherwise writing starts at the stream's current position.
        /// </summary>
        protected void AppendWrite(Stream fileStream, byte[] buffer, long Count, bool Append)
        {
            if (fileStream == null)
                return;

            using (BinaryWriter bw = new BinaryWriter(fileStream))
            {
                if (Append)
                    bw.BaseStream.Seek(0, SeekOrigin.End);

                // A Count larger than the buffer is clipped: Count 5000 with a 4096-byte buffer
                // writes 4096 bytes.
                if (Count > buffer.Length)
                    Count = buffer.Length;

                bw.Write(buffer, 0, (int)Count);
            }
        }
    }


    public class BlockPackagedFile : BlockFileBase
    {
        public Package package;

        /// <summary>
        /// Static, so it applies to every part that any BlockPackagedFile creates.
        /// </summary>
        internal static CompressionOption CompressionMode = CompressionOption.NotCompressed;


        public BlockPackagedFile(Package package, string BaseFileName)
        {
            this.package = package;
            this.BaseFileName = BaseFileName;
        }


        public override bool Open()
        {
            return true;
        }

        public override bool Close()
        {
            return true;
        }



        private const int BufferedReadBufferSize = 131072;

        /// <summary>
        /// Only the file name of BaseFileName selects the part; directory components are dropped. A
        /// missing part returns false without touching the buffer.
        /// </summary>
        public override bool Read(byte[] buffer, long Count, long Offset, long Align, ref long Processed)
        {
            Uri partUriDictionary = PackUriHelper.CreatePartUri(new Uri(Path.GetFileName(BaseFileName), UriKind.Relative));

            PackagePart part = null;
            if (package.PartExists(partUriDictionary))
            {
                part = package.GetPart(partUriDictionary);
            }
            else
            {
                return false;
            }

            bool ok = false;

            using (Stream fileStream = part.GetStream(FileMode.Open, FileAccess.Read))
            {
                using (BufferedStream bufferedStream = new BufferedStream(fileStream, BufferedReadBufferSize))
                {
                    // Exceptions raised while seeking, reading or clearing are swallowed and leave
                    // ok false.
                    try
                    {
                        bufferedStream.Seek(Offset, SeekOrigin.Begin);
                        // Reads until Count bytes arrive or the part ends; a short part leaves
                        // the rest of the buffer zeroed.
                        int total = 0, n;
                        while (total < Count && (n = bufferedStream.Read(buffer, total, (int)Count - total)) > 0)
                            total += n;
                        Array.Clear(buffer, total, (int)Count - total);
                        ok = true;
                    }
                    catch (FileFormatException)
                    {
                    }
                    catch (Exception)
                    {
                    }

                    bufferedStream.Close();
                }
            }

            // On failure the final Align bytes of the requested range are zeroed. With Count 1024
            // and Align 256, indices 768 to 1023 are cleared; an Align larger than Count clears
            // from 0. The method still returns true in this case.
            if (!ok)
            {
                int start = (int)(Count - Align);
                if (start < 0)
                    start = 0;

                for (int i = (int)Count; start < i; start++)
                    buffer[start] = 0;
            }

            return true;
        }

        public override bool AppendWrite(byte[] buffer, long Count, ref long Processed)
        {
            if (buffer == null)
                return false;

            if (buffer.Length == 0)
                return false;

            string FileName = Path.GetFileName(BaseFileName);

            bool Append = false;

            Stream fileStream = null;
            // Only relative names are stored in the package. A rooted path writes nothing and
            // returns false.
            if (Path.GetPathRoot(BaseFileName) == "")
            {
                if (package == null)
                    return false;

                Uri partUriDictionary = PackUriHelper.CreatePartUri(
                    new Uri(FileName, UriKind.Relative));

                // An existing part is opened for writing and the data is appended at its end. A
                // new part is created with an empty content type and the shared CompressionMode.
                if (package.PartExists(partUriDictionary))
                {
                    fileStream = package.GetPart(partUriDictionary)
                        .GetStream(FileMode.Open, FileAccess.Write);
                    Append = true;
                }
                else
                {
                    fileStream = package.CreatePart(
                        partUriDictionary,
                        "",
                        CompressionMode).GetStream(FileMode.Create, FileAccess.Write);

                }
            }
            else
                return false;

            if (fileStream != null)
            {
                AppendWrite(fileStream, buffer, Count, Append);
                fileStream.Close();
            }

            // The package is flushed only after creating a new part, not after appending to an
            // existing one.
            if (!Append)
                package.Flush();
            return true;
        }
    }


    public class BlockPhysicFile : BlockFileBase
    {
        public BlockPhysicFile()
        {

        }

        public BlockPhysicFile(string BaseFileName)
            : base(BaseFileName)
        {
        }

        public override bool Open()
        {
            return true;
        }

        public override bool Close()
        {
            return true;
        }


        public override bool Read(byte[] buffer, long Count, long Offset, long Align, ref long Processed)
        {
            return false;
        }

        public override bool AppendWrite(byte[] buffer, long Count, ref long Processed)
        {
            if (buffer == null)
                return false;

            if (buffer.Length == 0)
                return false;

            string FileName = BaseFileName;

            bool Append = false;

            Stream fileStream = null;

            int bufferSize = 64 * 1024;
            // An existing file is opened and appended to, and a missing one is created. While
            // open, the file can also be read and written through other handles.
            if (File.Exists(FileName))
            {
                fileStream = new FileStream(FileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, bufferSize, options: FileOptions.None);
                Append = true;
            }
            else
            {
                fileStream = new FileStream(FileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, bufferSize, options: FileOptions.None);
            }

            if (fileStream != null)
            {
                AppendWrite(fileStream, buffer, Count, Append);
                fileStream.Close();
            }

            return true;
        }
    }
}
