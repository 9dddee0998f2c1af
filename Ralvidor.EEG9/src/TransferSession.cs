/*
 * Collects capture samples for streaming into bounded queues and hands them to the transmitter
 * after each batch of ticks. The constructor picks processed mode, which reads the active view's
 * channels and event source, or raw mode, which reads the input channels. It records the channel
 * UIDs and the sampling frequency. If the needed sources are missing, it raises the server-down
 * event and leaves the queues null. Each update walks the new ticks from LastTickIndex through
 * cyclic matrices, appends one value per channel per tick to Data, advances LastTickIndex and
 * calls SendCommand.
 */
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using System.Collections.Generic;

namespace Ralvidor.EEG9
{
    class TransferSession
    {        
        internal int ChannelsCount;
        internal int[] UIDs;
        internal int SamplingFrequency;

        internal bool ProcessedDataModeEnabled { get; private set; }
        internal bool NormalizationEnabled { get; private set; }

        SystemParameters.LSLDataTransferMode DataMode = SystemParameters.LSLDataTransferMode.CompositesTransferNormalized;

        DataTransfer TransferInterface;

        /// <summary>
        /// Tick position of the next unread column. It starts at TotalExpandedSampleCountMax, grows
        /// by each batch's tick count, and is reduced modulo a matrix's Cols only when indexing.
        /// </summary>
        private long LastTickIndex;

        internal bool isRaw32;

        /// <summary>
        /// Samples are stored tick by tick, with each tick's channels in channel order. Both queues
        /// hold at most one minute of data.
        /// </summary>
        internal Queue<float> Data;
        internal Queue<short> EventData;

        internal TransferSession(SystemParameters.LSLDataTransferMode DataMode, DataTransfer TransferInterface)
        {
            this.DataMode = DataMode;
            this.TransferInterface = TransferInterface;

            // Only ViewDataTransfer selects processed mode; every other mode reads raw input.
            ProcessedDataModeEnabled = (DataMode == SystemParameters.LSLDataTransferMode.ViewDataTransfer);

            Session CaptureSession = Program.DeviceController.CaptureSession;
            LastTickIndex = CaptureSession.Parameters.TotalExpandedSampleCountMax;

            if (ProcessedDataModeEnabled)
                ViewDataSession(CaptureSession);
            else
                RawDataSession(CaptureSession);
        }

        private void ViewDataSession(Session CaptureSession)
        {
            // The order of the checks matters, because Channels is tested for null before
            // Channels[0] is read. A first channel with UID CMP also ends setup through the
            // server-down event.
            if (CaptureSession.ActiveView.GetDataRelatedDataSource() == null ||
                CaptureSession.ActiveView.GetEventRelatedDataSource() == null ||
                CaptureSession.ActiveView.Channels == null ||
                CaptureSession.ActiveView.Channels[0].UID == Ralvidor.Essentials.UID.CMP)
            {
                DataTransfer.RaiseEventServerDown();
                return;
            }

            ChannelsCount = CaptureSession.ActiveView.Channels.Count;
            SamplingFrequency = CaptureSession.ActiveView.GetDataRelatedDataSource().SamplingFrequency;

            UIDs = new int[ChannelsCount];
            for (int i = 0; i < ChannelsCount; i++)
            {
                // UIDs holds the int value of each channel's UID in channel order, which is also
                // the order in which samples are queued.
                UIDs[i] = (int)CaptureSession.ActiveView.Channels[i].UID;
            }

            Data = new Queue<float>();
            EventData = new Queue<short>();
        }

        private void RawDataSession(Session CaptureSession)
        {
            bool DataNormalizationMode = NormalizationEnabled;

            if (CaptureSession.Input.GetDataRelatedDataSource() == null)
            {
                DataTransfer.RaiseEventServerDown();
                return;
            }

            ChannelsCount = CaptureSession.Input.Channels.Count;
            SamplingFrequency = CaptureSession.Input.GetDataRelatedDataSource().SamplingFrequency;

            UIDs = new int[ChannelsCount];
            for (int i = 0; i < ChannelsCount; i++)
            {
                UIDs[i] = (int)CaptureSession.Input.Channels[i].UID;
            }

            Data = new Queue<float>();

            Ralvidor.ObsaNor.MatrixDataType DataType = CaptureSession.Input.GetDataRelatedDataSource().DataType;

            // Any other data type leaves isRaw32 at its default of false.
            if (DataType == MatrixDataType.INT16Data)
            {
                isRaw32 = false;
            }
            else if (DataType == MatrixDataType.INT32Data)
            {
                isRaw32 = true;
            }
        }

        internal int GetChannelsCount()
        {
            int ChannelsCount = this.ChannelsCount;

            // In processed mode the last view channel carries markers, which go to EventData
            // instead of Data, so nine view channels report eight.
            if (ProcessedDataModeEnabled)
                ChannelsCount--;

            return ChannelsCount;
        }

        // Обновляет сессию по завершении каждого тика
        internal void UpdateViewData(int NewTicks)
        {
            Session CaptureSession = Program.DeviceController.CaptureSession;

            // A zero or negative tick count leaves the queues and LastTickIndex unchanged and
            // sends nothing.
            if (NewTicks < 1)
                return;

            DataSource EventSource = CaptureSession.ActiveView.GetEventRelatedDataSource();
            if (EventSource == null) return;
            CyclicDataMatrix<short> EventMatrix16 = null;
            CyclicDataMatrix<int> EventMatrix32 = null;

            MatrixDataType DataType = EventSource.DataType;
            if (DataType == MatrixDataType.INT16Data)
                EventMatrix16 = (CyclicDataMatrix<short>)CaptureSession.ActiveView.GetEventRelatedDataSource().AccessMatrix();
            else if (DataType == MatrixDataType.INT32Data)
                EventMatrix32 = (CyclicDataMatrix<int>)CaptureSession.ActiveView.GetEventRelatedDataSource().AccessMatrix();

            // Each tick first takes one sample from every channel except the last, then one event
            // value, so Data and EventData advance together.
            for (long TickNumber = 0; TickNumber < NewTicks; TickNumber++)
            {
                for (int ChannelNumber = 0; ChannelNumber < ChannelsCount - 1; ChannelNumber++) // skip last channel, which is marker
                {
                    ViewCompositeChannel ViewChannel = (ViewCompositeChannel)CaptureSession.ActiveView.Channels[ChannelNumber];
                    DataSource Source = CaptureSession.ActiveView.GetDataSource(ViewChannel.DataSourceID);
                    long index;
                    MatrixDataType ViewDataType = Source.DataType;

                    if (ViewDataType == MatrixDataType.INT32Data)
                    {
                        CyclicDataMatrix<int> ViewMatrix32 = (CyclicDataMatrix<int>)Source.AccessMatrix();
                        index = ((LastTickIndex + TickNumber) % ViewMatrix32.Cols) * Source.Lines + ViewChannel.DataIndex;

                        // Once the queue reaches SamplingFrequency * 60 * ChannelsCount values,
                        // each new value drops the oldest, so the length stays at that cap. At 500
                        // Hz with 9 channels the cap is 270000.
                        if (Data.Count == SamplingFrequency * 60 * ChannelsCount)
                            Data.Dequeue();
                        Data.Enqueue(ViewMatrix32.data[index]);
                    }
                    else if (ViewDataType == MatrixDataType.INT16Data)
                    {
                        CyclicDataMatrix<short> ViewMatrix16 = (CyclicDataMatrix<short>)Source.AccessMatrix();
                        index = ((LastTickIndex + TickNumber) % ViewMatrix16.Cols) * Source.Lines + ViewChannel.DataIndex;

                        if (Data.Count == SamplingFrequency * 60 * ChannelsCount)
                            Data.Dequeue();
                        Data.Enqueue(ViewMatrix16.data[index]);
                    }
                    else if (ViewDataType == MatrixDataType.SingleData)
                    {
                        CyclicDataMatrix<float> ViewMatrix = (CyclicDataMatrix<float>)Source.AccessMatrix();
                        index = ((LastTickIndex + TickNumber) % ViewMatrix.Cols) * Source.Lines + ViewChannel.DataIndex;

                        if (Data.Count == SamplingFrequency * 60 * ChannelsCount)
                            Data.Dequeue();
                        Data.Enqueue(ViewMatrix.data[index]);
                    }                    
                }

                short EventValue = 0;

                switch (CaptureSession.ActiveView.GetEventRelatedDataSource().DataType)
                {
                    case MatrixDataType.INT16Data:
                        // The event matrix holds one value per tick, so its index is the column
                        // alone, with no Lines factor.
                        long index16 = ((LastTickIndex + TickNumber) % (EventMatrix16.Cols));
                        EventValue = EventMatrix16.data[index16];
                        break;
                    case MatrixDataType.INT32Data:
                        long index32 = ((LastTickIndex + TickNumber) % (EventMatrix32.Cols));
                        // The cast keeps only the low 16 bits of a 32-bit event value.
                        EventValue = (short)EventMatrix32.data[index32];
                        break;
                }

                // Clears the DataCorrectionMask bits from the event value. A source of neither
                // integer type leaves the value at 0.
                EventValue &= ~(short)Ralvidor.Essentials.Base.Event.DataCorrectionMask;

                if (EventData.Count == SamplingFrequency * 60)
                    EventData.Dequeue();
                EventData.Enqueue(EventValue);
            }

            // LastTickIndex advances only after the whole batch, since every index above is
            // computed from its old value.
            LastTickIndex += NewTicks;

            SendCommand();
        }

        // Обновляет сессию по завершении каждого тика
        internal void UpdateRawData(int NewTicks)
        {
            Session CaptureSession = Program.DeviceController.CaptureSession;

            if (NewTicks < 1)
                return;

            ReadRawData(NewTicks);
            // The advance must come after ReadRawData, which computes its columns from the old
            // LastTickIndex.
            LastTickIndex += NewTicks;

            SendCommand();
        }

        internal void SendCommand()
        {
            // If no transmitter exists yet, Start is called. Besides creating an LSL transmitter,
            // it builds a new TransferSession and replaces DataTransfer's session.
            if (DataTransfer.Transmitter == null)
                TransferInterface.Start();

            DataTransfer.Transmitter.Send();
        }

        #region Raw data

        // Читает данные устройства в сессию по каждому тику
        private void ReadRawData(long NewTicks)
        {
            Session CaptureSession = Program.DeviceController.CaptureSession;

            for (long TickNumber = 0; TickNumber < NewTicks; TickNumber++)
            {
                for (int ChannelNumber = 0; ChannelNumber < ChannelsCount; ChannelNumber++)
                {
                    InputCompositeChannel InputChannel = (InputCompositeChannel)CaptureSession.Input.Channels[ChannelNumber];
                    DataSource InputDataSource = CaptureSession.Input.GetDataSource(InputChannel.DataSourceID);                    

                    Ralvidor.CommonData.DataMatrixBase Matrix = InputDataSource.AccessMatrix();

                    if (Matrix is CyclicDataMatrix<short>)
                    {
                        // Any matrix that is not a 16-bit cyclic matrix goes to AddTick32, which
                        // expects a CyclicDataMatrix<int>.
                        AddTick16(Matrix, InputDataSource, InputChannel, TickNumber);
                    }
                    else
                    {
                        AddTick32(Matrix, InputDataSource, InputChannel, TickNumber);
                    }
                }
            }
        }

        private void AddTick32(Ralvidor.CommonData.DataMatrixBase Matrix, 
            DataSource InputDataSource,
            InputCompositeChannel InputChannel,
            long CurrentTick)
        {
            CyclicDataMatrix<int> Matrix32 = Matrix as CyclicDataMatrix<int>;
            long index = ((LastTickIndex + CurrentTick) % Matrix32.Cols) * InputDataSource.Lines + InputChannel.DataIndex;

            // Converting int to float keeps integers exact only up to 2^24 in magnitude; larger
            // samples are rounded.
            float Sample = Matrix32.data[index];

            //--- prepare physical value
            if (InputChannel.UID == Ralvidor.Essentials.UID.CMP)
            {
                // CMP channels skip calibration and keep the integer value with the
                // DataCorrectionMask bits cleared.
                Sample = (int)Sample & ~(int)Ralvidor.Essentials.Base.Event.DataCorrectionMask;
            }
            else
            {
                // A gain of 0 is treated as no gain. Example: raw 1000, CalGain 0.5, CalOffset -10
                // and UnitsPerSample 0.1 give 500, then 490, then 49 in
                // CompositesTransferNormalized mode. In other raw modes, 490 is queued.
                if (InputChannel.CalGain != 0F)
                    Sample *= InputChannel.CalGain;

                Sample += InputChannel.CalOffset;

                if (DataMode == SystemParameters.LSLDataTransferMode.CompositesTransferNormalized)
                    Sample = Sample * InputChannel.UnitsPerSample;
            }

            if (Data.Count == SamplingFrequency * 60 * ChannelsCount)
                Data.Dequeue();
            Data.Enqueue(Sample);
        }

        private void AddTick16(Ralvidor.CommonData.DataMatrixBase Matrix,
            DataSource InputDataSource,
            InputCompositeChannel InputChannel,
            long CurrentTick)
        {
            CyclicDataMatrix<short> Matrix16 = Matrix as CyclicDataMatrix<short>;
            long index = ((LastTickIndex + CurrentTick) % Matrix16.Cols) * InputDataSource.Lines + InputChannel.DataIndex;

            // Same steps as AddTick32, for 16-bit samples, which a float holds exactly.
            float Sample = Matrix16.data[index];

            //--- prepare physical value
            if (InputChannel.UID == Ralvidor.Essentials.UID.CMP)
            {
                Sample = (int)Sample & ~(int)Ralvidor.Essentials.Base.Event.DataCorrectionMask;
            }
            else
            {
                if (InputChannel.CalGain != 0F)
                    Sample *= InputChannel.CalGain;

                Sample += InputChannel.CalOffset;

                if (DataMode == SystemParameters.LSLDataTransferMode.CompositesTransferNormalized)
                    Sample = Sample * InputChannel.UnitsPerSample;
            }

            if (Data.Count == SamplingFrequency * 60 * ChannelsCount)
                Data.Dequeue();
            Data.Enqueue(Sample);
        }

        #endregion  // Raw data
    }
}
