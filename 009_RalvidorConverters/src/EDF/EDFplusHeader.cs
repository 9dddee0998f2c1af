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
            fixed (byte* bEDFVersion = &EDFVersion.FixedElementField)
            {
                // Фиксированные поля следует заполнить.
                Ralvidor.CommonData.BinarySerialization.FixedBuffers.WriteEDFString(bEDFVersion, "0", 8);
            }

            // The count is written as text into a 4-byte field, so counts above 9999 do not fit.
            fixed (byte* bnBytesCount = &this.ChannelsCount.FixedElementField)
            {
                Ralvidor.CommonData.BinarySerialization.FixedBuffers.WriteEDFString(bnBytesCount, ChannelsCount.ToString(), 4);
            }
        }

        #region DEF_STRUCTURES


        [FieldOffset(0)]
        public EDFVersionBuffer EDFVersion;

        /// <summary>
        /// The case field.
        /// </summary>
        [FieldOffset(8)]
        public PatientInformationBuffer PatientInformation;

        /// <summary>
        /// The event case field.
        /// </summary>
        [FieldOffset(88)]
        public ExaminationInformationBuffer ExaminationInformation;

        /// <summary>
        /// Exam data field.
        /// </summary>
        [FieldOffset(168)]
        public ExaminationDateBuffer ExaminationDate;

        [FieldOffset(176)]
        public ExaminationTimeBuffer ExaminationTime;

        [FieldOffset(184)]
        public HeaderSizeBuffer HeaderSize;

        [FieldOffset(192)]
        public EDFTypeBuffer EDFType;

        [FieldOffset(236)]
        public BlocksCountBuffer BlocksCount;

        [FieldOffset(244)]
        public BlockLengthBuffer BlockLength;

        [FieldOffset(252)]
        public ChannelsCountBuffer ChannelsCount;


        /// <summary>
        /// Each buffer type holds one byte, but its declared Size reserves the full field width;
        /// code reaches the rest of the field through a pointer to FixedElementField.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public unsafe struct BlockLengthBuffer
        {

            public byte FixedElementField;
        }


        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public unsafe struct BlocksCountBuffer
        {

            public byte FixedElementField;
        }


        [StructLayout(LayoutKind.Sequential, Size = 4)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public unsafe struct ChannelsCountBuffer
        {

            public byte FixedElementField;
        }


        [StructLayout(LayoutKind.Sequential, Size = 44)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public unsafe struct EDFTypeBuffer
        {

            public byte FixedElementField;
        }


        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public unsafe struct EDFVersionBuffer
        {

            public byte FixedElementField;
        }


        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public unsafe struct ExaminationDateBuffer
        {

            public byte FixedElementField;
        }


        [StructLayout(LayoutKind.Sequential, Size = 80)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public unsafe struct ExaminationInformationBuffer
        {

            public byte FixedElementField;
        }


        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public unsafe struct ExaminationTimeBuffer
        {

            public byte FixedElementField;
        }


        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public unsafe struct HeaderSizeBuffer
        {

            public byte FixedElementField;
        }


        [StructLayout(LayoutKind.Sequential, Size = 80)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public unsafe struct PatientInformationBuffer
        {

            public byte FixedElementField;
        }
        #endregion
    }
    #endregion
}
