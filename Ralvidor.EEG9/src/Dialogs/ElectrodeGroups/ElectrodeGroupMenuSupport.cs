/*
 * Builds and refreshes toggle buttons in a popup menu, one for each group of an
 * ElectrodeGroupManager whose State is 1, and tracks which group's button is pressed.
 * CreateGroupPopupMenuContents keeps a list pairing each button it inserted with a clone of its
 * group. On later calls it compares the active groups and the current language against that list,
 * and removes and rebuilds its buttons only when something differs. Select uses the same list to
 * press the button whose Tag matches an ID, unpress the rest, and return that group's clone, so it
 * finds nothing until a build has run.
 */
using System;
using Elegant.Ui;
using System.Windows.Forms;
using Ralvidor.CommonData.Composite;
using System.Collections.Generic;
using Ralvidor.EEG9.Dialogs.ElectrodeGroups;
using Ralvidor.CommonData;
using Ralvidor.GARLARAView;

namespace Ralvidor.EEG9.Dialogs.ElectrodeGroups
{
    /// <summary>
    /// Creates, updates and manages state of context menu items for 
    /// Electrode Groups lists in Depository, ElectrodeEditor
    /// </summary>
    public class ElectrodeGroupMenuSupport
    {
        /// <summary>
        /// Signature of the handler attached to the Click event of every created button.
        /// </summary>
        public delegate void GroupButtonClick(object sender, EventArgs e);
        /// <summary>
        /// Pairs an inserted button with the group snapshot it was built from.
        /// </summary>
        private class ButtonToGroupLink
        {
            public ToggleButton Button;
            public ElectrodeGroup Group;
        }

        /// <summary>
        /// Null until the first build with non-null arguments; after that it is cleared and
        /// refilled rather than replaced.
        /// </summary>
        List<ButtonToGroupLink> buttonLinkList = null;
        public int Count
        {
            get
            {
                if (buttonLinkList != null) return buttonLinkList.Count;
                return 0;
            }
        }
        /// <summary>
        /// Language in effect at the last build, kept so that a language change forces new button
        /// texts.
        /// </summary>
        LanguageID LangID;
        public ElectrodeGroupMenuSupport()
        {
        }

        /// <summary>
        /// Set buttons in specified PopupMenu according to ElectrodeGroupManager
        /// </summary>
        public bool CreateGroupPopupMenuContents(ElectrodeGroupManager GroupMan, PopupMenu menu,
                                GroupButtonClick click, int CustomStartIndex, GroupCommandSource Source)
        {
            if (GroupMan == null) return false;
            if (menu == null) return false;
            bool Recreate = true;

            // Reuse check: the active groups must match the cached snapshots one for one and in
            // the same order, by ID, glyph letter, base name and glyph color.
            if (this.buttonLinkList != null)
            {
                bool TheSame = true;
                int ActiveIndex = 0;
                foreach (ElectrodeGroup g in GroupMan.Groups)
                {
                    if (g.State==1)
                    {
                        if (ActiveIndex < buttonLinkList.Count)
                        {
                            ElectrodeGroup t = buttonLinkList[ActiveIndex].Group;
                            if (t.ID != g.ID || t.GlyphLetter != g.GlyphLetter || t.BaseName != g.BaseName ||
                                t.GlyphColor.ToUint() != g.GlyphColor.ToUint())
                            {
                                TheSame = false;
                                break;
                            }
                            if (buttonLinkList[ActiveIndex].Button != null)
                            {
                                // Each matching button is unpressed as it is checked, so a reused
                                // menu starts with nothing pressed until Select is called.
                                buttonLinkList[ActiveIndex].Button.Pressed = false;
                            }
                        }
                        else
                        {
                            TheSame = false;
                            break;
                        }
                        ActiveIndex++;
                    }
                }
                // Catches a cache longer than the active list: with 3 cached buttons and 2
                // matching active groups, ActiveIndex ends at 2 and the menu is rebuilt.
                if (ActiveIndex != buttonLinkList.Count) TheSame = false;
                Recreate = !TheSame;
                if ( LangID != Config.Data.Language)
                {
                    Recreate = true;
                }
                if (Recreate)
                {
                    // Only the buttons this instance added are removed; other menu items stay.
                    foreach (ButtonToGroupLink Pair in buttonLinkList)
                    {
                        menu.Items.Remove(Pair.Button);
                    }
                    buttonLinkList.Clear();
                }
            }
            if (Recreate)
            {
                LangID = Config.Data.Language;
                if (this.buttonLinkList == null)
                {
                    this.buttonLinkList = new List<ButtonToGroupLink>();
                }
                foreach (ElectrodeGroup Grp in GroupMan.Groups)
                {
                    if (Grp.State == 1)
                    {
                        ToggleButton butt = new ToggleButton();
                        // A Source outside these three cases leaves the button text at its
                        // default.
                        switch (Source)
                        {
                            case GroupCommandSource.ElectrodeDepository:
                                butt.Text = string.Format("{0}", Grp.GetDisplayName(true));
                                break;
                            case GroupCommandSource.ElectrodeEditor:
                                butt.Text = string.Format(Strings.Menu_Grid_Groups_AddTo, Grp.GetDisplayName(true));
                                break;
                            case GroupCommandSource.MontageEditor:
                                butt.Text = string.Format(Strings.Menu_Grid_Groups_SetElectrodeGroup, Grp.GetDisplayName(false));
                                break;
                        }
                        // Select reads the ID back from Tag to decide which button to press.
                        butt.Tag = Grp.ID;
                        butt.DefaultSmallImage = GroupGlyphResource.GetImage(Grp.ID, true, true);
                        butt.Click += click.Invoke;
                        ButtonToGroupLink pair = new ButtonToGroupLink();
                        pair.Button = butt;
                        // The clone is what the next call compares against and what Select
                        // returns.
                        pair.Group = Grp.Clone() as ElectrodeGroup;
                        // Buttons go in one after another from CustomStartIndex: with
                        // CustomStartIndex 2 and three active groups they land at 2, 3 and 4, and
                        // later items shift down. An empty menu takes its first button by Add
                        // instead.
                        if (menu.Items.Count == 0)
                        {
                            menu.Items.Add(butt);
                            CustomStartIndex++;
                        }
                        else
                        {
                            menu.Items.Insert(CustomStartIndex++, butt);
                        }
                        this.buttonLinkList.Add(pair);
                    }
                }
            }
            // Returns false when no group is active, even though the list then exists.
            return (this.buttonLinkList.Count > 0);
        }

        /// <summary>
        /// Turn on one of group in context menu after mouse click
        /// </summary>
        public ElectrodeGroup Select(int GroupID)
        {
            if (this.buttonLinkList != null)
            {
                ElectrodeGroup SelectedGroup =null;
                foreach (ButtonToGroupLink Pair in this.buttonLinkList)
                {
                    // Pressed is set on every button, so an earlier selection is cleared; with
                    // duplicate IDs the last match is returned, and with no match the result is
                    // null.
                    int ID = (int)Pair.Button.Tag;
                    bool Check = (ID == GroupID);
                    Pair.Button.Pressed = Check;
                    if (Check)
                    {
                        SelectedGroup = Pair.Group;
                    }
                }
                return SelectedGroup;
            }
            return null;
        }
    }
}
