#pragma warning disable 107
using Ralvidor.CommonData;
using Ralvidor.CommonData.XmlSerialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
	public abstract class LibraryBase<T> : LibraryBase, IList<T>, ICloneable where T : LibraryItem, new()
	{
		private bool DebugMessages;

		private bool ReorderDebug;

		protected LibraryBase()
		{

		}

		public bool AllowDuplicateNames = false;

		public LibraryCommandID CommandID;

		private LibraryItem activeItem = null;

		public LibraryItem ActiveItem
		{
			get
			{
				return activeItem;
			}
			set
			{
				activeItem = value;
			}
		}

		public LibraryItem InItem;
		public LibraryItem OutItem;

		// Parameter set name length limited by single path component length limitation
		// Library componen limitation appliead to join directory path and full parameter set name: DriveLetter + DirectoryName + ParameterSetFileName + ParameterSetFileExtension
		public int ItemFileNameLengthMax = 50;

		////////////////////////////////////////////////////
		////inner data

		protected List<T> itemlist = new List<T>();

		////////////////////////////
		// Current parameter set							

		public bool EmphasizeCurrentItem(T CurrentItem, bool Forced = false)
		{
			ItemCompareRules rules = ItemCompareRules.ParameterSetLibraryCheck;
			return EmphasizeCurrentItem(CurrentItem, rules, Forced);
		}

		public bool EmphasizeCurrentItem(T CurrentItem, ItemCompareRules rules, bool Forced = false)
		{
			// Silently exit if current item is undefined.
			if (CurrentItem == null)
			{
				return false;
			}

			// Attempt to find item in current library that is identical to currently set parameters.
			T TargetItem = null;

			// Search lookup either of full parameter set comparison or by service item exclusively 
			if (Forced == false)
			{
				// Scan with full comparison
				if (CurrentItem.IsService)
				{
					TargetItem = GetServiceItem(CurrentItem.Parameters.ServiceID, false, false, true);
				}
				else
				{
					foreach (T item in this)
					{
						if (CompareItems(item, CurrentItem, rules))
						{
							TargetItem = item;
							break;
						}
					}
				}
			}

			////
			// If not found, consider current parameters as "saveas" event and consider it as new parameter set
			// To make sure that it is placed immediateley in local current folder, assign Name To "" and initiate raw library sync
			// Otherwise just emphasize already existing item 

			bool NewSetCreated = true;

			if (TargetItem == null)
			{
				////
				//// If none found this is new parameter set. Store it as current and add it to library.

				////
				//// If parameter ServiceID is set to null, activate proper serviceID before adding to library.
				if (CurrentItem.Parameters.ServiceID == null)
				{
					// A missing ServiceID is set to LibraryCurrentItemID. ItemMustBeRemoved
					// returns true for such items, so a later Sync drops them if they are service
					// items.
					CurrentItem.Parameters.ServiceID = LibraryCurrentItemID;
				}

				////
				//// On shouting from local menu, assign rating -> 0 so that we can be sure item will be sorted first.
				CurrentItem.Parameters.Rating = 0;

				////
				//// Is not stored in library items, so resetting path forces recalculation of a-new
				CurrentItem.Parameters.CompactFileName = null;

				// AddItem is called with only SortEnabled, so the name is not made unique and no
				// file name is assigned at this point.
				AddItem(CurrentItem, AddItemFlags.SortEnabled);

				InItem = CurrentItem;
			}
			else
			{
				////
				//// If the item is found , just use it as current item

				InItem = TargetItem;

				NewSetCreated = false;
			}

			////
			//// Done

			return NewSetCreated;
		}

		////////////////////
		// Abstract Library Class implementation


		////////////////////////////////////////////////////
		// Interface definition


		// *** Item handling services ***

		public virtual bool CheckActiveItem()
		{
			foreach (T item in itemlist)
			{
				if (item == activeItem)
					return true;
			}

			activeItem = null;

			return false;
		}

		public bool Contains(T item)
		{
			return itemlist.Contains(item);
		}

		public virtual void AddItem(T item, AddItemFlags Flags = AddItemFlags.All)
		{
			// The item is stamped with the library version, so it is not flagged as outdated in
			// Sync.
			item.Version = Version;

			////
			if ((Flags & AddItemFlags.CheckDuplicateNameEnabled) > 0)
			{
				// Name uniqueness is enforced only when both the flag is set and duplicates are
				// disallowed.
				if (!AllowDuplicateNames)
					SetUniqueName(item);
			}

			////
			//// To assist filename calculation, assign target library path 
			item.BaseLibraryPath = baselibrarypath;

			////
			//// Synchronize library version tag and file name if applicable
			if ((Flags & AddItemFlags.GenerateFileNameEnabled) > 0)
			{
				CheckFileName(item, item.BaseLibraryPath);
			}

			////
			//// Add item to library list
			itemlist.Add(item);

			////
			if ((Flags & AddItemFlags.SortEnabled) > 0)
			{
				SortItems(false, LibrarySortMode.ByRating);
			}
		}

		public void Add(T item)
		{
			AddItem(item, AddItemFlags.All);
		}

		public virtual bool Remove(T item)
		{
			return itemlist.Remove(item);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return itemlist.GetEnumerator();
		}

		public T GetLibraryItem_ByFileName(string _CompactFileName, bool IgnoreParamLanguageEnabled = false)
		{
			if (String.IsNullOrEmpty(_CompactFileName))
			{
				return null;
			}

			////
			String CompactFileName = _CompactFileName.ToLower();

			////
			bool LibraryExtraFileName = _CompactFileName.Contains(Path.DirectorySeparatorChar);
			String CompactFileNameAlt = null;
			String CompactFileNameBase = null;

			if (LibraryExtraFileName)
			{
				// A path that contains a separator falls back to the alternative only when
				// IgnoreParamLanguageEnabled is true; its base name then becomes the key.
				if (IgnoreParamLanguageEnabled)
				{
					CompactFileNameBase = Path.GetFileNameWithoutExtension(_CompactFileName);
				}
			}
			else
			{
				CompactFileNameBase = _CompactFileName;
			}

			// A bare name also gets an alternative match inside LibraryExtraFolderName. An exact
			// match always wins over this alternative; otherwise the first item that matches the
			// alternative is returned.
			if (!String.IsNullOrEmpty(CompactFileNameBase))
			{
				CompactFileNameAlt = string.Format("{0}\\{1}", LanguageData.LibraryExtraFolderName, CompactFileNameBase).ToLower();
				if (CompactFileNameAlt == CompactFileName)
				{
					CompactFileNameAlt = null;
				}
			}

			T extraMatch = null;

			////
			foreach (T item in itemlist)
			{
				if (!String.IsNullOrEmpty(item.Parameters.CompactFileName))
				{
					string CurrentName = item.Parameters.CompactFileName.ToLower();

					if (CurrentName == CompactFileName)
					{
						return item;
					}

					if ((extraMatch == null) && (CompactFileNameAlt != null))
					{
						if (CurrentName == CompactFileNameAlt)
						{
							extraMatch = item;
						}
					}
				}

			}

			////
			return extraMatch;
		}

		public virtual T GetLibraryItem_ByName(string Name)
		{
			if (String.IsNullOrEmpty(Name))
			{
				return null;
			}

			foreach (T item in itemlist)
			{
				if (item.Parameters.Name == Name)
				{
					return item;
				}
			}

			return null;
		}

		public virtual T GetItem(string Name)
		{
			return GetLibraryItem_ByName(Name);
		}

		public virtual T GetLibraryItem_ByShortCut(ShortCutStruct ShortCut)
		{
			foreach (T item in itemlist)
			{
				if (item.Parameters.ShortCut == ShortCut)
				{
					return item;
				}
			}

			return null;
		}

		public virtual List<ShortCutStruct> GetShortCutList()
		{
			List<ShortCutStruct> ScList = null;

			foreach (T item in this)
			{
				if (item.Parameters.ShortCut.IsDefined())
				{
					if (ScList == null)
					{
						ScList = new List<ShortCutStruct>();
					}

					ScList.Add(item.Parameters.ShortCut);
				}
			}

			return ScList;
		}

		public virtual T GetServiceItem(string ServiceID, bool MustExist = false, bool AutoSync = true, bool KeepServiceID = true, AddItemFlags Flags = AddItemFlags.All)
		{
			T result = null;

			////
			//// Scan for service item
			foreach (T item in itemlist)
			{
				LibraryItem lib_item = item as LibraryItem;

				if (lib_item != null)
				{
					if (lib_item.Parameters.ServiceID == ServiceID)
					{
						return item;
					}
				}
			}

			////
			//// If service item is missing, create it for new library

			if (result == null)
			{
				if (MustExist == true)
				{
					result = GenerateServiceItem(ServiceID);

					if (result != null)
					{
						// A generated item is validated as a loaded one is, before it is used.
						result.ValidateParameters();
						if (KeepServiceID == true)
						{
							result.Parameters.ServiceID = ServiceID;
						}
						else
						{
							// When KeepServiceID is false, the generated item gets an empty
							// ServiceID, so this same lookup will not find it next time.
							result.Parameters.ServiceID = "";
						}

						////
						//// Force explicit service item serialisation
						result.Parameters.Status = LibraryItemStatus.Modified;

						////
						AddItem(result, Flags);

						////
						//// Synchronise but only ask for file screening
						if (AutoSync == true)
						{
							// Sync(false, true) writes the new item and deletes orphaned files in
							// the folder.
							Sync(false, true);
						}
					}
				}
			}

			return result;
		}

		public virtual T GenerateServiceItem(string ServiceID)
		{
			return new T();
		}

		public virtual T GetItem(int Index)
		{
			if ((Index >= 0) && (Index < itemlist.Count))
			{
				return itemlist[Index];
			}
			else
			{
				return null;
			}
		}

		public virtual LibraryItem GetAnyItem(bool ServiceEnabled = false)
		{
			foreach (T item in itemlist)
			{
				LibraryItem lib_item = item as LibraryItem;

				if ((!lib_item.IsService) || (ServiceEnabled == true))
				{
					return lib_item;
				}
			}

			return null;
		}

		public LibraryItem GetItem(LibraryItem SampleItem, ItemCompareRules rules, bool ServiceEnabled)
		{
			foreach (T item in itemlist)
			{
				LibraryItem lib_item = item as LibraryItem;

				if ((!lib_item.IsService) || (ServiceEnabled == true))
				{
					if (CompareItems(lib_item, SampleItem, rules))
					{
						return lib_item;
					}
				}
			}

			return null;
		}

		public int Count
		{
			get
			{
				return itemlist.Count;
			}
		}

		public virtual void Clear()
		{
			itemlist.Clear();
		}

		////////////////////////////
		// Restore from disk (Rescan library and delete abandoned)

		public virtual void Restore(bool SyncLibraryEnabled)
		{

		}

		///////////////////////////////////////////////////////////////
		/// Rescan. 
		/// 
		///	This function MUST never modify library files regardless
		/// of files dates or rollback status

		public override bool Rescan()
		{
			////
			//// Fail automatically on unset library
			if (String.IsNullOrEmpty(BaseLibraryPath))
			{
				return true;
			}

			////
			//// Fail automatically if this library is disabled by library mask
			if (Enabled != true)
			{
				return true;
			}

			////
			//// Load all items from disk
			List<string> FileList = null;

			if (GetFilesMethod != null)
			{
				FileList = GetFilesMethod(BaseLibraryPath);
			}

			////
			//// Abort if target is not existing)
			if (FileList == null)
			{
				return true;
			}

			////
			//// Clear memory cache
			itemlist.Clear();

			////
			PreRescan();

			////
			//// Build list

			if (FileList.Count() > 0)
			{
				XmlSerializer xml = XmlSerializerService.GetXmlSerializer<T>();

				foreach (string cur_fullfilename in FileList)
				{
					if (Path.GetExtension(cur_fullfilename).ToLower() == ".xml")
					{
						string ElementReadError = null;
						T item = ReadLibraryItem(xml, cur_fullfilename, ref ElementReadError);

						if (item != null)
						{
							itemlist.Add(item);
						}

						////
						//// Set original rating
						if (item != null)
						{
							if (item.Parameters == null)
							{
								item.Parameters = new LibraryItemParameters();
							}

							// OriginalRating records the rating as loaded, so Sync writes an item
							// only if its rating changes afterwards.
							item.Parameters.OriginalRating = item.Parameters.Rating;
						}
					}
				}
			}

			return true;
		}

		public override bool Verify()
		{
			////
			//// Fail automatically on unset library
			if (String.IsNullOrEmpty(BaseLibraryPath))
			{
				return true;
			}

			////
			//// Fail automatically if this library is disabled by library mask
			if (Enabled != true)
			{
				return true;
			}

			////
			//// Load all items from disk
			List<string> FileList = null;

			if (GetFilesMethod != null)
			{
				FileList = GetFilesMethod(BaseLibraryPath);
			}

			////
			//// Abort if target is not existing)
			if (FileList == null)
			{
				return true;
			}

			////
			//// Sync:UpdateFilenamesAndFilterFiles
			if (FileList.Count() > 0)
			{
				List<string> ItemsToBeKilled = new List<string>();

				////
				//// Assemble tag.XML serializer
				XmlSerializer xml = XmlSerializerService.GetXmlSerializer<T>();

				foreach (string cur_fullfilename in FileList)
				{
					if (Path.GetExtension(cur_fullfilename).ToLower() == ".xml")
					{
						////
						//// User XMLserializer to load item and parse file contents

						string ElementReadError = null;

						T item = ReadLibraryItem(xml, cur_fullfilename, ref ElementReadError);

						// A null ElementReadError means the file read cleanly at the current
						// version. Files at version 0 and unreadable files are never deleted here,
						// and only clean service items are removed.
						if ((ElementReadError == null) && (item != null))
						{
							if (item.IsService == true)
							{
								ItemsToBeKilled.Add(cur_fullfilename);
							}
						}
					}
				}

				////
				//// Remove abandoned items

				foreach (string FileToBeKilled in ItemsToBeKilled)
				{
					CommonProc.RemoveFile(FileToBeKilled, 1000, true);
				}
			}

			return true;
		}

		public override bool PostRescan(LibrarySortMode SortMode)
		{
			////
			//// Fail automatically on unset library
			if (String.IsNullOrEmpty(BaseLibraryPath))
			{
				return true;
			}

			////
			//// Fail automatically if this library is disabled by library mask
			if (Enabled != true)
			{
				return true;
			}

			////
			//// Sort items
			SortItems(true, SortMode);

			return true;
		}


		//SyncItemsAndVerify
		public override void Sync(bool ResetRating = false, bool KillInvalid = true)
		{
			////
			//// Silently return if  library disabled
			if (String.IsNullOrEmpty(BaseLibraryPath))
			{
				return;
			}

			////
			//// Silently return if this library is diabled
			if (Enabled != true)
			{
				return;
			}

			////
			String libraryitelpath = BaseLibraryPath;

			////
			//// Step 1
			//// Collect all files from the storage.
			//// These are our initial references.
			List<string> Storage = null;

			if (GetFilesMethod != null)
			{
				Storage = GetFilesMethod(libraryitelpath);
			}

			if (Storage == null)
			{
				return;
			}

			////
			//// Check tag dependences

			List<String> DependentFileList = new List<string>();

			////
			//// assemble tag.XML serializer
			XmlSerializer xml = XmlSerializerService.GetXmlSerializer<T>();

			////
			List<T> items_to_remove = null;

			////
			/////////////////////////////
			///  Step 2
			///  
			///  Go over present Items collection:
			///  1) Synchronize names and file names and file locations, delete invalid ones and delete file names
			///  2) Write deserialize fie names if they differ from the ones in storage
			///  

			foreach (T item in itemlist)
			{
				////
				//// If service item - must not exist anymore
				if (item.IsService && ItemMustBeRemoved(item))
				{
					if (items_to_remove == null)
					{
						items_to_remove = new List<T>();
					}
					items_to_remove.Add(item);
					continue;
				}

				////
				//// Check/protect file name path
				String BadFileName = CheckFileName(item, libraryitelpath);

				////
				//// Update library version
				if (item.Version != Version)
				{
					item.Version = Version;

					////
					//// Force corrected library to be stored
					item.Parameters.Status = LibraryItemStatus.Modified;
				}

				////
				//// This manipulation is performed to assure that all items after verification gets unique request rating
				if ((ResetRating) && (!item.IsService))
				{
					////
					//// Hack 65535 is half of 32bit space and here we reorder ratings so they cant clash.

					item.Parameters.Rating = item.Parameters.Rating + 65535;
				}

				////
				//// Handle item rating and force corrected library to be stored if rating has changed - call it "independent state" serialisation
				if (item.Parameters.Rating != item.Parameters.OriginalRating || item.Parameters.OriginalRating == -1)
				{
					item.Parameters.OriginalRating = item.Parameters.Rating;

					item.Parameters.Status = LibraryItemStatus.Modified;
				}

				////
				//// If status were changed to LibraryItemStatus.Modified then analize resources and store library item if needed
				if (item.Parameters.Status == LibraryItemStatus.Modified)
				{
					if (item.CheckBeforeSerialization())
					{
						item.Parameters.Status = LibraryItemStatus.UnChanged;

						// Status is set to UnChanged before the write is attempted. If the write
						// throws, the exception is swallowed and the item is marked Modified again,
						// so the next Sync retries it.
						try
						{
							using (var stream = new SafeFileStream(BadFileName, FileMode.Create, FileAccess.Write, false))
							{
								xml.Serialize((Stream)stream.Stream, item);
							}
						}
						catch (Exception)
						{
							item.Parameters.Status = LibraryItemStatus.Modified;
						}
					}
				}

				////
				////Remove processed item file from the dirlist
				String cur_path_lowcase = BadFileName.ToLower();

				// Each path that belongs to a live item is blanked in the Storage snapshot.
				// Whatever stays non-empty is treated as an orphan in step 3, so the comparison
				// here must match the paths returned by CheckFileName, ignoring case.
				for (int i = 0; i < Storage.Count(); i++)
				{
					if (Storage[i].ToLower() == cur_path_lowcase)
					{
						//// Forget correct filename
						Storage[i] = "";
						break;
					}
				}

				////
				//// Check dependences
				item.UpdateDependentFiles(DependentFileList);
			}

			// Service items are removed only after the loop, because removing them from itemlist
			// while enumerating it would throw.
			if (items_to_remove != null)
			{
				foreach (T item in items_to_remove)
				{
					itemlist.Remove(item);
				}
			}

			////
			//// Step 3
			//// Remove unnecessary (both items and contents themselves)

			if (KillInvalid == true)
			{
				////
				//// Pass 1 : Remove remaining unnecessary files

				foreach (string filename in Storage)
				{
					if (!string.IsNullOrEmpty(filename))
					{
						// The order file is never deleted. Leftover item files are always deleted,
						// and other files are kept only if some live item listed them as dependent
						// files.
						if (!filename.EndsWith(OrderFileName))
						{
							if (Path.GetExtension(filename) == ItemExtention)
							{
								// XML config is safe to remove without checking parameter files first
								CommonProc.RemoveFile(filename, 3000, true);
							}
							else if (!DependentFileList.Contains(filename))
							{
								// Check the file is actually unused and remove it
								CommonProc.RemoveFile(filename, 3000, true);
							}
						}
					}
				}
			}

			////
			//// Provide library ordering
			WriteOrderFile();
		}

		public virtual bool ItemMustBeRemoved(T item)
		{
			// An item is kept only when it has parameters and a ServiceID other than
			// LibraryCurrentItemID. A null Parameters also means it must be removed.
			if ((item.Parameters != null) && (item.Parameters.ServiceID != LibraryCurrentItemID))
			{
				return false;
			}

			return true;
		}

		public virtual bool CompareItems(LibraryItem item1, LibraryItem item2, ItemCompareRules rules)
		{
			return true;
		}

		// Item compare required for emphasize and service item lookup
		protected virtual bool CompareItemParameters(LibraryItem item1, LibraryItem item2, ItemCompareRules rules)
		{
			if ((item1 == null) || (item2 == null))
			{
				return false;
			}

			////
			if ((rules & ItemCompareRules.Thumbnail) > 0)
			{
				if (item2.Parameters.Thumbnail != item1.Parameters.Thumbnail)
				{
					return false;
				}
			}

			////
			if ((rules & ItemCompareRules.Name) > 0)
			{
				if (item2.Parameters.Name != item1.Parameters.Name)
				{
					return false;
				}
			}

			////
			if ((rules & ItemCompareRules.FileName) > 0)
			{
				if (item2.Parameters.CompactFileName != item1.Parameters.CompactFileName)
				{
					return false;
				}
			}

			////
			if ((rules & ItemCompareRules.ServiceID) > 0)
			{
				if (item2.Parameters.ServiceID != item1.Parameters.ServiceID)
				{
					return false;
				}
			}

			////
			return true;
		}

		public override bool CheckLibraryItemsDuplicates(bool CheckByContents, bool CheckByServiceID)
		{
			////
			//// Fail automatically on unassigned item list
			if (itemlist == null)
			{
				return false;
			}

			List<T> KillList = new List<T>();

			////
			//// Retrieve main item extension
			String LibItemExt = GetItemFileNameExtention();

			////
			for (int i = 0; i < itemlist.Count; i++)
			{
				////
				//// Duplicates only possible if item is not abandoned
				if (!String.IsNullOrEmpty(itemlist[i].Parameters.Name))
				{
					////
					//// Verify Service ID if applicable 

					if ((!CheckByContents) && CheckByServiceID)
					{
						// When only service IDs are checked, items whose service ID is empty are
						// skipped, so they are never treated as duplicates.
						if (String.IsNullOrWhiteSpace(itemlist[i].Parameters.ServiceID))
						{
							continue;
						}
					}

					////
					//// Scan rest items for duplicates
					for (int j = i + 1; j < itemlist.Count; j++)
					{
						////
						//// Check name
						///
						if (CheckByContents)
						{
							if (itemlist[i].Parameters.Name == itemlist[j].Parameters.Name)
							{
								////
								String Filename1 = itemlist[i].GetFullFileName(LibItemExt);
								if (String.IsNullOrEmpty(Filename1))
								{
									continue;
								}

								String Filename2 = itemlist[j].GetFullFileName(LibItemExt);
								if (String.IsNullOrEmpty(Filename2))
								{
									continue;
								}

								////
								//// Check md5
								///
								byte[] Md5_1 = CommonProc.GetMd5AsBinary(Filename1);

								if (Md5_1 == null)
								{
									continue;
								}

								byte[] Md5_2 = CommonProc.GetMd5AsBinary(Filename2);

								if (Md5_2 == null)
								{
									continue;
								}

								if (Md5_1.Length != Md5_2.Length)
								{
									continue;
								}

								bool DifferentFiles = true;

								// DifferentFiles is set to false as soon as one byte differs, so
								// it is true only when both hashes are equal. An item is added to
								// KillList only when its file content matches that of a later
								// item.
								for (int b = 0; b < Md5_1.Length; b++)
								{
									if (Md5_1[b] != Md5_2[b])
									{
										DifferentFiles = false;
										break;
									}
								}

								if (DifferentFiles)
								{
									// The earlier item of a matching pair is dropped and the later
									// one is kept. The break stops the scan for this item once it
									// is marked.
									KillList.Add(itemlist[i]);
									break;
								}
							}
						}

						////
						//// Verify Service ID if applicable 
						//// Normally refreshlibrary requested after while
						//// which should clear duplicates
						//// (service items are used as guard to change features)
						if (CheckByServiceID && (!String.IsNullOrWhiteSpace(itemlist[i].Parameters.ServiceID)))
						{
							if (itemlist[i].Parameters.ServiceID == itemlist[j].Parameters.ServiceID)
							{
								KillList.Add(itemlist[i]);
								break;
							}
						}
					}
				}
			}

			////
			if (KillList.Count > 0)
			{
				foreach (T item in KillList)
				{
					itemlist.Remove(item);
				}

				// After duplicates are removed from memory, a Sync deletes their now-orphaned
				// files from disk.
				Sync(false, true);

				return true;
			}

			////
			return false;
		}

		////
		//// Ensure unicity.
		//// If modified - return false

		private bool EnsureUnicity(LibraryItem ti, LibraryItemParameterType paramType)
		{
			////
			//// Retrieve rest of the items
			List<String> OtherItems = new List<string>();

			foreach (T _item in itemlist)
			{
				LibraryItem item = _item as LibraryItem;
				if (ti != item)
				{
					switch (paramType)
					{
						case LibraryItemParameterType.Name:
							OtherItems.Add(item.Parameters.Name);
							break;

						case LibraryItemParameterType.FileName:
							OtherItems.Add(item.Parameters.CompactFileName);
							break;
					}
				}
			}

			////
			//// Ensure unicity
			switch (paramType)
			{
				case LibraryItemParameterType.Name:
					{
						String OldName = ti.Parameters.Name;

						ti.Parameters.Name = NameCreationHelper.CreateUniqueValue(OtherItems, ti.Parameters.Name);

						// Returns true when the value was already unique and false when a suffix
						// had to be added.
						return OldName == ti.Parameters.Name;
					}

				case LibraryItemParameterType.FileName:
					{
						String OldName = ti.Parameters.CompactFileName;
						ti.Parameters.CompactFileName = NameCreationHelper.CreateUniqueValue(OtherItems, ti.Parameters.CompactFileName);
						return OldName == ti.Parameters.CompactFileName;
					}
			}


			return true;
		}

		public virtual String SetUniqueName(LibraryItem targetItem)
		{
			////
			//// Fail automatically on unset item
			if (targetItem == null)
			{
				return null;
			}

			////
			//// Retrieve rest of the items
			List<String> OtherItems = new List<string>();

			foreach (T _item in itemlist)
			{
				LibraryItem item = _item as LibraryItem;
				if (targetItem != item)
				{
					OtherItems.Add(item.Parameters.Name);
				}
			}

			////
			//// Ensure successful name generation...
			targetItem.Parameters.Name = NameCreationHelper.CreateUniqueValue(OtherItems, targetItem.Parameters.Name);

			return targetItem.Parameters.Name;
		}

		public virtual void DetermineCompactFileName(LibraryItem item)
		{
			////
			//// Easy case - we alraedy know the local filename
			if (item.Parameters.CompactFileName != null)
			{
				return;
			}

			////
			//// Validate parameters before any comparisons - some parameters may inherit their values from others
			item.ValidateParameters();

			////
			//// Find possible library file name for currently loaded item
			LibraryItem matchedItem = null;

			foreach (T item1 in itemlist)
			{
				LibraryItem item2 = item1 as LibraryItem;

				////
				//// Compare name first
				if (item2.Parameters.Name == item.Parameters.Name)
				{
					matchedItem = item2;

					////
					//// Mark item as not identical, nevertheless we could borrow file name
					matchedItem.Parameters.Status = LibraryItemStatus.Modified;

					////	
					//// Compare parameter set and its description
					ItemCompareRules rules = ItemCompareRules.ParameterSetLibraryCheck;
					if (CompareItems(item, item2, rules))
					{
						////
						//// Update library item status and break from loop
						matchedItem.Parameters.Status = LibraryItemStatus.UnChanged;
						break;
					}
				}
			}

			////
			//// Copy local filename and status
			if (matchedItem != null)
			{
				item.Parameters.CompactFileName = matchedItem.Parameters.CompactFileName;
				item.Parameters.Status = matchedItem.Parameters.Status;
			}
			else
			{
				item.Parameters.Status = LibraryItemStatus.Modified;
			}

			////
			if (item.Parameters.CompactFileName == null)
			{
				// An empty string, rather than null, marks the name as already determined, so this
				// method returns early when called again.
				item.Parameters.CompactFileName = "";
			}
		}

		public virtual String CheckFileName(T item, String TargetPath)
		{
			string newfilename = null;

			////
			////Protect filenames
			if (!String.IsNullOrEmpty(item.Parameters.CompactFileName))
			{
				// When the item already has a compact name, the path is built from it and no check
				// is made for an existing file. The caller may overwrite that file.
				newfilename = string.Format("{0}{1}{2}", CommonProc.IncludeSeparator(TargetPath), item.Parameters.CompactFileName, ItemExtention);
			}
			else
			{
				////
				//// Temp name generated by that method is already protected by a filesystem
				//// Dirty hack to provide valid filename and file name length 
				string partialName = null;

				// The loop repeats until the generated path does not exist yet. The compact name
				// is stored only for the last candidate, which is also the path that is returned.
				do
				{
					newfilename = CommonProc.GenerateTemporaryFileName(TargetPath, "_", ItemExtention, true);
					partialName = item.ExtractLocalCompactFileName(newfilename, ItemExtention);
				}
				while (File.Exists(newfilename));

				item.Parameters.CompactFileName = partialName;
			}

			////
			return newfilename;
		}

		public virtual bool WriteSingleLibraryItem(String FullFileName, T item)
		{
			////
			try
			{
				XmlSerializer tmp_xml = XmlSerializerService.GetXmlSerializer<T>();

				using (var stream = new SafeFileStream(FullFileName, FileMode.Create, FileAccess.Write, false))
				{
					tmp_xml.Serialize(stream.Stream, item);
				}

				return true;
			}
			catch (Exception)
			{
			}

			////
			return false;
		}

		public virtual T ReadSingleLibraryItem(String FullFileName)
		{
			////
			try
			{
				////
				//// Clean result
				T result = null;

				////
				XmlSerializer tmp_xml = XmlSerializerService.GetXmlSerializer<T>();

				////
				using (Stream str = File.Open(FullFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					result = (T)tmp_xml.Deserialize(str);
				}

				////
				//// Done
				return result;
			}
			catch (Exception)
			{
			}

			////
			//// Indicate error
			return null;
		}

		/////
		//// 
		//// Parametrised deserialize from memroy stream

		public virtual T ReadLibraryItem(XmlSerializer xml, String fullfilename, ref String ElementReadError)
		{
			////
			//// Not valid
			if (Path.GetExtension(fullfilename) != ItemExtention)
			{
				return null;
			}

			////
			//// Load XML
			using (Stream fileStream = File.Open(fullfilename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				ElementReadError = null;

				////
				//// Let's validate xml fields
				bool ValidElements = false;

				try
				{
					XmlDocument xmlDoc = new XmlDocument();
					// With XmlResolver set to null, no external entities or DTDs are resolved
					// while the file is loaded.
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(fileStream);
					XmlNodeList commonXmlInfoList = xmlDoc.GetElementsByTagName(typeof(T).Name);
					String SVersion = "0";

					// Exactly one element named after T is required. Zero or several of them count
					// as an invalid file, and no deserialization is attempted.
					if (commonXmlInfoList.Count == 1)
					{
						XmlAttributeCollection xmlElements = commonXmlInfoList[0].Attributes;

						for (int i = 0; i < xmlElements.Count; i++)
						{
							if (xmlElements[i].Name == "Version")
							{
								SVersion = xmlElements[i].Value;
								break;
							}
						}

						// int.Parse throws on a non-numeric Version attribute. The outer catch
						// then reports a parse error, and the item is skipped.
						int Version = int.Parse(SVersion);
						if (Version == this.Version)
						{
							ValidElements = true;
						}

						// Version 0, which is also assumed when the attribute is missing, is
						// accepted as the current version. ElementReadError is still set, so a
						// caller that checks only for null sees this as a failure.
						if (Version == 0)
						{
							ElementReadError = "Version unknown. Assigned current version. OK";
							ValidElements = true;
						}

						if (!ValidElements)
						{
							ElementReadError = "Version fail. Extracted: " + Version.ToString() + " Required: " + this.Version.ToString();
						}
					}
					else
					{
						ElementReadError = "Required XML-elements invalid.";
					}
				}
				catch (Exception e)
				{
					ElementReadError = "Parse error: " + e.Message;
				}

				////
				LibraryItem xmlitem = null;

				if (ValidElements)
				{
					try
					{
						// The same stream was already consumed by XmlDocument.Load, so it is
						// rewound before the serializer reads it a second time.
						fileStream.Position = 0;

						xmlitem = (LibraryItem)xml.Deserialize(fileStream);

						////
						xmlitem.BaseLibraryPath = baselibrarypath;

						////
						//// Protect CompactFileName
						String ShortenFileName = xmlitem.ExtractLocalCompactFileName(fullfilename, ItemExtention);

						if (!String.IsNullOrEmpty(ShortenFileName))
						{
							// The compact name is taken from the file's actual location and
							// lowered, which overrides any name stored inside the XML. Name
							// lookups and the orphan check then match this on-disk name.
							xmlitem.Parameters.CompactFileName = ShortenFileName.ToLower();
						}

						////
						if (xmlitem.IsAlive())
						{
							////
							//// Provide post-deserialize parameter corrections.  
							xmlitem.CheckAfterDeserialization();

							////
							//// Ensure parameters is not corrupted with bad values
							////
							xmlitem.ValidateParameters();

							////
							//// Ensure "default thumbnail" names are valid
							if ((ResourceMan != null) && (xmlitem.Parameters.Thumbnail != null) && (DefaultThumbnailName != null))
							{
								if (ResourceMan.GetObject(xmlitem.Parameters.Thumbnail) == null)
								{
									xmlitem.Parameters.Thumbnail = DefaultThumbnailName;
								}
							}

							return xmlitem as T;
						}
						else
						{
							ElementReadError = "Dead";
						}
					}
					catch (Exception e)
					{
						ElementReadError = "Deserialize error: " + e.Message;
					}
				}
			}

			return null;
		}

		////////////////////
		//// Ordering

		////
		//// Should be used after manual reordering is performed
		//// 
		//// Here any sorting methods which came from factory mode - all skipped.
		public virtual void UpdateItemListOrder()
		{
			SortItems(false, LibrarySortMode.ByRating);
		}

		///////////////////////////////////////////////////////////////////////////////////////////////
		///
		///  Provide library items sorting to restore user defined order
		///
		////

		public virtual void SortItems(bool Initial, LibrarySortMode SortMode)
		{
			////
			//// Re-order before anything else to prepare files
			if (Initial && ((SortMode & LibrarySortMode.ByOrderFile) > 0))
			{
				if (OrderFileEnabled)
				{
					ReorderByFile();
				}
			}

			////
			//// Reorder over valid items

			ReorderByRating(SortMode);
		}

		////
		//// Scan existing item ratings and insert new item after all
		//// items it superseeds
		//// So the list should be already sorted
		private void SortIn(T Item, List<T> list)
		{
			////
			//// Silently return on empty item
			if (Item == null)
			{
				return;
			}

			////
			//// Fast case: just append item if the list is empty
			if (list.Count == 0)
			{
				list.Add(Item);
				return;
			}

			////
			//// Default insertion point is lavest item
			int InsertionPoint = -1;

			// This scan expects the list to be ordered by priority from high to low, and by rating
			// within a priority. The item goes after the last entry it must follow. For example,
			// with priorities [5,5,3] and a new item of priority 5 and a higher rating than both,
			// it is inserted at index 2.
			for (int i = 0; i < list.Count; i++)
			{
				T CurItem = list[i];

				if (Item.Parameters.Priority < CurItem.Parameters.Priority)
				{
					InsertionPoint = i;
				}
				else if (Item.Parameters.Priority > CurItem.Parameters.Priority)
				{
					break;
				}
				else if (Item.Parameters.Rating > CurItem.Parameters.Rating)
				{
					InsertionPoint = i;
				}
				else if (Item.Parameters.Rating <= CurItem.Parameters.Rating)
				{
					break;
				}
				else
				{
					InsertionPoint = i;
				}
			}

			////
			InsertionPoint++;

			list.Insert(InsertionPoint, Item);
		}

		protected virtual bool ReorderByFile()
		{
			////
			//// Silently exit if not enabled
			if (OrderFileEnabled != true)
			{
				return false;
			}

			if (GetOrderFileMethod == null)
			{
				return false;
			}

			////
			//// Get library root folder name
			String libfilepath = GetOrderFileMethod(BaseLibraryPath);

			////
			//// Exit silently if order file deosnt exists
			if (File.Exists(libfilepath) == false)
			{
				return false;
			}

			////
			//// Parse order file...
			try
			{
				////
				//// Read order file
				var order_filenames = File.ReadAllLines(libfilepath);

				////
				//// May be library is totallty empty 
				if ((itemlist != null) && (itemlist.Count > 0))
				{
					////
					//// Scan library and mark unknown items with priority = high
					foreach (var item in itemlist)
					{
						// Every rating is first set to -1 so that items not found in the order
						// file can be told apart afterwards. Items that are listed get 0 and
						// unlisted ones get 1.
						item.Parameters.Rating = -1;
					}

					////
					//// Construct ordered library
					////
					List<T> tmp_list = new List<T>();

					foreach (String _filename in order_filenames)
					{
						////
						//// Retrieve item
						T itm_cur = GetLibraryItem_ByFileName(_filename, false);

						if (itm_cur != null)
						{
							itm_cur.Parameters.Rating = 0;

							tmp_list.Add(itm_cur);
						}
					}

					////
					//// Check missed items
					List<T> missed_list = new List<T>();

					foreach (var item in itemlist)
					{
						if (item.Parameters.Rating == -1)
						{
							// An unlisted item is given rating 1 before SortIn, so among equal
							// priorities it is inserted after the listed items, which have rating
							// 0.
							item.Parameters.Rating = 1;
							missed_list.Add(item);
						}
					}

					////
					//// Add missed items to main list
					if (missed_list.Count > 0)
					{
						foreach (var item in missed_list)
						{
							SortIn(item, tmp_list);
						}
					}

					////
					//// Update access indices

					int counter = 0;

					foreach (var item in tmp_list)
					{
						// Ratings are renumbered 0..n-1 in the merged order, so files listed in
						// the order file come first in file order and unlisted items follow,
						// placed by priority and rating.
						item.Parameters.Rating = counter++;
					}
				}
				return true;
			}
			catch (Exception)
			{
			}

			////
			//// Done
			return false;
		}

		protected virtual void WriteOrderFile()
		{
			////
			//// Silently exit if not enabled
			if (OrderFileEnabled != true)
			{
				return;
			}

			if (GetOrderFileMethod == null)
			{
				return;
			}

			////
			//// Get library root folder name
			String libfilepath = GetOrderFileMethod(BaseLibraryPath);

			////
			//// Write order file
			StringBuilder SBuilder = new StringBuilder();

			foreach (T item in itemlist)
			{
				LibraryItem _item = item as LibraryItem;

				SBuilder.AppendLine(_item.Parameters.CompactFileName);
			}

			////
			File.WriteAllText(libfilepath, SBuilder.ToString());
		}

		private static int SortByRating(LibraryItem item1, LibraryItem item2)
		{
			// The result is the rating difference, so a lower rating sorts earlier.
			return item1.Parameters.Rating - item2.Parameters.Rating;
		}

		private static int SortByRatingAndPriority(LibraryItem item1, LibraryItem item2)
		{
			if (item1.Parameters.Priority != item2.Parameters.Priority)
			{
				// Priority is sorted in descending order and rating in ascending order.
				// Subtracting ratings assumes their difference fits in an int.
				return -(item1.Parameters.Priority - item2.Parameters.Priority);
			}
			else
			{
				return item1.Parameters.Rating - item2.Parameters.Rating;
			}
		}

		protected void ReorderByRating(LibrarySortMode SortMode)
		{
			////
			//// Ensure all is in good shape
			if ((itemlist == null) || (itemlist.Count == 0))
			{
				return;
			}

			////
			//// Sort via sorting method defined by application factory mode 
			//// Otherwis use rating
			if ((SortMode & LibrarySortMode.ByRatingAndPriority) > 0)
			{
				itemlist.Sort(SortByRatingAndPriority);
			}
			else
			{
				itemlist.Sort(SortByRating);
			}

			////
			//// Re-index items
			int counter = 0;

			for (int i = 0; i < itemlist.Count; i++)
			{
				itemlist[i].Parameters.Rating = counter++;
				// Every item is marked Modified after renumbering, so the next Sync writes every
				// item to disk.
				itemlist[i].Parameters.Status = LibraryItemStatus.Modified;
			}
		}

		private int CompareByUseCount(T item1, T item2)
		{
			const int minimalDiff = 3;

			////
			//// Move favourite presets downwards
			if ((item1.Parameters.UseCounter + minimalDiff) < item2.Parameters.UseCounter)
			{
				return 1;
			}

			// favourite presets #2#1...
			if (item1.Parameters.UseCounter > (item2.Parameters.UseCounter + minimalDiff))
			{
				return -1;
			}

			////
			//// On the verge between better/worse position, keep default order
			return 0;
		}

		private const int ProcUseCountDiff = 3;

		public void SortByUseCounter()
		{
			////
			//// Ensure all is in good shape
			if (itemlist == null)
			{
				return;
			}

			////
			//// Sort list
			itemlist.Sort(CompareByUseCount);

			////
			//// Update list index
			for (int i = 0; i < itemlist.Count; i++)
			{
				// Ratings are renumbered from the new position, but Status is not changed, so a
				// Sync writes these items only because their rating differs from OriginalRating.
				itemlist[i].Parameters.Rating = i;
			}
		}

		////
		//// Stubs
		int IList<T>.IndexOf(T item)
		{
			return itemlist.IndexOf(item);
		}

		void IList<T>.Insert(int index, T item)
		{
			itemlist.Insert(index, item);
		}

		void IList<T>.RemoveAt(int index)
		{
			itemlist.RemoveAt(index);
		}

		T IList<T>.this[int index]
		{
			get
			{
				return itemlist[index];
			}
			set
			{
				itemlist[index] = value;
			}
		}

		void ICollection<T>.CopyTo(T[] array, int arrayIndex)
		{
			itemlist.CopyTo(array, arrayIndex);
		}

		bool ICollection<T>.IsReadOnly
		{
			get
			{
				return ((ICollection<T>)itemlist).IsReadOnly;
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return itemlist.GetEnumerator();
		}

		public List<T> ToList()
		{
			// This returns the internal list itself, so changes made through it bypass AddItem's
			// versioning, naming and sorting.
			return itemlist;
		}

		#region IStateHandling

		#endregion IStateHandling

		#region ICloneable 

		public virtual object Clone()
		{
			LibraryBase<T> new_object = (LibraryBase<T>)this.MemberwiseClone();

			// The clone gets its own list of cloned items. Other fields are shallow copies shared
			// with the source.
			new_object.itemlist = new List<T>();

			foreach (var item in this)
			{
				new_object.itemlist.Add((T)item.Clone());
			}

			return new_object;
		}

		#endregion

		#region Debug

		public override String ToString()
		{
			String result = "";

			////
			//// Dump their names
			foreach (T item in itemlist)
			{
				LibraryItem _item = item as LibraryItem;

				// The cast to object makes sure the item's own ToString override is called.
				result = result + ((object)_item).ToString() + " \n";
			}

			////
			if (String.IsNullOrEmpty(result))
			{
				return "Library empty";
			}

			////
			return result;
		}

		#endregion Debug

		#region NameCreationHelper

		/// <summary>
		/// Helper class to generate unique form names. 
		/// </summary>
		protected static class NameCreationHelper
		{
			private static char SeparatorChar = '_';
			private const int MaxNumberDigits = 6;

			/// <summary>
			/// The static constructor runs these sample calls once, before the helper is first
			/// used. The results are discarded.
			/// </summary>
			static NameCreationHelper()
			{
				////
				//// Simple unit-test 
				///
				List<string> items = new List<string> { "", "qwerty_", "qwerty_1", "qwerty_2", "sasas" };

				String tst_1 = CreateUniqueValue(items, "");
				items.Add(tst_1);
				items.Add(CreateUniqueValue(items, tst_1));

				///
				tst_1 = CreateUniqueValue(items, "assaas_122930309");
				items.Add(tst_1);
				items.Add(CreateUniqueValue(items, tst_1));
			}

			public static string CreateUniqueValue(List<string> items, string startValue)
			{
				int num = 0;
				string resultName;

				while (true)
				{
					// Suffixes are tried in order: the start value itself first, then "_1", "_2"
					// and so on, until the result matches no existing entry. For example,
					// "qwerty_" with "qwerty_" and "qwerty__1" present yields "qwerty__2".
					resultName = num > 0 ? startValue + SeparatorChar + num.ToString() : startValue;

					// The comparison is ordinal and case-sensitive, so names that differ only in
					// case count as distinct.
					if (!items.Exists(x => resultName == x))
					{
						break;
					}

					num = num + 1;
				}

				return resultName;
			}
		}

		#endregion NameCreationHelper

		private enum LibraryItemParameterType
		{
			Name = 0,
			FileName = 1,
		}
	}
}
