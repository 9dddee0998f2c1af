/*
 * Publishes the capture session's channels as an LSL outlet and pushes queued sample values into
 * it. Start describes the stream and creates the outlet, using either the active montage view with
 * filter settings for each channel or the raw input channels. Send then drains
 * DataTransfer.myTransferSession.Data in packets of up to 128 samples, one sample per push. The
 * outlet, its description and the ready flag are static, so all instances share one outlet and the
 * last Start replaces it. Send does nothing until Start has finished building the outlet.
 */
using System;
using System.Linq;
using Ralvidor.Converters;
using Ralvidor.ObsaNor;
using Ralvidor.Hardware;
using Ralvidor.CommonData;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
    internal class LSL_Transfer : ITransmitter
    {
        public const string LSL_Protocol_Version = "1.1";

        /// <summary>
        /// Cleared at the start of Start and set only once the outlet exists, so Send does not push
        /// while the description is being rebuilt.
        /// </summary>
        static bool TranscieverReady;

        static LSL_Wrapper.StreamOutlet myStreamOutlet;
        static LSL_Wrapper.StreamInfo myStreamInfo;

        /// <summary>
        /// Upper limit on samples, not single values, for each SendData call.
        /// </summary>
        private const int PacketLength = 128;
        private DeviceController deviceController;
        private SystemParameters.LSLDataTransferMode dataTransferMode;

        public LSL_Transfer(DeviceController deviceController, SystemParameters.LSLDataTransferMode transferMode)
        {
            this.deviceController = deviceController;
            this.dataTransferMode = transferMode;

            TransmitterType = DataTransfer.StreamingExportType.LSL;
        }

        public DataTransfer.StreamingExportType TransmitterType { get; set; }

        /// <summary>
        /// Without a session no stream is built, and the ready flag keeps its previous value.
        /// </summary>
        public void Start()
        {
            var session = deviceController.CaptureSession;
            if (session == null)
                return;

            TranscieverReady = false;
            string name = "Ralvidor";
            string type = "EEG";
            // The first device supplies both the source id and the device name, so DeviceList must
            // hold at least one device.
            string source_id = ((DeviceBase)deviceController.DeviceList[0]).ActiveDeviceDescription.Resource.SerialNumber;
            // Nominal rate announced in the stream description.
            int sample_rate = session.Parameters.MasterSamplingFrequency;
            int channel_count;
            DeviceBase deviceBase = (DeviceBase)deviceController.DeviceList[0];
            string deviceNameAsStoredInDevice = deviceBase.ActiveDeviceDescription.Resource.GetDeviceName();
            string deviceNameDecoded = deviceNameAsStoredInDevice.DecodeLocalizedString();

            if (dataTransferMode == SystemParameters.LSLDataTransferMode.MontageSignals)
            {
                var montage = session.View;
                var montageName = montage.ToString();
                var montageChannels = ((ViewComposite)session.ActiveView).Channels;
                // Mark add-on and UHF channel types are left out of the stream. The loop below
                // repeats the same check.
                var viewChannels = montageChannels.Where(ch =>
                {
                    Essentials.UTID cht = Essentials.UIDDefaultsEx.GetType(ch.UID);
                    if (cht == Essentials.UTID.MarkAddonType || cht == Essentials.UTID.UHF)
                    {
                        return false;
                    }
                    return true;
                }).ToList();
                channel_count = viewChannels.Count();

                // Values are 32-bit floats, and the count is the number of view channels left
                // after filtering.
                myStreamInfo = new LSL_Wrapper.StreamInfo(name, type, channel_count,
                                                        sample_rate, LSL_Wrapper.channel_format_t.cf_float32, source_id);
                // Each call to desc() gets the description root, and each append adds a child
                // element to the XML that receivers read along with the stream.
                var desc = myStreamInfo.desc();
                desc.append_child_value("manufacturer", "Ralvidor");

                desc = myStreamInfo.desc();
                desc.append_child_value("montage", montageName);

                desc = myStreamInfo.desc();
                desc.append_child_value("device", deviceNameDecoded);

                foreach (var montageChannel in viewChannels)
                {
                    Essentials.UID uid = montageChannel.UID;
                    Essentials.UTID utid = Essentials.UIDDefaultsEx.GetType(uid);
                    if (utid == Essentials.UTID.MarkAddonType || utid == Essentials.UTID.UHF)
                    {
                        continue;
                    }
                    string name_ch = montageChannel.Name;
                    string type_ch = utid.ToString();
                    // The event channel is labelled EVENT instead of with its type name.
                    if (uid == Essentials.UID.Event)
                    {
                        type_ch = "EVENT";
                    }
                    // Filter settings come from the channel's lead group in the active view.
                    int LeadGroup = ((ViewCompositeChannel)montageChannel).GroupID;
                    var lg = ((ViewComposite)session.ActiveView).GroupManager.GetGroup(LeadGroup, true);
                    // A group's LowCut is the high-pass edge and its HighCut the low-pass edge,
                    // which is why the names cross over.
                    string highpass = CommonProc.ShowHighPass(lg.LowCut, true, false);
                    string lowpass = CommonProc.ShowLowPass(lg.HighCut, false);
                    string notch = CommonProc.ShowNotch(lg.Notch, false);

                    desc = myStreamInfo.desc();
                    var ch = desc.append_child("channel");
                    ch.append_child_value("name", name_ch);
                    ch.append_child_value("unit", "uV");
                    ch.append_child_value("type", type_ch);
                    ch.append_child_value("HighPass", highpass);
                    ch.append_child_value("LowPass", lowpass);
                    ch.append_child_value("Notch", notch);
                }
            }
            else
            {
                // Raw mode describes the session's input channels directly, under a fixed montage
                // label.
                var montageName = "Raw data";
                var cmposite = session.Input;
                var montageChannels = cmposite.Channels;

                var viewChannels = montageChannels.Where(ch =>
                {
                    Essentials.UTID cht = Essentials.UIDDefaultsEx.GetType(ch.UID);
                    if (cht == Essentials.UTID.MarkAddonType || cht == Essentials.UTID.UHF)
                    {
                        return false;
                    }
                    return true;
                }).ToList();
                channel_count = viewChannels.Count();

                myStreamInfo = new LSL_Wrapper.StreamInfo(name, type, montageChannels.Count,
                                                        sample_rate, LSL_Wrapper.channel_format_t.cf_float32, source_id);
                var desc = myStreamInfo.desc();
                desc.append_child_value("manufacturer", "Ralvidor");

                desc = myStreamInfo.desc();
                desc.append_child_value("montage", montageName);

                desc = myStreamInfo.desc();
                desc.append_child_value("device", deviceNameDecoded);

                // Goes through all input channels but skips the mark add-on and UHF types, as the
                // filter above does.
                foreach (var montageChannel in montageChannels)
                {
                    Essentials.UID uid = montageChannel.UID;
                    Essentials.UTID utid = Essentials.UIDDefaultsEx.GetType(uid);
                    if (utid == Essentials.UTID.MarkAddonType || utid == Essentials.UTID.UHF)
                    {
                        continue;
                    }
                    string name_ch = montageChannel.Name;
                    string type_ch = utid.ToString();
                    if (uid == Essentials.UID.Event)
                    {
                        type_ch = "EVENT";
                    }
                    // Values are labelled as ADC counts, except in calibrated mode, where they are
                    // microvolts.
                    string unit = "ADC";
                    if(dataTransferMode == SystemParameters.LSLDataTransferMode.CalibratedRawSignals)
                    {
                        unit = "uV";
                    }

                    desc = myStreamInfo.desc();
                    var ch = desc.append_child("channel");
                    ch.append_child_value("name", name_ch);
                    ch.append_child_value("unit", unit);
                    ch.append_child_value("type", type_ch);
                }
            }

            // Built only after the description is complete, because receivers see the stream as
            // described once the outlet exists.
            myStreamOutlet = new LSL_Wrapper.StreamOutlet(myStreamInfo);
            TranscieverReady = true;
        }

        /// <summary>
        /// Splits the queued data into packets. Example: 300 queued samples with PacketLength 128
        /// give step 3, so it sends 128, 128 and then 44 samples.
        /// </summary>
        public void Send()
        {
            if (!TranscieverReady)
            {
                return;
            }

            int numChan = DataTransfer.myTransferSession.GetChannelsCount();
            // The queue holds values interleaved by sample, numChan values per sample, so this is
            // the number of whole samples queued.
            int samples = DataTransfer.myTransferSession.Data.Count / numChan;
            int step = (int)Math.Ceiling(samples / (float)PacketLength);
            for (int n = step; n > 0; n--)
            {
                // Recounted after each packet, so the last packet takes only what is left.
                samples = DataTransfer.myTransferSession.Data.Count / numChan;
                if (samples > PacketLength)
                    SendData(PacketLength);
                else
                    SendData(samples);
            }
        }

        public void Stop()
        {
        }

        private void SendData(int NewTicks)
        {
            int numChan = DataTransfer.myTransferSession.GetChannelsCount();
            // Each pass dequeues numChan values in order to form one sample, then pushes it.
            for (int i = 0; i < NewTicks; i++)
            {
                float[] samples = new float[numChan];
                for (int ch = 0; ch < numChan; ch++)
                {
                    samples[ch] = DataTransfer.myTransferSession.Data.Dequeue();
                }
                SendSignals(samples);
            }
        }

        // один отсчет
        private bool SendSignals(float[] samples)
        {
            // A failed push is caught and reported as false instead of being passed up.
            try
            {
                // Nothing is pushed before Start has created the outlet.
                if (myStreamOutlet != null)
                {
                    myStreamOutlet.push_sample(samples);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

    }
}
