namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a conclusion template operator does: put text, prompt for text, or branch.
    /// </summary>
    public enum OperatorCode
    {
        Undefined = 0,
        TextCmd = 1,
        TextMultiCmd = 2,
        TextPrompt = 3,
        TextMultiPrompt = 4,
        ActionOptionalBranch = 5,
        ActionBranch = 6,
        ActionToLabel = 7,
    }
}
