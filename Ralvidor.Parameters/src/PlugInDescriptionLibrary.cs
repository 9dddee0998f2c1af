/*
 * Manages a library of plug-in descriptions and builds the built-in service entries from fixed
 * string IDs. The constructor sets library-wide options. PostRescan first checks that a base path
 * is set and the library is enabled, then requests the ProcessLaunchID service item, refreshes
 * every item's thumbnail and sorts. GenerateServiceItem overrides the base factory and maps an ID
 * to a preset name, command line, thumbnail, optional shortcut, interval mode, permissions and
 * data flags. For an ID it does not know, it returns an almost untouched item.
 */
using System;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Win32API;

namespace Ralvidor.Parameters
{
  // ================================================================================
  public class PlugInDescriptionLibrary : LibraryBase<PlugInDescription>
  {
    /// <summary>
    /// Service IDs handled by GenerateServiceItem. Each constant has a case there, but PostRescan
    /// requests only ProcessLaunchID.
    /// </summary>
    public const string ProcessLaunchID = "process";
    public const string ExplorerLaunchID = "explorer";
    public const string PolymanID = "polyman";
    public const string EDFBrowserID = "edfbrowser";
    public const string WinEEGID = "wineeg";
    public const string WinHRVID = "winhrv";
    public const string BrainLocID = "brainloc";
    public const string SLoretaID = "sloreta";
    public const string LoretaID = "loreta";

    public const string NeuroID = "neuroguide";
    public const string HBIdbID = "hbidb";
    public const string BesaID = "besa";
    public const string PersystID = "persyst";


    // --------------------------------------------------------------
    public PlugInDescriptionLibrary()
    {
      // No default thumbnail name is set here, unlike the scenario library, and CommandID is a
      // numeric value cast straight to LibraryCommandID.
      this.Version = 100;
      this.DefaultThumbnailName = null;
      this.CommandID = (LibraryCommandID)40960;
      this.OrderFileEnabled = true;
    }
    // ------------------------------------------------------
    public override bool PostRescan(LibrarySortMode SortMode)
    {
      // Both guards return false before any item is requested or sorted, so this method leaves a
      // library without a path, or a disabled one, unchanged.
      if (string.IsNullOrEmpty(this.BaseLibraryPath))
        return false;
      if (!this.Enabled)
        return false;
      this.GetServiceItem(ProcessLaunchID, true, false, true, AddItemFlags.All);
      // Thumbnails are refreshed after the service item request and before sorting, so the
      // requested item is covered by the refresh.
      this.UpdateThumbnails();
      this.SortItems(true, SortMode);
      return true;
    }

    public override PlugInDescription GenerateServiceItem(string ServiceID)
    {
      PlugInDescription NewItem = new PlugInDescription();
      // Name starts as the ID. Every case except ProcessLaunchID replaces it with a display name.
      // An unknown ID returns an item whose only change from the PlugInDescription defaults is
      // this name.
      NewItem.Parameters.Name = ServiceID;

      switch (ServiceID)
      {
        // This is the only entry with PlugInPermissions.None, and its thumbnail and executable are
        // empty strings rather than file names.
        case ProcessLaunchID:
          NewItem.Active = true;
          NewItem.ExecutableStr = "";
          NewItem.CommandLineStr = "%GARLARA";
          NewItem.Parameters.ShortCut = new ShortCutStruct(Win32.VK.F12, false, false, false);
          NewItem.Parameters.Thumbnail = "";
          NewItem.IntervalMode = PlugInIntervalMode.OutputMandatory;
          NewItem.Permissions = PlugInPermissions.None;
          NewItem.IsRawDataMode = true;
          NewItem.ArtifactsIncludeEnabled = true;

          break;

        // Permission flags are combined with bitwise OR. This entry adds Limit2 to the read,
        // write, delete and execute set that NeuroID and HBIdbID use.
        case WinEEGID:
          NewItem.Parameters.Name = "WinEEG";
          NewItem.Active = true;
          NewItem.ExecutableStr = null;
          NewItem.CommandLineStr = "%WINEEG";
          NewItem.Parameters.ShortCut = new ShortCutStruct(Win32.VK.W, false, true, false);
          NewItem.Parameters.Thumbnail = "wineeg.png";
          NewItem.IntervalMode = PlugInIntervalMode.OutputMandatory;
          NewItem.Permissions = PlugInPermissions.Read | PlugInPermissions.Write | PlugInPermissions.Delete | PlugInPermissions.Execute | PlugInPermissions.Limit2;
          NewItem.IsRawDataMode = true;
          NewItem.ArtifactsIncludeEnabled = false;
          break;

        
        case BrainLocID:
          NewItem.Parameters.Name = "BrainLoc";
          NewItem.Active = true;
          NewItem.ExecutableStr = null;
          NewItem.CommandLineStr = "%BRAINLOC";
          NewItem.Parameters.Thumbnail = "brainloc.png";
          NewItem.IntervalMode = PlugInIntervalMode.InputMandatory;
          NewItem.Permissions = PlugInPermissions.Read | PlugInPermissions.Write | PlugInPermissions.Delete;
          NewItem.IsRawDataMode = true;
          NewItem.ArtifactsIncludeEnabled = true;
          break;

        // NeuroID and HBIdbID use the same command line string as WinEEGID. They differ from each
        // other only in name, thumbnail and ArtifactsIncludeEnabled.
        case NeuroID:
          NewItem.Parameters.Name = "NeuroGuide";
          NewItem.Active = true;
          NewItem.ExecutableStr = "";
          NewItem.CommandLineStr = "%WINEEG";
          NewItem.Parameters.Thumbnail = "neuro.png";
          NewItem.IntervalMode = PlugInIntervalMode.OutputMandatory | PlugInIntervalMode.InputMandatory;
          NewItem.Permissions = PlugInPermissions.Read | PlugInPermissions.Write | PlugInPermissions.Delete | PlugInPermissions.Execute;
          NewItem.IsRawDataMode = true;
          NewItem.ArtifactsIncludeEnabled = false;
          break;

        case HBIdbID:
          NewItem.Parameters.Name = "HBIdb";
          NewItem.Active = true;
          NewItem.ExecutableStr = "";
          NewItem.CommandLineStr = "%WINEEG";
          NewItem.Parameters.Thumbnail = "hbidb.png";
          NewItem.IntervalMode = PlugInIntervalMode.OutputMandatory | PlugInIntervalMode.InputMandatory;
          NewItem.Permissions = PlugInPermissions.Read | PlugInPermissions.Write | PlugInPermissions.Delete | PlugInPermissions.Execute;
          NewItem.IsRawDataMode = true;
          NewItem.ArtifactsIncludeEnabled = true;
          break;

        // This is the only entry with a fixed executable path and PlugInPermissions.All. Its
        // shortcut uses the literal key code 69 with all three boolean flags set, while the other
        // shortcuts use Win32.VK constants.
        case ExplorerLaunchID:
          NewItem.Parameters.Name = "Explorer browser";
          NewItem.Active = true;
          NewItem.ExecutableStr = "C:\\Windows\\Explorer.exe";
          NewItem.CommandLineStr = "/e %WINEEG /root %GARLARA %HDHD %RAW";
          NewItem.Parameters.ShortCut = new ShortCutStruct(69, true, true, true);
          NewItem.Parameters.Thumbnail = "explorer.png";
          NewItem.IntervalMode = PlugInIntervalMode.InputMandatory;
          NewItem.Permissions = PlugInPermissions.All;
          NewItem.IsRawDataMode = true;
          NewItem.ArtifactsIncludeEnabled = true;
          break;

        case WinHRVID:
          NewItem.Parameters.Name = "WinHRV";
          NewItem.Active = true;
          NewItem.ExecutableStr = null;
          NewItem.CommandLineStr = "%WINHRV";
          NewItem.Parameters.Thumbnail = "winhrv.png";
          NewItem.IntervalMode = PlugInIntervalMode.OutputMandatory;
          NewItem.Permissions = PlugInPermissions.Execute | PlugInPermissions.Write | PlugInPermissions.Read;
          NewItem.IsRawDataMode = true;
          NewItem.ArtifactsIncludeEnabled = false;
          break;


        // PolymanID, BesaID, PersystID and EDFBrowserID share the %EDF command line, both interval
        // flags and one permission set that includes Limit1 to Limit3. Among them, only
        // EDFBrowserID has IsRawDataMode set to true.
        case PolymanID:
          NewItem.Parameters.Name = "Polyman";
          NewItem.Active = true;
          NewItem.ExecutableStr = "";
          NewItem.CommandLineStr = "%EDF";
          NewItem.Parameters.Thumbnail = "polyman.png";
          NewItem.IntervalMode = PlugInIntervalMode.OutputMandatory | PlugInIntervalMode.InputMandatory;
          NewItem.Permissions = PlugInPermissions.Read | PlugInPermissions.Write | PlugInPermissions.Execute | PlugInPermissions.Limit1 | PlugInPermissions.Limit2 | PlugInPermissions.Limit3;
          NewItem.IsRawDataMode = false;
          NewItem.ArtifactsIncludeEnabled = false;
          break;

        case BesaID:
          NewItem.Parameters.Name = "Besa";
          NewItem.Active = true;
          NewItem.ExecutableStr = null;
          NewItem.CommandLineStr = "%EDF";
          NewItem.Parameters.Thumbnail = "besa.png";
          NewItem.IntervalMode = PlugInIntervalMode.OutputMandatory | PlugInIntervalMode.InputMandatory;
          NewItem.Permissions = PlugInPermissions.Read | PlugInPermissions.Write | PlugInPermissions.Execute | PlugInPermissions.Limit1 | PlugInPermissions.Limit2 | PlugInPermissions.Limit3;
          NewItem.IsRawDataMode = false;
          NewItem.ArtifactsIncludeEnabled = false;
          break;

        case PersystID:
          NewItem.Parameters.Name = "Persyst";
          NewItem.Active = true;
          NewItem.ExecutableStr = null;
          NewItem.CommandLineStr = "%EDF";
          NewItem.Parameters.Thumbnail = "persyst.png";
          NewItem.IntervalMode = PlugInIntervalMode.OutputMandatory | PlugInIntervalMode.InputMandatory;
          NewItem.Permissions = PlugInPermissions.Read | PlugInPermissions.Write | PlugInPermissions.Execute | PlugInPermissions.Limit1 | PlugInPermissions.Limit2 | PlugInPermissions.Limit3;
          NewItem.IsRawDataMode = false;
          NewItem.ArtifactsIncludeEnabled = false;
          break;

        case EDFBrowserID:
          NewItem.Parameters.Name = "EDF Browser";
          NewItem.Active = true;
          NewItem.ExecutableStr = "";
          NewItem.CommandLineStr = "%EDF";
          NewItem.Parameters.Thumbnail = "edfbrowser.png";
          NewItem.IntervalMode = PlugInIntervalMode.OutputMandatory | PlugInIntervalMode.InputMandatory;
          NewItem.Permissions = PlugInPermissions.Read | PlugInPermissions.Write | PlugInPermissions.Execute | PlugInPermissions.Limit1 | PlugInPermissions.Limit2 | PlugInPermissions.Limit3;
          NewItem.IsRawDataMode = true;
          NewItem.ArtifactsIncludeEnabled = false;
          break;

        // SLoretaID and LoretaID both get only read and write permission. LoretaID differs by
        // requiring both interval flags, enabling artifacts and having a shortcut.
        case SLoretaID:
          NewItem.Parameters.Name = "SLoreta";
          NewItem.Active = true;
          NewItem.ExecutableStr = null;
          NewItem.CommandLineStr = "%SLORETA";
          NewItem.Parameters.Thumbnail = "sloreta.png";
          NewItem.IntervalMode = PlugInIntervalMode.InputMandatory;
          NewItem.Permissions = PlugInPermissions.Write | PlugInPermissions.Read;
          NewItem.IsRawDataMode = false;
          NewItem.ArtifactsIncludeEnabled = false;
          break;

        case LoretaID:
          NewItem.Parameters.Name = "Loreta";
          NewItem.Active = true;
          NewItem.ExecutableStr = null;
          NewItem.CommandLineStr = "%LORETA";
          NewItem.Parameters.ShortCut = new ShortCutStruct(Win32.VK.L, false, true, false);
          NewItem.Parameters.Thumbnail = "loreta.png";
          NewItem.IntervalMode = PlugInIntervalMode.OutputMandatory | PlugInIntervalMode.InputMandatory;
          NewItem.Permissions = PlugInPermissions.Write | PlugInPermissions.Read;
          NewItem.IsRawDataMode = false;
          NewItem.ArtifactsIncludeEnabled = true;
          break;

      }
      // A new object is built on every call, so two callers never receive the same generated item.
      return NewItem;
    }

    // ------------------------------------------------
    public void UpdateThumbnails()
    {
      // Walks the base class item list and lets each description refresh its own thumbnail; an
      // empty list does nothing.
      foreach (PlugInDescription PlugInItem in this.itemlist)
      {
        PlugInItem.UpdateThumbnail();
      }
    }

  }
}
