/*
 * Handler signature for events carrying a plot view's context-menu request.
 */
namespace Ralvidor.GARLARAView
{
    public delegate void ExternalContextEventHandler(object sender, ExternalContextEventArgs e);
}
