/*
 * Holds the helpers for stimulation programs. ParasiteTimer keeps an interval, a state and a
 * counter. StimProgramSupport copies a sound buffer and loads it into an auxiliary device on a
 * background thread; Wait keeps the UI responsive until the load ends.
 * CompileAudioStimulationProgram turns the first program entry into an enveloped wave and copies
 * it into a byte buffer, with or without the leading 44 bytes.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.CommonData.Audio;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Audio;
using Ralvidor.Hardware;

namespace Ralvidor.EEG9
{
    internal class ParasiteTimer
    {
        public bool Enabled;
        public bool Infititive;
        public int TickInterval;
        public int Count;
        public StimulationState State = StimulationState.Off;
        public ParasiteTimer()
        {
        }
        /// <summary>
        /// Count is reset to 0 on every Init; the Infinitive argument is stored in the Infititive
        /// field.
        /// </summary>
        public void Init(int TickInterval, StimulationState State, bool Enabled, bool Infinitive)
        {
            this.Count = 0;
            this.TickInterval = TickInterval;
            this.State = State;
            this.Enabled = Enabled;
            this.Infititive = Infinitive;
        }
        public override string ToString()
        {
            string s = "";
            s += "int: " + TickInterval.ToString() + " state: " + State.ToString();
            return s;
        }
    }


    internal class StimProgramSupport
    {
        public Thread thread;
        DeviceAux device;

        byte[] localsoundbuffer;
        public bool Result;

        /// <summary>
        /// The sound bytes are copied into a new array, so later changes the caller makes to its
        /// buffer do not affect the load. A null buffer leaves localsoundbuffer null.
        /// </summary>
        public StimProgramSupport(DeviceAux device, byte[] _soundbuffer)
        {
            this.device = device;
            if (_soundbuffer != null)
            {
                localsoundbuffer = new byte[_soundbuffer.Length];
                for (int i = 0; i < _soundbuffer.Length; i++)
                {
                    localsoundbuffer[i] = _soundbuffer[i];
                }
            }
        }

        /// <summary>
        /// The thread is a background thread, so it does not keep the process alive, and it runs
        /// Run at the lowest priority.
        /// </summary>
        public void Launch()
        {
            thread = new Thread(new ThreadStart(Run));
            thread.Name = "StimProgSupportThread";
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Priority = ThreadPriority.Lowest;
            thread.IsBackground = true;
            thread.Start();
        }
        public void Run()
        {
            // Result holds the device controller's load outcome and should be read only after Wait
            // returns.
            Result = Program.DeviceController.LoadSoundData(device, localsoundbuffer);
            Thread.Sleep(50);
        }
        /// <summary>
        /// Polls every millisecond and pumps window messages so the UI stays responsive. Launch
        /// must have run first, because thread is null until then.
        /// </summary>
        public void Wait()
        {
            while (thread.IsAlive)
            {
                Thread.Sleep(1);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// If the first auxiliary device has an audio resource without the InHardwareEncoding flag,
        /// it returns NOERROR at once and leaves buffer as it was. Otherwise it builds the wave and
        /// replaces buffer. Wave file problems return an error code before buffer is allocated.
        /// </summary>
        public static EEG9ErrorCode CompileAudioStimulationProgram(AudioStimProgram program, ref byte[] buffer, bool IncludeHeader)
        {
            DeviceAux dev = null;
            if (Program.DeviceController.AuxDeviceList != null && Program.DeviceController.AuxDeviceList.Count > 0)
            {
                dev = Program.DeviceController.AuxDeviceList[0];
            }
            if (dev != null)
            {
                Resource_Audio ra = dev.ActiveDeviceDescription.Resource as Resource_Audio;
                if (ra != null)
                {
                    AudioCapabilitiesFlags cap = ra.GetAudioCapabilities();
                    // This early exit happens before buffer is set to null, so the caller's buffer
                    // survives it.
                    if ((cap & AudioCapabilitiesFlags.InHardwareEncoding) == 0)
                    {
                        return EEG9ErrorCode.NOERROR;
                    }
                }
            }

            bool PhonesReversed = Config.Data.SysPar.PhonoChannelsReversed;
            buffer = null;
            AggregateSound sound = new AggregateSound();
            int DataSz = 0;
            // compile to single wave first
            foreach (AudioStimProgramEntry AudioEntry in program.Entries)
            {
                if (AudioEntry.ImpLeft != null)
                {
                    // check if file exists and the wave is valid
                    if (AudioEntry.ImpLeft.Shape == (ImpulseType)(-1))
                    {
                        return EEG9ErrorCode.INCORRECT_WAVE_FILE;
                    }
                    else if (AudioEntry.ImpLeft.Shape == ImpulseType.Wav)
                    {
                        string FileName = AudioEntry.WaveFileName;
                        if (!string.IsNullOrEmpty(FileName))
                        {
                            if (System.IO.File.Exists(FileName))
                            {
                                try
                                {
                                    sound.Read(FileName);
                                }
                                catch (Exception Ex)
                                {
                                    uint dwErrorCode = CommonProc.GetEncodedExceptionCode(Ex);
                                    return EEG9ErrorCode.INCORRECT_WAV_FORMAT;
                                }
                            }
                            else
                            {
                                return EEG9ErrorCode.WAVE_FILE_NOT_FOUND;
                            }
                        }
                        else
                        {
                            return EEG9ErrorCode.WAVE_FILE_NOT_FOUND;
                        }
                    }
                    else
                    {
                        // Non-file shapes are synthesized from the left and right impulses;
                        // PhonesReversed is passed to the generator.
                        sound.Imp[0] = AudioEntry.ImpLeft;
                        sound.Imp[1] = AudioEntry.ImpRight;
                        sound.Generate(PhonesReversed);
                    }
                }
                // An entry with no left impulse is still enveloped and counted, without reading or
                // generating a wave.
                sound.Envelope(PhonesReversed);
                DataSz += sound.wave.SoundDataSize;
                // The loop stops after one pass, so only the first entry of the program is
                // compiled.
                break;
            }
            int iBufferPointerStart = 0;
            int BufferSize = 0;
            // With a header, the buffer is 44 bytes longer than the sound data and copying starts
            // at offset 0. Without it, the first 44 bytes of the enveloped data are skipped.
            // Example: DataSz 1000 gives 1044 bytes from offset 0, or 1000 bytes from offset 44.
            if (IncludeHeader)
            {
                iBufferPointerStart = 0;
                BufferSize = DataSz + 44;
            }
            else
            {
                iBufferPointerStart = 44;
                BufferSize = DataSz;
            }
            buffer = new byte[BufferSize];
            Buffer.BlockCopy(src: (Array)sound.wave.byWaveDataEnveloped, srcOffset: iBufferPointerStart, dst: (Array)buffer, dstOffset: 0, count: BufferSize);
            return EEG9ErrorCode.NOERROR;
        }
    }
}
