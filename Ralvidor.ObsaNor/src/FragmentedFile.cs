/*
 * Presents numbered parts as one contiguous byte stream that can be read at any offset and
 * appended only at its end. FragmentedFileBase records each part's global start, current length
 * and size limit, and maps offsets to parts. Subclasses decide whether parts are disk files or
 * package parts and how their streams open. Open must run first to find existing parts and settle
 * the size limit. Read and AppendWrite then split requests at part boundaries and into pieces of
 * at most 256 KiB. At most five part streams are kept open; others close and reopen on demand.
 */
namespace Ralvidor.ObsaNor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Packaging;
    using Essentials;
    using Ralvidor.CommonData;

    /// <summary>
    /// Offset is where the part starts in the combined stream, Length how many bytes it holds now,
    /// and Limit_Length how many it may hold, with 0 meaning no limit. The stream is opened lazily
    /// and may be closed again when the part leaves the open set.
    /// </summary>
    public class FragmentedFilePart
    {
        public string FileName = "";
        public bool Locked = true; // Блокировать на открытие на запись другими процессами
        public long Offset;
        public long Length;
        public long Limit_Length;
        public Stream stream;

        /// <summary>
        /// A part at Offset 1000 maps global offset 1500 to 500.
        /// </summary>
        public long GetRelativeOffset(long GlobalOffset)
        {
            return GlobalOffset - Offset;
        }

        public override string ToString()
        {
            return FileName + " " + Offset.ToString() + " (" + Length.ToString() + ")";
        }
    }

    public class FragmentedFileBase : IBinaryLink
    {
        public FragmentedFileBase()
        {

        }

        protected string baseFileName;

        protected string PartName0;
        protected string PartNameFormat;
        protected long fragmentLimit;
        private long fragmentlengthfull;

        /// <summary>
        /// Index 0 uses the base name as is; index 12 inserts _0012 before the extension.
        /// </summary>
        public virtual string GetPartName(int Index)
        {
            if (Index == 0)
                return PartName0;

            return string.Format(this.PartNameFormat, Index);
        }

        protected List<FragmentedFilePart> PartList = new List<FragmentedFilePart>();
        /// <summary>
        /// Most recently used parts with open streams, front first; its length is held at
        /// AccessPartCount.
        /// </summary>
        private List<FragmentedFilePart> AccessPartList = new List<FragmentedFilePart>();
        private int AccessPartCount = 5; // Максимальное чилос открытых фрагментов файла
        /// <summary>
        /// Largest number of bytes that Read and AppendWrite move in one stream call.
        /// </summary>
        private long InternalBufferLength = 256 * 1024;

        /// <summary>
        /// Returns the first part whose range holds Offset; a part with Limit_Length 0 takes every
        /// offset from its start onward. If no part does, returns PartList.Count, which GetPart
        /// treats as the slot for a new part. With parts at 0 and 100, both limited to 100, offset
        /// 150 gives 1 and offset 200 gives 2.
        /// </summary>
        private int GetIndex(long Offset)
        {
            int result = 0;

            for (int i = 0; i < PartList.Count; i++)
            {
                if (PartList[i].Limit_Length > 0)
                {
                    if ((Offset >= PartList[i].Offset) && (Offset < (PartList[i].Offset + PartList[i].Limit_Length)))
                        return result;
                }
                else if (Offset >= PartList[i].Offset)
                    return result;

                result++;
            }

            return result;
        }

        /// <summary>
        /// Returning null signals that no part exists at Index, which ends the scan in Open.
        /// </summary>
        protected virtual FragmentedFilePart CreateFragmentPart(int Index)
        {
            return null;
        }

        /// <summary>
        /// Gives a part a usable stream if it has none; GetPart calls it after every lookup,
        /// including with null.
        /// </summary>
        protected virtual void CheckFragmentPartStream(FragmentedFilePart part)
        {
        }

        /// <summary>
        /// End of the last part, which is the offset where the next append goes; 0 when there are
        /// no parts.
        /// </summary>
        protected long GetFullLength()
        {
            if (PartList.Count > 0)
            {
                FragmentedFilePart part = PartList[PartList.Count - 1];
                return (part.Offset + part.Length);
            }

            return 0;
        }

        /// <summary>
        /// Without CreateNewEnabled, an offset past all parts yields null. With it, a new unlocked,
        /// empty part is appended at the current end, taking the current fragment limit and the
        /// name for the index GetIndex returned. The found or created part is then made most
        /// recent, and its stream is opened if it is closed.
        /// </summary>
        private FragmentedFilePart GetPart(long Offset, bool CreateNewEnabled)
        {
            FragmentedFilePart result = null;
            int index = GetIndex(Offset);

            if (PartList != null)
            {
                if ((PartList.Count > 0) && (index >= 0) && (index < PartList.Count))
                {
                    result = PartList[index];
                }
            }

            if (result == null)
            {
                if (CreateNewEnabled)
                {
                    result = new FragmentedFilePart();
                    result.Locked = false; // Запись текущего фрагмента для других процессов разрешена
                    result.Offset = this.GetFullLength();
                    result.Length = 0;
                    result.Limit_Length = fragmentLimit;
                    result.FileName = GetPartName(index);
                    PartList.Add(result);
                }
            }

            SetForwardFragment(result);
            CheckFragmentPartStream(result);
            return result;
        }

        /// <summary>
        /// A part already in the list swaps places with the front entry instead of shifting the
        /// others, so only the front position is exact. A new part goes to the front, and the list
        /// is trimmed, closing the stream of whatever falls past the limit. Evicted parts stay in
        /// PartList and reopen on their next access.
        /// </summary>
        private void SetForwardFragment(FragmentedFilePart part)
        {
            if (part == null)
                return;

            if (AccessPartList.Count > 0)
            {
                if (part == AccessPartList[0])
                    return;

                for (int i = 0; i < AccessPartList.Count; i++)
                {
                    if (AccessPartList[i] == part)
                    {
                        FragmentedFilePart temp = AccessPartList[i];
                        AccessPartList[i] = AccessPartList[0];
                        AccessPartList[0] = temp;
                        return;
                    }
                }
            }

            AccessPartList.Insert(0, part);
            MaintainCount(AccessPartCount);
        }

        /// <summary>
        /// All streams beyond KeepCount are flushed first; the finally block closes and drops them
        /// even if a flush throws. KeepCount 0 closes every open stream.
        /// </summary>
        private void MaintainCount(int KeepCount)
        {
            if (AccessPartList.Count <= KeepCount)
                return;

            try
            {
                for (int i = KeepCount; i < this.AccessPartList.Count; i++)
                {
                    if (this.AccessPartList[i].stream != null)
                        this.AccessPartList[i].stream.Flush();
                }
            }
            finally
            {
                for (int i = KeepCount; i < this.AccessPartList.Count; i++)
                {
                    if (this.AccessPartList[i].stream != null)
                    {
                        this.AccessPartList[i].stream.Close();
                        this.AccessPartList[i].stream.Dispose();
                        this.AccessPartList[i].stream = null;
                    }
                }

                this.AccessPartList.RemoveRange(KeepCount, this.AccessPartList.Count - KeepCount);
            }
        }

        public string BaseFileName
        {
            get
            {
                return this.baseFileName;
            }

            protected set
            {
                this.baseFileName = value;
            }
        }

        /// <summary>
        /// Builds both name patterns from three pieces: the directory passed through
        /// CommonProc.IncludeSeparator, the name without its extension, and the extension.
        /// </summary>
        public FragmentedFileBase(string BaseFileName)
            : base()
        {
            this.BaseFileName = BaseFileName;

            string Ext = System.IO.Path.GetExtension(BaseFileName);
            string Sep = CommonProc.IncludeSeparator(System.IO.Path.GetDirectoryName(BaseFileName))
                    + System.IO.Path.GetFileNameWithoutExtension(BaseFileName);

            this.PartName0 = Sep + Ext;
            this.PartNameFormat = Sep + "_{0:D4}" + Ext;
        }

        public long FragmentLength
        {
            get
            {
                return fragmentLimit;
            }
        }

        protected long FragmentAlign { get; private set; }

        public long FragmentLengthFull { get { return this.fragmentlengthfull; } }

        /// <summary>
        /// A positive limit is rounded down to a multiple of FragmentAlign when the align exceeds
        /// 1, and set to one align if rounding gives 0. Limit 1000 with align 64 becomes 960, and
        /// 50 becomes 64. A limit of 0 or less changes nothing here, yet UpdateLimits still runs.
        /// </summary>
        public void SetFragmentationParameters(long FragmentLimit, long FragmentAlign)
        {
            if (FragmentLimit > 0)
            {
                if ((FragmentAlign > 1) && ((FragmentLimit % FragmentAlign) != 0))
                {
                    FragmentLimit = (FragmentLimit / FragmentAlign) * FragmentAlign;
                    if (FragmentLimit == 0)
                        FragmentLimit = FragmentAlign;
                }

                this.FragmentAlign = FragmentAlign;
                this.fragmentLimit = FragmentLimit;
            }

            UpdateLimits();
        }

        /// <summary>
        /// Copies the other file's limit but keeps this object's own alignment.
        /// </summary>
        public void SetFragmentationParameters(FragmentedFileBase FragmentedFile)
        {
            SetFragmentationParameters(FragmentedFile.fragmentLimit, this.FragmentAlign);
        }

        /// <summary>
        /// Only the last part can grow. Its limit is raised to the fragment limit when below it, or
        /// removed when the fragment limit is 0, and it is unlocked, which lets
        /// FragmentedPhysicFile open it read-write. Earlier parts keep their limits.
        /// </summary>
        private void UpdateLimits()
        {
            if (PartList.Count > 0)
            {
                FragmentedFilePart part = PartList[PartList.Count - 1];

                if (fragmentLimit > 0)
                {
                    if (part.Limit_Length < fragmentLimit)
                    {
                        part.Limit_Length = fragmentLimit;
                        part.Locked = false; // Запись текущего фрагмента для других процессов разрешена
                    }
                }
                else
                {
                    part.Limit_Length = 0;
                    part.Locked = false; // Запись текущего фрагмента для других процессов разрешена
                }
            }
        }

        /// <summary>
        /// Parts are enumerated from index 0 until CreateFragmentPart returns null. Each starts
        /// where the previous one ended and is limited to its present length, so only UpdateLimits
        /// can reopen the last part for growth.
        /// </summary>
        public bool Open()
        {
            PartList = new List<FragmentedFilePart>();
            int index = 0;
            long Offset = 0;
            long MaxFragmentLenght = 0;
            this.fragmentlengthfull = 0;
            for (; ; )
            {
                FragmentedFilePart part = CreateFragmentPart(index);
                if (part == null)
                    break;

                part.Offset = Offset; 
                Offset += part.Length;
                part.Limit_Length = part.Length;
                this.PartList.Add(part);

                // The largest part from index 1 onward serves as the discovered fragment size;
                // part 0 is not counted.
                if ((index >= 1) && (MaxFragmentLenght < part.Length))
                {
                    MaxFragmentLenght = part.Length;
                }

                this.fragmentlengthfull += part.Length; // Полный размер всех фрагментов
                index++;
            }

            // Without a preset limit, the discovered size is used: parts of 500, 1001 and 400
            // bytes give 1001, rounded to 1000 by the alignment of 2. With only part 0 present the
            // size is 0, the limit stays 0, and the last part becomes unlimited.
            if (this.FragmentLength == 0)
            {
                // Автоматическое определение размера фрагментов
                // Выравнивание по границе 2-х для 32 разрядной машины
                SetFragmentationParameters(MaxFragmentLenght, 2);
            }
            else
                UpdateLimits();

            ReadOffset = 0;
            return true;
        }

        /// <summary>
        /// Closes every open stream and forgets all parts; Open must run again before further
        /// access.
        /// </summary>
        public bool Close()
        {
            MaintainCount(0);
            PartList.Clear();
            AccessPartList.Clear();
            return true;
        }

        public long ReadOffset { get; private set; }

        /// <summary>
        /// Returns false for Count 0, for a start offset outside the stored data, or on
        /// FileFormatException; other exceptions propagate. Otherwise it copies up to Count bytes
        /// across parts, sets Processed to the bytes delivered, and returns true even when the data
        /// ends early. ReadOffset ends just past the last byte read.
        /// </summary>
        public bool Read(byte[] Buffer, long Count, long Offset, long Align, ref long Processed)
        {
            if (Count == 0)
                return false;

            ReadOffset = Offset;

            long GlobalOffset = Offset;
            Processed = 0;

            long RelativeOffset = 0;
            long ProcessedLocal = 0;

            FragmentedFilePart OwnerPart = null;
            long PartLength = 0;

            long CounterRemind = Count;
            bool PartEof = true;

            bool EOF_Count = false;
            while (true)
            {
                if (PartEof)
                {
                    OwnerPart = GetPart(GlobalOffset, false);
                    if (OwnerPart != null)
                        RelativeOffset = OwnerPart.GetRelativeOffset(GlobalOffset);

                    // A part that is found but holds no byte at this offset counts as end of data.
                    if ((OwnerPart != null) && (RelativeOffset < OwnerPart.Length))
                    {
                        // Position is set only when the stream is not already there, which is
                        // typical for sequential reads.
                        if (RelativeOffset != OwnerPart.stream.Position)
                            OwnerPart.stream.Position = RelativeOffset;

                        PartLength = OwnerPart.Length;
                    }
                    else
                    {
                        if (Processed > 0)
                            break;

                        return false;
                    }

                    PartEof = false;
                }

                // The piece size is the smallest of 256 KiB, the rest of the part, and the rest of
                // the request. Reading 300 KiB from the start of a 200 KiB part takes 200 KiB,
                // which ends the part, then 100 KiB from the next part, which completes the
                // request.
                long PieceProcessed = CounterRemind;
                if (PieceProcessed > InternalBufferLength)
                    PieceProcessed = InternalBufferLength;
                if ((RelativeOffset + PieceProcessed) > PartLength)
                    PieceProcessed = PartLength - RelativeOffset;
                if ((ProcessedLocal + PieceProcessed) > CounterRemind)
                    PieceProcessed = CounterRemind - ProcessedLocal;

                if ((RelativeOffset + PieceProcessed) == PartLength)
                    PartEof = true;
                if ((ProcessedLocal + PieceProcessed) == CounterRemind)
                    EOF_Count = true;

                try
                {
                    // Read may deliver fewer bytes than requested, so it is repeated until the
                    // piece is filled or the stream ends.
                    int ReadCount = 0;
                    while (ReadCount < PieceProcessed)
                    {
                        int n = OwnerPart.stream.Read(Buffer, (int)ProcessedLocal + ReadCount, (int)PieceProcessed - ReadCount);
                        if (n <= 0)
                            break;
                        ReadCount += n;
                    }
                    if (ReadCount < PieceProcessed)
                    {
                        PieceProcessed = ReadCount;
                        EOF_Count = true;
                    }
                }
                catch (FileFormatException)
                {
                    return false;
                }

                Processed += PieceProcessed;

                GlobalOffset += PieceProcessed;
                // After a part boundary, the next piece starts at offset 0 of the following part,
                // which is looked up again at the top of the loop.
                if (PartEof == false)
                    RelativeOffset += PieceProcessed;
                else
                    RelativeOffset = 0;

                if (EOF_Count)
                    break;


                ProcessedLocal += PieceProcessed;
            }

            ReadOffset = GlobalOffset;

            return true;
        }

        /// <summary>
        /// Always writes at the current end of the combined data, creating parts as limits fill.
        /// Returns false for Count 0, or when the end does not fall exactly at the end of the part
        /// found there. Processed counts the bytes written.
        /// </summary>
        public bool AppendWrite(byte[] Buffer, long Count, ref long Processed)
        {
            if (Count == 0)
                return false;

            long GlobalOffset = GetFullLength();
            Processed = 0;

            long RelativeOffset = 0;
            long ProcessedLocal = 0;

            FragmentedFilePart OwnerPart = null;
            long PartLimit = 0;

            long CounterRemind = Count;
            bool PartEof = true;
            bool EOF_Count = false;
            while (true)
            {
                if (PartEof)
                {
                    OwnerPart = GetPart(GlobalOffset, true);
                    if (OwnerPart != null)
                    {
                        RelativeOffset = OwnerPart.GetRelativeOffset(GlobalOffset);
                        if (RelativeOffset == OwnerPart.Length)
                        {
                            // Так как фрагментация нацелена на поиск/воспроизведение
                            // наиболее вероятно, что на запись позиция будет совпадать
                            if (RelativeOffset != OwnerPart.stream.Position)
                                OwnerPart.stream.Position = RelativeOffset;
                            PartLimit = OwnerPart.Limit_Length;
                        }
                        else
                            return false;
                    }
                    else
                        return false;


                    PartEof = false;
                }

                long PieceProcessed = CounterRemind;
                if (PieceProcessed > InternalBufferLength)
                    PieceProcessed = InternalBufferLength;
                // With a limit of 1000 and the last part holding 900, writing 250 puts 100 bytes
                // there and marks the part full. A new part is then created at the new end for the
                // other 150.
                if (((RelativeOffset + PieceProcessed) > PartLimit) && (PartLimit > 0))
                    PieceProcessed = PartLimit - RelativeOffset;
                if ((ProcessedLocal + PieceProcessed) > CounterRemind)
                    PieceProcessed = CounterRemind - ProcessedLocal;


                if (((RelativeOffset + PieceProcessed) == PartLimit) && (PartLimit > 0))
                    PartEof = true;
                if ((ProcessedLocal + PieceProcessed) == CounterRemind)
                    EOF_Count = true;

                // Записывать нужно даже если позиция за пределами файла, так как
                // файл фрагментирован и не будет нужды записывать в середину
                OwnerPart.stream.Write(Buffer, (int)ProcessedLocal, (int)PieceProcessed);
                // Length must grow before the next GetPart, because a new part's Offset comes from
                // GetFullLength.
                OwnerPart.Length += PieceProcessed; // Контрольная величина текущего размера части

                Processed += PieceProcessed;

                GlobalOffset += PieceProcessed;
                if (PartEof == false)
                    RelativeOffset += PieceProcessed;
                else
                    RelativeOffset = 0;

                if (EOF_Count)
                    break;


                ProcessedLocal += PieceProcessed;
            }

            return true;
        }

    }


    public class FragmentedPhysicFile : FragmentedFileBase
    {
        public FragmentedPhysicFile()
        {

        }

        public FragmentedPhysicFile(string BaseFileName)
            : base(BaseFileName)
        {
        }

        /// <summary>
        /// Parts must be numbered without gaps, because the first missing file ends discovery.
        /// Length comes from the file size on disk.
        /// </summary>
        protected override FragmentedFilePart CreateFragmentPart(int Index)
        {
            string FilePath = GetPartName(Index);

            if (File.Exists(FilePath) == false)
                return null;

            FragmentedFilePart result = new FragmentedFilePart();

            FileInfo fileInfo = new FileInfo(FilePath);
            result.FileName = FilePath;
            result.Length = fileInfo.Length;

            return result;
        }

        protected override void CheckFragmentPartStream(FragmentedFilePart part)
        {
            if (part == null)
                return;

            if (part.stream != null)
                return;

            if (string.IsNullOrEmpty(part.FileName))
                return;

            // http://msdn.microsoft.com/ru-ru/library/system.io.fileoptions.aspx
            // Recommended default buffer size values range from 512 to 65,536 (64 * 1024) for a disk.
            // If you are specifying your own buffer size, the buffer length should be a positive number
            // and not greater than 1 gibibyte (GiB). Exceeding the maximum length results in an
            // System.ArgumentOutOfRangeException exception.

            int bufferSize = 64 * 1024;

            FileMode fileMode;
            // Existing locked parts open read-only and let others only read. Unlocked or new parts
            // open read-write, sharing both reads and writes.
            if (File.Exists(part.FileName))
            {
                fileMode = FileMode.Open;
                if (part.Locked)
                {
                    part.stream = new FileStream(part.FileName, fileMode, FileAccess.Read, FileShare.Read, bufferSize, options: FileOptions.None);
                }
                else
                    part.stream = new FileStream(part.FileName, fileMode, FileAccess.ReadWrite, FileShare.ReadWrite, bufferSize, options: FileOptions.None);
            }
            else
            {
                fileMode = FileMode.Create;
                part.stream = new FileStream(part.FileName, fileMode, FileAccess.ReadWrite, FileShare.ReadWrite, bufferSize, options: FileOptions.None); // Процесс записи
            }
        }
    }


    public class FragmentedPackagedFile : FragmentedFileBase
    {
        public FragmentedPackagedFile()
        {

        }

        private Package package;

        private CompressionOption Compression = CompressionOption.NotCompressed;

        public FragmentedPackagedFile(Package package, string BaseFileName)
            : base(BaseFileName)
        {
            this.package = package;
        }

        /// <summary>
        /// Length is measured by opening the package part's stream for reading. The part name is
        /// the full relative name from GetPartName.
        /// </summary>
        protected override FragmentedFilePart CreateFragmentPart(int Index)
        {
            string FilePath = GetPartName(Index);

            Uri partUriDictionary = PackUriHelper.CreatePartUri(new Uri(FilePath, UriKind.Relative));
            if (package.PartExists(partUriDictionary) == false)
                return null;

            PackagePart part = package.GetPart(partUriDictionary);


            FragmentedFilePart result = new FragmentedFilePart();

            using (Stream ss = part.GetStream(FileMode.Open, FileAccess.Read))
            {
                result.FileName = FilePath;
                result.Length = ss.Length;
            }

            return result;
        }

        protected override void CheckFragmentPartStream(FragmentedFilePart part)
        {
            if (part == null)
                return;

            if (part.stream != null)
                return;

            if (string.IsNullOrEmpty(part.FileName))
                return;

            // The package's open access decides the stream mode. A missing part is created only
            // when the package is not read-only; otherwise the stream stays null.
            FileAccess access = package.FileOpenAccess;

            Uri partUri = PackUriHelper.CreatePartUri(new Uri(part.FileName, UriKind.Relative));
            if (package.PartExists(partUri))
            {
                PackagePart __part = package.GetPart(partUri);
                part.stream = __part.GetStream(FileMode.Open, access);
            }
            else if (access != FileAccess.Read)
            {
                PackagePart __part = package.CreatePart(partUri, "", this.Compression);
                part.stream = __part.GetStream(FileMode.Create, FileAccess.ReadWrite);
            }
        }
    }

}
