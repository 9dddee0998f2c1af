/*
 * Handler signature for events requesting an info-panel update for a session.
 */
namespace Ralvidor.GARLARAView
{
    public delegate void InfoPanelUpdateEventHandler(object sender, InfoPanelUpdateEventArgs e);
}
