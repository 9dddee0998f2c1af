/*
 * Base for libraries of item files kept under one folder. It holds the enable flag, the folder
 * path, delegates for listing files and the order file, and a resource manager. It also defines a
 * virtual rescan sequence of PreRescan, Rescan, PostRescan and Sync that derived libraries
 * override; most defaults do nothing or return false.
 */
using Ralvidor.CommonData;
using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;
using System.Windows.Forms;
using System.Resources;
using System.IO;


namespace Ralvidor.Parameters
{
public abstract class LibraryBase 
    {
        [XmlIgnore]
        public bool Enabled;

        protected String baselibrarypath;

        public GetLibraryFiles GetFilesMethod;

        public int Version { get;  protected set; }
        public String BaseLibraryPath
            {
            get { return baselibrarypath; }
            // The path is kept only when Enabled is already true and the value is non-empty, so
            // set Enabled first; otherwise the path becomes null. The stored path ends with a
            // separator, and the folder is created unless a file exists at that path;
            // CreateDirectory does nothing for an existing folder.
            set
                {
                if (!String.IsNullOrEmpty(value) && this.Enabled ) 
                    {
                    baselibrarypath = CommonProc.IncludeSeparator(value);
                    if (!File.Exists(baselibrarypath))
                        Directory.CreateDirectory(baselibrarypath);
                    }
                else
                    baselibrarypath = null;
                }
            }

        public const string OrderFileName = "_list";

        public GetLibraryOrderFile GetOrderFileMethod;
        public ResourceManager ResourceMan;

        protected String DefaultThumbnailName;

        public const string LibraryCurrentItemID = "current";

        //This is a task to be executed before library rescanning. Implementation is optional
        public virtual void PreRescan()
            {
            //Do nothing in default implementation 
            }


        public virtual bool Rescan()
            {
            //We expect here that this method will be always overridden
            return false;
            }

        public virtual bool Verify()
            {
            return false;
            }

        /// <summary>
        /// Returns false when the library has no path or is disabled, true otherwise; overrides
        /// repeat these guards before their own work.
        /// </summary>
        public virtual bool PostRescan( LibrarySortMode SortMode)
        {
        if (String.IsNullOrEmpty(this.BaseLibraryPath)) return false;
        if (!this.Enabled) return false;

        return true;
        }

        //Override to implement post-sort operations
        public virtual void Sync(bool ResetRating = false, bool KillInvalid = true)

            {
            
            }

        /// <summary>
        /// Default item extension returned by GetItemFileNameExtention; derived libraries can
        /// change the field or override the method.
        /// </summary>
        protected string   ItemExtention = ".xml";
        public virtual string GetItemFileNameExtention()
            {
            return this.ItemExtention;
            }

        public bool OrderFileEnabled { get; protected set; }


        /// <summary>
        /// CheckLibraryItemsDuplicates
        /// </summary>
        /// <returns>true: Libary has been rescanned and is to update representation</returns>
        public virtual bool CheckLibraryItemsDuplicates(bool CheckByContents, bool CheckByServiceID)
            {
            return false;
            }


        }
}
