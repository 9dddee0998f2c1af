using System;

namespace ObreRen
{
    /// <summary>
    /// Names shared by the feedback server and its clients: the message types it sends, the
    /// systems, sources, statuses and training settings, and its build.
    /// </summary>
    public static class SelreroGlobals
    {
        public static readonly Version BUILD = new Version(1, 0, 0, 1);

        public delegate void Event_String(string entry);
        public delegate void Event_Empty();

        // First Int32 of every message.
        public enum FeedbackMessageType
        {
            SystemInfo,
            SourceNames,
            Status,
            Request,
            Data,
            RPC,
        }

        public enum SystemID
        {
            HeartRateNotNeeded,
        }

        public enum SourceID
        {
            Source1,
            Source2,
            Source3,
            Source4,
            Source5,
            Source6,
            Source7,
            Source8,
        }

        public enum Status
        {
            Started,
            Stopped,
            Paused,
            Exit,
        }

        public enum TrueWhen
        {
            ParameterIsAboveEdge,
        }

        public enum TrainingType
        {
            Proportional,
            BiofeedbackFeedback,
        }
    }
}
