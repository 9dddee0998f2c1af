using System;

namespace Ralvidor.CommonData
{
    public static partial class CommonProc
    {
        /// <summary>The text an exception carries (the one raised under a code carries its own text).</summary>
        public static string GetEncodedExceptionMessage(Exception ex)
        {
            return ex != null ? ex.Message : null;
        }
    }
}
