/*
 * Signature for handlers told that a plot view's channels changed.
 */
namespace Ralvidor.GARLARAView
{
    public delegate void ChannelOperationEventHandler(object sender, ChannelOperationEventArgs e);
}
