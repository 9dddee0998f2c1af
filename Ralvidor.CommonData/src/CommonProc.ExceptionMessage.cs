using System;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    public static partial class CommonProc
    {
        /// <summary>The text an exception carries (the one raised under a code carries its own text).</summary>
        public static string GetEncodedExceptionMessage(Exception ex)
        {
            return ex != null ? ex.Message : null;
        }

        /// <summary>Replaces Code and Text with those an exception was raised under; one raised under no code leaves them.</summary>
        public static void RetrieveEncodedExceptionData(Exception ex, ref EEG9ErrorCode Code, ref string Text)
        {
            uint code;
            string text;
            RetrieveEncodedExceptionData(ex, out code, out text);
            if (code != 0xFFFFFFFF)
            {
                Code = (EEG9ErrorCode)code;
                Text = text;
            }
        }
    }
}
