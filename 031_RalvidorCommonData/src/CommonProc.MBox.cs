namespace Ralvidor.CommonData
{
    public static partial class CommonProc
    {
        /// <summary>
        /// The fields of a message-box text: main text, caption, details, additional text, the
        /// device description (set by the caller) and three command slots of text, description
        /// and action token ("" where unused). No caption (null) leaves MBox its default one.
        /// </summary>
        public class MBoxStrings
        {
            public string MainStr = "";
            public string Caption;
            public string DetailsStr = "";
            public string AdditionalStr = "";
            public string DeviceDescriptionStr;
            public string[][] Commands;
        }

        /// <summary>
        /// Splits a '|'-separated message-box text: main|caption|details|additional, then
        /// text|description|action triples for up to three command links. Missing fields are "",
        /// a missing or empty caption null.
        /// </summary>
        public static MBoxStrings SplitMBoxString(string Text)
        {
            string[] parts = (Text ?? "").Split('|');
            MBoxStrings result = new MBoxStrings();
            result.MainStr = parts[0];
            result.Caption = parts.Length > 1 && parts[1].Length > 0 ? parts[1] : null;
            result.DetailsStr = parts.Length > 2 ? parts[2] : "";
            result.AdditionalStr = parts.Length > 3 ? parts[3] : "";
            result.Commands = new string[3][];
            for (int i = 0; i < 3; i++)
            {
                result.Commands[i] = new string[3];
                for (int j = 0; j < 3; j++)
                {
                    int k = 4 + i * 3 + j;
                    result.Commands[i][j] = k < parts.Length ? parts[k] : "";
                }
            }
            return result;
        }
    }
}
