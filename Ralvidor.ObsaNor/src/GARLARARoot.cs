using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.ObsaNor
{
    /// <summary>
    /// Корневой элемент объектной модели для сериализации файла GARLARA.
    /// </summary>
    [Serializable]
    public class GARLARARoot : RootObject
    {
        #region  /// Типы и константы ///
        #endregion  ///.

        #region  /// Поля ///

        /// <summary>
        /// Сигнатура файла для заполнения при сериализации.
        /// </summary>
        [XmlAttribute(AttributeName = "Signature")]
        public string FileSignature = GARLARADocument.Signature;

        /// <summary>
        /// Версия формата файла для заполнения при сериализации.
        /// </summary>
        [XmlAttribute(AttributeName = "Version")]
        public int FileVersion = GARLARADocument.CurrentMajorFormatVersion;

        /// <summary>
        /// Строка с описанием экземпляра приложения, сохранившего файл, в виде
        /// <значение тэга "ProductName" из файла версии>, <отступ> <значение тэга "ProductVersion" из файла версии>
        /// для заполнения при сериализации. Для доступа к строке рекомендуется использовать свойство
        /// ApplicationDescription.
        /// </summary>
        [XmlAttribute(AttributeName = "ApplicationDescription")]
        public string ApplicationDescription;

        /// <summary>
        /// Информация о пациенте для заполнения при сериализации.
        /// </summary>
        [XmlElement(ElementName = "PatientInfo")]
        public PatientInformation PatientInfo = new PatientInformation();

        /// <summary>
        /// Информация об авторизации для заполнения при сериализации.
        /// </summary>
        [XmlElement(ElementName = "AutorizationInfo")]
        public AuthorizationInformation AuthorizationInfo = new AuthorizationInformation();

        /// <summary>
        /// Cписок сеансов для заполнения при сериализации.
        /// </summary>
        public List<Session> Sessions = new List<Session>();

        /// <summary>
        /// Строка с описанием источника создания файла в виде
        /// "<название приложения такое же, как в поле ApplicationDescription>";"<идентификатор документа>";
        /// для заполнения при сериализации. Может быть None
        /// </summary>
        [XmlAttribute(AttributeName = "Source")]
        public string DocumentSource;
        #endregion ///.

        #region  /// Конструкторы ///
        public GARLARARoot()
        {
        }

        public GARLARARoot(string AppName, string AppVersion)
        {
            // Builds the same description format that CompareApplicationDescription builds from
            // the product name and version.
            ApplicationDescription = EegConst.GetApplicationDescription(AppName, AppVersion);
        }

        #endregion /// .

        #region  /// Индексаторы ///
        #endregion /// .

        #region  /// Открытые методы и свойства ///
        /// <summary>
        /// Разобрать строку с описанием версии приложения на компоненты.
        /// Если строка не распознана, все параметры равны -1
        /// </summary>
        /// <param name="VersionStr">Строка с версией</param>
        /// <param name="AppName">Имя приложения</param>
        /// <param name="Major">мажорный номер версии</param>
        /// <param name="Minor">минорный номер версии</param>
        /// <param name="Build">номер сборки</param>
        public void SplitApplicationDesciption(string VersionStr, ref string AppName, ref int Major, ref int Minor, ref int Build)
        {
            // Reset every output first, so a null or empty string returns with all numbers -1 and
            // AppName null.
            Major = -1;
            Minor = -1;
            Build = -1;
            AppName = null;
            if (String.IsNullOrEmpty(VersionStr)) return;
            // набираем части
            var PartList = new List<string>();
            var Index = 0;
            var Part = "";
            while (true)
            {
                // Reaching the end of the string is handled like a separator, so the last part is
                // always added before the loop stops.
                var IndexOfEnd = (Index == VersionStr.Length);
                var IndexOfSeparator = false;
                // Both '.' and ' ' split parts, so "App 2.1.15" gives the parts App, 2, 1, 15. A
                // comma or double space yields an extra or empty part, which shifts the numbers
                // one place; an unparsed part stays at -1.
                if (!IndexOfEnd) IndexOfSeparator = ((VersionStr[Index] == '.') || (VersionStr[Index] == ' '));
                if (IndexOfEnd || IndexOfSeparator)
                {
                    PartList.Add(Part);
                    if (IndexOfEnd) break;
                    Part = "";
                }
                else Part += VersionStr[Index].ToString();
                ++Index;
            }
            // Parts past the fourth are ignored. A part that does not parse leaves its number at
            // -1, and later parts are still read.
            for (var PartIndex = 0; PartIndex < PartList.Count; ++PartIndex)
            {
                var ParseNumber = -1;
                switch (PartIndex)
                {
                    case 0:
                        AppName = PartList[PartIndex];
                        break;
                    case 1:
                        if (!Int32.TryParse(PartList[1], out ParseNumber)) break;
                        Major = ParseNumber;
                        break;
                    case 2:
                        if (!Int32.TryParse(PartList[2], out ParseNumber)) break;
                        Minor = ParseNumber;
                        break;
                    case 3:
                        if (Int32.TryParse(PartList[3], out ParseNumber)) Build = ParseNumber;
                        break;
                }
            }
        }

        /// <summary>
        /// Сравнить описания приложений в файле и в приложении. Последняя часть не учитывается.
        /// </summary>
        /// <param name="AppDesc_File">описание приложения из файла</param>
        /// <param name="AppDesc_App">описание приложения из приложения</param>
        /// <returns>результат</returns>
        public ApplicationDescriptionCompareResult CompareApplicationDescriptions(
            string AppDesc_File, string AppDesc_App)
        {
            // An empty description on either side cannot be compared.
            if (String.IsNullOrEmpty(AppDesc_File) || String.IsNullOrEmpty(AppDesc_App))
            {
                return ApplicationDescriptionCompareResult.Unknown;
            }
            // попытка быстрого результата
            if (AppDesc_File == AppDesc_App)
            {
                return ApplicationDescriptionCompareResult.Coincide;
            }
            // конечно - разбор строки
            string File_Name = null;
            var File_Major = -1;
            var File_Minor = -1;
            var File_Build = -1;
            SplitApplicationDesciption(AppDesc_File, ref File_Name, ref File_Major, ref File_Minor, ref File_Build);
            string App_Name = null;
            var App_Major = -1;
            var App_Minor = -1;
            var App_Build = -1;
            SplitApplicationDesciption(AppDesc_App, ref App_Name, ref App_Major, ref App_Minor, ref App_Build);
            // Names are compared exactly, with case, after splitting. A different first part means
            // the file came from another application, whatever the version.
            if (File_Name != App_Name)
            {
                // ничего себе! файл - не для нашего приложения
                return ApplicationDescriptionCompareResult.Alien;
            }
            // The order is major, then minor, then build, and a lower level is looked at only when
            // the higher one is equal and both sides parsed. For example 3.2.10 against 3.2.7
            // gives Newer, and 3.1.x against 3.2.x gives Older whatever the builds are.
            if (File_Major > -1 && App_Major > -1)
            {
                // собственно, сравнение
                // мажорный номер
                if (File_Major == App_Major)
                {
                    // если равен, сравниваем минорный номер
                    if (File_Minor > -1 && App_Minor > -1)
                    {
                        if (File_Minor == App_Minor)
                        {
                            // если равен, сравниваем номер сборки
                            if (File_Build > -1 && App_Build > -1)
                            {
                                // Equal major, minor and build count as Coincide even when the
                                // text differs, for example in spacing.
                                if (File_Build == App_Build) return ApplicationDescriptionCompareResult.Coincide;
                                if (File_Build > App_Build) return ApplicationDescriptionCompareResult.Newer;
                                if (File_Build < App_Build) return ApplicationDescriptionCompareResult.Older;
                            }
                        }
                        else
                        {
                            if (File_Minor > App_Minor) return ApplicationDescriptionCompareResult.Newer;
                            if (File_Minor < App_Minor) return ApplicationDescriptionCompareResult.Older;
                        }
                    }
                }
                else
                {
                    if (File_Major > App_Major) return ApplicationDescriptionCompareResult.Newer;
                    if (File_Major < App_Major) return ApplicationDescriptionCompareResult.Older;
                }
            }
            // Reached when a number on either side is -1 at the level that decides the result, so
            // an unparsed version gives Unknown instead of a guess.
            return ApplicationDescriptionCompareResult.Unknown;
        }

        /// <summary>
        /// Сравнить описание приложения вида <ProductName>, <ProductVersion> с описанием приложения
        /// </summary>
        public ApplicationDescriptionCompareResult CompareApplicationDescription(
            string AppProductName, string AppProductVersion)
        {
            // The stored ApplicationDescription is compared as the file side against the running
            // application's description built the same way as in the constructor.
            return CompareApplicationDescriptions(ApplicationDescription,
                CommonData.EegConst.GetApplicationDescription(AppProductName, AppProductVersion));
        }

        /// <summary>
        /// Подготовка к сериализации
        /// </summary>
        public override void PreSerialize()
        {
            // Strings are cleaned in place, so the object keeps the changed text after it is
            // saved.
            ValidateForSerialization();
        }

        /// <summary>
        /// Действия после сериализации
        /// </summary>
        public override void PostSerialize()
        {
        }
        #endregion /// .

        #region  /// Внутренние  методы ///

        /// <summary>
        /// Проверить все строки, которые будут сериализованы, на предмет недопустимых символов (для Utf8) и
        /// привести к не создающему ошибок при сериализации виду. 
        /// </summary>
        private void ValidateForSerialization()
        {
            // Проверить все строки
            try
            {
                // Null or empty strings are left as they are.
                if (!String.IsNullOrEmpty(ApplicationDescription))
                {
                    ApplicationDescription = CommonProc.ValidateString(ApplicationDescription);
                }

                if (!String.IsNullOrEmpty(DocumentSource))
                {
                    DocumentSource = CommonProc.ValidateString(DocumentSource);
                }
            }
            catch (Exception)
            {
            }

            // проверить поля информации о пациенте
            try
            {
                if (PatientInfo != null)
                {
                    // Both the name and the value of each patient field are passed through
                    // ValidateString.
                    foreach (PatInfoField PIF in PatientInfo.PatInfoFields)
                    {
                        PIF.Name = CommonProc.ValidateString(PIF.Name);
                        PIF.Value = CommonProc.ValidateString(PIF.Value);
                    }
                }
            }
            catch (Exception)
            {
            }
            // проверить все в каждом сеансе

            try
            {
                // An exception in one session stops the checks for the remaining sessions, since
                // the try block wraps the whole loop.
                foreach (Session Session in Sessions)
                {
                    // проверить видео
                    if (Session.Input != null)
                    {
                        // Input, View and ViewOriginal each check themselves; any of them may be
                        // null and is then skipped.
                        Session.Input.CheckBeforeSerialization();
                    }
                    if (Session.View != null)
                    {
                        Session.View.CheckBeforeSerialization();
                    }
                    if (Session.ViewOriginal != null)
                    {
                        Session.ViewOriginal.CheckBeforeSerialization();
                    }

                    // проверить склад решений
                    if (Session.Depository != null && Session.Depository.Occurrences != null)
                    {
                        foreach (Occurrence Occurrence in Session.Depository.Occurrences)
                        {
                            Occurrence.Name = CommonProc.ValidateString(Occurrence.Name);
                            // Only graphic occurrences have extra text to clean; other kinds just
                            // have their name cleaned.
                            var GOccurrence = Occurrence as GraphicOccurrence;
                            if (GOccurrence != null)
                            {
                                GOccurrence.Text = CommonProc.ValidateString(GOccurrence.Text);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // проверка ЭЭГ и других сигналов не выполняется
        }
        #endregion /// .

        #region  /// Обработчики событий ///
        #endregion /// .

        /// <summary>
        /// Copy for reserve storage: the shallow MemberwiseClone shares the string and numeric
        /// fields, but patient and login info are cloned and each session is replaced by its
        /// reserved form, so the copy holds its own session list. PatientInfo and AuthorizationInfo
        /// must not be null here.
        /// </summary>
        public GARLARARoot CloneAsReserved()
        {
            var Result = this.MemberwiseClone() as GARLARARoot;
            Result.PatientInfo = this.PatientInfo.Clone() as PatientInformation;
            Result.AuthorizationInfo = this.AuthorizationInfo.Clone() as AuthorizationInformation;
            if (Sessions != null)
            {
                Result.Sessions = new List<Session>();
                foreach (var Session in Sessions)
                {
                    Result.Sessions.Add(Session.CreateReservedSession());
                }
            }
            else Result.Sessions = null;
            return Result;
        }

        /// <summary>
        /// Скопировать, создав собственный список сеансов и отфильтровав служебные сеансы.
        /// Предполагается к использованию для сериализации. Не восстановимый, не рабочий объект!
        /// </summary>
        public GARLARARoot CloneForSerialization()
        {
            // Shallow copy for saving only: the session list is new, but the Session objects in it
            // are the same instances as in this root, so changes to them show in both. Patient and
            // login info are shared, not cloned.
            GARLARARoot Result = this.MemberwiseClone() as GARLARARoot;
            if (Sessions != null)
            {
                Result.Sessions = new List<Session>();
                foreach (var Session in Sessions)
                {
                    // Service sessions are left out of the saved copy.
                    if (!Session.IsService)
                    {
                        Result.Sessions.Add(Session);
                    }
                }
            }
            else Result.Sessions = null;
            return Result;
        }
    }
}
