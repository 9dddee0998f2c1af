/*
 * Holds the library of FIR filter specifications and builds its four built-in band filters by
 * service ID. GetServiceItem finds a stored filter by service-ID prefix and sampling frequency.
 * AreEqual compares two specifications by order and pass band only.
 */
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
    /// <summary>
    /// Библиотека КИХ-фильтров.
    /// </summary>
    public class FirSpecificationLibrary : LibraryBase<FirSpecification>
    {
        #region Константы
        /// <summary>
        /// Идентификатор сервисного элемента для дельта-фильтра.
        /// </summary>
        public const string FirSpecification_Delta = "delta";
        /// <summary>
        /// Идентификатор сервисного элемента для тета-фильтра.
        /// </summary>
        public const string FirSpecification_Theta = "theta";
        /// <summary>
        /// Идентификатор сервисного элемента для альфа-фильтра.
        /// </summary>
        public const string FirSpecification_Alpha = "alpha";
        /// <summary>
        /// Идентификатор сервисного элемента для бета-фильтра.
        /// </summary>
        public const string FirSpecification_Beta = "beta";
        #endregion

        #region Конструктор
        /// <summary>
        /// Sets this library's base settings, including OrderFileEnabled, as the photostimulation
        /// program library also does.
        /// </summary>
        public FirSpecificationLibrary()
        {
            Version = 100;
            DefaultThumbnailName = "Fir_00";
            CommandID = LibraryCommandID.KIHFilters;
            OrderFileEnabled = true;
        }
        #endregion

        #region Виртуальные методы
        /// <summary>
        /// Создание сервисного элемента заданного типа.
        /// </summary>
        public override FirSpecification GenerateServiceItem(string ServiceID)
        {
            // Each built-in filter has order 512 and a pass band set by LowPass and HighPass:
            // delta 0 to 3, theta 4 to 8, alpha 8 to 12, beta 12 to 20. Rating runs from 1 to 4 in
            // that order, and the name is the service ID itself. Any other ID, an empty one
            // included, returns a new specification with its default settings.
            var _temp = new FirSpecification();

            switch (ServiceID)
            {
                case FirSpecification_Delta:
                    _temp.Parameters.Name = ServiceID;
                    _temp.Parameters.Thumbnail = "Delta";
                    _temp.Parameters.Rating = 1;
                    _temp.Order = 512;
                    _temp.LowPass = 0.0;
                    _temp.HighPass = 3.0;
                    break;
                case FirSpecification_Theta:
                    _temp.Parameters.Name = ServiceID;
                    _temp.Parameters.Thumbnail = "Theta";
                    _temp.Parameters.Rating = 2;
                    _temp.Order = 512;
                    _temp.LowPass = 4.0;
                    _temp.HighPass = 8.0;
                    break;
                case FirSpecification_Alpha:
                    _temp.Parameters.Name = ServiceID;
                    _temp.Parameters.Thumbnail = "Alpha";
                    _temp.Parameters.Rating = 3;
                    _temp.Order = 512;
                    _temp.LowPass = 8.0;
                    _temp.HighPass = 12.0;
                    break;
                case FirSpecification_Beta:
                    _temp.Parameters.Name = ServiceID;
                    _temp.Parameters.Thumbnail = "Beta";
                    _temp.Parameters.Rating = 4;
                    _temp.Order = 512;
                    _temp.LowPass = 12.0;
                    _temp.HighPass = 20.0;
                    break;
            }

            return _temp;
        }
        #endregion

        #region Общественные методы
        /// <summary>
        /// Получить элемент с заданным сервис-идентификатором и частотой дискретезации.
        /// </summary>
        /// <param name="ServiceID">Сервис-идентификатор.</param>
        /// <param name="SamplingFrequency">Частота дискретизации.</param>
        public FirSpecification GetServiceItem(string ServiceID, double SamplingFrequency)
        {
            // Returns the first item in list order whose service ID starts with the given one and
            // whose sampling frequency is exactly equal. For example, alpha also matches an item
            // with service ID alpha2, and an empty ID matches any item that has a service ID.
            // Items without a service ID are skipped, and null comes back when nothing matches.
            foreach (var _item in itemlist)
                if ((!string.IsNullOrEmpty(_item.Parameters.ServiceID)) && (_item.Parameters.ServiceID.StartsWith(ServiceID)) && (_item.SamplingFrequency == SamplingFrequency)) return _item;

            return null;
        }
        /// <summary>
        /// Проверка на идентичность КИХ-фильтров.
        /// </summary>
        /// <param name="fir1">Первый фильтр.</param>
        /// <param name="fir2">Второй фильтр.</param>
        public static bool AreEqual(FirSpecification fir1, FirSpecification fir2)
        {
            // Two nulls count as equal and a single null as unequal, so the field checks below
            // never see a null.
            if (fir1 == null && fir2 == null) return true;

            if (fir2 != null && fir1 == null) return false;

            if (fir1 != null && fir2 == null) return false;

            // Only Order, LowPass and HighPass are compared, with exact equality. Name, rating and
            // sampling frequency are not compared, so filters for different sampling frequencies
            // can count as equal.
            if (fir1.Order != fir2.Order) return false;

            if (fir1.LowPass != fir2.LowPass) return false;

            if (fir1.HighPass != fir2.HighPass) return false;

            return true;
        }
        #endregion
    }
}
