/*
 * A value type pairing a command ID with a key code and Shift, Control and Alt flags. Its three
 * constructors fill the same fields from a raw code, a Win32 virtual-key value or a
 * ShortCutStruct, and ShortcutEditor.FillFrom turns each one back into a ShortCutStruct key.
 */
using Ralvidor.CommonData;
using Ralvidor.Win32API;

namespace Ralvidor.EEG9
{
	struct ShortCutCommand
	{
		public CommandID ID;
		public int KeyCode;
		public bool ControlState, ShiftState, AltState;

		public static ShortCutCommand NoneCommand
		{
			get
			{
				return new ShortCutCommand( CommandID.None, 0, false, false, false );
			}
		}

		/// <summary>
		/// The arguments run Shift, Control, Alt, unlike the order in which the fields are
		/// declared.
		/// </summary>
		public ShortCutCommand( CommandID ID, int KeyCode, bool ShiftState, bool ControlState, bool AltState )
		{
			this.ID = ID;
			this.KeyCode = KeyCode;
			this.ShiftState = ShiftState;
			this.ControlState = ControlState;
			this.AltState = AltState;
		}

		public ShortCutCommand( CommandID ID, Win32.VK vKey, bool ShiftState, bool ControlState, bool AltState )
		{
			this.ID = ID;
			this.KeyCode = (int)vKey;
			this.ShiftState = ShiftState;
			this.ControlState = ControlState;
			this.AltState = AltState;
		}

		public ShortCutCommand( CommandID ID, ShortCutStruct shortcut )
		{
			this.ID = ID;
			this.KeyCode = shortcut.keyCode;
			this.ShiftState = shortcut.shift;
			this.ControlState = shortcut.ctrl;
			this.AltState = shortcut.alt;
		}

	}
}
