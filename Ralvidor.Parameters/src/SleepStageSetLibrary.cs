/*
 * Library of sleep stage sets whose built-in items are built in code. GenerateServiceItem creates
 * the empty, baby, child, adult and default sets from stage entries made by GetDefaultStage.
 * PostRescan requests the baby, child and adult items through GetServiceItem and then sorts.
 * GetSleepStageSet picks a set by day count and falls back to the default item; the service ID
 * constants are the keys these methods share.
 */
using System;

using Ralvidor.Essentials;
using Ralvidor.CommonData;
using System.Xml.Serialization;



namespace Ralvidor.Parameters
{
public class SleepStageSetLibrary : LibraryBase<SleepStageSet>
    {
    public const string SleepStageSet_Empty = "empty";
    public const string SleepStageSet_Baby = "baby";
    public const string SleepStageSet_Child = "child";
    public const string SleepStageSet_Adult = "adult";
    public const string SleepStageSet_Default = "default";


    /// <summary>
    /// Sets Version 100 and no default thumbnail for this library.
    /// </summary>
    public SleepStageSetLibrary() : base()
        {
        this.Version = 100;
        this.DefaultThumbnailName = null;
        this.CommandID = LibraryCommandID.None;
        }

    /// <summary>
    /// Applies the base guards, then requests the three age sets with AddItemFlags.All before
    /// sorting so that sorting includes them. The empty and default sets are not requested here;
    /// the default one is obtained in GetSleepStageSet.
    /// </summary>
    public override bool PostRescan(LibrarySortMode SortMode)
        {
        if (String.IsNullOrEmpty(this.BaseLibraryPath)) return false;
        if (!this.Enabled) return false;

        GetServiceItem(SleepStageSetLibrary.SleepStageSet_Baby, true, false, true, AddItemFlags.All);
        GetServiceItem(SleepStageSetLibrary.SleepStageSet_Child, true, false, true, AddItemFlags.All);
        GetServiceItem(SleepStageSetLibrary.SleepStageSet_Adult, true, false, true, AddItemFlags.All);

        SortItems(true, SortMode);

        return true;
        }

    /// <summary>
    /// -1 skips the search and returns the default set. Otherwise the first item in list order
    /// whose ServiceID is not the default ID and whose range holds TargetDays wins.
    /// </summary>
    public SleepStageSet GetSleepStageSet( int TargetDays )
        {
        if ( TargetDays != -1 )
            {
            foreach (SleepStageSet Item in this.itemlist)
                if (Item.Parameters.ServiceID != SleepStageSet_Default)
                    {
                    // Ends may be stored in either order, and the range excludes the low end but
                    // includes the high end. Example: DaysFrom 90 and DaysTo 0 give lo 0 and hi
                    // 90, so 1 to 90 match while 0 and 91 do not.
                    int lo = (Item.DaysFrom < Item.DaysTo) ? Item.DaysFrom : Item.DaysTo;
                    int hi = (Item.DaysFrom < Item.DaysTo) ? Item.DaysTo   : Item.DaysFrom;
                    if ( TargetDays > lo  && TargetDays <= hi )
                        return Item;
                    }
            }
        // Reached when TargetDays is -1 or no item matched.
        return  GetServiceItem( SleepStageSet_Default, true, true, true, AddItemFlags.All  );
        }



    /// <summary>
    /// Builds a fresh entry for one stage ID, with the long name set to the enum name. Each case
    /// sets the short name, a new ColorStorage, a level, a thumbnail name and a command ID, so
    /// entries never share a color object.
    /// </summary>
    SleepStageEntry GetDefaultStage( SleepStageID stageID )
        {
        SleepStageEntry ss = new SleepStageEntry ();

        ss.ID = (int)stageID;
        ss.IdentificationNameLong = stageID.ToString();

        switch ( stageID )
            {
          case SleepStageID.Wake:
                ss.IdentificationNameShort = "W";
                ss.Color = new ColorStorage();ss.Color.Set( 0xFF484848u );
                // Levels run from 10 to 100 in steps of 10 across the cases, with 75 for Unsure
                // and unlisted IDs and 0 for Unmarked.
                ss.Level = 10;
                ss.ThumbnailNameID= "SleepStageW";
                ss.CommandID = LibraryCommandID.SleepStageW;
                return ss;
          case SleepStageID.Indetermined:
                ss.IdentificationNameShort = "I";
                ss.Color = new ColorStorage();ss.Color.Set( 0xFFA0A0A0u );
                ss.Level = 20;
                ss.ThumbnailNameID= "SleepStageI";
                ss.CommandID = LibraryCommandID.SleepStageI;
                return ss;
          case SleepStageID.Quiet:
                ss.IdentificationNameShort = "Q";
                ss.Color = new ColorStorage();ss.Color.Set( 0xFF353580u ); 
                ss.Level = 30;
                ss.ThumbnailNameID= "SleepStageQ";
                ss.CommandID = LibraryCommandID.SleepStageQ;
                return ss;
          case SleepStageID.Active:
                ss.IdentificationNameShort = "A";
                ss.Color = new ColorStorage();ss.Color.Set( (UInt32)System.Drawing.Color.Magenta.ToArgb());
                ss.Level = 40;
                ss.ThumbnailNameID= "SleepStageA";
                ss.CommandID = LibraryCommandID.SleepStageA;
                return ss;
          case SleepStageID.Unscoreable:
                ss.IdentificationNameShort = "?";
                ss.Color = new ColorStorage();ss.Color.Set( 0xFFA0A0A0u );
                ss.Level = 50;
                ss.ThumbnailNameID= "SleepStageU";
                ss.CommandID = LibraryCommandID.SleepStageU;
                return ss;
                
          case SleepStageID.NREM1:
                ss.IdentificationNameShort = "N1";
                ss.Color = new ColorStorage();ss.Color.Set( (UInt32)System.Drawing.Color.Teal.ToArgb());
                ss.Level = 60;
                ss.ThumbnailNameID= "SleepStageN1";
                ss.CommandID = LibraryCommandID.SleepStageI;
                return ss;

          case SleepStageID.NREM2:
                ss.IdentificationNameShort = "N2";
                ss.Color = new ColorStorage();ss.Color.Set( (UInt32)System.Drawing.Color.Lime.ToArgb());
                ss.Level = 70;
                ss.ThumbnailNameID= "SleepStageN2";
                ss.CommandID = LibraryCommandID.SleepStageQ;
                return ss;

          case SleepStageID.NREM3:
                ss.IdentificationNameShort = "N3";
                ss.Color = new ColorStorage();ss.Color.Set( (UInt32)System.Drawing.Color.Olive.ToArgb());
                ss.Level = 80;
                ss.ThumbnailNameID= "SleepStageN3";
                ss.CommandID = LibraryCommandID.SleepStageA;
                return ss;

          case SleepStageID.NREM:
                ss.IdentificationNameShort = "N";
                ss.Color = new ColorStorage();ss.Color.Set( (UInt32)System.Drawing.Color.Red.ToArgb());
                ss.Level = 90;
                ss.ThumbnailNameID= "SleepStageN";
                ss.CommandID = LibraryCommandID.SleepStageN;
                return ss;

          case SleepStageID.REM:
                ss.IdentificationNameShort = "R";
                ss.Color = new ColorStorage();ss.Color.Set( (UInt32)System.Drawing.Color.Blue.ToArgb());
                ss.Level = 100;
                ss.ThumbnailNameID= "SleepStageR";
                ss.CommandID = LibraryCommandID.SleepStageR;
                return ss;

          // Unsure and any ID without its own case land here. Unmarked still gets its own case
          // below, because C# matches an exact case label wherever it sits relative to default.
          case SleepStageID.Unsure:
          default:
                ss.IdentificationNameShort = "?";
                ss.Color = new ColorStorage();ss.Color.Set( 0xFFA0A0A0u );
                ss.Level = 75;
                ss.ThumbnailNameID= "SleepStageU";
                ss.CommandID = LibraryCommandID.SleepStageU;
                return ss;

          case SleepStageID.Unmarked:
                ss.IdentificationNameShort = "X";
                ss.Color = new ColorStorage();ss.Color.Set( (UInt32)System.Drawing.Color.Black.ToArgb());
                ss.Level = 0;
                ss.ThumbnailNameID= "SleepStageX";
                ss.CommandID = LibraryCommandID.SleepStageX;
                return ss;
            }


        }

        #region NEW

    /// <summary>
    /// An unlisted ID returns a new SleepStageSet with its name unset. A listed ID gets the ID as
    /// its name, age limits, and entries in the order added, after clearing any entries already
    /// there.
    /// </summary>
    public override SleepStageSet GenerateServiceItem(string ServiceID)
        {
        SleepStageSet Item = new SleepStageSet();


        switch (ServiceID)
            {
        // The empty set has ages 0 to 0 and no entries.
        case SleepStageSet_Empty:
            Item.Parameters.Name = ServiceID;
            Item.AgeFrom = 0;
            Item.AgeTo = 0;
            Item.Entries.Clear();
            break;

        // The baby set uses the Wake, Indetermined, Quiet, Active and Unscoreable stages plus
        // Unmarked, and none of the NREM or REM stages.
        case SleepStageSet_Baby:
            Item.Parameters.Name = ServiceID;
            Item.AgeFrom = 0;
            Item.AgeTo =   (float)0.25;
            Item.Entries.Clear();

            Item.Entries.Add(GetDefaultStage(SleepStageID.Wake));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Indetermined));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Quiet));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Active));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Unscoreable));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Unmarked));

            break;
        // Child ages start where the baby set ends (0.25) and run to 13, and the adult set starts
        // at 13, so the bounds meet without a gap.
        case SleepStageSet_Child:
            Item.Parameters.Name = ServiceID;
            Item.AgeFrom = (float)0.25;
            Item.AgeTo = 13;
            Item.Entries.Clear();

            Item.Entries.Add(GetDefaultStage(SleepStageID.Wake));
            Item.Entries.Add(GetDefaultStage(SleepStageID.NREM1));
            Item.Entries.Add(GetDefaultStage(SleepStageID.NREM2));
            Item.Entries.Add(GetDefaultStage(SleepStageID.NREM3));
            Item.Entries.Add(GetDefaultStage(SleepStageID.NREM));
            Item.Entries.Add(GetDefaultStage(SleepStageID.REM));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Unsure));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Unmarked));

            break;
        // Differs from the child set only in its ages and in leaving out the combined NREM stage.
        case SleepStageSet_Adult:
            Item.Parameters.Name = ServiceID;
            Item.AgeFrom = 13;
            Item.AgeTo = 200;
            
            Item.Entries.Clear();

            Item.Entries.Add(GetDefaultStage(SleepStageID.Wake));
            Item.Entries.Add(GetDefaultStage(SleepStageID.NREM1));
            Item.Entries.Add(GetDefaultStage(SleepStageID.NREM2));
            Item.Entries.Add(GetDefaultStage(SleepStageID.NREM3));
            Item.Entries.Add(GetDefaultStage(SleepStageID.REM));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Unsure));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Unmarked));

            break;
        // Carries every stage used by the other sets. Its age limits 550 and -500 are stored as
        // given, and GetSleepStageSet skips the default item when searching by days.
        case SleepStageSet_Default:
            Item.Parameters.Name = ServiceID;
            Item.AgeFrom = 550;
            Item.AgeTo = -500;
            Item.Entries.Clear();

            Item.Entries.Add(GetDefaultStage(SleepStageID.Wake));
            Item.Entries.Add(GetDefaultStage(SleepStageID.NREM1));
            Item.Entries.Add(GetDefaultStage(SleepStageID.NREM2));
            Item.Entries.Add(GetDefaultStage(SleepStageID.NREM3));
            Item.Entries.Add(GetDefaultStage(SleepStageID.NREM));
            Item.Entries.Add(GetDefaultStage(SleepStageID.REM));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Indetermined));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Quiet));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Active));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Unsure));
            Item.Entries.Add(GetDefaultStage(SleepStageID.Unmarked));
            break;
            }

        return Item;
        }
    #endregion
    }
}
