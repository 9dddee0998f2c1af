namespace Ralvidor.CommonData
{
    /// <summary>A language the user can choose for the program.</summary>
    public class LanguageParameters
    {
        public LanguageParameters()
        {
        }

        public LanguageParameters(LanguageID LangID)
        {
            this.LangID = LangID;
        }

        public LanguageID LangID { get; set; }
    }
}
