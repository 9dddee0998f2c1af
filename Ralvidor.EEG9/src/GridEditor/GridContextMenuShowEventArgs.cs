/*
 * Event data for showing a grid context menu, with one integer parameter.
 */
using System;

namespace Ralvidor.EEG9.GridEditor
{
public class GridContextMenuShowEventArgs : EventArgs
{
	public int Parameter;

	public GridContextMenuShowEventArgs(int Parameter)
	{
		this.Parameter = Parameter;
	}
}
}
