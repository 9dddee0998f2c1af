/*
 * Resolves key combinations to commands from two tables. One is a static reserved table built once
 * in the static constructor; the other is a per-instance user table filled from libraries.
 * GetCommand consults the reserved table first, so a user binding never overrides a reserved one.
 * IsEnabledForUser tells which keys may be assigned at all. ExportUserShortcuts and
 * RemoveUserShortcuts copy out or empty the user table and leave reserved bindings untouched.
 */
using System.Collections.Generic;
using System.Text;
using Ralvidor.Parameters;
using Ralvidor.CommonData;
using Ralvidor.Win32API;

namespace Ralvidor.EEG9
{
    internal sealed class ShortCutManager
    {
        /// <summary>
        /// The lookup uses the whole ShortCutStruct, the key code with its modifier flags, as the
        /// dictionary key.
        /// </summary>
        public static bool IsReserved(ShortCutStruct sh)
        {
            return ReservedShortcuts.ContainsKey(sh);
        }

        /// <summary>
        /// A combination is assignable only when it is not reserved and its key lies in one of the
        /// ranges below: letters, keypad operators from multiply to divide, keypad digits, top-row
        /// digits, or F1 to F15.
        /// </summary>
        public static bool IsEnabledForUser(ShortCutStruct sh)
        {
            Win32.VK vk = (Win32.VK)sh.keyCode;
            if (IsReserved(sh)) return false;
            if (vk >= Win32.VK.VK_A && vk <= Win32.VK.VK_Z) return true;
            // In Win32 key-code order, this range spans multiply, add, separator, subtract,
            // decimal and divide.
            if (vk >= Win32.VK.VK_MULTIPLY && vk <= Win32.VK.VK_DIVIDE) return true;
            if (vk >= Win32.VK.VK_NUMPAD0 && vk <= Win32.VK.VK_NUMPAD9) return true;

            if (vk >= Win32.VK.VK_0 && vk <= Win32.VK.VK_9) return true;
            if (vk >= Win32.VK.VK_F1 && vk <= Win32.VK.VK_F15) return true;

            return false;
        }

        private static Dictionary<ShortCutStruct, CommandID> ReservedShortcuts = new Dictionary<ShortCutStruct, CommandID>();
        /// <summary>
        /// Runs once before the type is first used, so the reserved table, including its test-mode
        /// entries, reflects Program.TestModeEnabled at that moment.
        /// </summary>
        static ShortCutManager()
        {
            CreateReservedShortList();
        }

        /// <summary>
        /// Lists each user key's ToString on its own line; with no user shortcuts the result is an
        /// empty string.
        /// </summary>
        public string GetUserShortCutList()
        {
            if (this.UserShortcuts == null) return "none";

            StringBuilder sb = new StringBuilder();
            Dictionary<ShortCutStruct, CommandID>.KeyCollection keys = UserShortcuts.Keys;
            foreach (ShortCutStruct key in keys)
            {
                sb.AppendLine(key.ToString());
            }

            return sb.ToString();
        }
        /// <summary>
        /// The flags after the key are Shift, Control and Alt, in the order GetCommand passes them.
        /// For example, VK_INSERT with Control alone copies to the clipboard, while adding Shift
        /// copies to the conclusion.
        /// </summary>
        private static void CreateReservedShortList()
        {
            // Dictionary.Add throws on a repeated key, and here that would fail type
            // initialization, so each combination may appear only once. Commands may repeat, as
            // CopyToClipboard does for Ctrl+Insert and Ctrl+C.
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_OEM_PLUS, false, false, false), CommandID.ViewGainInc);

            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_OEM_MINUS, false, false, false), CommandID.ViewGainDec);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_ADD, false, false, false), CommandID.ViewGainInc);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_SUBTRACT, false, false, false), CommandID.ViewGainDec);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_MULTIPLY, false, false, false), CommandID.ViewSpeedInc);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_DIVIDE, false, false, false), CommandID.ViewSpeedDec);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_HOME, false, false, false), CommandID.ViewHome);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_END, false, false, false), CommandID.ViewEnd);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_PRIOR, false, false, false), CommandID.ViewPageUp);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_NEXT, false, false, false), CommandID.ViewPageDown);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_OEM_COMMA, false, false, false), CommandID.ViewLeft);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_OEM_PERIOD, false, false, false), CommandID.ViewRight);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_OEM_4, false, false, false), CommandID.MarkerLeft);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_OEM_6, false, false, false), CommandID.MarkerRight);

            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_OEM_3, false, false, false), CommandID.Telescope);

            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_INSERT, false, true, false), CommandID.CopyToClipboard);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_INSERT, true, true, false), CommandID.CopyToConclusion);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_DELETE, false, true, false), CommandID.MarkArtifact);

            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_INSERT, false, false, false), CommandID.InputStart);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_RETURN, false, false, false), CommandID.InputRecord);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_BACK, false, false, false), CommandID.InputReview);

            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_A, false, true, false), CommandID.SelectAll);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_B, false, true, false), CommandID.OpenDataBase);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_C, false, true, false), CommandID.CopyToClipboard);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_C, true, true, true), CommandID.ConclusionTemplate);

            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_D, false, true, false), CommandID.OptionsDevices);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_E, false, true, false), CommandID.MarkEpoch);
            // Three entries, Ctrl+K, Shift+R and F8, exist only in test mode; otherwise those
            // combinations stay free and can pass IsEnabledForUser.
            if (Program.TestModeEnabled)
                ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_K, false, true, false), CommandID.Calibrate);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_M, false, true, false), CommandID.MeasurePanel);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_N, false, true, false), CommandID.DocumentCreate);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_O, false, true, false), CommandID.DocumentOpen);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_P, false, true, false), CommandID.Print);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_P, true, true, false), CommandID.QuickPrint);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_Q, false, true, false), CommandID.InputTest);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_R, false, true, false), CommandID.ImpedanceWindow);
            if (Program.TestModeEnabled)
                ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_R, true, false, false), CommandID.InputImpedance_);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_S, false, true, false), CommandID.DocumentCopy);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_T, true, true, false), CommandID.CalcTrends);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_V, true, true, false), CommandID.VideoMarkerSwitch);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_F2, true, false, false), CommandID.ShowVideo1);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_F3, true, false, false), CommandID.ShowVideo2);

            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_F1, false, false, false), CommandID.Help);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_F4, false, true, false), CommandID.DocumentClose);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_F4, false, false, true), CommandID.Quit);
            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_F5, false, false, false), CommandID.Refresh);
            if (Program.TestModeEnabled)
                ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_F8, false, false, false), CommandID.CalcMeasurement);

            ReservedShortcuts.Add(new ShortCutStruct(Win32.VK.VK_F12, true, true, false), CommandID.AutoDescription);
        }

        /// <summary>
        /// Per-instance table; AppendShortCuts fills it and RemoveUserShortcuts empties it.
        /// </summary>
        private Dictionary<ShortCutStruct, CommandID> UserShortcuts = new Dictionary<ShortCutStruct, CommandID>();
        public ShortCutManager()
        {
        }

        /// <summary>
        /// Each entry becomes a ShortCutCommand holding its command and combination, collected into
        /// a HashSet; an empty user table gives an empty set.
        /// </summary>
        public HashSet<ShortCutCommand> ExportUserShortcuts()
        {
            HashSet<ShortCutCommand> rv = new HashSet<ShortCutCommand>();
            foreach (KeyValuePair<ShortCutStruct, CommandID> kvp in UserShortcuts)
            {
                rv.Add(new ShortCutCommand(kvp.Value, kvp.Key));
            }
            return rv;
        }

        /// <summary>
        /// Reserved bindings win over user ones for the same combination. When neither table has
        /// the combination, ShortCutCommand.NoneCommand is returned rather than null.
        /// </summary>
        public ShortCutCommand GetCommand(int KeyCode, bool ShiftState, bool ControlState, bool AltState)
        {
            ShortCutStruct sh = new ShortCutStruct(KeyCode, ShiftState, ControlState, AltState);
            if (ReservedShortcuts.ContainsKey(sh))
                return new ShortCutCommand(ReservedShortcuts[sh], sh);
            if (UserShortcuts.ContainsKey(sh))
                return new ShortCutCommand(UserShortcuts[sh], sh);

            return ShortCutCommand.NoneCommand;
        }

        /// <summary>
        /// Binds every shortcut the library lists to the library's CommandID. The first binding for
        /// a combination stays, and later duplicates, from this or another library, are skipped
        /// silently. Reserved combinations are not filtered here but are shadowed in GetCommand. A
        /// null list adds nothing.
        /// </summary>
        public void AppendShortCuts<T>(LibraryBase<T> library) where T : LibraryItem, new()
        {
            CommandID cmd = (CommandID)library.CommandID;

            List<ShortCutStruct> shortcuts = library.GetShortCutList();
            if (shortcuts == null) return;
            foreach (ShortCutStruct key in shortcuts)
            {
                if (!UserShortcuts.ContainsKey(key))
                    UserShortcuts.Add(key, cmd);
            }
        }
        /// <summary>
        /// Empties only the user table; reserved shortcuts remain and GetCommand keeps resolving
        /// them.
        /// </summary>
        public void RemoveUserShortcuts()
        {
            UserShortcuts.Clear();
        }
    }
}
