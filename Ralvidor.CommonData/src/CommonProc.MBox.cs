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
        /// Splits a '|'-separated message-box text: caption|main|additional|details, then
        /// text|description|action triples for up to three command links. The program's texts
        /// begin with '|' (no caption of their own); one that does not (a resource stood in by its
        /// name) has its main text first and its caption second. Missing fields are "", a missing
        /// or empty caption null.
        /// </summary>
        public static MBoxStrings SplitMBoxString(string Text)
        {
            string[] parts = (Text ?? "").Split('|');
            int main = parts.Length > 1 && parts[0].Length == 0 ? 1 : 0;
            MBoxStrings result = new MBoxStrings();
            result.MainStr = parts[main];
            result.Caption = parts.Length > 1 && parts[1 - main].Length > 0 ? parts[1 - main] : null;
            result.AdditionalStr = parts.Length > 2 ? parts[2] : "";
            result.DetailsStr = parts.Length > 3 ? parts[3] : "";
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
