/*
 * Signature for handlers receiving a plot view's broadcast position.
 */
namespace Ralvidor.GARLARAView
{
    public delegate void BroadcastEventHandler(object sender, BroadcastEventArgsEx e);
}
