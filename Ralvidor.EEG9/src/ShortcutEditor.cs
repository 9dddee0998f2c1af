using Ralvidor.CommonData;
using Ralvidor.Parameters;
using System;
using System.Collections.Generic;

namespace Ralvidor.EEG9 {
	/// <summary>
	/// Holds the shortcut bindings while the options dialog is being edited. Each shortcut maps to
	/// at most one command.
	/// </summary>
	internal class ShortcutEditor {
		/// <summary>
		/// used in VS-Like shortcut settings mapping double shortcut to hosted command id
		/// </summary>
		Dictionary<ShortCutStruct, CommandID> UserShortcuts = new Dictionary<ShortCutStruct,CommandID>();

		/// <summary>
		/// Tries to bind the specified combination to command
		/// Reports success/failure
		/// </summary>
		/// <param name="old">Combination registered earlier</param>
		/// <param name="new">A new combination that system tries to register</param>
		/// <param name="id">Command ID where combination is registered</param>
		public Result RemapShortсut( ShortCutStruct old, ShortCutStruct @new, LibraryCommandID id )
		{
			//controls triggers events despite of actual value change: filter no change events out
			if ( old == @new ) return new Result( ok: true );

			// The message header depends on whether the new combination is a single key or a key
			// sequence.
			var tt = @new.IsSingleKey() ?
				Strings.ApplicationOptionsDlg_ShortcutEditor_SingleKeyHeader :				
				Strings.ApplicationOptionsDlg_ShortcutEditor_MultipleKeyHeader;		
			//shortcut is must be allowed for user
			if ( !ShortCutManager.IsEnabledForUser( @new ) )
			{
				return new Result( ok: false, reason: String.Format( "{0} {1} {2}" , tt , @new.ToTextRepresentation() , Strings.ApplicationOptionsDlg_ShortcutEditor_Prohibited ) );
			}

			//if specified shortcut is bound to...
			if ( UserShortcuts.ContainsKey( @new ) )
			{
				string reason;
				var key = this.UserShortcuts[@new];
				switch ( (LibraryCommandID)key )
				{
					case LibraryCommandID.Band: reason = Strings.ApplicationOptionsDlg_ShortcutEditor_SelectBand; break;
					case LibraryCommandID.Filter: reason = Strings.ApplicationOptionsDlg_ShortcutEditor_SelectFir; break;
					case LibraryCommandID.Event: reason = Strings.ApplicationOptionsDlg_ShortcutEditor_SelectOccurrence; break;
					case LibraryCommandID.Montage: reason = Strings.ApplicationOptionsDlg_ShortcutEditor_SelectMontage; break;
					case LibraryCommandID.FP: reason = Strings.ApplicationOptionsDlg_ShortcutEditor_SelectFlashProg; break;
					case LibraryCommandID.CP: reason = Strings.ApplicationOptionsDlg_ShortcutEditor_SelectCalPairSet; break;
					case LibraryCommandID.ScriptGeneric: reason = Strings.ApplicationOptionsDlg_ShortcutEditor_AlreadyInUse; break;
					default: reason = Strings.ApplicationOptionsDlg_ShortcutEditor_AlreadyInUse; break;
				}
				return new Result( ok: false, reason: String.Format( "{0} {1} {2}" , tt , @new.ToTextRepresentation() , reason ) );
			}

			// The old binding is removed only after every check has passed, so a rejected remap
			// leaves the map unchanged.
			UserShortcuts.Remove( old );
			// Add cannot throw here, because the ContainsKey check above has already rejected a
			// duplicate key.
			UserShortcuts.Add( @new , (CommandID)id );
			return new Result( ok: true );
		}
		public Result RemoveShortсut( ShortCutStruct toRemove )
		{
			UserShortcuts.Remove( toRemove );
			return new Result( ok: true );
		}

		/// <summary>
		/// Replaces all existing bindings. A null source leaves the editor empty. Two commands with
		/// equal key states in the source would make Add throw.
		/// </summary>
		public void FillFrom( HashSet<ShortCutCommand> src )
		{
			if ( this.UserShortcuts == null ) return;
			this.UserShortcuts.Clear();
			if ( src == null ) return;
			foreach ( var shortcut in src )
			{
				UserShortcuts.Add( new ShortCutStruct( shortcut.KeyCode , shortcut.ShiftState , shortcut.ControlState , shortcut.AltState ) , shortcut.ID );
			}
		}

		public struct Result {
			public bool IsSuccess;
			public string FailReason;
			public Result( bool ok ,string reason="")
			{
				IsSuccess = ok;
				FailReason = reason;
			}
		}
	}
}
