/*
 * Chooses the sample layout passed to GetBytesPerSample; Default is the zero value.
 */
namespace Ralvidor.Essentials.Smart
{
    public enum BytesPerSampleMode
    {
        Default,
        _8x8,
        _64x8
    }
}
