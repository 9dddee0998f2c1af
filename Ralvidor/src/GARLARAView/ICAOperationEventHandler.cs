/*
 * Handler signature for events carrying an ICA operation and component index.
 */
namespace Ralvidor.GARLARAView
{
    public delegate void ICAOperationEventHandler(object sender, ICAOperationEventArgs e);
}
