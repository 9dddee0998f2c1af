/*
 * Reads fixed-buffer C-style strings from imported EEG data. It uses a code page chosen from a
 * file version value when the reader is constructed.
 */
using System.Text;
using Ralvidor.CommonData.BinarySerialization;

namespace Ralvidor.Converters.Import
{
    internal class EEGStringReader
    {
        const string DosCharset = "cp866";
        const string WindowsCharset = "windows-1251";

        readonly Encoding encoding;
        readonly string encodingName;

        public EEGStringReader(short version = 0x100)
        {
            // Create codepages for file comments and string fields. 
            encodingName = DosCharset;
            // Only bit 0x100 of the version is tested. For example, 0x0101 selects windows-1251
            // and 0x0001 keeps cp866.
            if ((version & 0x100) == 0x100)
            {
                encodingName = WindowsCharset;
            }
            
            encoding = Encoding.GetEncoding(encodingName);
        }

        unsafe public string ReadString(byte* buffer)
        {
            return FixedBuffers.ReadCPPString(buffer, encoding);
        }
    }
}
