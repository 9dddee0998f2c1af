/*
 * States a protected feature can have; Unknown is the default 0.
 */
namespace Ralvidor.EEG9.Protection
{
    public enum KeyFeatureState : int
    {
        Unknown,
        Enabled,
        TemporaryEnabled,
        Disabled,
        Error
    }
}
