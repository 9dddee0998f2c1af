namespace Plugin.WinEEG.Win {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Plugin.WinEEG.Win.Strings", typeof(Strings).Assembly);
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
        ///   Ищет локализованную строку, похожую на Кровь.
        /// </summary>
        internal static string PatInfo_Blood {
            get {
                return ResourceManager.GetString("PatInfo_Blood", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Кэффект. нервн проводимости.
        /// </summary>
        internal static string PatInfo_Coeff {
            get {
                return ResourceManager.GetString("PatInfo_Coeff", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Перенесенные заболевания.
        /// </summary>
        internal static string PatInfo_DiseaseHistoryText {
            get {
                return ResourceManager.GetString("PatInfo_DiseaseHistoryText", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Врач.
        /// </summary>
        internal static string PatInfo_Doctor_Name {
            get {
                return ResourceManager.GetString("PatInfo_Doctor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Д/давл.
        /// </summary>
        internal static string PatInfo_DPressure {
            get {
                return ResourceManager.GetString("PatInfo_DPressure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Темп воздуха в дистальн отделе.
        /// </summary>
        internal static string PatInfo_Edist {
            get {
                return ResourceManager.GetString("PatInfo_Edist", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Медицинские показания для проведения вызванных потенциалов.
        /// </summary>
        internal static string PatInfo_ExaminationComment {
            get {
                return ResourceManager.GetString("PatInfo_ExaminationComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ид обследования.
        /// </summary>
        internal static string PatInfo_ExaminationID {
            get {
                return ResourceManager.GetString("PatInfo_ExaminationID", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Рост.
        /// </summary>
        internal static string PatInfo_Height {
            get {
                return ResourceManager.GetString("PatInfo_Height", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Не задано.
        /// </summary>
        internal static string PatInfo_Name_NotSet {
            get {
                return ResourceManager.GetString("PatInfo_Name_NotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Организация.
        /// </summary>
        internal static string PatInfo_Organization {
            get {
                return ResourceManager.GetString("PatInfo_Organization", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Ид пациента.
        /// </summary>
        internal static string PatInfo_PatientID {
            get {
                return ResourceManager.GetString("PatInfo_PatientID", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Частота дискретизации.
        /// </summary>
        internal static string PatInfo_SamplingFrequency {
            get {
                return ResourceManager.GetString("PatInfo_SamplingFrequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на С/давл.
        /// </summary>
        internal static string PatInfo_SPressure {
            get {
                return ResourceManager.GetString("PatInfo_SPressure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вес.
        /// </summary>
        internal static string PatInfo_Weight {
            get {
                return ResourceManager.GetString("PatInfo_Weight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на WinEEG файл не найден.
        /// </summary>
        internal static string WinEEGPlugin_ApplicationNotFound {
            get {
                return ResourceManager.GetString("WinEEGPlugin_ApplicationNotFound", resourceCulture);
            }
        }
    }
}
