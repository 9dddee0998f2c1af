using System;
using System.ComponentModel;
using System.Drawing;
using Ralvidor.EEG9.GridEditor;

namespace Ralvidor.EEG9.Dialogs.Wizard { 
    /// <summary>
    /// Row object for one band in the formula grid; ErrorDetected is set by GetErrors and read by
    /// IsValid.
    /// </summary>
    class FormulaGridObject: GridEditorObject {
        #region Свойства для описания формулы

        /// <summary>
        /// Использовать
        /// </summary>
        public bool Using {
            get;set;
        }

        /// <summary>
        /// Признак ошибки
        /// </summary>
        [Browsable(false)]
        public bool ErrorDetected = false;

        /// <summary>
        /// Идентификатор опорного объекта
        /// </summary>
        public int ChannelID {
            get;set;
        }

        /// <summary>
        /// Левый диапозон
        /// </summary>
        public decimal RangeFrom {
            get;set;
        }

        /// <summary>
        /// Правый диапозон
        /// </summary>
        public decimal RangeTo {
            get;set;
        }

        /// <summary>
        /// Заголовок
        /// </summary>
        public string Name {
            get;set;
        }

        /// <summary>
        /// Тип объекта
        /// </summary>
        public int Role {
            get;set;
        }

        /// <summary>
        /// Цвет элемента
        /// </summary>
        public Color ElementColor {
            get;set;
        }

        /// <summary>
        /// Цвет элемента
        /// </summary>
        [Browsable(false)]
        public Int32 ElementColorInt {
            get {
                // ARGB packed into one integer, alpha in the high byte.
                return ElementColor.ToArgb();
            }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Является используемым
        /// </summary>
        public override bool IsUsing() {
            return Using;
        }

        /// <summary>
        /// Является верным
        /// </summary>
        public override bool IsValid() {
            // Reflects only the last GetErrors run; it is not recomputed when values change.
            return !ErrorDetected;
        }

        #endregion

        #region ToString
        
        public override string ToString() {
            return this.Using.ToString() + " " + this.RangeFrom.ToString()
                    + "-" + this.RangeTo.ToString() + " " + this.Name + " Selected: " + this.Selected.ToString();
        }

        #endregion
    }
}
