namespace Ralvidor.CommonData.ERP
{
    /// <summary>Where the presentation of an evoked-potential test stands.</summary>
    public enum ERPState
    {
    }
}
