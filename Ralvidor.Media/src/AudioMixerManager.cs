using System;
using System.Collections.Generic;
using System.Diagnostics;
using NAudio.CoreAudioApi;

namespace Ralvidor.Media
{
    /// <summary>
    /// Lists the audio sessions of the default output device that a presenter may dim: the
    /// other programs' sessions and the system sounds. Where the system has no such device (or
    /// no Core Audio) the list is empty.
    /// </summary>
    public class AudioMixerManager : IDisposable
    {
        private MMDeviceEnumerator enumerator;
        private MMDevice device;

        public List<AudioMixerItem> Items { get; private set; }

        public AudioMixerManager()
        {
            Items = new List<AudioMixerItem>();
        }

        /// <summary>Lists the sessions anew, leaving out those of the process OwnProcessId.</summary>
        public void Update(int OwnProcessId)
        {
            Release();
            try
            {
                enumerator = new MMDeviceEnumerator();
                device = enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
                SessionCollection sessions = device.AudioSessionManager.Sessions;
                for (int i = 0; i < sessions.Count; i++)
                {
                    AudioSessionControl session = sessions[i];
                    if (session.IsSystemSoundsSession)
                    {
                        Items.Add(new AudioMixerItem(session, AudioMixerItem.SystemSoundsName));
                        continue;
                    }
                    int processId = (int)session.GetProcessID;
                    if (processId == OwnProcessId)
                    {
                        session.Dispose();
                        continue;
                    }
                    Items.Add(new AudioMixerItem(session, GetSessionName(session, processId)));
                }
            }
            catch (Exception)
            {
                // No Core Audio or no output device: nothing to dim.
            }
        }

        private static string GetSessionName(AudioSessionControl Session, int ProcessId)
        {
            try
            {
                using (Process process = Process.GetProcessById(ProcessId))
                    return process.ProcessName;
            }
            catch (Exception)
            {
                return string.IsNullOrEmpty(Session.DisplayName) ? ProcessId.ToString() : Session.DisplayName;
            }
        }

        /// <summary>Gives every session back the volume it had when listed, unmuted.</summary>
        public void Reset()
        {
            foreach (AudioMixerItem item in Items)
            {
                item.Volume = item.OriginalVolume;
                item.Mute = false;
            }
        }

        private void Release()
        {
            foreach (AudioMixerItem item in Items)
                item.Dispose();
            Items.Clear();
            if (device != null)
            {
                device.Dispose();
                device = null;
            }
            if (enumerator != null)
            {
                enumerator.Dispose();
                enumerator = null;
            }
        }

        public void Dispose()
        {
            Release();
        }
    }
}
