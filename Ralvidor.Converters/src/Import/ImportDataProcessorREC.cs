/*
 * Converts a REC recording into the target GARLARA document in two phases. PreProcessData calls
 * CreateHeader, which reads the REC header and channel table from sourcestream, fills PatInfo, and
 * builds a session with one float data source plus matching input and view channels. It then
 * derives the sample count and the 12-second block size from the header's length field.
 * TransferData then walks each target session's data source in blocks and calls TransferDataBlock
 * for each one. That method reads raw bytes, splits them into datagrams, scales each channel from
 * digital to physical units and writes the floats to the binary file. Datagram bytes are buffered
 * in DatagramBuffer between block calls.
 */
using System;
using System.Collections.Generic;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.ObsaNor;
using Ralvidor.Converters.REC;
using Ralvidor.CommonData.Composite;

namespace Ralvidor.Converters.Import {
    public class ImportDataProcessorREC : ImportBase {
        /// <summary>
        /// Filled by CreateHeader; TransferDataBlock reads the channel count and per-channel
        /// calibration limits from it.
        /// </summary>
        RECFileDef FileDef;

        /// <summary>
        /// Samples per block (SamplingFrequency × 12); GlobalBlockTotalLength is the total sample
        /// count and BlockCount how many whole blocks fit in it.
        /// </summary>
        int GlobalBlockLength;
        int GlobalBlockTotalLength;
        int BlockCount;

        /// <summary>
        /// Kept as a field so a datagram whose bytes span two blocks is completed on the next
        /// TransferDataBlock call instead of being lost.
        /// </summary>
        List<byte> DatagramBuffer = new List<byte>();
        
        public ImportDataProcessorREC(string SourceFileName, string DestinationFileName, ImportTypeParametersBase Params): base(SourceFileName, DestinationFileName, Params) {
        
        }

        public override bool PreProcessData(bool StandardMode) {
            // Base preprocessing must succeed first, because CreateHeader reads from sourcestream
            // and writes into the session and target document.
            if (!base.PreProcessData(StandardMode)) {
                return false;
            }

            bool Result = false;
            try {
                Result = CreateHeader();
            } catch (Exception) {
                ErrorCode = (EEG9ErrorCode)GeneralConversionErrors.CorruptedDataFile;
                return false;
            }
            return Result;
        }

        unsafe bool CreateHeader() {
            FileDef = new RECFileDef();
            FileDef.ReadFile(sourcestream);
            var h = FileDef.Header;
            PatInfo = new PatientInformation();

            var Title = FixedBuffers.ReadRECString(h.PatientInformation, 80);
            PatInfo.SetValue(PatInfoID.InternalLastName, Title);
            PatInfo.SetValue(PatInfoID.Date, FixedBuffers.ReadRECString(h.Date, 12));
            PatInfo.SetValue(PatInfoID.Time, FixedBuffers.ReadRECString(h.Time, 8));
            DateTime FileLength;
            
            // The header's length field is parsed as a clock time, and only its TimeOfDay is used
            // later as the recording duration; a value that does not parse stops the import.
            if (DateTime.TryParse(FixedBuffers.ReadRECString(h.FileLength, 12), out FileLength)) {
                Console.WriteLine("Распознанная длина файла: " + FileLength.ToString());
            } else {
                Console.WriteLine("Не удалось распознать длину файла: ");
                ErrorCode = EEG9ErrorCode.CorruptedDataFile;
                return false;
            }

            session = new Session() { 
                Input = new InputComposite() {
                    State = ProcessingSecureState.Border
                }
            };

            dataSource = new DataSource(MatrixDataType.SingleFloat, 256);
            session.Input.AddDataSource(dataSource);

            int ChannelsCount;
            if (!FixedBuffers.ReadEDFInt(h.ChannelsCount, out ChannelsCount)) {
                Console.WriteLine("Ошибка распознания количества каналов");
                ErrorCode = EEG9ErrorCode.CorruptedDataFile;
                return false;
            }
            // The data source's line count comes from the header field, while the channel loop
            // below uses the length of FileDef.Channels.
            dataSource.Lines = ChannelsCount;

            if (TargetGARLARADoc != null) {
                TargetGARLARADoc.SetPatientInformation(PatInfo);
            }

            session.View = new ViewComposite();
            session.View.Parameters.Name = "REC montage";
            session.View.Parameters.Thumbnail = "Montage01_32";

            LeadGroup lgCommon = new LeadGroup();
            session.View.GroupManager.Groups.Add(lgCommon);

            for (int i=0; i < FileDef.Channels.Length; i++) {
                var ECh = FileDef.Channels[i];
                var chname = FixedBuffers.ReadRECString(ECh.Name, 4);
                // The second argument to GetUIDByName is false; the UID returned for the
                // 4-character channel name is shared by the input channel and its view channel,
                // which links the two.
                var uidToChange = UIDDefaultsEx.GetUIDByName(chname, false);
                var inputCompositeChannel = new InputCompositeChannel(uidToChange);
                inputCompositeChannel.Name = chname;
                inputCompositeChannel.DataSourceID = dataSource.ID;
                // DataIndex ties the channel to its column i in the interleaved frames that
                // TransferDataBlock writes.
                inputCompositeChannel.DataIndex = i;
                session.Input.IncorporateChannel(inputCompositeChannel);

                var viewChannel = new ViewCompositeChannel(uidToChange, UIDDefaults.REF);
                viewChannel.Name = chname;
                session.View.Channels.Add(viewChannel);
            }

            // Cloned only after every channel is added, so ViewOriginal keeps the full initial
            // montage even if View is edited later.
            session.ViewOriginal = (ViewComposite)session.View.Clone();

            // For example, a length of 00:10:00 gives 600 s; at a SamplingFrequency of 256 that is
            // 153600 samples, and the matrix window is sized for all of them.
            dataSource.TotalExpandedSampleCount = (long)(dataSource.SamplingFrequency * FileLength.TimeOfDay.TotalSeconds);
            dataSource.DeployMatrixWindow(dataSource.TotalExpandedSampleCount, true);

            GlobalBlockLength = dataSource.SamplingFrequency * 12;
            GlobalBlockTotalLength = (int)dataSource.TotalExpandedSampleCount;
            // Continuing the example, the block length is 256 × 12 = 3072 and BlockCount is 153600
            // / 3072 = 50; integer division drops any partial block.
            BlockCount =(int)(dataSource.TotalExpandedSampleCount / GlobalBlockLength);

            // Moves the stream forward 10 bytes past the header data, so the first read in
            // TransferDataBlock starts after them.
            sourcestream.Position += 10;

            return ConcludeDestinationGARLARAHeader(this.session);
        }

        protected override int GetIterationCount() {
            // With 7000 samples and 3072-sample blocks, BlockCount is 2 and the extra unit covers
            // the final 856-sample block.
            return this.BlockCount+1 /* Extra unit for irregular ending interval */;
        }

        protected override bool TransferData() {
            // Each target session with a data-related data source is transferred in windows of
            // GlobalBlockLength samples, and the progress meter is advanced once per window.
            foreach (Session session in TargetGARLARADoc.root.Sessions) { 
                DataSource dts = session.Input.GetDataRelatedDataSource();
                if (dts != null) { 
                    string FileName = session.GetBinaryFileName(dts);
                    long TransferredCount = GlobalBlockTotalLength;
                    int WindowLength = 0;
                    for (long j = 0; j < TransferredCount; j += GlobalBlockLength) {
                        // The last window is cut to what remains; for 7000 samples and 3072-sample
                        // blocks the windows are 3072, 3072 and 856.
                        WindowLength = (j + GlobalBlockLength) <= TransferredCount ? GlobalBlockLength : (int)(TransferredCount - j);
                        // A cancellation ends the loop without an error and TransferData still
                        // returns true; a failed block that was not cancelled sets
                        // WriteToFileError and stops the whole transfer.
                        if (!TransferDataBlock(FileName, WindowLength, j) || Cancelled) {
                            if (!Cancelled) {
                                ErrorCode = EEG9ErrorCode.WriteToFileError;
                                return false;
                            }
                            break;
                        }
                        FireProgressMeterCommand(ProgressMeterCommand.Incrementation);
                    }
                }
            }

            return true;
        }

        protected override unsafe bool TransferDataBlock(string BlockFileName, int BlockSize, long StartTick) {
            // Размер блока данных = BlockSize * 20 (количество каналов) * 2 (размер короткого целого в байтах)
            int DataSize = BlockSize * 20 * 2;
            var ChannelCount = FileDef.Channels.Length;
            byte[] SourceBuffer = new byte[DataSize];
            // Reads the block's full byte count from the current stream position, so blocks must
            // be transferred in order.
            sourcestream.Read(SourceBuffer, 0, DataSize);

            // первоначально читаем как байты
            UnionArray ArrayBytes = new UnionArray();

            ArrayBytes.data_byte = SourceBuffer;
            List<short> ArrayShorts = new List<short>();

            UnionArray ShortUnit = new UnionArray();

            for (int i = 0; i < DataSize; i++) {
                // Every byte goes into the shared buffer; the buffer is only processed when the
                // marker byte arrives, which may be in a later block.
                this.DatagramBuffer.Add(ArrayBytes.data_byte[i]);
                // Обрабатываем датаграмму
                if (ArrayBytes.data_byte[i] == 0x13) {
                    // Здесь считается, что количество полученных байт с учетом признака конца датаграммы
                    // больше 16. Если данных меньше, то подразумевается, что датаграмма - это та самая
                    // закачка настроек, которую не нужно обрабатывать.
                    if(DatagramBuffer.Count > 16) {
                        int DatagramShortCount = this.DatagramBuffer.Count / 2;
                        // A datagram too short to hold one value per channel is discarded whole,
                        // so every frame added to ArrayShorts is complete.
                        if (ChannelCount > DatagramShortCount) {
                            this.DatagramBuffer.Clear();
                            continue;
                        }
                        ShortUnit.data_byte = this.DatagramBuffer.ToArray();

                        // Датаграмма преобразовывается из байтов в шорты, причем короткие целые
                        // помещаются в старшие байты короткого целого. Выполняется сдвиг влево на
                        // 4 бита.
                        for (int v = 0; v < DatagramShortCount; v++) {
                            ShortUnit.data_short[v] <<= 4;
                        }

                        this.DatagramBuffer.Clear();

                        // Реверсирование массива содержимого датаграммы
                        for (int v = ChannelCount -1; v >= 0; v--) {
                            ArrayShorts.Add(ShortUnit.data_short[v]);
                        }
                    }
                }
            }

            // ArrayShorts holds whole frames of ChannelCount values, so this division is exact;
            // each output value is a 4-byte float, hence the × 4 write size.
            int DataToProcess = ArrayShorts.Count / ChannelCount;
            int WriteSize = ArrayShorts.Count * 4;
            UnionArray WriteData = new UnionArray();
            WriteData.SetLength(WriteSize);

            float MnPhys = 0, MxPhys = 0;
            for (int i = 0; i < ChannelCount; i++) {
                RECChannel chan = FileDef.Channels[i];
                FixedBuffers.ReadEDFloat(chan.PhysicalMinimum, ref MnPhys, EDFStringFormat.Length_8);
                FixedBuffers.ReadEDFloat(chan.PhysicalMaximum, ref MxPhys, EDFStringFormat.Length_8);
                int MnDig, MxDig;
                FixedBuffers.ReadEDFInt(chan.DigitalMinimum, out MnDig, EDFStringFormat.Length_8);
                FixedBuffers.ReadEDFInt(chan.DigitalMaximum, out MxDig, EDFStringFormat.Length_8);

                // Both physical limits are scaled by the same factor before the linear mapping, so
                // every converted value is scaled the same way.
                MnPhys *= 0.04f;
                MxPhys *= 0.04f;

                // Обработка одного канала

                for (int j = 0; j < DataToProcess; j++) {
                    int IndexToAccess = (j * ChannelCount + i);
                    // This is a linear map from the digital range onto the physical range. For
                    // example, with limits of −4 and 4 after scaling and digital limits of −2048
                    // and 2047, a raw 0 becomes −4 + 8 × 2048 / 4095 ≈ 0.001.
                    WriteData.data_float[IndexToAccess] = MnPhys + (MxPhys - MnPhys) * (ArrayShorts[IndexToAccess] - MnDig) / (MxDig - MnDig);
                }

                // Cancellation is checked after each channel, so a cancelled block returns false
                // before anything is written.
                if (Cancelled) {
                    return false;
                }
            }

            // Without a target document, the converted block is discarded and reported as success;
            // a block that completed no datagram has nothing to write.
            return TargetGARLARADoc == null || WriteData.data_byte.Length == 0 || TargetGARLARADoc.WriteToBinary(this.dataSource, WriteData.data_byte, WriteData.data_byte.Length) == GARLARADocument.WriteToBinaryError.None;
        }

        /// <summary>
        /// The single data source created in CreateHeader; TransferDataBlock writes all converted
        /// samples to it.
        /// </summary>
        DataSource dataSource;
    }
}
