/*
 * Contract for parameter objects that repair their own values.
 */
namespace Ralvidor.Parameters
{
    public interface IParametersBase
    {
        void Validate(bool ForceReset);
    }
}
