/*
 * Resolves, checks and starts external plug-in programs described by PlugInDescription items. A
 * static table maps %-placeholder tokens to parameter types. UpdateRequirements turns the
 * placeholders in a plug-in's command line, its service ID and its interval mode into requirement
 * flags, and CheckPlugInRequirements tests those flags against the running module and the current
 * session. Launch calls ValidatePlugIn, which checks the executable (or the process module) and
 * rebuilds the command line with placeholder values from the active document form, then starts the
 * plug-in according to its service ID. DetectPlugIns fills in missing executable paths by probing
 * fixed install locations and the registry.
 */
using Microsoft.Win32;
using Ralvidor.CommonData;
using Ralvidor.Converters.Export.Services;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.Win32API;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Ralvidor.EEG9
{
	class PlugInManager
	{
		/// <summary>
		/// Placeholder table shared by every lookup; it stays null until CreatePlugInParametersList
		/// runs, which GetPlugInParameter triggers on first use.
		/// </summary>
		static List<PlugInParameter> ParameterList;
		/// <summary>
		/// Builds a new list on each call, replacing any earlier one. Tokens are stored in upper
		/// case so GetPlugInParameter can compare them against an upper-cased token.
		/// </summary>
		public static void CreatePlugInParametersList()
		{
			ParameterList = new List<PlugInParameter>();
			ParameterList.Add( new PlugInParameter( PlugInParameterType.GARLARAFileName, "%GARLARA", "", true ) );
			ParameterList.Add( new PlugInParameter( PlugInParameterType.EDFFileName, "%EDF", ".edf", true ) );
			ParameterList.Add( new PlugInParameter( PlugInParameterType.BINARYFileName, "%BIN", "", true ) );
			ParameterList.Add( new PlugInParameter( PlugInParameterType.TEXTFileName, "%TXT", "", true ) );
			ParameterList.Add( new PlugInParameter( PlugInParameterType.CSVFileName, "%CSV", "", true ) );
			ParameterList.Add( new PlugInParameter( PlugInParameterType.WINEEGFileName, "%WINEEG", "", true ) );
			ParameterList.Add( new PlugInParameter( PlugInParameterType.WINHRVFileName, "%WINHRV", "", true ) );
			ParameterList.Add( new PlugInParameter( PlugInParameterType.BRAINLOCFileName, "%BRAINLOC", ".eeg", true ) );
			ParameterList.Add( new PlugInParameter( PlugInParameterType.SLORETAFileName, "%SLORETA", "", true ) );
			ParameterList.Add( new PlugInParameter( PlugInParameterType.LORETAFileName, "%LORETA", ".lor", true ) );
			ParameterList.Add( new PlugInParameter( PlugInParameterType.ROOT, "%ROOT" ) );
			ParameterList.Add( new PlugInParameter( PlugInParameterType.DATA, "%DATA" ) );
		}

		/// <summary>
		/// Returns the table entry whose ParamTypeSubst equals the upper-cased token, e.g. "%edf"
		/// becomes "%EDF" and matches the EDFFileName entry. It never returns null: a null, empty
		/// or unmatched token yields a fresh UNKNOWN parameter, which callers test for.
		/// </summary>
		public static PlugInParameter GetPlugInParameter( string Param )
		{
			// Lazy creation lets lookups work even if CreatePlugInParametersList was never called.
			if( ParameterList == null )
			{
				CreatePlugInParametersList();
			}

			if( !String.IsNullOrEmpty( Param ) )
			{
				string str = Param.ToUpper();
				foreach( PlugInParameter pp in ParameterList )
				{
					if( str == pp.ParamTypeSubst )
					{
						return pp;
					}
				}
			}

			return new PlugInParameter( PlugInParameterType.UNKNOWN, "" );
		}

		/// <summary>
		/// A null or empty name leaves the description null, which ValidatePlugIn rejects, so the
		/// failure is reported through ErrorManager rather than thrown to the caller.
		/// </summary>
		internal static void Launch( DocumentForm form, string PlugInCompactFileName )
		{
			PlugInDescription tup = null;
			if( !String.IsNullOrEmpty( PlugInCompactFileName ) )
			{
				tup = Program.PlugInDescriptionList.GetLibraryItem_ByFileName( PlugInCompactFileName, false );
			}
			Launch( form, tup );
		}

		/// <summary>
		/// Validation errors and launch errors are both caught and passed to ErrorManager. When
		/// ValidatePlugIn returns false (the user cancelled, or a placeholder had no value),
		/// nothing is started and nothing is reported.
		/// </summary>
		internal static void Launch( DocumentForm form, PlugInDescription desc )
		{
			bool ok = false;
			string FullExecutable = "";
			string FullCommandLine = "";
			try
			{
				ok = ValidatePlugIn( form, desc, ref FullExecutable, ref FullCommandLine );
			}
			catch( System.Exception ex )
			{
				ErrorManager.ProcessError( ex );
			}

			if( ok )
			{
				try
				{
					// The service ID picks the launch path. "process" switches to the process
					// module and ignores the executable and command line. "loreta" goes through
					// LoretaService. Any other ID starts the executable as a new process with the
					// built argument string.
					switch( desc.Parameters.ServiceID )
					{
						case "process":
							QuadInstanceApplication.SwitchToProcessModule( form );
							break;
						case "loreta":
							LoretaService.StartLoreta( FullExecutable, FullCommandLine.ToString() );
							break;
						default:
							Process.Start( FullExecutable, FullCommandLine.ToString() );
							break;
					}
				}
				catch( System.Exception ex )
				{
					// The message combines the configured executable string and, in parentheses,
					// the resolved path, each only when it is non-empty.
					StringBuilder sb = new StringBuilder();
					if( !String.IsNullOrEmpty( desc.ExecutableStr ) ) sb.Append( desc.ExecutableStr );
					if( !String.IsNullOrEmpty( FullExecutable ) ) sb.AppendFormat( " ({0}) ", FullExecutable );
					ErrorManager.ProcessError( EEG9ErrorCode.PlugIn_CannotExecute, sb.ToString(), ex.Message );
				}
			}
		}

		/// <summary>
		/// Returns true, with FullExecutable and FullCommandLine filled, when the plug-in can run.
		/// Returns false when the user cancelled or a placeholder resolved to an empty value. Every
		/// other problem is raised as an encoded error for Launch to report, so the ref values are
		/// only meaningful on true.
		/// </summary>
		private static bool ValidatePlugIn( DocumentForm form, PlugInDescription desc, ref string FullExecutable, ref string FullCommandLine )
		{
			if( desc == null )
			{
				CommonProc.RaiseEncodedException( (uint)EEG9ErrorCode.PlugIn_NullPlugIn );
			}

			//	1. Validate executable
			string Executable = desc.ExecutableFileName;
			// A non-process plug-in must name an existing file. The "process" service has no
			// executable and instead requires the module entry at index 1 to be available.
			if( desc.Parameters.ServiceID != "process" )
			{
				if( string.IsNullOrEmpty( Executable ) )
				{
					CommonProc.RaiseEncodedException( (uint)EEG9ErrorCode.PlugIn_NoExecutable );
				}

				// A path ending in the directory separator, such as "C:\Tools\", names only a
				// folder, so it is reported as a missing file name before the existence check.
				if( Executable.EndsWith( "" + System.IO.Path.DirectorySeparatorChar ) )
				{
					CommonProc.RaiseEncodedException( (uint)EEG9ErrorCode.PlugIn_MissingExecutableFilename, Executable );
				}

				if( !File.Exists( Executable ) )
				{
					CommonProc.RaiseEncodedException( (uint)EEG9ErrorCode.PlugIn_CannotFindExecutableFile, Executable );
				}
			}
			else
			{
				if( !QuadInstanceApplication.ModuleDesc[1].Available )
				{
					CommonProc.RaiseEncodedException( (uint)EEG9ErrorCode.PlugIn_CannotFindModuleProcessDll );
				}
			}

			//	2. Create command line string

			FullExecutable = Executable;

			// GetParameterList splits the command line into tokens. Only tokens that start with
			// "%" are replaced; all others are copied unchanged.
			string CommandLineStr = desc.GetFullCommandLineString();
			StringBuilder sb = new StringBuilder();

			if( !String.IsNullOrEmpty( CommandLineStr ) )
			{
				List<string> list = new List<string>();
				desc.GetParameterList( list, CommandLineStr );
				for( int i = 0; i < list.Count; i++ )
				{
					if( list[i].StartsWith( "%" ) )
					{
						// An unknown placeholder is raised as an error below rather than passed
						// through literally.
						PlugInParameter par = GetPlugInParameter( list[i] );

						if( par.ParamType != PlugInParameterType.UNKNOWN )
						{
							string str = null;
							try
							{
								str = "";

								// Placeholder values come from the active document form. Without a
								// form, any known placeholder is an error.
								if( form != null ) str = Program.FormManager.ActiveDocumentForm.BringOutPlugInParameter( par, desc );
								else CommonProc.RaiseEncodedException( 805330992, list[i] );
							}
							catch( System.Exception ex )
							{
								uint ec = 0;
								string txt = null;
								// Errors from resolving a value are sorted by their encoded code.
								// Action_Cancelled ends validation quietly with false. 0xFFFFFFFF
								// is re-raised under another code that carries the exception
								// message. Any other code is re-raised with its own text.
								CommonProc.RetrieveEncodedExceptionData( ex, out ec, out txt );

								if( ec == (uint)EEG9ErrorCode.Action_Cancelled ) return false;
								else if( ec == 0xFFFFFFFF ) CommonProc.RaiseEncodedException( 805330993, ex.Message );
								else CommonProc.RaiseEncodedException( ec, txt );
							}

							// An empty value also aborts with false, so Launch starts nothing. A
							// non-empty value replaces the token after passing through
							// IncludeQuotes.
							if( !String.IsNullOrEmpty( str ) )
							{
								list[i] = str.IncludeQuotes();
							}
							else
							{
								return false;
							}
						}
						else
						{
							CommonProc.RaiseEncodedException( 805330976, list[i] );
						}
					}
				}

				// Tokens are rejoined with single spaces and no trailing space, e.g. tokens a, b,
				// c give "a b c". An empty command line leaves FullCommandLine empty.
				for( int i = 0; i < list.Count; i++ )
				{
					sb.Append( list[i] );
					if( i != list.Count - 1 ) sb.Append( " " );
				}
			}

			FullCommandLine = sb.ToString();

			return true;
		}

		/// <summary>
		/// Decides, without raising errors, whether a plug-in can be offered now. It repeats the
		/// executable checks of ValidatePlugIn except the file existence test, then tests
		/// desc.Requirements against the running module and the session. desc must not be null,
		/// since it is dereferenced at once. A null session fails only the PlugIn_0x100 check; the
		/// other session checks are skipped.
		/// </summary>
		public static bool CheckPlugInRequirements( PlugInDescription desc, Session session )
		{
			//	1. Check module						
			if( desc.Parameters.ServiceID != "process" )
			{
				string Executable = desc.ExecutableFileName;
				if( string.IsNullOrEmpty( Executable ) )
				{
					return false;
				}

				if( Executable.EndsWith( "" + System.IO.Path.DirectorySeparatorChar ) )
				{
					return false;
				}
			}
			else
			{
				if( !QuadInstanceApplication.ModuleDesc[1].Available )
				{
					return false;
				}
			}

			//	2. Check new requirements in a new way.
			PlugInRequirements MultiValued = PlugInRequirements.PlugIn_0x001 | PlugInRequirements.PlugIn_0x002;
			// Only a single set bit restricts the module: PlugIn_0x002 alone fails in a processing
			// module, and PlugIn_0x001 alone fails in an input module. With both bits set, neither
			// equality holds and no module is excluded.
			PlugInRequirements req = desc.Requirements & MultiValued;
			if( req != PlugInRequirements.None )
			{
				if( req == PlugInRequirements.PlugIn_0x002 && Program.IsProcessingModule ) return false;
				if( req == PlugInRequirements.PlugIn_0x001 && Program.IsInputModule ) return false;
			}

			MultiValued = PlugInRequirements.PlugIn_0x10000 | PlugInRequirements.PlugIn_0x20000 | PlugInRequirements.PlugIn_0x40000 | PlugInRequirements.PlugIn_0x80000;
			req = desc.Requirements & MultiValued;

			// PlugIn_0x100 needs a session that has both emitter channels and visible data;
			// without a session the check fails.
			if( ( desc.Requirements & PlugInRequirements.PlugIn_0x100 ) != 0 )
			{
				if( session != null )
				{
					bool Flag = session.Parameters.IsEmitterChannelsPresent && session.Parameters.IsVisibleDataPresent;
					if( !Flag ) return false;
				}
				else
				{
					return false;
				}
			}

			if( session != null )
			{
				// PlugIn_0x20 rejects while the session is inputting, PlugIn_0x10 rejects while it
				// is not, and PlugIn_0x80 rejects a review session that is not inputting.
				if( ( ( desc.Requirements & PlugInRequirements.PlugIn_0x20 ) != 0 ) && session.Parameters.Inputing ) return false;
				if( ( ( desc.Requirements & PlugInRequirements.PlugIn_0x10 ) != 0 ) && !session.Parameters.Inputing ) return false;
				if( ( ( desc.Requirements & PlugInRequirements.PlugIn_0x80 ) != 0 ) && !session.Parameters.Inputing && session.IsReview ) return false;

				// PlugIn_0x200 needs both a left and a right marker in the session's depository.
				if( ( desc.Requirements & PlugInRequirements.PlugIn_0x200 ) != 0 )
				{
					if( !session.Depository.LeftMarkerPresent || !session.Depository.RightMarkerPresent )
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Recomputes desc.Requirements from scratch, so any flags set elsewhere are lost. It must
		/// run after the command line, service ID or interval mode changes for
		/// CheckPlugInRequirements to see current values. A null description is ignored.
		/// </summary>
		public static void UpdateRequirements( PlugInDescription desc )
		{
			if( desc == null )
			{
				return;
			}
			desc.Requirements = PlugInRequirements.None;
			string CommandLineStr = desc.GetFullCommandLineString();
			List<string> list = new List<string>();
			desc.GetParameterList( list, CommandLineStr );
			foreach( string str in list )
			{
				if( str.StartsWith( "%" ) )
				{
					PlugInParameter par = GetPlugInParameter( str );
					// File-name placeholders add flags according to their type. SLORETA and LORETA
					// share PlugIn_0x40000, and other types add nothing here.
					switch( par.ParamType )
					{
						case PlugInParameterType.BRAINLOCFileName:
							desc.Requirements |= PlugInRequirements.PlugIn_0x30000;
							break;
						case PlugInParameterType.WINEEGFileName:
							desc.Requirements |= PlugInRequirements.PlugIn_0x10000;
							break;
						case PlugInParameterType.WINHRVFileName:
							desc.Requirements |= PlugInRequirements.PlugIn_0x20000;
							break;
						case PlugInParameterType.SLORETAFileName:
						case PlugInParameterType.LORETAFileName:
							desc.Requirements |= PlugInRequirements.PlugIn_0x40000;
							break;
					}
					// If a placeholder's type shares a bit with the data-file group below, the
					// masked value differs from UNKNOWN. The plug-in then needs PlugIn_0x100, that
					// is, emitter channels and visible data in the session.
					if( ( par.ParamType & ( PlugInParameterType.GARLARA | PlugInParameterType.DATED | PlugInParameterType.EDF | PlugInParameterType.BINARY | PlugInParameterType.TEXT | PlugInParameterType.CSV | PlugInParameterType.VARIABLE ) ) != PlugInParameterType.UNKNOWN )
					{
						desc.Requirements |= PlugInRequirements.PlugIn_0x100;
					}
				}
			}
			// The "process" service always needs that session data through PlugIn_0x100. It also
			// gets PlugIn_0x80 below, which blocks it in a review session that is not inputting.
			if( desc.Parameters.ServiceID == "process" )
			{
				desc.Requirements |= PlugInRequirements.PlugIn_0x100;
			}
			// Marker interval mode adds PlugIn_0x200, which requires both markers to be present.
			if( desc.IntervalMode == PlugInIntervalMode.Markers )
			{
				desc.Requirements |= PlugInRequirements.PlugIn_0x200;
			}
			// Set for every description handled here, so CheckPlugInRequirements rejects each of
			// them while the session is inputting.
			desc.Requirements |= PlugInRequirements.PlugIn_0x20;
			if( desc.Parameters.ServiceID == "process" )
			{
				desc.Requirements |= PlugInRequirements.PlugIn_0x80;
			}
		}

		/// <summary>
		/// Applies the single-description overload to every item in the program's plug-in list.
		/// </summary>
		public static void UpdateRequirements()
		{
			foreach( PlugInDescription desc in Program.PlugInDescriptionList )
			{
				UpdateRequirements( desc );
			}
		}

		/// <summary>
		/// Runs only while ExecutableStr is null, and leaves it non-null on exit (empty when
		/// nothing was found), so a second call does nothing. Services other than "process" get a
		/// path from DetectPlugInExecutable. A plug-in left without a path is deactivated, and the
		/// status is set to PlugInDetectableAttribute whenever detection ran.
		/// </summary>
		static public void DetectPlugIn( PlugInDescription plugin )
		{
			if( plugin.ExecutableStr == null )
			{
				if( plugin.IsService && plugin.Parameters.ServiceID != "process" )
				{
					plugin.ExecutableStr = DetectPlugInExecutable( plugin.Parameters.ServiceID );
				}

				// This existence test is the only one a registry-derived path receives, since
				// DetectPlugInExecutable returns that path untested.
				if( plugin.ExecutableStr != null && !File.Exists( plugin.ExecutableFileName ) )
				{
					plugin.ExecutableStr = null;
				}

				if( plugin.ExecutableStr == null )
				{
					plugin.Active = false;
					plugin.ExecutableStr = "";
				}
				plugin.Parameters.Status = LibraryItemStatus.PlugInDetectableAttribute;
			}
		}

		static public void DetectPlugIns()
		{
			foreach( PlugInDescription item in Program.PlugInDescriptionList )
			{
				DetectPlugIn( item );
			}
		}

		/// <summary>
		/// Returns the name unchanged when the file exists and null otherwise, so callers can chain
		/// fallbacks with "== null" checks.
		/// </summary>
		static public string GetFileNameIfExists( string FileName )
		{
			if( System.IO.File.Exists( FileName ) )
			{
				return FileName;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Probes a fixed list of install paths for each service ID and returns the first path that
		/// exists, or null when none does. An unrecognized ID returns the initial empty string. The
		/// "winhrv" case first builds a path from a current-user registry value; when that value
		/// exists, the path is returned untested and the fixed paths are skipped.
		/// </summary>
		static public string DetectPlugInExecutable( string ServiceID )
		{
			string detected = "";
			switch( ServiceID )
			{
				case "wineeg":
					if( String.IsNullOrEmpty( detected ) ) detected = GetFileNameIfExists( "C:\\Ralvidor\\WinEEG\\wineeg.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files\\Ralvidor\\WinEEG\\wineeg.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files (x86)\\Ralvidor\\WinEEG\\wineeg.exe" );
					break;
				case "hbidb":
					if( String.IsNullOrEmpty( detected ) ) detected = GetFileNameIfExists( "C:\\Ralvidor\\HBI Database\\HBIdb.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files\\Ralvidor\\HBI Database\\HBIdb.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files (x86)\\Ralvidor\\HBI Database\\HBIdb.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files\\HBI Database\\HBIdb.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files (x86)\\HBI Database\\HBIdb.exe" );
					break;
				case "winhrv":
					using( RegistryKey rk = Registry.CurrentUser.OpenSubKey( @"Software\Ralvidor\path" ) )
					{
						if( rk != null )
						{
							object ov = rk.GetValue( "CrgMainPath" );
							if( ov != null )
							{
								string strPath = ov.ToString();
								detected = strPath.IncludeSeparator() + @"WinHRV.exe";
							}
						}
					}
					if( String.IsNullOrEmpty( detected ) ) detected = GetFileNameIfExists( "C:\\Ralvidor\\WinHRV\\winhrv.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files\\Ralvidor\\WinHRV\\winhrv.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files (x86)\\Ralvidor\\WinHRV\\winhrv.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files\\WinHRV\\winhrv.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files (x86)\\WinHRV\\winhrv.exe" );
					break;
				case "brainloc":
					detected = GetFileNameIfExists( "C:\\Bl6\\BL.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Bl5\\BL.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Ralvidor\\Bl6\\BL.exe" );
					break;
				case "polyman":
					detected = GetFileNameIfExists( "C:\\Polyman\\polyman.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files\\Polyman\\polyman.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files (x86)\\Polyman\\polyman.exe" );
					break;
				case "edfbrowser":
					detected = GetFileNameIfExists( "C:\\EDFbrowser\\edfbrowser.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files\\EDFbrowser\\edfbrowser.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files (x86)\\EDFbrowser\\edfbrowser.exe" );
					break;
				case "besa":
					detected = GetFileNameIfExists( "C:\\BESA\\Research_6_0\\BESA.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files (x86)\\BESA\\Research_6_0\\BESA.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files\\BESA\\Research_6_0\\BESA.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files (x86)\\BESA\\Research_6_1\\BESA.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files\\BESA\\Research_6_1\\BESA.exe" );
					break;
				case "persyst":
					detected = GetFileNameIfExists( "C:\\Program Files (x86)\\Persyst\\Insight\\Persyst.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files\\Persyst\\Insight\\Persyst.exe" );
					break;
				case "neuroguide":
					detected = GetFileNameIfExists( "C:\\Program Files\\NeuroGuide\\ng.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files (x86)\\NeuroGuide\\ng.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\NeuroGuide\\ng.exe" );
					break;
				case "sloreta":
					detected = GetFileNameIfExists( "C:\\Program Files\\sLORETA\\bin\\307-sLORETAutils\\sLORETAutils.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files (x86)\\sLORETA\\bin\\307-sLORETAutils\\sLORETAutils.exe" );
					break;
				case "loreta":
					detected = GetFileNameIfExists( "C:\\Program Files\\LORETA\\091-LORETAviewer&3Dsurf\\LORETA_KEY_Viewer02.exe" );
					if( detected == null ) detected = GetFileNameIfExists( "C:\\Program Files (x86)\\LORETA\\091-LORETAviewer&3Dsurf\\LORETA_KEY_Viewer02.exe" );
					break;
			}
			return detected;
		}
	}
}
