using System;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Класс, представляющий параметры выделения и курсора мыши в просмотровом окне, щелчком по которому
    /// вызвано данное контекстное меню. Также сюда входят параметры ChannelEnumID (идентификатор канала) и
    /// CollapsedOffset (сдвиг в коллапсированном режиме просмотра)
    /// </summary>
    class ContextParameters
    {
        #region Поля
        /// <summary>
        /// Привязанное просмотровое окно
        /// </summary> 
        public EEGWindow eegwindow;
        /// <summary>
        /// Вхождение, в котором сделано выделение
        /// </summary>
        private int OccurrentIndex;
        /// <summary>
        /// Вхождение, в котором сделано выделение
        /// </summary>
        public GraphicOccurrence Occurrence;
        /// <summary>
        /// Абсолютный сдвиг выделения в коллапсированном режиме
        /// </summary>
        public long CollapsedOffset;
        /// <summary>
        /// Cursor coordinates are set once by the constructors and exposed read-only through ViewX
        /// and ViewY.
        /// </summary>
        private int viewX;
        private int viewY;
        public int ViewX { get { return viewX; } }
        public int ViewY { get { return viewY; } }
        /// <summary>
        /// Neither constructor sets PopupX and PopupY, so they stay 0 until assigned from outside.
        /// </summary>
        public int PopupX;
        public int PopupY;
        public int ChannelEnumID;
        #endregion
        #region Конструкторы
        /// <summary>
        /// Конструктор, создающий параметры по просмотровому окну, выделению и курсору
        /// </summary>
        /// <param name="eegwindow">Просмотровое EEG-окно</param>
        /// <param name="OccIndex">Вхождение в потоке в этом окне</param>
        /// <param name="ChannelEnumID">Идентификатор канала в этом окне</param>
        /// <param name="CollapsedOffset">Абсолютный сдвиг в случае коллапсированного режима</param>
        /// <param name="X">Х-координата курсора</param>
        /// <param name="Y">Y-координата курсора</param>
        public ContextParameters(EEGWindow eegwindow, int OccIndex, int ChannelEnumID, long CollapsedOffset, int X, int Y)
        {
            this.eegwindow = eegwindow;
            OccurrentIndex = OccIndex;
            this.ChannelEnumID = ChannelEnumID;
            this.CollapsedOffset = CollapsedOffset;
            Session session = eegwindow.GetBoundSession();
            Occurrence = null;
            // Occurrence stays null when the index is -1 (nothing under the cursor) or the window
            // has no bound session, so menu code must check it before use.
            if (OccIndex != -1 && session != null)
            {
                // The range check keeps a stale or bad index from throwing; the 'as' cast also
                // leaves Occurrence null when the entry is not a GraphicOccurrence.
                if (OccIndex >= 0 && OccIndex < session.Depository.Occurrences.Count)
                    Occurrence = session.Depository.Occurrences[OccIndex] as GraphicOccurrence;
                else
                {
                    // An out-of-range index is only logged to the console and does not stop the
                    // menu from being built.
                    Console.WriteLine("OCC INDEX OUT OF RANGE " + OccIndex + " (" + session.Depository.Occurrences.Count + ")");
                    Occurrence = null;
                }
            }
            viewX = X;
            viewY = Y;
        }
        /// <summary>
        /// Конструктор, создающий параметры по просмотровому окну и курсору
        /// </summary>
        /// <param name="eegwindow">Просмотровое EEG-окно</param>
        /// <param name="X">Х-координата курсора</param>
        /// <param name="Y">Y-координата курсора</param>
        public ContextParameters(EEGWindow eegwindow, int X, int Y)
        {
            this.eegwindow = eegwindow;
            // Here the index, channel and offset are zero rather than -1, and Occurrence is never
            // looked up, so it stays null.
            OccurrentIndex = 0;
            ChannelEnumID = 0;
            CollapsedOffset = 0;
            viewX = X;
            viewY = Y;
        }
        #endregion
    }
}
