/*
 * Delegate for handlers of a request to stop the input.
 */
namespace Ralvidor.EEG9
{
	public delegate void TerminateInputEventHandler(object sender, TerminateInputEventArgs e);
}
