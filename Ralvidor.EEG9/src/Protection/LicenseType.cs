/*
 * Kinds of license, with Unknown fixed at 2 rather than 0.
 */
namespace Ralvidor.EEG9.Protection
{
    public enum LicenseType : int
    {
        Software = 0,
        Hardware = 1,
        Unknown = 2
    }
}
