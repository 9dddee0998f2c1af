using System;
using Ralvidor.CommonData.ERP;

namespace Ralvidor.EEG9.ERP.PresentationServiceControlling
{
    /// <summary>
    /// Аргументы события "тест загружен успешно".
    /// </summary>
    class TestLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Тест, сгенерированный библиотекой.
        /// </summary>
        public Test Test { get; set; }
    }

    /// <summary>
    /// Аргументы события "тест загружен на percent процентов".
    /// </summary>
    class TestLoadingEventArgs : EventArgs
    {
        /// <summary>
        /// Процент загрузки теста.
        /// </summary>
        public float Percentage { get; set; }
    }
}
