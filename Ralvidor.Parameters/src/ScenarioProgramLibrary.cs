/*
 * Manages a library of scenario programs and generates its built-in entries. When a base path is
 * set and the library is enabled, PostRescan requests the Program_Manual service item and sorts.
 * GenerateServiceItem builds the manual program as a single enabled entry with zero duration and a
 * fresh OccurrenceTemplate.
 */
using System;
using Ralvidor.CommonData;
using System.Xml.Serialization;
using Ralvidor.Essentials;
using Ralvidor.Win32API;

namespace Ralvidor.Parameters
{
  // ================================================================================
  public class ScenarioProgramLibrary : LibraryBase<ScenarioProgram>
  {
    public const string Program_Manual = "manual";
    public const string ProgramTest = "test";

    // --------------------------------------------------------------
    public ScenarioProgramLibrary()
    {
      this.Version = 100;
      this.DefaultThumbnailName = "Scenario00_32";
      this.CommandID = (LibraryCommandID)49152;
    }
    // ------------------------------------------------------
    public override bool PostRescan(LibrarySortMode SortMode)
    {
      if (string.IsNullOrEmpty(this.BaseLibraryPath))
        return false;
      if (!this.Enabled)
        return false;
      // Unlike the plug-in library, no thumbnail refresh runs between the service item request and
      // sorting.
      this.GetServiceItem(Program_Manual, true, true, true, AddItemFlags.All);

      this.SortItems(true, SortMode);
      return true;
    }
    public override ScenarioProgram GenerateServiceItem(string ServiceID)
    {

      // An empty ID is treated as Program_Manual, but null is not. Null, ProgramTest and any
      // unknown ID all yield a program with no name, thumbnail or entries set by this method.
      if (ServiceID == "")
        ServiceID = Program_Manual;
      ScenarioProgram NewItem = new ScenarioProgram();
      ScenarioProgramEntry NewEntry = null;

      switch (ServiceID)
      {
        case Program_Manual:
          NewItem.Parameters.Name = "Manual";
          NewItem.Parameters.Thumbnail = "PhotoProtocol0_32";
          NewEntry = new ScenarioProgramEntry();
          NewEntry.Enabled = true;
          NewEntry.Duration = 0;
          NewEntry.Template = new OccurrenceTemplate();
          NewItem.Entries.Add(NewEntry);
          break;
        case ProgramTest:
          break;

      }
      return NewItem;
    }
  }
}
