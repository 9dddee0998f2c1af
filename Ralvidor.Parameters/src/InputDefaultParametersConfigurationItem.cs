namespace Ralvidor.Parameters
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Конфигурационный элемент, описывающий ограничения на 
    /// возможность редактирования поля графического интерфейса пользователя.
    /// </summary>
    public class InputDefaultParametersConfigurationItem : ICloneable
    {
        /// <summary>
        /// Тип интерактивного элемента графического интерфейса.
        /// </summary>
        [XmlAttribute(AttributeName = "Type")]
        public InteractiveItemType ItemType;

        /// <summary>
        /// Признак того, что параметр наследуется из настроек по умолчанию.
        /// </summary>
        [XmlAttribute(AttributeName = "Transparent")]
        public bool Transparent = true;

        /// <summary>
        /// Ограничения на возможность редактирования параметра
        /// </summary>
        [XmlAttribute(AttributeName = "Restricted")]
        public int RestrictionLevel;

        /// <summary>
        /// Конструктор по умолчанию.
        /// Для сериализации и десериализации XML файла.
        /// </summary>
        public InputDefaultParametersConfigurationItem()
        {
        }

        /// <summary>
        /// Конструктор. 
        /// </summary>
        /// <param name="ItemType">Тип интерактивного элемента графического интерфейса.</param>
        /// <param name="Transparent">Признак того, что параметр наследуется из настроек по умолчанию.</param>
        /// <param name="RestrictionLevel">Признак запрета редактирования параметра.</param>
        public InputDefaultParametersConfigurationItem(InteractiveItemType ItemType,
            bool Transparent, int RestrictionLevel)
        {
            this.ItemType = ItemType;
            this.Transparent = Transparent;
            this.RestrictionLevel = RestrictionLevel;
        }

        /// <summary>
        /// Клонирует этот объект.
        /// </summary>
        /// <returns> Копию этого объекта.</returns>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Перегруженный метод ToString 
        /// </summary>
        /// <returns> Строку соержащую тип интерактивного элемента 
        /// признак наследования и режим редактирования параметра</returns>
        public override string ToString()
        {
            return this.ItemType + " " + this.Transparent + this.RestrictionLevel;
        }
    }
}
