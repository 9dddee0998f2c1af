using System;
using System.IO;
using System.Runtime.InteropServices;
using Ralvidor.Win32API;

namespace Ralvidor.EEG9
{
  public static partial class QuadInstanceApplication
  {
    /// <summary>
    /// Tells the running module ModuleIndex the code (with this module's index in its low bits)
    /// and the text, through the invisible main window whose caption is that module's semaphore
    /// name; Result takes its answer. A command line travels in a temporary file whose path is
    /// sent, since the receiver reads and deletes that file. False when no such window exists.
    /// </summary>
    private static bool SendMessageToOtherModule(ModuleActionCode Code, int ModuleIndex, string Text, ref int Result)
    {
      logger.Trace("SendMessageToOtherModule(...)");

      IntPtr window = Win32.FindWindowByCaption(IntPtr.Zero, ModuleDesc[ModuleIndex].SemaphoreName);
      if (window == IntPtr.Zero)
        return false;

      string message = Text ?? string.Empty;
      if (Code == ModuleActionCode.ProcessCommandLine)
      {
        message = Path.GetTempFileName();
        File.WriteAllText(message, Text ?? string.Empty);
      }

      Win32.COPYDATASTRUCT data = new Win32.COPYDATASTRUCT();
      data.dwData = (IntPtr)(((uint)Code & (uint)ModuleActionCode.CodeMask) | (uint)OwnModuleIndex);
      data.cbData = (message.Length + 1) * 2;
      data.lpData = Marshal.StringToHGlobalUni(message);
      try
      {
        Result = (int)Win32.SendMessage(window, Win32.WM_COPYDATA, IntPtr.Zero, ref data);
      }
      finally
      {
        Marshal.FreeHGlobal(data.lpData);
      }
      return true;
    }
  }
}
