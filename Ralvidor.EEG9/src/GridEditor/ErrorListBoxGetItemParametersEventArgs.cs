/*
 * Event data for one item of an error list box: a code, a mode, a device index, and optional text
 * and state.
 */
using System;

namespace Ralvidor.EEG9.GridEditor
{
public class ErrorListBoxGetItemParametersEventArgs : EventArgs
{
	public uint Code;

	public int Mode_;

	public int DeviceIndex;

	public string Text;

	public int State;

	public ErrorListBoxGetItemParametersEventArgs(uint Code, int Mode, int DeviceIndex, string Text, int State)
	{
		this.Code = Code;
		Mode_ = Mode;
		this.DeviceIndex = DeviceIndex;
		this.Text = Text;
		this.State = State;
	}

	/// <summary>
	/// The short form leaves Text null and State 0.
	/// </summary>
	public ErrorListBoxGetItemParametersEventArgs(uint Code, int Mode, int DeviceIndex)
	{
		this.Code = Code;
		Mode_ = Mode;
		this.DeviceIndex = DeviceIndex;
		Text = null;
		State = 0;
	}
}
}
