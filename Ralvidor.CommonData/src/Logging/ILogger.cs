namespace Ralvidor.CommonData.Logging
{
    /// <summary>The journal an evoked-potential session writes to.</summary>
    public interface ILogger
    {
    }
}
