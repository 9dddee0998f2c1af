/*
 * Delegate signature for handlers of events that carry one long parameter.
 */
namespace Ralvidor.CommonData
{
    public delegate void ParametricEventHandler(object sender, ParametricEventArgs e);
}
