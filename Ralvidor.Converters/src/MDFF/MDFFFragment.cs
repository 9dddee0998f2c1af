using System;
using System.Collections.Generic;

namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Представляет информацию о фрагменте данных.
    /// </summary>
    class MDFFFragment
    {
        /// <summary>
        /// Позиции фрагмента
        /// </summary>
        public int Position;
        /// <summary>
        /// Длина фрагмента в тиках
        /// </summary>
        public UInt32 TickCount;
        /// <summary>
        /// Смещение фрагмента в тиках от начала регистрации
        /// </summary>
        public UInt32 TickOffset;
        /// <summary>
        /// Количество каналов во фрагменте, представленных в данных
        /// </summary>
        public int ChannelCount;
        /// <summary>
        /// Количество байт на выборку для данного фрагмента
        /// </summary>
        public int BytesPerSample;
        /// <summary>
        /// Частота семплирования в данном фрагменте
        /// </summary>
        public int SamplingFrequency;
        /// <summary>
        /// Список стимулов
        /// </summary>
        public List<MDFFStim> Stims;

    }
}
