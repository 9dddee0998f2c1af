/*
 * Event data for a grid context-menu command, with one integer parameter.
 */
using System;

namespace Ralvidor.EEG9.GridEditor
{
public class GridContextMenuCommandEventArgs : EventArgs
{
	public GridContextMenuCommand cmd;

	public int Parameter;

	public GridContextMenuCommandEventArgs(GridContextMenuCommand cmd, int Parameter)
	{
		this.cmd = cmd;
		this.Parameter = Parameter;
	}
}
}
