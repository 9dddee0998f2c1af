/*
 * Holds the state and event code enums for a media controller and a file writer. Each enum starts
 * at None = 0, and its other members take consecutive values in declaration order.
 */
using MediaLibraryContracts;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
using MediaLibrary.Common;
using NLog;

namespace MediaLibrary
{
    enum MediaControllerEventCode
    {
        None = 0,
        StateChanged = 0x1,
    }

    enum MediaControllerState
    {
        None = 0,
        Opened,
        Closing,
        Closed,
        Faulted
    }

    enum FileWriterEventCode
    {
        None = 0,
        /// <summary>
        /// These codes are sequential numbers rather than flags, so they are not meant to be
        /// combined.
        /// </summary>
        FirstTs = 0x1,
        NewSegment = 0x2,
        CloseSegment = 0x3,
        StateChanged = 0x4
    }

    enum FileWriterState
    {
        None = 0,
        Initialized,
        Opening,
        Opened,
        Closing,
        Closed,
        Faulted
    }
}
