/*
 * States of the protector, with None as the default value 0.
 */
namespace Ralvidor.EEG9.Protection
{
    public enum ProtectorState : int
    {
        None,
        Initilizing,
        Updating,
        Success,
        Error
    }
}
