using System;

namespace Ralvidor.CommonData
{
    /// <summary>An error raised under a numeric code (see <see cref="CommonProc.RaiseEncodedException"/>).</summary>
    public class EncodedException : Exception
    {
        public uint Code { get; private set; }

        /// <summary>The text it was raised with, without the code.</summary>
        public string Text { get; private set; }

        public EncodedException(uint Code, string Message, Exception Inner)
            : base(string.Format("0x{0:X8}{1}", Code, string.IsNullOrEmpty(Message) ? "" : ": " + Message), Inner)
        {
            this.Code = Code;
            this.Text = Message;
            HResult = unchecked((int)Code);
        }
    }
}
