namespace Ralvidor.EEG9.Properties
{
    /// <summary>
    /// The callers that name Strings under Properties reach the one resource class of Ralvidor.EEG9.
    /// </summary>
    public class Strings : Ralvidor.EEG9.Strings
    {
    }
}
