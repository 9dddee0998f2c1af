namespace Ralvidor.Parameters
{
    /// <summary>
    /// How much of its settings an object's description lists.
    /// </summary>
    public enum ObjectDescriptionFormat
    {
        AllSections = 0,
    }
}
