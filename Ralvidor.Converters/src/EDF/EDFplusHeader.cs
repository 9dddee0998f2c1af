using System.Runtime.InteropServices;

namespace Ralvidor.Converters.EDF
{
    #region EDF PLUS DEF
    /// <summary>
    /// The explicit offsets lay out the fixed 256-byte EDF header. EDFType spans 44 bytes from 192,
    /// so BlocksCount begins at 236.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 4, Size = 256)] // sizeof(Ralvidor.Converters.EDF.EDFplusHeader) == 256.
    public unsafe struct EDFplusHeader
    {
        /// <summary>
        /// Initializes empty <see cref="EDFplusHeader"/> with <paramref name="ChannelsCount"/> of channels.
        /// </summary>
        /// <param name="ChannelsCount">The count of channels.</param>
        public EDFplusHeader(int ChannelsCount)
        {
            // Clear all.
            this = new EDFplusHeader();

            // Основной заголовок Независимо от кол-ва каналов.
            fixed (byte* bEDFVersion = EDFVersion)
            {
                // Фиксированные поля следует заполнить.
                Ralvidor.CommonData.BinarySerialization.FixedBuffers.WriteEDFString(bEDFVersion, "0", 8);
            }

            // The count is written as text into a 4-byte field, so counts above 9999 do not fit.
            fixed (byte* bnBytesCount = this.ChannelsCount)
            {
                Ralvidor.CommonData.BinarySerialization.FixedBuffers.WriteEDFString(bnBytesCount, ChannelsCount.ToString(), 4);
            }
        }

        #region DEF_STRUCTURES


        [FieldOffset(0)]
        public fixed byte EDFVersion[8];

        /// <summary>
        /// The case field.
        /// </summary>
        [FieldOffset(8)]
        public fixed byte PatientInformation[80];

        /// <summary>
        /// The event case field.
        /// </summary>
        [FieldOffset(88)]
        public fixed byte ExaminationInformation[80];

        /// <summary>
        /// Exam data field.
        /// </summary>
        [FieldOffset(168)]
        public fixed byte ExaminationDate[8];

        [FieldOffset(176)]
        public fixed byte ExaminationTime[8];

        [FieldOffset(184)]
        public fixed byte HeaderSize[8];

        [FieldOffset(192)]
        public fixed byte EDFType[44];

        [FieldOffset(236)]
        public fixed byte BlocksCount[8];

        [FieldOffset(244)]
        public fixed byte BlockLength[8];

        [FieldOffset(252)]
        public fixed byte ChannelsCount[4];
        #endregion
    }
    #endregion
}
