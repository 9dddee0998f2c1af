using System.IO;
using System.Text;

namespace Ralvidor.CommonData.RtfExport
{
    /// <summary>
    /// Writes an RTF document in a code page: the standard headers, then text, then the close.
    /// </summary>
    public class RTFFile
    {
        private readonly bool embeddedObjectsEnabled;
        private StreamWriter writer;
        private int codePage;

        public RTFFile(bool EmbeddedObjectsEnabled)
        {
            embeddedObjectsEnabled = EmbeddedObjectsEnabled;
        }

        public void Open(string FileName, int CodePage)
        {
            codePage = CodePage;
            writer = new StreamWriter(FileName, false, Encoding.GetEncoding(CodePage));
        }

        /// <summary>Document start: character set, code page, font and colour tables.</summary>
        public void WriteStandardHeaders()
        {
            writer.Write("{\\rtf1\\ansi\\ansicpg" + codePage + "\\deff0{\\fonttbl{\\f0\\fswiss Arial;}}{\\colortbl;\\red0\\green0\\blue0;}\\f0\\fs20 ");
        }

        public void Close()
        {
            writer.Write("}");
            writer.Close();
            writer = null;
        }
    }
}
