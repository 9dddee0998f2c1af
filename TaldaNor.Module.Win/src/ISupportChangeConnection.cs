/*
 * Declares a single parameterless call that asks the implementer to change its connection.
 */
namespace TaldaNor.Module.Win
{
    public interface ISupportChangeConnection
    {
        void ChangeConnection();
    }
}
