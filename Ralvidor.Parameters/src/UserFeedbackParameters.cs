namespace Ralvidor.Parameters
{
    using System;

    using Ralvidor.Essentials;

    using System.Xml.Serialization;

    /// <summary>
    /// Содержит параметры для обратной связи.
    /// </summary>
    public class UserFeedbackParameters : ICloneable
    {
        /// <summary>
        /// Хост для redmine.
        /// </summary>
        [XmlAttribute(AttributeName = "Host")] public string Host = "http://203.0.113.10:3000";

        /// <summary>
        /// Ключ доступа к redmine.
        /// </summary>
        [XmlAttribute(AttributeName = "Key")] public string Key = "REDMINE_API_KEY";

        /// <summary>
        /// Таймаут для запроса.
        /// </summary>
        [XmlAttribute(AttributeName = "Timeout")] public int Timeout = 10000;

        /// <summary>
        /// Id проектов.
        /// </summary>
        [XmlAttribute(AttributeName = "ProjectId")] public string ProjectId = "user-feedback";

        /// <summary>
        /// Id пользователя, которому назначается задача в redmine.
        /// </summary>
        [XmlAttribute(AttributeName = "AssignedTo")] public int AssignedToId = -1;

        /// <summary>
        /// Индекс области, в которой отображается задача
        /// </summary>
        [XmlAttribute(AttributeName = "TrackerId")]
        public int TrackerId = 9;

        /// <summary>
        /// Описание.
        /// </summary>
        [XmlAttribute(AttributeName = "Subject")] public string Subject = "";

        /// <summary>
        /// Идентификатор созданной задачи.
        /// </summary>
        public int IssueId = -1;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public UserFeedbackParameters()
        {
            
        }

        /// <summary>
        /// Метод для валидации.
        /// </summary>
        public void Validate()
        {
        }

        /// <summary>
        /// Клонирует параметры.
        /// </summary>
        /// <returns>Копию параметров.</returns>
        public object Clone()
        {
            return base.MemberwiseClone() as UserFeedbackParameters;
        }
    }
}
