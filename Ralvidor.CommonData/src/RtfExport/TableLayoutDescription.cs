using System.Collections.Generic;

namespace Ralvidor.CommonData.RtfExport
{
    /// <summary>
    /// The column and row layouts an RTF table is written with.
    /// </summary>
    public class TableLayoutDescription
    {
        public List<ColLayout> ColLayouts { get; } = new List<ColLayout>();
        public List<RowLayout> RowLayouts { get; } = new List<RowLayout>();

        public void AddColLayout(ColLayout Layout)
        {
            ColLayouts.Add(Layout);
        }

        public void AddRowLayout(RowLayout Layout)
        {
            RowLayouts.Add(Layout);
        }
    }
}
