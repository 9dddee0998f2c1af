namespace Plugin.Synapse.Win {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически составителем StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen,
    // передав параметр /str, или перестройте свой проект VS.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }

        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Plugin.Synapse.Win.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Что-то пошло не так....
        /// </summary>
        internal static string EEGStudioPlugin_ApplicationNotFound_CaptionText {
            get {
                return ResourceManager.GetString("EEGStudioPlugin_ApplicationNotFound_CaptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адрес.
        /// </summary>
        internal static string PatInfo_Address_Name {
            get {
                return ResourceManager.GetString("PatInfo_Address_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Возраст.
        /// </summary>
        internal static string PatInfo_Age_Name {
            get {
                return ResourceManager.GetString("PatInfo_Age_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код.
        /// </summary>
        internal static string PatInfo_Code_Name {
            get {
                return ResourceManager.GetString("PatInfo_Code_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Комментарий.
        /// </summary>
        internal static string PatInfo_Comment_Name {
            get {
                return ResourceManager.GetString("PatInfo_Comment_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Conclusion.doc.
        /// </summary>
        internal static string PatInfo_ConclusionFile {
            get {
                return ResourceManager.GetString("PatInfo_ConclusionFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сопуствующий диагноз.
        /// </summary>
        internal static string PatInfo_DeceaseHistory_Name {
            get {
                return ResourceManager.GetString("PatInfo_DeceaseHistory_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Основной диагноз.
        /// </summary>
        internal static string PatInfo_Diagnose_Name {
            get {
                return ResourceManager.GetString("PatInfo_Diagnose_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Направлен.
        /// </summary>
        internal static string PatInfo_Direction_Name {
            get {
                return ResourceManager.GetString("PatInfo_Direction_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата рождения.
        /// </summary>
        internal static string PatInfo_DOB_Name {
            get {
                return ResourceManager.GetString("PatInfo_DOB_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата обследования.
        /// </summary>
        internal static string PatInfo_ExamDate_Name {
            get {
                return ResourceManager.GetString("PatInfo_ExamDate_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Название обследования.
        /// </summary>
        internal static string PatInfo_ExamName_Name {
            get {
                return ResourceManager.GetString("PatInfo_ExamName_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время обследования.
        /// </summary>
        internal static string PatInfo_ExamTime_Name {
            get {
                return ResourceManager.GetString("PatInfo_ExamTime_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пол.
        /// </summary>
        internal static string PatInfo_Gender_Name {
            get {
                return ResourceManager.GetString("PatInfo_Gender_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Должность.
        /// </summary>
        internal static string PatInfo_Job_Name {
            get {
                return ResourceManager.GetString("PatInfo_Job_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ф.И.О.
        /// </summary>
        internal static string PatInfo_Name_Name {
            get {
                return ResourceManager.GetString("PatInfo_Name_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Документы.
        /// </summary>
        internal static string PatInfo_Passport_Name {
            get {
                return ResourceManager.GetString("PatInfo_Passport_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Телефон.
        /// </summary>
        internal static string PatInfo_Phone_Name {
            get {
                return ResourceManager.GetString("PatInfo_Phone_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Первичный диагноз.
        /// </summary>
        internal static string PatInfo_PrimDiagnose_Name {
            get {
                return ResourceManager.GetString("PatInfo_PrimDiagnose_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Профессия.
        /// </summary>
        internal static string PatInfo_Profession_Name {
            get {
                return ResourceManager.GetString("PatInfo_Profession_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Резерв.
        /// </summary>
        internal static string PatInfo_Reserved_Name {
            get {
                return ResourceManager.GetString("PatInfo_Reserved_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на EEG Synapse файл не найден.
        /// </summary>
        internal static string SynapsePlugin_ApplicationNotFound {
            get {
                return ResourceManager.GetString("SynapsePlugin_ApplicationNotFound", resourceCulture);
            }
        }
    }
}
