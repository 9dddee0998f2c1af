/*
 * Handler signature for events that carry an instance's command line and title.
 */
namespace Ralvidor.EEG9
{
	public delegate void InitInstanceEventHandler(object sender, InitInstanceEventArgs e);
}
