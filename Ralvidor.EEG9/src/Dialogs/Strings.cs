namespace Ralvidor.EEG9.Dialogs
{
    /// <summary>
    /// The callers that name Strings under Dialogs reach the one resource class of Ralvidor.EEG9.
    /// </summary>
    public class Strings : Ralvidor.EEG9.Strings
    {
    }
}
