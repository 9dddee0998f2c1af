/*
 * Audio frame whose sample is a raw pointer with a size, plus event args that carry such a frame.
 */
using System;

namespace MediaLibrary
{
    /// <summary>
    /// Аудио-сэмпл. Фрагмент аудио в виде массива байт.
    /// </summary>
    public class __AudioFrame : __AVFrame
    {
        public AudioSample Sample { get; set; }
    }

    public class __AudioFrameEventArgs : EventArgs
    {
        public __AudioFrameEventArgs(__AudioFrame frame)
        {
            AudioFrame = frame;
        }
        public __AudioFrame AudioFrame { get; set; }
    }

    public class AudioSample
    {
        /// <summary>
        /// Only records the pointer and size; nothing here copies or frees that memory, and
        /// __AudioFrame does not override Dispose.
        /// </summary>
        public AudioSample(IntPtr Ptr, int Size)
        {
            this.Ptr = Ptr;
            this.Size = Size;
        }
        public IntPtr Ptr { get; set; }

        public int Size { get; set; }
    }
}
