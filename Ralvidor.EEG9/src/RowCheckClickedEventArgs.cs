using System;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Предоставляет данные для событий <see cref="Ralvidor.CommonData.MetadataGrid.RowCheckClickedChanged"/>
    /// </summary>
    public sealed class RowCheckClickedEventArgs : EventArgs
    {
        /// <summary>
        /// Получает индекс кликнутой галочки
        /// </summary>
        public int RowIndex { get; private set; }

        /// <summary>
        /// Получает состояние галочки. <value>true</value> - отмечена, <value>false</value> - снята
        /// </summary>
        public bool IsChecked { get; private set; }

        /// <summary>
        /// Values are stored as given and cannot change afterwards; row_index is not range-checked.
        /// </summary>
        public RowCheckClickedEventArgs(int row_index, bool is_checked)
        {
            RowIndex = row_index;
            IsChecked = is_checked;
        }
    }
}
