/*
 * Delegate signature for handlers that receive a broadcast media position and mode.
 */
namespace Ralvidor.CommonData
{
    public delegate void MediaBroadcastEventHandler(object sender, MediaBroadcastEventArgs e);
}
