/*
 * Maps a requested contract interface to its concrete class and builds that class by reflection,
 * passing the caller's arguments. Init loads the FFmpeg library and sets its logging to Info.
 * Create matches TFactoryItem by exact type equality, so a derived or unlisted interface gets back
 * default, which is null for interfaces.
 */
using System;
using FFmpegWrapper;
using MediaLibraryContracts;
using MediaLibrary.Common;
using NLog;


namespace MediaLibrary
{
	public class MediaFactory : IMediaFactory
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		#region[IMediaFactory]
		public bool Init()
		{
            logger.Trace("Init()");

			MediaLibrary.Common.FFMpegLibrary.Init();
			MediaLibrary.Common.FFMpegLibrary.Logger.Init(MediaLibrary.Common.FFMpegLibrary.Logger.LogLevel.Info);
			return true;
		}

		public void Close()
		{
            logger.Trace("Close()");
		}

		public TFactoryItem Create<TFactoryItem>(params object[] args) where TFactoryItem : IMediaFactoryItem
		{
            logger.Trace("Create(...)");
			
			TFactoryItem item = default(TFactoryItem);

			// args go straight to Activator.CreateInstance, so they must match a public
			// constructor of the chosen class, or MissingMethodException is thrown. For example,
			// IAudioSink with no args uses AudioSink(), and with one audio source it uses
			// AudioSink(source).
			if (typeof(TFactoryItem) == typeof(IVideoSink))
			{
				item = (TFactoryItem)Activator.CreateInstance(typeof(VideoSink), args);
			}
			else if (typeof(TFactoryItem) == typeof(IAudioSink))
			{
				item = (TFactoryItem)Activator.CreateInstance(typeof(AudioSink), args);
			}
			else if (typeof(TFactoryItem) == typeof(IDiscoveryService))
			{
				// With null or empty args, discovery defaults to DiscoveryInfo.Type.Any.
				if (args == null || args.Length == 0)
					args = new object[] { DiscoveryInfo.Type.Any };
				item = (TFactoryItem)Activator.CreateInstance(typeof(DiscoveryService), args);
			}
            else if (typeof(TFactoryItem) == typeof(ICaptureDevice))
            {
                // The first argument must be a DiscoveryInfo. Its InfoType picks the device class,
                // and the whole args array goes to that constructor. Any other InfoType leaves the
                // result at default.
                DiscoveryInfo info = (DiscoveryInfo)args[0];

                if (info.InfoType == DiscoveryInfo.Type.Wsd)
                {
                    item = (TFactoryItem)Activator.CreateInstance(typeof(OnvifCaptureDevice), args);
                }

                else if (info.InfoType == DiscoveryInfo.Type.DShow)
                {
                    item = (TFactoryItem)Activator.CreateInstance(typeof(DShowCaptureDevice), args);
                }

            }

            else if (typeof(TFactoryItem) == typeof(IVideoMaker))
            {
                // These two ignore args and use parameterless constructors.
                item = (TFactoryItem)Activator.CreateInstance(typeof(VideoMaker));
            }

            else if (typeof(TFactoryItem) == typeof(IVideoFrameSource))
            {
                item = (TFactoryItem)Activator.CreateInstance(typeof(FFmpegWrapper.VideoFrameSource));
            }

			return item;
		}

		#endregion
	}
}
