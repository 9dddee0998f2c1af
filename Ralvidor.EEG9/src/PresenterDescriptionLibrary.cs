/*
 * Maintains the library of presenter descriptions from three sources: built-in service presenters
 * created from fixed IDs, a zukor presenter that depends on ZukorSupportChecker, and external game
 * presenters found as .cfg files in directories listed under a LocalMachine registry key.
 * CheckExternalPresenters drives a refresh. CheckZukor and CheckInstalledPresenters add, update or
 * drop items in the inherited itemlist. Then each item's Allowed flag and thumbnail are
 * recomputed, and if anything was added or modified, both this library and Program.PlayListList
 * are synced. Each cfg file goes through ProcessDescriptionFromCfgFile, which may read a game
 * resource file and create or refill playlists in Program.PlayListList through TransferResources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

using Ralvidor.Parameters;
using Ralvidor.CommonData;
using CommonProc = Ralvidor.CommonData.CommonProc;
using Ralvidor.CommonData.PlayList;
using Ralvidor.Essentials;
using Ralvidor.Media;
using Ralvidor.EEG9.BioFeedback;

using GameContracts;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Items are PresenterDescription objects kept in the base class's itemlist. The lookups below
    /// are linear scans that return the first match, so when duplicates exist the earlier item in
    /// list order wins.
    /// </summary>
    public class PresenterDescriptionLibrary : LibraryBase<PresenterDescription>
    {
        /// <summary>
        /// Service IDs recognised by GenerateServiceItem. restID is skipped by GetAnyItem and
        /// GetAnyAvailableItem. audioWithBarIDDefauilt is the fallback item added when
        /// CheckInstalledPresenters leaves the library empty.
        /// </summary>
        public const string audioID = "audio";
        public const string audioWithBarID = "audiobar";
        public const string audioWithBarIDDefauilt = "audiobar_default";
        public const string screenFaderID = "fader";
        public const string slideShowID = "slideshow";
        public const string barID = "bar";
        public const string restID = "rest";
        public const string zukorID = "zukor";

        public PresenterDescriptionLibrary()
        {
            Version = 100;
            DefaultThumbnailName = null; // do not use a common default thumbnail.
            CommandID = LibraryCommandID.Presenter; 

        }

        private bool DebugGameLoad = false;

        /// <summary>
        /// Does no rescan work of its own. It returns false when there is no base path or the
        /// library is disabled, and true otherwise.
        /// </summary>
        public override bool PostRescan(LibrarySortMode SortMode)
        {
            if (String.IsNullOrEmpty(BaseLibraryPath)) return false;
            if (!this.Enabled) return false;

            return true;
        }


        /// <summary>
        /// Keeps the zukor presenter in step with installation. It returns true only when the check
        /// reports installed and no PresenterZukor item exists yet, in which case a service item is
        /// created. When the check reports not installed, any existing item is removed and false is
        /// returned, so a removal alone does not make CheckExternalPresenters sync.
        /// </summary>
        bool CheckZukor()
        {
            PresenterDescription zukorpd = this.GetItem(BioFeedbackPresenterType.PresenterZukor);
            bool b = false;
            // Any exception thrown by the installation check is swallowed, and b stays false,
            // which counts as not installed.
            try
            {
                b = ZukorSupportChecker.ZukorInstalled();
            }
            catch (Exception)
            { };

            if (b)
            {
                if (zukorpd == null)
                {
                    zukorpd = GetServiceItem(zukorID, true, false, true);
                    
                    return true;
                }
            }
            else
            {
                if (zukorpd != null)
                    this.itemlist.Remove(zukorpd);
            }
            return false;

        }



        /// <summary>
        /// Order matters: presenters are added or removed first, and only then are Allowed flags
        /// and thumbnails recomputed over the final item list. The method does nothing when the
        /// library is disabled.
        /// </summary>
        public void CheckExternalPresenters()
        {
            if (!Enabled) return;
            bool waschanged = false;

            if (CheckZukor())
                waschanged = true;

            if (CheckInstalledPresenters())
                waschanged = true;

            // all must be enabled!
            foreach (PresenterDescription pd in itemlist)
            {
                // Allowed is reset to true for every item on each call, so an item that was
                // blocked before becomes allowed again once test mode is on. Outside test mode,
                // any ItemName ending in "test" in any letter case is blocked; for example "Maze
                // Test" is blocked but "Testing Maze" is not.
                pd.Allowed = true;
                if (!Program.TestModeEnabled)
                { 
                    if ((pd.ItemName != null) && (pd.ItemName.ToLower().EndsWith("test")))
                        pd.Allowed = false;
                }

            }



            UpdateThumbnails();
            if (waschanged)
            {
                // The playlist library is synced as well because cfg processing can add or refill
                // playlists in Program.PlayListList, not only presenters here.
                Sync(false, true);
                Program.PlayListList.Sync(false, true);
            }
        }



        /// <summary>
        /// Builds a fresh description for one service ID. Each known ID sets the presenter type,
        /// display name and thumbnail key, and marks the item Active. An unknown ID falls through
        /// the switch and keeps Name equal to the ID, with the default type and Active state.
        /// audiobar and audiobar_default give the same type and thumbnail and differ only in name.
        /// </summary>
        public override PresenterDescription GenerateServiceItem(string ServiceID)
        {
            
            PresenterDescription rv = new PresenterDescription();
            rv.Parameters.Name = ServiceID;
            rv.AssemblyFile = null;
            switch (ServiceID)
            {
                case  restID:
                    rv.Active = true;
                    rv.PType = BioFeedbackPresenterType.PresenterRest;
                    rv.Parameters.Name = "_Rest";
                    rv.Parameters.Thumbnail = "BosType_05_00";
                    break;
                case screenFaderID:
                    rv.Active = true;
                    rv.PType = BioFeedbackPresenterType.PresenterScreenFader;
                    rv.Parameters.Name = "_Screen Fader";
                    rv.Parameters.Thumbnail = "BosType_06_32";
                    break;
                case audioID:
                    rv.Active = true;
                    rv.PType = BioFeedbackPresenterType.PresenterAudio;
                    rv.Parameters.Name = "_Audio";
                    rv.Parameters.Thumbnail = "BosType_11_32";
                    break;
                case audioWithBarID:
                    rv.Active = true;
                    rv.PType = BioFeedbackPresenterType.PresenterBarsWithAudio;
                    rv.Parameters.Name = "_Bar + Audio";
                    rv.Parameters.Thumbnail = "BosType_13_32";
                    break;
                 case audioWithBarIDDefauilt:
                    rv.Active = true;
                    rv.PType = BioFeedbackPresenterType.PresenterBarsWithAudio;
                    rv.Parameters.Name = "Bar + Audio";
                    rv.Parameters.Thumbnail = "BosType_13_32";
                    break;
                
                case slideShowID:
                    rv.Active = true;
                    rv.PType = BioFeedbackPresenterType.PresenterSlideShow;
                    rv.Parameters.Name = "_Slide Show";
                    rv.Parameters.Thumbnail = "BosType_05_32";
                    break;
                case barID:
                    rv.Active = true;
                    rv.PType = BioFeedbackPresenterType.PresenterBars;
                    rv.Parameters.Name = "_Bar";
                    rv.Parameters.Thumbnail = "BosType_01_32";
                    break;
                case zukorID:
                    rv.Active = true;
                    rv.PType = BioFeedbackPresenterType.PresenterZukor;
                    rv.Parameters.Name = "Zukor Interactive";
                    rv.Parameters.Thumbnail = "BosType_zukor";
                    break;

            }

            // Validation runs after the switch, so it sees the final PType. This includes unknown
            // IDs.
            rv.ValidateParameters();

            return rv;
        }


       


        public void UpdateThumbnails()
        {
            foreach (PresenterDescription pd in itemlist)
                pd.UpdateThumbnail();
        }

        /// <summary>
        /// Returns the first item whose ServiceID is not restID, whether or not it is available. It
        /// returns null when the list is empty or holds only rest items.
        /// </summary>
        public override LibraryItem GetAnyItem(bool ServiceEnabled = false)
        {
            foreach (LibraryItem li in itemlist)
                if (li.Parameters.ServiceID != restID) 
                    return li;
            return null;
        }

        /// <summary>
        /// Like GetAnyItem, but also requires Available. It returns null when no non-rest item is
        /// available.
        /// </summary>
        public PresenterDescription GetAnyAvailableItem()
        {
            foreach (PresenterDescription pd in itemlist)
            {
                if ((pd.Available) && (pd.Parameters.ServiceID != restID))
                    return pd;
            }
            return null;
        }

        /// <summary>
        /// Matches on type only. Several cfg-based presenters can share a type such as
        /// PresenterIncreasingMediaPlayer, so the first one in list order is returned.
        /// </summary>
        public PresenterDescription GetItem(BioFeedbackPresenterType PType)
        {
            foreach (var item in itemlist)
            {
                var pd = (PresenterDescription)item;
                if (pd.PType == PType)
                    return pd;
            }
          return null;
        }

        /// <summary>
        /// Narrows the match by ItemName, using case-sensitive equality. ItemName comes from the
        /// second line of a cfg file.
        /// </summary>
        public PresenterDescription GetItem(BioFeedbackPresenterType PType, String ItemName)
        {
            foreach (var item in itemlist)
            {
                var pd = (PresenterDescription)item;
                if ((pd.PType == PType) && (pd.ItemName == ItemName))
                    return pd;
            }
            return null;
        }



        

        /// <summary>
        /// Compares config paths exactly as stored. The same file reached through a differently
        /// written path does not match, so it gets a new description.
        /// </summary>
        private PresenterDescription GetDescriptionByConfig(String ConfigFileName)
        {
            if (String.IsNullOrEmpty(ConfigFileName)) return null;
            foreach (var item in itemlist)
            {
                var pd = (PresenterDescription)item;
                if (pd.SourceConfigurationFileName == ConfigFileName)
                    return pd;
            }
            return null;

        }

        /// <summary>
        /// Chooses which of two duplicate descriptions to drop: item1 when it is not localized,
        /// otherwise item2. The chosen one has its ServiceID cleared, so it stops matching later
        /// ServiceID comparisons in the duplicate scan. Returns null if either argument is null.
        /// </summary>
        private PresenterDescription SelectNonLocal(PresenterDescription item1, PresenterDescription item2) // select for remove
        {
            if ((item1 == null) || (item2 == null)) return null;
            if (!item1.Parameters.IsLocalized)
            {
                item1.Parameters.ServiceID = null;
                return item1;
            }
            item2.Parameters.ServiceID = null;
            return item2;

        }

        /// <summary>
        /// Returns true when any cfg file added or modified a description. Removals alone do not
        /// set the result.
        /// </summary>
        private bool CheckInstalledPresenters()
        {
            bool rv = false;

            List<String> CorrectConfigList = new List<String>();


            // Each value under this key names a directory. Every *.cfg file directly inside it,
            // with no recursion into subfolders, describes one external presenter.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software\\Ralvidor\\BiofeedbackGames");
            if (rk != null)
            {
                String[] values = rk.GetValueNames();
                if (values != null)
                {
                    foreach (String valuename in values)
                    {
                        String directoryname = (String)rk.GetValue(valuename);
                        if (Directory.Exists(directoryname))
                        {
                            // processing
                            String mask = "*.cfg";
                            String[] files = Directory.GetFiles(directoryname, mask);
                            if (files != null)
                            {

                                foreach (String cfgfile in files)
                                {
                                    var result = ProcessDescriptionFromCfgFile(cfgfile);
                                    if ((result == ProcessDescriptionFromCfgFileResult.Modified) ||
                                        (result == ProcessDescriptionFromCfgFileResult.Added))
                                        rv = true;
                                    // Every cfg that did not fail counts as correct, including
                                    // ones kept unchanged. The list is used below to drop
                                    // media-player presenters whose config file is gone or failed.
                                    if (result != ProcessDescriptionFromCfgFileResult.Error)
                                        CorrectConfigList.Add(cfgfile);
                                }
                            }

                        }
                    }
                }
                rk.Close();

            }
            List<PresenterDescription> removedesclist = new List<PresenterDescription>();
            //special case
            foreach (PresenterDescription pd in itemlist)
            {
                // Only cfg-based media-player types are checked. Their ServiceID and config name
                // are cleared before removal so the duplicate scan below ignores them.
                if ((pd.PType == BioFeedbackPresenterType.PresenterIncreasingMediaPlayer) ||
                    (pd.PType == BioFeedbackPresenterType.PresenterMediaSwitcher))
                {
                    if (!String.IsNullOrEmpty(pd.SourceConfigurationFileName))
                    {
                       if (!CorrectConfigList.Contains(pd.SourceConfigurationFileName))
                       {
                            pd.Parameters.ServiceID = null;
                            pd.SourceConfigurationFileName = null;
                            removedesclist.Add(pd); 
                       } 
                    }
                }
            }


            // Scans all ordered pairs, so each pair is visited twice, and an item can be chosen
            // more than once; RemoveAll tolerates this. Three duplicate rules apply: same type
            // with the same config file; identical non-empty ServiceIDs; and a bars-with-audio
            // item whose ServiceID is a prefix of another's, for example "audiobar" and
            // "audiobar_default".
            foreach (PresenterDescription item1 in itemlist)
                foreach (PresenterDescription item2 in itemlist)
                {
                    if (item1 != item2)
                    {
                        if ((item1.SourceConfigurationFileName != null) &&
                            (!removedesclist.Contains(item1)) && (!removedesclist.Contains(item2)) &&
                            (item1.PType == item2.PType) && (item1.SourceConfigurationFileName == item2.SourceConfigurationFileName))
                        {
                            PresenterDescription remove1 = SelectNonLocal(item1, item2);
                            if (remove1 != null)
                                removedesclist.Add(remove1);
                        }

                        if ((!String.IsNullOrEmpty(item1.Parameters.ServiceID)) &&
                            (!String.IsNullOrEmpty(item2.Parameters.ServiceID)))
                        {
                            if (item1.Parameters.ServiceID == item2.Parameters.ServiceID)
                            {
                                PresenterDescription remove2 = SelectNonLocal(item1, item2);
                                if (remove2 != null)
                                    removedesclist.Add(remove2);
                            }
                            else
                              if ((item1.PType == BioFeedbackPresenterType.PresenterBarsWithAudio) &&
                                  (! String.IsNullOrEmpty( item1.Parameters.ServiceID)) &&
                                  (item2.Parameters.ServiceID.StartsWith(item1.Parameters.ServiceID)))
                            {

                                PresenterDescription remove3 = SelectNonLocal(item1, item2);
                                if (remove3 != null)
                                    removedesclist.Add(remove3);
                            }
                        }
                    }
                }

            // Removal waits until after the scan because a List cannot be modified while foreach
            // is enumerating it.
            if (removedesclist.Count > 0) // remove items
            {
                this.itemlist.RemoveAll(x => removedesclist.Contains(x));
            }


            // If nothing survives, a default bar-with-audio item is added with rating 1, so the
            // library is not left empty by this check.
            if (itemlist.Count == 0)
            {
                Parameters.AddItemFlags flags = Parameters.AddItemFlags.AddVitalOnly | Parameters.AddItemFlags.AddImmediately;
                var pd_bar = GetServiceItem(audioWithBarIDDefauilt,true,true , true, flags);
                pd_bar.Parameters.Rating = 1;
            }


            return rv;
        }


        /// <summary>
        /// Keeped means the stored description is current and was left untouched. LibraryFail means
        /// the presenter library or the playlist library has no base path.
        /// </summary>
        public enum ProcessDescriptionFromCfgFileResult
        {
            Error,
            Added,
            Modified,
            Keeped,
            LibraryFail
        }

        /// <summary>
        /// The cfg layout by line is: assembly file relative to the cfg folder; display name, with
        /// surrounding quotes trimmed; thumbnail file relative to the cfg folder; and an integer
        /// version. Only the first line is required.
        /// </summary>
        private ProcessDescriptionFromCfgFileResult ProcessDescriptionFromCfgFile(String cfgfilename)
        {
            String CompactLibraryFolder = null;
            // CompactLibraryFolder is filled by reference here. It is used later to tag and
            // compare descriptions and to name generated playlists.
            String ExtraLangFolder = LanguageData.GetLibraryExtraPath(BaseLibraryPath, ref CompactLibraryFolder, false, true, true);

            String[] lines = null;
            String rootfolder = null;
            try
            {
                var a = this.DebugGameLoad;
                rootfolder = CommonProc.ExtractPath(cfgfilename, true);
                lines =  File.ReadAllLines(cfgfilename);
            }
            catch (Exception)
            {
                return ProcessDescriptionFromCfgFileResult.Error;
            }
            if ((lines == null) || (lines.Length == 0))
                return ProcessDescriptionFromCfgFileResult.Error;

            int iused = -1;

            // Version parsing works as follows. A missing fourth line gives -1, which becomes 1.
            // "-5" also becomes 1. Unparsable text such as "abc" makes TryParse write 0, and 0 is
            // kept; with 0, an existing description is always reprocessed.
            String sused = (lines.Length > 3) ? lines[3] : "";
            if (!String.IsNullOrEmpty(sused))
            {
                int.TryParse(sused, out iused);
            }
            if (iused < 0)
                iused = 1;


            // get or add description

            PresenterDescription pd = GetDescriptionByConfig(cfgfilename);
                
            if (pd != null)
            {
                var a = this.DebugGameLoad;
                if (iused > 0)
                {

                    bool bIsItSameExtraConfig = false;

                    if ((!String.IsNullOrEmpty(pd.Parameters.CompactFileName)) && (!String.IsNullOrEmpty(CompactLibraryFolder)))
                    {
                        // CompactFileName is expected as folder, separator, name, and its first
                        // segment is compared case-insensitively with the current compact folder.
                        // For example, "abc\maze" matches folder "ABC", while a name without a
                        // separator does not match.
                        String[] wrds = pd.Parameters.CompactFileName.Split(System.IO.Path.DirectorySeparatorChar);
                        if (wrds.Length > 1)
                        {
                            if (wrds[0].ToLower() == CompactLibraryFolder.ToLower())
                                bIsItSameExtraConfig = true;
                        }
                    }


                    if (bIsItSameExtraConfig)
                    {

                        // With a matching folder, a cfg version that is not newer than the stored
                        // one keeps the description: with stored 3, a file version of 2 or 3 gives
                        // Keeped and 4 reprocesses it. A stored version of 0 is always
                        // reprocessed. With a different folder, pd is dropped and a new
                        // description is created, which leaves both for the duplicate scan in
                        // CheckInstalledPresenters to resolve.
                        if ((iused <= pd.SourceConfigurationVersion) && (pd.SourceConfigurationVersion > 0))
                        {
                            a = this.DebugGameLoad;
                            return ProcessDescriptionFromCfgFileResult.Keeped;
                        }
                    }
                    else pd = null;
                }
            }

            bool CreatePresenterDescription = false;
 
            // These library checks return before any change is made to an existing description.
            if (BaseLibraryPath == null)
                return  ProcessDescriptionFromCfgFileResult.LibraryFail;

            if (!CommonProc.CheckPath(ExtraLangFolder, true))
                return ProcessDescriptionFromCfgFileResult.Error;

            String PlayListLibraryFolder = Program.PlayListList.BaseLibraryPath;
            if (PlayListLibraryFolder == null)
                return ProcessDescriptionFromCfgFileResult.LibraryFail;
            // The playlist library's extra folder is resolved with the same compact folder and
            // must pass CheckPath, because TransferResources registers playlists in that library.
            String PlayListCompactFolder = CompactLibraryFolder;
            String PlayListExtraLangFolder = LanguageData.GetLibraryExtraPath(PlayListLibraryFolder, ref PlayListCompactFolder, true, true, true);
            if (!CommonProc.CheckPath(PlayListExtraLangFolder, true))
                return ProcessDescriptionFromCfgFileResult.Error;


            if (pd == null)
            {
                // A new description is tagged with the compact folder plus the cfg base name. For
                // example, folder "abc" and "maze.cfg" give "abc\maze", which the folder
                // comparison above reads on later runs.
                pd = new PresenterDescription();
                if (CompactLibraryFolder != null)
                   pd.Parameters.CompactFileName = Path.Combine(CompactLibraryFolder, Path.GetFileNameWithoutExtension(cfgfilename));
                CreatePresenterDescription = true;
            }
            // assembly file

            String assemblyname = lines[0];
            // lines[0] exists because empty files were rejected above. A blank first line fails
            // the file, and a new pd has not been added at that point.
            if (String.IsNullOrEmpty(assemblyname))
                return ProcessDescriptionFromCfgFileResult.Error;
          

            pd.AssemblyFile =  Path.Combine( rootfolder , assemblyname);




            // Type and rating come from the assembly file name, compared case-insensitively. A
            // name ending in mediaplayer.dll gives PresenterMediaSwitcher with rating 900. One
            // ending in obrerensystem.dll gives PresenterZukor with 999. Anything else gives
            // PresenterIncreasingMediaPlayer with 100.
            pd.PType = BioFeedbackPresenterType.PresenterIncreasingMediaPlayer;

            pd.Parameters.Rating = 100;

            
            if (!String.IsNullOrEmpty(pd.AssemblyFile))
            {
                if (pd.AssemblyFile.ToLower().EndsWith("mediaplayer.dll"))
                {
                    pd.PType =  BioFeedbackPresenterType.PresenterMediaSwitcher;
                    pd.Parameters.Rating = 900; 
                   
                }
                else
                if (pd.AssemblyFile.ToLower().EndsWith("obrerensystem.dll"))
                {
                    pd.PType = BioFeedbackPresenterType.PresenterZukor;
                    pd.Parameters.Rating = 999;

                }

            }

            pd.SourceConfigurationVersion = iused;
            pd.SourceConfigurationFileName = cfgfilename;

            // name
            String name = (lines.Length > 1) ? lines[1] : "";
            // Quotes are trimmed only at the ends, so "\"Space Race\"" becomes "Space Race". When
            // the line is blank, ItemName is not updated, and a new description's display name
            // falls back to the cfg base name.
            if (!String.IsNullOrEmpty(name))
            {
                pd.Parameters.Name = name.Trim(new char[] { '\"' });
                pd.ItemName = pd.Parameters.Name;
            }

            if (String.IsNullOrEmpty( pd.Parameters.Name))
            {
                pd.Parameters.Name = Path.GetFileNameWithoutExtension(cfgfilename);
            }


            // thumbnail
            String thumbnailname = (lines.Length > 2) ? lines[2] : "";
            if (!String.IsNullOrEmpty(thumbnailname))
            {

                // The thumbnail is copied into the language extra folder, overwriting any earlier
                // copy. A failed copy is ignored, and the name is still recorded as long as the
                // source file exists. Without a usable thumbnail, the fixed default key is used.
                String frompath = Path.Combine(rootfolder, thumbnailname);

                if ((File.Exists(frompath)) && (Directory.Exists( ExtraLangFolder)))
                {
                    String topath = Path.Combine(ExtraLangFolder, thumbnailname);
                    var a = this.DebugGameLoad;

                    try
                    {
                        File.Copy(frompath, topath, true);
                    }
                    catch (Exception)
                    { }
                   
                    pd.Parameters.Thumbnail = thumbnailname;
                }
            }
            if (String.IsNullOrEmpty(pd.Parameters.Thumbnail))
                pd.Parameters.Thumbnail = "BosType_05_32";

            pd.ValidateParameters();


            // The resource file path comes from the description itself. When it is readable,
            // ProcessGameResourceFile sets the name and playlists. Otherwise the media-switcher
            // audio playlists are hidden.
            String resourcefilename = pd.GetResourceFile();

            bool gameprocessed = false;
            if (!String.IsNullOrEmpty(resourcefilename))
            {
                var a = this.DebugGameLoad;
                gameprocessed = ProcessGameResourceFile(pd, CompactLibraryFolder, resourcefilename);
            }

            if (!gameprocessed)
            {
                if (pd.PresenterParameters is PresenterParametersMediaSwitcher)
                {
                    PresenterParametersMediaSwitcher pps = (PresenterParametersMediaSwitcher)pd.PresenterParameters;
                    if (pps.AudioPlayList != null)
                    {
                        pps.AudioPlayList.Mode = PresenterPlayListCustomizationMode.NotShow;
                    }
                    if (pps.SecondaryAudioPlayList != null)
                    {
                        pps.SecondaryAudioPlayList.Mode = PresenterPlayListCustomizationMode.NotShow;
                    }

                }

            }


           


            // Only new descriptions are added to the library. Reused ones were changed in place
            // and report Modified.
            if (CreatePresenterDescription)
            {
                var a = this.DebugGameLoad;
                AddItem(pd);
                return ProcessDescriptionFromCfgFileResult.Added;
            }
            else
            {
                var a = this.DebugGameLoad;
                return ProcessDescriptionFromCfgFileResult.Modified;
            }
        }

        /// <summary>
        /// Returns false only when GameResources.Read returns null. Otherwise it returns true, even
        /// for descriptions without media-switcher parameters. The NAME resource overrides the
        /// display name taken from the cfg. The ExtraLangFolder argument receives the caller's
        /// compact library folder and is used only to name generated playlists.
        /// </summary>
        private bool ProcessGameResourceFile(  PresenterDescription desc, String ExtraLangFolder, String filename)
        {

            var a = this.DebugGameLoad;

            GameResources cfg = GameResources.Read(filename);
            if (cfg == null) return false;
            PresenterParametersMediaSwitcher pps = desc.PresenterParameters as PresenterParametersMediaSwitcher;

            // transfer resources
            String name = cfg.GetResourceString("NAME");
            if (!String.IsNullOrEmpty(name))
                desc.Parameters.Name = name;

                // The primary picture playlist is hidden first, and only PresenterMediaSwitcher
                // fills it from VIDEOTRAIN. PresenterMediaSwitcher can show the secondary picture
                // list; other types hide it. Audio lists are filled from MUSICTRAIN and MUSICREST
                // for every type, and TransferResources replaces the earlier mode whenever
                // resource files exist.
                if (pps != null)
                {

                if (pps.PicturePlayList != null)
                    {
                        pps.PicturePlayList.Mode = PresenterPlayListCustomizationMode.NotShow;

                        if (desc.PType == BioFeedbackPresenterType.PresenterMediaSwitcher)
                            TransferResources(cfg, pps.PicturePlayList, ExtraLangFolder, "VIDEOTRAIN");
                    }
                    if (pps.SecondaryPicturePlayList != null)
                    {
                        if (desc.PType != BioFeedbackPresenterType.PresenterMediaSwitcher)
                            pps.SecondaryPicturePlayList.Mode = PresenterPlayListCustomizationMode.NotShow;
                        else
                            pps.SecondaryPicturePlayList.Mode = PresenterPlayListCustomizationMode.CanShow;
                    }

                    if (pps.AudioPlayList != null)
                        TransferResources(cfg, pps.AudioPlayList, ExtraLangFolder, "MUSICTRAIN");

                    if (pps.SecondaryAudioPlayList != null)
                        TransferResources(cfg, pps.SecondaryAudioPlayList, ExtraLangFolder, "MUSICREST");
                }
    
           return true;
        }

        private void TransferResources(GameResources cfg, FilePlayListParameters _PlayList, String ExtraLangFolder, String ResourceName)
        {
            // A missing or empty resource list leaves the playlist settings unchanged.
            List<String> filenames = cfg.GetResourceStrings(ResourceName);
            String pathused = Path.GetDirectoryName(cfg.FileName);
            if ((filenames == null) || (filenames.Count == 0)) return;
            // With exactly one file, the presenter uses it directly. The absolute path is resolved
            // against the resource file's folder, and the mode is DefaultAlways.
            if (filenames.Count == 1)
            {
                String singlepath = Path.Combine(pathused, filenames[0]);
                if (!String.IsNullOrEmpty(singlepath))
                {
                     _PlayList.DefaultFileName  = Path.GetFullPath(singlepath);
                     _PlayList.Mode = PresenterPlayListCustomizationMode.DefaultAlways;
                }
                else
                    _PlayList.Mode = PresenterPlayListCustomizationMode.NotShow;
            }
            else
            {
                // Two or more files become a shared playlist in Program.PlayListList, keyed by a
                // compact name. For example, folder "abc", resource file "maze.res" and resource
                // MUSICTRAIN give "abc\maze_musictrain".
                String compactname = String.Format("{0}\\{1}_{2}", ExtraLangFolder, Path.GetFileNameWithoutExtension(cfg.FileName), ResourceName.ToLower());
                // An existing playlist with this name is reused and its entries are rebuilt, so
                // repeated scans do not accumulate duplicate entries.
                FilePlayList pl = Program.PlayListList.GetLibraryItem_ByFileName(compactname, true);
                bool useAddItem = false;
                if (pl == null)
                {
                    pl = new FilePlayList(_PlayList.PlayListType);
                    useAddItem = true;
                }

                if (pl.Entries == null)
                    pl.Entries = new List<FilePlayListElement>();
                else
                    pl.Entries.Clear();

                pl.Parameters.CompactFileName = compactname;
                pl.Parameters.ServiceID = "defaultvideos";
                pl.Parameters.Name = pl.Parameters.CompactFileName;
                // A "<resource>LIB" entry such as MUSICTRAINLIB gives the playlist its display
                // name. Without one, the compact name is shown.
                String LibName = cfg.GetResourceString(String.Format("{0}{1}", ResourceName, "LIB"));
                if (!String.IsNullOrEmpty(LibName))
                    pl.Parameters.Name = LibName;
                foreach (String fn in filenames)
                {
                    String path = Path.Combine(pathused, fn);
                    var e =  pl.CreateNewElement_(path);
                    pl.Add(e);
                }
                // Only newly created playlists are added to the library; reused ones are already
                // registered.
                if (useAddItem)
                    Program.PlayListList.AddItem(pl, Parameters.AddItemFlags.AddToFavoriteOrService | Parameters.AddItemFlags.AddVitalOnly);
                // Direct file names are cleared so the presenter's playlist refers to the library
                // playlist only by its compact name.
                _PlayList.CustomFileName = null;
                _PlayList.DefaultFileName = null;
                _PlayList.Mode = PresenterPlayListCustomizationMode.IndirectFileNameUse;
                _PlayList.LibraryItemFileName = pl.Parameters.CompactFileName;
            }
        }
    }
}
