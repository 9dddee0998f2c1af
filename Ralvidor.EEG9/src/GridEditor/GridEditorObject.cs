using System;
using System.Drawing;
using System.ComponentModel;

namespace Ralvidor.EEG9.GridEditor
{
    /// <summary>
    /// Базовый класс хранения данных для редакторов
    /// </summary>
    internal class GridEditorObject : ICloneable 
    {
        /// <summary>
        /// Выбран ли данный объект
        /// </summary> 
        [Browsable(false)]
        public bool Selected;
        /// <summary>
        /// Цвет фона в задейстовованном состоянии
        /// </summary>
        [Browsable(false)]
        public Color BackColor;
        /// <summary>
        /// Цвет текста в задейстовованном состоянии
        /// </summary>
        [Browsable(false)]
        public Color ForeColor;
        /// <summary>
        /// Цвет для группы
        /// </summary>
        [Browsable(false)]
        public Color GroupColor;

        /// <summary>
        /// A group colour counts as assigned only when it differs from Color.Transparent, so a
        /// default-initialised (empty) Color also counts as assigned.
        /// </summary>
        [Browsable(false)]
        public bool IsGroupColorAssigned => GroupColor != Color.Transparent;

        /// <summary>
        /// Base rows are always in use and always valid; derived rows override these to drive row
        /// colouring.
        /// </summary>
        public virtual bool IsUsing()
        {
            return true;
        }

        public virtual bool IsValid()
        {
            return true;
        }

        public GridEditorObject()
        {
        }
        /// <summary>
        /// Функция, которая возвращает строку, которая будет использована в экспорте
        /// </summary>
        /// <returns></returns>
        public virtual string GetPublishLine()
        {
            // Null means the row contributes no line to the export.
            return null;
        }

        public object Clone()
        {
            // Shallow copy: colours and flags are copied by value, but any reference fields stay
            // shared with the source.
            return MemberwiseClone();
        }
    }
}
