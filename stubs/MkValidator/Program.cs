// Stand-in for the mkvalidator tool: checks a Matroska file's EBML header and element structure and reports "ERRxxx"/"WRNxxx" lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MkValidator
{
    /// <summary>
    /// Checks only the EBML header's DocType and which level-1 elements the Segment holds, skipping
    /// their contents; the real mkvalidator also checks the elements inside them, so a file this
    /// passes may still fail there.
    /// </summary>
    public static class Program
    {
        const uint EbmlId = 0x1A45DFA3, DocTypeId = 0x4282, SegmentId = 0x18538067;
        const uint InfoId = 0x1549A966, TracksId = 0x1654AE6B, ClusterId = 0x1F43B675, CuesId = 0x1C53BB6B;

        // Level-1 elements a Segment may hold: SeekHead, Info, Tracks, Cluster, Cues, Chapters, Tags, Attachments, Void, CRC-32.
        static readonly HashSet<uint> SegmentChildren = new HashSet<uint> {
            0x114D9B74, InfoId, TracksId, ClusterId, CuesId, 0x1043A770, 0x1254C367, 0x1941A469, 0xEC, 0xBF };

        static int errors;
        static bool quiet;

        public static int Main(string[] args)
        {
            string file = null;
            foreach (var arg in args)
            {
                if (arg == "--quiet")
                    quiet = true;
                else if (!arg.StartsWith("--"))
                    file = arg;
            }
            if (file == null)
            {
                Console.Error.WriteLine("usage: mkvalidator [--quiet] file.mkv");
                return 2;
            }
            try
            {
                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read))
                    Validate(new BinaryReader(stream));
            }
            catch (IOException ex)
            {
                Error(0x001, "can't read the file: " + ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                Error(0x001, "can't read the file: " + ex.Message);
            }
            if (!quiet)
                Console.WriteLine(errors == 0 ? "the file is valid" : "the file has errors");
            return errors == 0 ? 0 : 1;
        }

        static void Error(int code, string text)
        {
            errors++;
            Console.WriteLine("ERR{0:X3}: {1}", code, text);
        }

        static void Warning(int code, string text)
        {
            Console.WriteLine("WRN{0:X3}: {1}", code, text);
        }

        static void Validate(BinaryReader reader)
        {
            long length = reader.BaseStream.Length;
            uint id;
            long size;
            if (!ReadHeader(reader, out id, out size) || id != EbmlId)
            {
                Error(0x002, "no EBML header at the start of the file");
                return;
            }
            long headerEnd = reader.BaseStream.Position + size;
            string docType = null;
            while (reader.BaseStream.Position < headerEnd && ReadHeader(reader, out id, out size))
            {
                if (id == DocTypeId)
                    docType = Encoding.ASCII.GetString(reader.ReadBytes((int)size)).TrimEnd('\0');
                else
                    reader.BaseStream.Position += size;
            }
            if (docType != "matroska" && docType != "webm")
            {
                Error(0x003, "the EBML DocType is \"" + docType + "\", not matroska or webm");
                return;
            }
            reader.BaseStream.Position = headerEnd;
            if (!ReadHeader(reader, out id, out size) || id != SegmentId)
            {
                Error(0x004, "no Segment after the EBML header");
                return;
            }
            long segmentEnd = size < 0 ? length : reader.BaseStream.Position + size;
            if (size < 0)
                Warning(0x800, "the Segment has an unknown size: the file was not finalized");
            else if (segmentEnd > length)
                Warning(0x0C2, string.Format("the Segment ends at {0}, past the end of the file at {1}", segmentEnd, length));

            var seen = new HashSet<uint>();
            while (reader.BaseStream.Position < Math.Min(segmentEnd, length))
            {
                long start = reader.BaseStream.Position;
                if (!ReadHeader(reader, out id, out size))
                {
                    Warning(0x0C2, "an element header is cut short at " + start);
                    break;
                }
                if (!SegmentChildren.Contains(id))
                {
                    Error(0x010, string.Format("unknown element 0x{0:X} in the Segment at {1}", id, start));
                    break;
                }
                seen.Add(id);
                if (size < 0)
                {
                    if (!SkipUnknownSize(reader, length))
                        Warning(0x0C2, string.Format("the element 0x{0:X} at {1} is cut short", id, start));
                    continue;
                }
                long end = reader.BaseStream.Position + size;
                if (end > length)
                {
                    Warning(0x0C2, string.Format("the element 0x{0:X} at {1} is cut short by the end of the file", id, start));
                    break;
                }
                reader.BaseStream.Position = end;
            }
            if (!seen.Contains(InfoId))
                Error(0x011, "the Segment has no Info");
            if (!seen.Contains(TracksId))
                Error(0x012, "the Segment has no Tracks");
            if (!seen.Contains(ClusterId))
                Warning(0x101, "the Segment has no Cluster");
            if (!seen.Contains(CuesId))
                Warning(0x801, "the Segment has no Cues: the file has no index");
        }

        // Skips the children of an element of unknown size, up to the next level-1 element or the end.
        static bool SkipUnknownSize(BinaryReader reader, long length)
        {
            while (reader.BaseStream.Position < length)
            {
                long start = reader.BaseStream.Position;
                uint id;
                long size;
                if (!ReadHeader(reader, out id, out size) || size < 0)
                    return false;
                if (SegmentChildren.Contains(id) && id != 0xEC && id != 0xBF)
                {
                    reader.BaseStream.Position = start;
                    return true;
                }
                if (reader.BaseStream.Position + size > length)
                    return false;
                reader.BaseStream.Position += size;
            }
            return true;
        }

        // Reads an element's ID and size; the size is -1 when it is marked unknown.
        static bool ReadHeader(BinaryReader reader, out uint id, out long size)
        {
            id = 0;
            size = 0;
            long value;
            int width;
            if (!ReadVint(reader, 4, out value, out width, true))
                return false;
            id = (uint)value;
            if (!ReadVint(reader, 8, out value, out width, false))
                return false;
            size = value == (1L << (7 * width)) - 1 ? -1 : value;
            return true;
        }

        static bool ReadVint(BinaryReader reader, int maxWidth, out long value, out int width, bool keepMarker)
        {
            value = 0;
            width = 0;
            if (reader.BaseStream.Position >= reader.BaseStream.Length)
                return false;
            int first = reader.ReadByte();
            width = 1;
            while (width <= 8 && (first & (0x80 >> (width - 1))) == 0)
                width++;
            if (width > maxWidth)
                return false;
            if (reader.BaseStream.Position + width - 1 > reader.BaseStream.Length)
                return false;
            value = keepMarker ? first : first & ((0x80 >> (width - 1)) - 1);
            for (int i = 1; i < width; i++)
                value = (value << 8) | reader.ReadByte();
            return true;
        }
    }
}
