using System.Text;

namespace Ralvidor.CommonData.RtfExport
{
    /// <summary>What an RTF table writer puts before the text of cell (Col, Row), both 1-based.</summary>
    public delegate StringBuilder GetRTFFileCellContext(RTFFile rtf, string Text, int Col, int Row);
}
