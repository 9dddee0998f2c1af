using System;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Carries what changed in a grid editor, in which column and row (-1 for none).
    /// </summary>
    public class GridChangedEventArgs : EventArgs
    {
        public GlobalGridChangeLevel Level { get; private set; }

        public GridEditorColumnType ColumnType { get; private set; }

        public int RowIndex { get; private set; }

        public GridChangedEventArgs(GlobalGridChangeLevel Level, GridEditorColumnType ColumnType, int RowIndex)
        {
            this.Level = Level;
            this.ColumnType = ColumnType;
            this.RowIndex = RowIndex;
        }
    }
}
