using System;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// A request to stop the input: whether it ended unexpectedly, and whether the device is to be stopped too.
	/// </summary>
	public class TerminateInputEventArgs : EventArgs
	{
		public bool Unexpected { get; private set; }
		public bool TerminateDevice { get; private set; }

		public TerminateInputEventArgs(bool Unexpected, bool TerminateDevice)
		{
			this.Unexpected = Unexpected;
			this.TerminateDevice = TerminateDevice;
		}
	}
}
