namespace Ralvidor.CommonData
{
    /// <summary>
    /// Text of a resource name, as the host program gives it.
    /// </summary>
    public delegate string GetString(string Name);
}
