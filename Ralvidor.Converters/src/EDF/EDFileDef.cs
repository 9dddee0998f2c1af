/*
 * Reads and writes the EDF+ header: a 256-byte fixed block followed by per-channel fields, each
 * stored for every channel before the next field. The stream constructor reads the header and
 * takes the channel count from it. It then fills ChannelsInfo with raw fixed-width buffers field
 * by field and decodes those buffers into EDFplusChannel objects in Channels. Serialize writes
 * only Header and ChannelsInfo back in the same order, so values changed only in Channels are not
 * written. EDFParseDateTime turns the header's date and time text into one DateTime.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using System;
using System.IO;

namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// The EDF file definition.
    /// </summary>    
    internal class EDFileDef
    {
        #region Internal Fields

        /// <summary>
        /// The EDF plus file header.
        /// </summary>
        internal EDFplusHeader Header;

        /// <summary>
        /// The EDF plus channels information.
        /// </summary>
        internal EDFplusChannels ChannelsInfo;

        /// <summary>
        /// The EDF channels array.
        /// </summary>
        internal EDFplusChannel[] Channels;
        #endregion

        #region Constructors

        /// <summary>
        /// The file structures module constructor.
        /// </summary>
        internal EDFileDef()
        {
        }

        /// <summary>
        /// Constructs the <see cref="EDFileDef"/> object from the file opened with <paramref name="FileStream"/> as <see cref="Stream"/>.
        /// </summary>
        /// <param name="FileStream">Must convert it to <see cref="FileStream"/> before call this method.</param>
        unsafe internal EDFileDef(Stream FileStream)
        {
            // Reads the fixed header. The stream must sit at the start of the header, since every
            // later read continues from where this one stops.
            Header = BinarySerializer.ReadStruct<EDFplusHeader>(FileStream);
            // Переделанный алгоритм
            fixed (byte* bChannelsCount = Header.ChannelsCount)
            {
                // Header is a field of a heap object, so its fixed buffer is pinned before a
                // pointer to it is taken. The count is decoded from the 4-character ChannelsCount
                // text.
                int intChannelsCount;
                // A count that cannot be parsed is reported through
                // CommonProc.RaiseEncodedException with the general error code.
                if (FixedBuffers.ReadEDFInt(bChannelsCount, out intChannelsCount, 4) == false)
                    CommonProc.RaiseEncodedException(CommonResult.RESULT_CODE_GENERAL_ERROR);

                // Allocates one array per field, each sized to the channel count. A count of 0
                // gives empty arrays and no channel reads below.
                ChannelsInfo = new EDFplusChannels(intChannelsCount);

                // The ten loops must stay in this order to match the layout: all names, then all
                // electrode types, and so on through the reserved fields. Each read takes one
                // channel's entry for that field.
                for (int i = 0; i < intChannelsCount; i++)
                {
                    ChannelsInfo.ChannelNames[i] = BinarySerializer.ReadStruct<EDFplusChannelName>(FileStream);
                }
                for (int i = 0; i < intChannelsCount; i++)
                {
                    ChannelsInfo.ElectrodeTypes[i] = BinarySerializer.ReadStruct<EDFplusElectrodeType>(FileStream);
                }
                for (int i = 0; i < intChannelsCount; i++)
                {
                    ChannelsInfo.PhysicalDimensions[i] = BinarySerializer.ReadStruct<EDFplusPhysicalDimension>(FileStream);
                }
                for (int i = 0; i < intChannelsCount; i++)
                {
                    ChannelsInfo.PhysicalMinimums[i] = BinarySerializer.ReadStruct<EDFplusPhysicalMinimum>(FileStream);
                }
                for (int i = 0; i < intChannelsCount; i++)
                {
                    ChannelsInfo.PhysicalMaximums[i] = BinarySerializer.ReadStruct<EDFplusPhysicalMaximum>(FileStream);
                }
                for (int i = 0; i < intChannelsCount; i++)
                {
                    ChannelsInfo.DigitalMinimums[i] = BinarySerializer.ReadStruct<EDFplusDigitalMimimum>(FileStream);
                }
                for (int i = 0; i < intChannelsCount; i++)
                {
                    ChannelsInfo.DigitalMaximums[i] = BinarySerializer.ReadStruct<EDFplusDigitalMaximum>(FileStream);
                }
                for (int i = 0; i < intChannelsCount; i++)
                {
                    ChannelsInfo.Filters[i] = BinarySerializer.ReadStruct<EDFplusFilterParameters>(FileStream);
                }
                for (int i = 0; i < intChannelsCount; i++)
                {
                    ChannelsInfo.TicksPerBlock[i] = BinarySerializer.ReadStruct<EDFplusTicksPerBlock>(FileStream);
                }
                for (int i = 0; i < intChannelsCount; i++)
                {
                    ChannelsInfo.Reserved[i] = BinarySerializer.ReadStruct<EDFplusReserved>(FileStream);
                }

                // Channels holds decoded values. It is filled only after every raw field is read,
                // because one channel's values come from ten separate regions of the header.
                Channels = new EDFplusChannel[intChannelsCount];

                for (int i = 0; i < intChannelsCount; i++)
                {
                    Channels[i] = new EDFplusChannel();
                    // Pins each of channel i's raw buffers so the FixedBuffers readers can take
                    // pointers to them.
                    fixed (
                    byte*
                        bChannelNames = ChannelsInfo.ChannelNames[i].Value,
                        bChannelElectrodeTypes = ChannelsInfo.ElectrodeTypes[i].Value,
                        bChannelPhysicalDimensions = ChannelsInfo.PhysicalDimensions[i].Value,
                        bChannelPhysicalMinimum = ChannelsInfo.PhysicalMinimums[i].Value,
                        bChannelPhysicalMaximum = ChannelsInfo.PhysicalMaximums[i].Value,
                        bChannelDigitalMinimum = ChannelsInfo.DigitalMinimums[i].Value,
                        bChannelDigitalMaximum = ChannelsInfo.DigitalMaximums[i].Value,
                        bChannelFilters = ChannelsInfo.Filters[i].Value,
                        bChannelTicksPerBlock = ChannelsInfo.TicksPerBlock[i].Value,
                        bChannelReserved = ChannelsInfo.Reserved[i].Value
                        )
                    {
                        // Text fields are decoded with the same widths EDFChannels uses for them:
                        // 16, 80, 8, 80 and 32.
                        Channels[i].ChannelName = FixedBuffers.ReadEDFString(bChannelNames, 16);
                        Channels[i].ElectrodeType = FixedBuffers.ReadEDFString(bChannelElectrodeTypes, 80);
                        Channels[i].PhysicalDimension = FixedBuffers.ReadEDFString(bChannelPhysicalDimensions, 8);
                        Channels[i].Filters = FixedBuffers.ReadEDFString(bChannelFilters, 80);
                        Channels[i].Reserved = FixedBuffers.ReadEDFString(bChannelReserved, 32);
                        // Numeric fields are 8 characters each. A value that fails to parse is
                        // reported the same way as a bad channel count.
                        if (FixedBuffers.ReadEDFloat(bChannelPhysicalMinimum, ref Channels[i].PhysicalMinimum, 8) == false)
                            CommonProc.RaiseEncodedException(CommonResult.RESULT_CODE_GENERAL_ERROR);
                        if (FixedBuffers.ReadEDFloat(bChannelPhysicalMaximum, ref Channels[i].PhysicalMaximum, 8) == false)
                            CommonProc.RaiseEncodedException(CommonResult.RESULT_CODE_GENERAL_ERROR);
                        // The digital maximum is decoded before the minimum. Both buffers are
                        // already in memory, so this order has no effect on the stream.
                        if (FixedBuffers.ReadEDFInt(bChannelDigitalMaximum, out Channels[i].DigitalMaximum, 8) == false)
                            CommonProc.RaiseEncodedException(CommonResult.RESULT_CODE_GENERAL_ERROR);
                        if (FixedBuffers.ReadEDFInt(bChannelDigitalMinimum, out Channels[i].DigitalMinimum, 8) == false)
                            CommonProc.RaiseEncodedException(CommonResult.RESULT_CODE_GENERAL_ERROR);
                        if (FixedBuffers.ReadEDFInt(bChannelTicksPerBlock, out Channels[i].TicksPerBlock, 8) == false)
                            CommonProc.RaiseEncodedException(CommonResult.RESULT_CODE_GENERAL_ERROR);
                    }
                }
            }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Serializes <see cref="EDFileDef"/> <see langword="struct"/>s in order to be written as the EDF+ file's header to the <paramref name="FileStream"/>.
        /// </summary>
        /// <param name="FileStream">The file to write header in.</param>
        internal void Serialize(Stream FileStream)
        {
            // Writing the header.
            BinarySerializer.WriteStruct<EDFplusHeader>(FileStream, Header);

            // Writing the channels.
            BinarySerializer.WriteStructs<EDFplusChannelName>(FileStream, ChannelsInfo.ChannelNames);
            // Each array is written whole, so every array in ChannelsInfo must be allocated. This
            // field order must match the read order in the constructor for the output to read
            // back.
            BinarySerializer.WriteStructs<EDFplusElectrodeType>(FileStream, ChannelsInfo.ElectrodeTypes);
            BinarySerializer.WriteStructs<EDFplusPhysicalDimension>(FileStream, ChannelsInfo.PhysicalDimensions);
            BinarySerializer.WriteStructs<EDFplusPhysicalMinimum>(FileStream, ChannelsInfo.PhysicalMinimums);
            BinarySerializer.WriteStructs<EDFplusPhysicalMaximum>(FileStream, ChannelsInfo.PhysicalMaximums);
            BinarySerializer.WriteStructs<EDFplusDigitalMimimum>(FileStream, ChannelsInfo.DigitalMinimums);
            BinarySerializer.WriteStructs<EDFplusDigitalMaximum>(FileStream, ChannelsInfo.DigitalMaximums);
            BinarySerializer.WriteStructs<EDFplusFilterParameters>(FileStream, ChannelsInfo.Filters);
            BinarySerializer.WriteStructs<EDFplusTicksPerBlock>(FileStream, ChannelsInfo.TicksPerBlock);
            // Reserved is the last per-channel field, so the stream ends just after the header.
            BinarySerializer.WriteStructs<EDFplusReserved>(FileStream, ChannelsInfo.Reserved);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Parses the <see cref="DateTime"/> object from the given <see langword="string"/>s containg date and time.
        /// </summary>
        /// <param name="datestr">The date <see langword="string"/> in EDFplus <see langword="struct"/> field format.</param>
        /// <param name="timestr">The time <see langword="string"/> in EDFplus <see langword="struct"/> field format.</param>
        public static DateTime EDFParseDateTime(string datestr, string timestr)
        {
            // No style flags are set, so leading or trailing whitespace makes a pattern fail.
            const System.Globalization.DateTimeStyles style = System.Globalization.DateTimeStyles.None;
            // Stays DateTime.MinValue when the date text is null, blank or matches neither
            // pattern, since TryParseExact also writes MinValue on failure.
            DateTime parsedDate = DateTime.MinValue;
            if (!string.IsNullOrWhiteSpace(datestr))
            {
                // Two-digit years are tried first and mapped to a century by the invariant
                // culture's calendar. A four-digit year fails here and is retried with dd.MM.yyyy.
                if (!DateTime.TryParseExact(datestr, "dd.MM.yy", System.Globalization.CultureInfo.InvariantCulture, style, out parsedDate))
                {
                    DateTime.TryParseExact(datestr, "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture, style, out parsedDate);
                }
            }

            DateTime parsedTime = DateTime.MinValue;
            // Time uses periods as separators and a 24-hour clock, so 14.30.00 parses to 14:30:00.
            // A null or malformed time leaves MinValue.
            DateTime.TryParseExact(timestr, "HH.mm.ss", System.Globalization.CultureInfo.InvariantCulture, style, out parsedTime);

            // Both results, either of which may be MinValue, are combined by
            // CommonProc.MergeDateTime.
            return CommonProc.MergeDateTime(parsedDate, parsedTime, true);
        }
        #endregion
    }
}
