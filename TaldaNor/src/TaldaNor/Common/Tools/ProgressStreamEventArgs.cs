using System;

namespace TaldaNor.Common.Tools {
    public class ProgressStreamEventArgs : EventArgs {
        public ProgressStreamEventArgs(int bytesMoved, long streamLength, long streamPosition) {
            BytesMoved = bytesMoved;
            StreamLength = streamLength;
            StreamPosition = streamPosition;
        }

        public int BytesMoved { get; private set; }
        public long StreamLength { get; private set; }
        public long StreamPosition { get; private set; }
    }
}
