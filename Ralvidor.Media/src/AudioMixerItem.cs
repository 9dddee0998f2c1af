using System;
using NAudio.CoreAudioApi;

namespace Ralvidor.Media
{
    /// <summary>
    /// One audio session of the default output device (a program's sound, or the system sounds
    /// as "%SYSTEMSOUNDS") whose volume a presenter can set; made from a name alone it is the
    /// placeholder for "no mixer", which changes nothing.
    /// </summary>
    public class AudioMixerItem
    {
        public const string SystemSoundsName = "%SYSTEMSOUNDS";

        private readonly AudioSessionControl session;

        /// <summary>The volume (0..100) the session had when it was listed.</summary>
        public int OriginalVolume { get; private set; }

        public string Name { get; private set; }

        public AudioMixerItem(string Name)
        {
            this.Name = Name;
            OriginalVolume = 100;
        }

        internal AudioMixerItem(AudioSessionControl Session, string Name)
        {
            session = Session;
            this.Name = Name;
            OriginalVolume = Volume;
        }

        /// <summary>A session that plays sound now.</summary>
        public bool IsEnabled
        {
            get { return session != null && session.State == NAudio.CoreAudioApi.Interfaces.AudioSessionState.AudioSessionStateActive; }
        }

        /// <summary>0..100; 100 for the placeholder.</summary>
        public int Volume
        {
            get { return session == null ? 100 : (int)Math.Round(session.SimpleAudioVolume.Volume * 100); }
            set
            {
                if (session != null)
                    session.SimpleAudioVolume.Volume = Math.Max(0, Math.Min(100, value)) / 100f;
            }
        }

        public bool Mute
        {
            get { return session != null && session.SimpleAudioVolume.Mute; }
            set
            {
                if (session != null)
                    session.SimpleAudioVolume.Mute = value;
            }
        }

        internal void Dispose()
        {
            if (session != null)
                session.Dispose();
        }
    }
}
