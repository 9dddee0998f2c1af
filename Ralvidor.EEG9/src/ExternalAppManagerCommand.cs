using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Win32API;
using NLog;
using System;

namespace Ralvidor.EEG9
{
    /// <remarks>    
    /// Note: Obsolete: "CallRASS", "ReceiveMessage", "FileOpened", "FileClosed", "DebugMessages"
    /// </remarks>
    class ExternalAppManagerCommand
    {

        /// <summary>
        /// вызов на открытие редактора 2.5 RASSArchiver > 1.2.91.53 и 
        /// WebEEG
        /// </summary>
        public const string Open_Conclusion = "Open_Conclusion";

        /// <summary>
        /// Вставка текста в заключение при старте редактора
        /// </summary>
        public const string Insert_Into_Conclusion = "Insert_Into_Conclusion";

        /// <summary>
        /// Запрос на закрытие заключения пользователем. 
        /// </summary>
        public const string Finalize_Conclusion = "Finalize_Conclusion";

        /// <summary>
        /// Уведомление Медиаредактора, о системном открытии файла. 
        /// Файлы не созданные самим медиаредактором. (пример Видео). 
        /// Такой вызов открывает документ и старт воспроизведения
        /// </summary>
        public const string File_Opened = "File_Opened";

        /// <summary>
        /// Уведомление Медиаредактора, о системном закрытии документа для воспроизведения. 
        /// Файлы не созданные самим медиаредактором. (пример Видео). 
        /// </summary> 
        public const string File_Closed = "File_Closed";

        /// <summary>
        /// new in 2.0
        /// Используется для отправки сообщений в WebEEG
        /// </summary>
        public const string Send_Message = "Send_Message";


        /// <summary>
        /// new in 2.1
        /// Используется для отправки данных в WebEEG
        /// </summary>
        public const string Send_Data = "Send_Data";

        /// <summary>
        /// new 2.7
        /// Передача данных в Media Library (WebEEG)
        /// </summary>
        public const string Upload_Content = "Upload_Content";

        /// <summary>
        /// new 2.7
        /// Передача данных в Media Library (WebEEG)
        /// </summary>
        public const string Upload_Data = "Upload_Data";

        /// <summary>
        /// new 2.7
        /// Show Media Library window
        /// </summary>
        public const string Show_External_Application_Window = "Show_External_Application_Window";

        /// <summary>
        /// new 2.2
        /// </summary>
        public const string Ask_Other_Instance = "Ask_Other_Instance";

        /// <summary>
        /// new in 2.8
        /// Используется для отправки пациента в Media Librery (WebEEG)
        /// </summary>
        public const string Document_Status = "Document_Status";


    }


}
