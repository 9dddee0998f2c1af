/*
 * Connects a LibraryBase collection to a set of Elegant.Ui controls: a gallery listing the items,
 * buttons to add, copy, delete, reorder, import and export, a name box, a shortcut box and an icon
 * picker. Each control is attached through its property setter, which moves the event handlers
 * from the old control to the new one. LibraryGallerySource holds one gallery entry per visible
 * item. Selecting an entry assigns CurrentItem, whose setter raises BeforeCurrentItemChanged,
 * loads the editors and raises AfterCurrentItemChanged; the button states are then recomputed.
 * Order comes from each item's Parameters.Rating, filtered by VisibleItems and permitted by
 * ActionAllowed.
 */
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Application_Options.LibraryInterface;
using Ralvidor.EEG9.Controls;
using Ralvidor.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Button = Elegant.Ui.Button;
using Control = System.Windows.Forms.Control;

#pragma warning disable CS0219

namespace Ralvidor.EEG9
{
  /// <summary>
  /// Интерфейс библиотеки Library
  /// </summary>
  internal class LibraryInterface<TLibraryItem> where TLibraryItem : LibraryItem, new()
  {
    /// <summary>
    /// Делегат для создания элемента библиотеки по умолчанию
    /// </summary>
    public delegate TLibraryItem CreateDefaultItem();

    #region Interface 

    /// <summary>
    /// These backing fields are written only through their public properties, whose setters attach
    /// and detach handlers and set the starting Enabled state; assigning a field directly would
    /// skip that.
    /// </summary>
    private Button buttonSetAsDefault;
    private Button buttonImport;
    private Button buttonExport;
    /// <summary>
    /// Written only by the private CurrentItem setter, so every change also reloads the editors and
    /// raises both change events.
    /// </summary>
    private TLibraryItem currentItem;
    private Button buttonAdd;
    /// <summary>
    /// Invoked by buttonAdd_Click to build the item that gets added; when it is null, pressing Add
    /// does nothing.
    /// </summary>
    private CreateDefaultItem CreateDefaultItemDelegate;
    private Button buttonCopy;
    private Button buttonDelete;
    private Button buttonMoveDown;
    private Button buttonMoveUp;
    private ImageDropDownGallery galleryIcon;
    /// <summary>
    /// Format string with a single argument; FillGalleryIcon fills that argument with a two-digit
    /// index ("00", "01", …) to build icon resource names.
    /// </summary>
    private string iconPattern;
    /// <summary>
    /// When true, CreateGalleryItem gives each entry the item's CategoryName, or "default" when
    /// that name is null; when false, every entry gets a null category.
    /// </summary>
    public bool CategoriesEnabled;

    /// <summary>
    /// Ссылка на галлерею библиотеки.
    /// </summary>
    private GalleryExt galleryLibrary;
    private Control parentControl;
    private TextBoxShortcutWrapper<TLibraryItem> textBoxShortcut;
    private Elegant.Ui.TextBox textBoxName;

    /// <summary>
    /// Кнопка установки элемента библиотеки по умолчанию
    /// </summary>
    public Button ButtonSetAsDefault
    {
      get
      {
        return this.buttonSetAsDefault;
      }
      // A detached button is re-enabled so it is not left greyed out, and a newly attached one
      // starts disabled until SetButtonSetAsDefaultEnabled computes its real state.
      set
      {
        if (this.buttonSetAsDefault != null)
        {
          this.buttonSetAsDefault.Enabled = true;
        }
        this.buttonSetAsDefault = value;
        if (this.buttonSetAsDefault != null)
        {
          this.buttonSetAsDefault.Enabled = false;
        }
      }
    }

    private void buttonSetAsDefault_Click(object sender, EventArgs e)
    {
      System.Windows.Forms.MessageBox.Show("SATASDEFAULT CLICK");
    }

    /// <summary>
    /// Установка доступности кнопки отдобавлениянастройки по умолчанию в библиотеке.
    /// </summary>
    private void SetButtonSetAsDefaultEnabled()
    {
      // The Contains check keeps the button off when CurrentItem is no longer held by Library.
      // With no button, library or current item, the button is disabled rather than left in its
      // previous state.
      if (ButtonSetAsDefault != null && Library != null && this.CurrentItem != null)
      {
        bool exist = Library.Contains(this.CurrentItem);
        bool allow = ActionAllowed(this.CurrentItem, ActionControlElement.SET_AS_DEFAULT);
        ButtonSetAsDefault.Enabled = exist && allow;
      }
      else if (ButtonSetAsDefault != null)
      {
        ButtonSetAsDefault.Enabled = false;
      }
    }

    /// <summary>
    /// Кнопка  «загрузить»
    /// </summary>
    public Button ButtonImport
    {
      get
      {
        return this.buttonImport;
      }
      // Unlike the Copy, Delete and Move setters, this setter leaves Enabled alone;
      // SetButtonImportEnabled decides it later.
      set
      {
        if (this.buttonImport != null)
        {
          this.buttonImport.Click -= this.buttonImport_Click;
        }
        this.buttonImport = value;
        if (this.buttonImport != null)
        {
          this.buttonImport.Click += this.buttonImport_Click;
        }
      }
    }

    /// <summary>
    /// Reads a packed XML file and appends every item that does not match an existing visible item.
    /// It selects the last item added, or shows one of four error messages: read failure, empty
    /// file, wrong item class, or nothing new.
    /// </summary>
    private void Import(string FileName)
    {
      var packer = LibraryXmlPacker.Load(FileName);
      if (packer != null)
      {
        if (packer.ItemList != null && packer.ItemList.Count > 0)
        {
          // With these rules, an item that differs from an existing one only by name counts as
          // already present. Re-importing the same file therefore adds nothing and ends with the
          // NoNewItems message.
          ItemCompareRules nameControlBits = ItemCompareRules.ExactCompare | ItemCompareRules.ExcludeName;
          GalleryValue<TLibraryItem> lastItem = null;
          foreach (var item in packer.ItemList)
          {
            // The first entry that is not a TLibraryItem aborts the loop with an error. Items
            // accepted before it stay in both Library and the gallery source.
            var lItem = item as TLibraryItem;
            if (lItem != null)
            {
              bool exist = false;
              foreach (TLibraryItem item2 in Library)
              {
                // Hidden items are skipped in the comparison, so an imported item equal to a
                // hidden one is still added.
                if (VisibleItems(item2))
                {
                  // сравнение с точностью до имени
                  bool eq = Library.CompareItems(item, item2, nameControlBits);
                  if (eq)
                  {
                    exist = true;
                    break;
                  }
                }
              }
              if (!exist)
              {
                // Imported items keep the Rating and Status read from the file. AddItemToLibrary
                // and AddItem, by contrast, assign both.
                Library.Add(lItem);
                GalleryValue<TLibraryItem> newItem = CreateGalleryItem(lItem, GalleryValueFlags.Locked);
                this.LibraryGallerySource.Add(newItem);
                lastItem = newItem;
              }
            }
            else
            {
              MBox.Show(Strings.ApplicationOptionsDlg_ImportError_WrongClass_Text, "", SystemIcons.Error);
              return; // терпим фиаско
            }
          }

          // lastItem stays null only when every entry was a duplicate, because a wrong-class entry
          // has already returned.
          if (lastItem == null)
          {
            MBox.Show(Strings.ApplicationOptionsDlg_ImportError_NoNewItems_Text, "", SystemIcons.Error);
          }
          else
          {
            GalleryLibrary.SelectedItem = lastItem;
            GalleryLibrary.EnsureItemVisible(lastItem);
          }
        }
        else
        {
          MBox.Show(Strings.ApplicationOptionsDlg_ImportError_NoItems_Text, "", SystemIcons.Error);
        }
      }
      else
      {
        MBox.Show(Strings.ApplicationOptionsDlg_ImportError_ReadError_Text, "", SystemIcons.Error);
      }
    }

    /// <summary>
    /// Импорт элементов библиотеки из файла.
    /// </summary>
    private void Import()
    {
      // Shows an open dialog that starts in LibraryPackerPath. Import runs only when the user
      // confirms.
      OpenFileDialog dialog = new OpenFileDialog();
      dialog.RestoreDirectory = false;
      dialog.Multiselect = false;
      dialog.Title = Strings.ApplicationOptionsDlg_ImportItems_DialogCaption;
      dialog.InitialDirectory = Config.Data.PathPar.LibraryPackerPath;
      dialog.Filter = Strings.Export_Common_FileExtension_XMLFiles + "(*.xml)|*.xml";
      dialog.FilterIndex = 0;
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        Import(dialog.FileName);
        // Runs after Import, so the folder of the chosen file is stored even when the import
        // reported an error.
        Config.Data.PathPar.__lastLibraryPackerPath = CommonProc.ExtractPath(dialog.FileName, true);
      }
    }

    private void buttonImport_Click(object sender, EventArgs e)
    {
      Import();
    }

    /// <summary>
    /// Установка доступности кнопки <see cref="ButtonImport"/> импорта библиотеки.
    /// </summary>
    private void SetButtonImportEnabled()
    {
      if (ButtonImport != null && Library != null)
      {
        // Passing default(TLibraryItem) asks about the library as a whole. The constructor's
        // default ActionAllowed returns true for a null item, so with that delegate import is
        // enabled whenever Library is set.
        ButtonImport.Enabled = ActionAllowed(default(TLibraryItem), ActionControlElement.IMPORT_ITEMS);
      }
      else if (ButtonImport != null)
      {
        ButtonImport.Enabled = false;
      }
    }

    /// <summary>
    /// Кнопка  «выгрузить»
    /// </summary>
    public Button ButtonExport
    {
      get
      {
        return this.buttonExport;
      }
      set
      {
        if (this.buttonExport != null)
        {
          this.buttonExport.Click -= buttonExport_Click;
        }
        this.buttonExport = value;
        if (this.buttonExport != null)
        {
          this.buttonExport.Click += buttonExport_Click;
        }
      }
    }

    /// <summary>
    /// Производит фактический процесс выгрузки элементов библиотеки.
    /// </summary>
    private void Export(string filename)
    {
      // Builds a packer holding only the items that pass VisibleItems, in Library enumeration
      // order. The user sees a message only when Save returns false.
      LibraryXmlPacker xml = new LibraryXmlPacker();

      xml.ItemList = new List<LibraryItem>();
      foreach (TLibraryItem item in this.Library)
      {
        if (VisibleItems(item))
        {
          xml.ItemList.Add(item);
        }
      }
      if (!LibraryXmlPacker.Save(xml, filename))
      {
        MBox.Show(Strings.ApplicationOptionsDlg_ExportError_WriteError_Text, "", SystemIcons.Error);
      }
    }

    /// <summary>
    /// Выгрузка элементов библиотеки в файл.
    /// </summary>
    private void Export()
    {
      SaveFileDialog dialog = new SaveFileDialog();
      dialog.Title = Strings.ApplicationOptionsDlg_ExportItems_DialogCaption;
      dialog.InitialDirectory = Config.Data.PathPar.LibraryPackerPath;
      dialog.Filter = Strings.Export_Common_FileExtension_XMLFiles + "(*.xml)|*.xml";
      dialog.FilterIndex = 0;
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        Export(dialog.FileName);
        // As with import, the chosen file's folder is stored after the export attempt, whether or
        // not the write succeeded.
        Config.Data.PathPar.__lastLibraryPackerPath = CommonProc.ExtractPath(dialog.FileName, true);
      }
    }

    private void buttonExport_Click(object sender, EventArgs e)
    {
      Export();
    }

    /// <summary>
    /// Установка доступности кнопки <see cref="ButtonExport"/> экспорта библиотеки.    
    /// </summary>
    private void SetButtonExportEnabled()
    {
      if (ButtonExport != null && Library != null && LibraryGallerySource != null)
      {
        // Besides permission, export needs at least one entry in the gallery source, so an empty
        // or fully filtered library cannot be exported.
        ButtonExport.Enabled = LibraryGallerySource.Count > 0 && ActionAllowed(default(TLibraryItem), ActionControlElement.EXPORT_ITEMS);
      }
      else if (ButtonExport != null)
      {
        ButtonExport.Enabled = false;
      }
    }

    /// <summary>
    /// Ссылка на библиотеку
    /// </summary>
    public LibraryBase<TLibraryItem> Library { get; set; }

    /// <summary>
    /// <see cref="Func{TLibraryItem,Bool}"/> Фильтр - какие <see cref="LibraryInterface{TLibraryItem}.Library"/> отображать в <see cref="LibraryInterface{TLibraryItem}.GalleryLibrary"/> GalleryLibrary
    /// </summary>
    public Func<TLibraryItem, bool> VisibleItems { set; get; }

    /// <summary>
    /// <see cref="Func{TLibraryItem, ActionControlElement, Bool}"/> - Фильтр, какие действия разрешены пользователю
    /// </summary>
    public Func<TLibraryItem, ActionControlElement, bool> ActionAllowed { set; get; }

    /// <summary>
    /// <see cref="Func{TCustomItem,GalleryValueFlags}"/> получение флагов значка в галлерее библиотеки.
    /// </summary>
    public Func<TLibraryItem, GalleryValueFlags> GetGalleryValueFlags { set; get; }

    /// <summary>
    /// Data source of GalleryIcon. FillGalleryIcon fills it with one IconGalleryValue per icon
    /// resource it finds. The CurrentItem setter searches it by Key to preselect the icon of the
    /// item being shown.
    /// </summary>
    private BindingList<IconGalleryValue> IconGallerySource = new BindingList<IconGalleryValue>() { AllowEdit = true, AllowNew = true, AllowRemove = true };

    /// <summary>
    /// размер <see cref="Ralvidor.CommonData.LibraryItem"/>.Thumbnail
    /// </summary>
    public LibraryItemThumbnailSizeMode ThumbnailSizeMode = LibraryItemThumbnailSizeMode.Exact;

    #endregion

    #region Private Fields

    /// <summary>
    /// Источник для <see cref="LibraryInterface{TLibraryItem}.GalleryLibrary"/> GalleryLibrary, в какую попадают элементы Library.
    /// </summary>
    private BindingList<GalleryValue<TLibraryItem>> LibraryGallerySource = new BindingList<GalleryValue<TLibraryItem>>() { AllowEdit = true, AllowNew = true, AllowRemove = true, RaiseListChangedEvents = true };

    /// <summary>
    /// Класс для управления ошибки имени элемента библиотеки (двойное имя)
    /// </summary>
    private ErrorProviderController nameErrorProvider = new ErrorProviderController() { ErrorTip = Strings.ApplicationOptionsDlg_ItemAlreadyExist };

    #endregion

    #region Constructor

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="defItem">Делегат - создание объекта типа <see cref="LibraryInterface{TLibraryItem}.TLibraryItem"/> по умолчанию </param>
    public LibraryInterface(CreateDefaultItem defItem)
    {
      // Both delegates assigned below are defaults; the caller can replace VisibleItems and
      // ActionAllowed through their properties after construction.
      CreateDefaultItemDelegate = defItem;

      // по умолчанию, отображать все элементы библиотеки.
      VisibleItems = (x) =>
        {
          return true;
        };

      // по умолчанию, разрешать всё и для всех
      ActionAllowed = (TLibraryItem item, ActionControlElement action) =>
        {
          // With no item every action is permitted. With an item, removing, renaming and adding are
          // always permitted; every other action is refused for service items.
          if (item == null)
          {
            return true;
          }
          switch (action)
          {
            case ActionControlElement.REMOVE_ITEM:
            case ActionControlElement.RENAME_ITEM:
            case ActionControlElement.ADD_ITEM:
              break;
            default:
              return !item.IsService;
          }
          // item!=null case
          return true;
        };
    }

    /// <summary>
    /// Сообщить всем подписчикам о событии <see cref="LibraryInterface{TLibraryItem}.BeforeCurrentItemChanged"/> BeforeCurrentItemChanged
    /// </summary>
    public void FireBeforeCurrentItemChanged()
    {
      // Raises only the "before" event and leaves the selection alone. Handlers added by Bind then
      // copy their controls' values into CurrentItem. buttonCopy_Click calls this so the clone
      // includes edits not yet written back.
      if (BeforeCurrentItemChanged != null)
      {
        BeforeCurrentItemChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Заполнить галлерею иконок <see cref="LibraryInterface{TLibraryItem}.GalleryIcon"/> GalleryIcon.
    /// </summary>
    public void PopulateIconsGallery()
    {
      FillGalleryIcon();
    }

    /// <summary>
    /// Обновить состояние основных элементов <see cref="LibraryInterface{TLibraryItem}.Library"/> Library.
    /// </summary>
    /// <param name="SelectItem">Сссылка на выбранный элемент. Если равно <see langword="null"/> - то выбор не меняется.</param>
    /// <param name="PopulateGalleryEnabled">Заполнить галерею библиотеки из объекта библиотеки <see cref="LibraryInterface{TLibraryItem}.Library"/> Library.</param>
    /// <param name="SelectAnyValidItem">Если не удалось найти <paramref name="SelectItem"/>, то выбрать любой подходящий элемент.</param>
    /// <param name="DefaultItemCompactFileName">Имя файла компактного описания элемента библиотеки, который нужно сделать текущим по умолчанию.</param>
    public void UpdateMainGalleryEnvironment(LibraryItem SelectItem, bool PopulateGalleryEnabled = true, bool SelectAnyValidItem = false, string DefaultItemCompactFileName = null)
    {
      // With PopulateGalleryEnabled false, only the eight button states are refreshed. The same
      // eight calls run in galleryLibrary_SelectedItemChanged.
      if (PopulateGalleryEnabled)
      {
        PopulateGalleryLibrary(SelectItem, SelectAnyValidItem, DefaultItemCompactFileName);
      }
      SetButtonMoveUpEnabled();
      SetButtonMoveDownEnabled();
      SetButtonDeleteEnabled();
      SetButtonAddEnabled();
      SetButtonCopyEnabled();
      SetButtonSetAsDefaultEnabled();
      SetButtonExportEnabled();
      SetButtonImportEnabled();
    }

    /// <summary>
    /// Добавить элемент библиотеки
    /// </summary>
    /// <param name="item">Ссылка на элемент библиотеки</param>
    public void AddItemToLibrary(TLibraryItem item)
    {
      // The new rating is one above the highest existing rating. For example, ratings 3, 7 and 5
      // give 8, and an empty library gives 1. Existing items keep their ratings.
      int rating = 1;
      foreach (TLibraryItem item2 in Library)
      {
        if (item2.Parameters.Rating >= rating)
        {
          rating = item2.Parameters.Rating + 1;
        }
      }
      // The item is marked Modified and New and appended to the end of the gallery source. This
      // happens without consulting VisibleItems, and the new entry is selected.
      item.Parameters.Status = LibraryItemStatus.Modified | LibraryItemStatus.New;
      item.Parameters.Rating = rating;
      Library.Add(item);
      GalleryValue<TLibraryItem> value = CreateGalleryItem(item, GalleryValueFlags.Locked);
      LibraryGallerySource.Add(value);
      GalleryLibrary.SelectedItem = value;
    }

    /// <summary>
    /// Очистить библиотеку.
    /// </summary>
    public void ClearLibrary()
    {
      // Both lists are emptied together so no gallery entry outlives its library item. The method
      // does not itself reset CurrentItem or the button states.
      this.Library.Clear();
      this.LibraryGallerySource.Clear();
    }

    /// <summary>
    /// Текущий элемент.
    /// </summary>
    public TLibraryItem CurrentItem
    {
      get
      {
        return this.currentItem;
      }
      // BeforeCurrentItemChanged fires while the field still holds the outgoing item, and
      // AfterCurrentItemChanged fires once it holds the incoming one. Bind depends on this order
      // to save into the old item and load from the new one. There is no equality check, so
      // assigning the same item again repeats both events and the reload.
      private set
      {
        if (BeforeCurrentItemChanged != null)
        {
          BeforeCurrentItemChanged(this, EventArgs.Empty);
        }
        this.currentItem = value;
        if (AfterCurrentItemChanged != null)
        {
          AfterCurrentItemChanged(this, EventArgs.Empty);
        }

        // установка всех контролов
        if (this.currentItem != null)
        {
          if (this.TextBoxName != null)
          {
            // TextChanged is detached while the name is loaded. Otherwise textBoxName_TextChanged
            // would run its duplicate check and write the loaded text back into the item.
            this.TextBoxName.TextChanged -= textBoxName_TextChanged;
            if (!String.IsNullOrEmpty(this.currentItem.Parameters.Name))
            {
              this.TextBoxName.Text = this.currentItem.Parameters.Name;
            }
            else
            {
              this.TextBoxName.Text = "";
            }
            this.TextBoxName.Enabled = this.ActionAllowed(this.currentItem, ActionControlElement.CHANGE_NAME);
            this.TextBoxName.TextChanged += textBoxName_TextChanged;
          }
          if (this.TextBoxShortcut != null)
          {
            // No handler needs detaching here, because the shortcut box reacts to KeyDown and
            // KeyPress, not to text changes.
            this.TextBoxShortcut.TextBox.Text = (this.currentItem.Parameters.ShortCut).ToTextRepresentation();
            this.TextBoxShortcut.TextBox.Enabled = this.ActionAllowed(this.currentItem, ActionControlElement.CHANGE_SHORTCUT);
          }
          if (this.GalleryIcon != null)
          {
            // The lookup key comes from GetThumbnailID with ThumbnailSizeMode, the same mode
            // CreateGalleryItem uses. Changing one without the other makes icons stop matching.
            string ThumbID = this.currentItem.Parameters.Thumbnail.GetThumbnailID(this.ThumbnailSizeMode);
            IconGalleryValue selectedItem = this.IconGallerySource.FirstOrDefault(x => x.Key == ThumbID);

            // The icon handler is detached so this programmatic selection does not write Thumbnail
            // back into the item through galleryIcon_SelectedItemChanged.
            this.GalleryIcon.SelectedItemChanged -= this.galleryIcon_SelectedItemChanged;
            if (selectedItem != null)
            {
              this.GalleryIcon.SelectedIsNullImage = null;
              this.GalleryIcon.SelectedItem = selectedItem;
            }
            else
            {
              // When the thumbnail matches none of the pattern icons, the image is loaded from
              // resources by the Thumbnail string itself. It is shown through SelectedIsNullImage
              // with no gallery selection, and an empty Thumbnail leaves that image null.
              Image image = null;
              if (!string.IsNullOrEmpty(this.currentItem.Parameters.Thumbnail))
              {
                image = Properties.Resources.ResourceManager.GetObject(this.currentItem.Parameters.Thumbnail) as Image;
              }

              this.GalleryIcon.SelectedIsNullImage = image;
              this.GalleryIcon.SelectedItem = null;
            }
            this.GalleryIcon.Enabled = this.ActionAllowed(this.currentItem, ActionControlElement.CHANGE_ICON);
            this.GalleryIcon.SelectedItemChanged += this.galleryIcon_SelectedItemChanged;
          }
        }
        else
        {
          // очистка контролов
          if (this.TextBoxName != null)
          {
            // With no current item, every editor is emptied and disabled. Handlers are detached
            // during the change for the same reasons as above.
            this.TextBoxName.TextChanged -= textBoxName_TextChanged;
            this.TextBoxName.Text = "";
            this.TextBoxName.Enabled = false;
            this.TextBoxName.TextChanged += textBoxName_TextChanged;
          }
          if (this.TextBoxShortcut != null)
          {
            this.TextBoxShortcut.TextBox.Text = "";
            this.TextBoxShortcut.TextBox.Enabled = false;
          }
          if (this.GalleryIcon != null)
          {
            this.GalleryIcon.SelectedItemChanged -= this.galleryIcon_SelectedItemChanged; // блокировка события
            this.GalleryIcon.SelectedItem = null;
            this.GalleryIcon.Enabled = false;
            this.GalleryIcon.SelectedItemChanged += this.galleryIcon_SelectedItemChanged; // разблокировка события
          }
        }
      }
    }

    /// <summary>
    /// Дополнительная привязка некоторого контрола к элементу библиотеки.
    /// </summary>
    /// <typeparam name="TControl"></typeparam>
    /// <param name="control">контрол</param>
    /// <param name="setControlProperty">(TControl, LibraryInterface&lt;TLibraryItem&gt;.TLibraryItem) - Делегат установки значения контрола из элемента библиотеки</param>
    /// <param name="resetControlProperty">(TControl) - Делегат установки контрола в сброшенное состояние.</param>
    /// <param name="setLibItemProperty">(TControl, TLibraryItem) - Делегат, устанавливающий значение в элемент библиотеки из контрола</param>
    /// <param name="setLibItemEnabled">(TControl, TLibraryItem) - Делегат, устанавливающий состояние видимости контрола. Функция не обязательна, в этом случае свойство <see cref="Control.Enabled"/> будет определяться: <see langword="false"/> - если библиотека пуста или выбранный элемент равен <see langword="null"/></param>
    public void Bind<TControl>(TControl control, Action<TControl, TLibraryItem> setControlProperty, Action<TControl> resetControlProperty, Action<TControl, TLibraryItem> setLibItemProperty, Action<TControl, TLibraryItem> setLibItemEnabled = null) where TControl : Elegant.Ui.Control
    {
      // Each call adds two more handlers: the "before" handler writes the control into the
      // outgoing item, and the "after" handler loads the incoming one. Binding the same control
      // twice runs both actions twice per change.
      this.BeforeCurrentItemChanged += (a, b) =>
        {
          if (this.CurrentItem != null)
          {
            setLibItemProperty(control, this.CurrentItem);
          }
        };
      this.AfterCurrentItemChanged += (a, b) =>
        {
          if (this.CurrentItem != null)
          {
            setControlProperty(control, this.CurrentItem);
          }
          else
          {
            resetControlProperty(control);
          }

          // Without setLibItemEnabled, the control is enabled exactly when there is a current
          // item. With it, that delegate alone decides and also receives a null item.
          if (setLibItemEnabled != null)
          {
            setLibItemEnabled(control, this.CurrentItem);
          }
          else
          {
            control.Enabled = this.CurrentItem != null;
          }
        };
      // The control stays disabled until the first AfterCurrentItemChanged after binding.
      control.Enabled = false;
    }

    /// <summary>
    /// Событие, вызываемое, когда текущий элемент библиотеки возможно быдет изменен.
    /// </summary>
    public event EventHandler BeforeCurrentItemChanged;

    /// <summary>
    /// Событие, вызываемое, когда текущий элемент библиотеки изменен.
    /// </summary>
    public event EventHandler AfterCurrentItemChanged;

    #endregion

    #region Add

    /// <summary>
    /// Кнопка добавления элемента
    /// </summary>
    public Button ButtonAdd
    {
      get
      {
        return this.buttonAdd;
      }
      set
      {
        if (this.buttonAdd != null)
        {
          this.buttonAdd.Click -= buttonAdd_Click;
        }
        this.buttonAdd = value;
        if (this.buttonAdd != null)
        {
          this.buttonAdd.Click += buttonAdd_Click;
        }
      }
    }

    /// <summary>
    /// Добавить элемент библиотеки
    /// </summary>
    /// <param name="item">Элемент библиотеки</param>
    /// <seealso cref="GalleryLibrary"/> - Галерея библиотеки.
    public void AddItem(TLibraryItem item)
    {
      // With a selection, the new item goes directly after CurrentItem. Without one, it goes after
      // the highest-rated item and is appended to the end of the gallery.
      if (GalleryLibrary.SelectedItem != null)
      {
        // If the gallery refuses to change the current item, nothing is added and the caller's
        // item is left untouched.
        if (!GalleryLibrary.AskCanChangeCurrentItem())
        {
          return;
        }
        // The new item takes the slot after the current one, and every item at or above that
        // rating moves up by one. For example, with current 4 and others 5 and 6, the new item
        // gets 5 and the others become 6 and 7. The shift runs before Library.Add so the new item
        // is not shifted.
        item.Parameters.Rating = CurrentItem.Parameters.Rating + 1;
        foreach (TLibraryItem item2 in Library)
        {
          if (item2.Parameters.Rating >= item.Parameters.Rating)
          {
            item2.Parameters.Rating++;
          }
        }
        Library.Add(item);
        // Inserting at the selected entry's index plus one keeps the gallery order in step with
        // the new ratings.
        var index = LibraryGallerySource.IndexOf((GalleryValue<TLibraryItem>)GalleryLibrary.SelectedItem);
        GalleryValue<TLibraryItem> item3 = CreateGalleryItem(item, GalleryValueFlags.Locked);
        LibraryGallerySource.Insert(index + 1, item3);
        GalleryLibrary.SelectedItem = item3;
        GalleryLibrary.EnsureItemVisible(item3);
      }
      else
      {
        // Here the rating is the larger of 1 and the highest rating, plus one. Ratings 3 and 7
        // give 8, and an empty library gives 2.
        int rating = 1;
        foreach (TLibraryItem item2 in Library)
        {
          if (item2.Parameters.Rating > rating)
          {
            rating = item2.Parameters.Rating;
          }
        }
        item.Parameters.Rating = rating + 1;
        Library.Add(item);
        GalleryValue<TLibraryItem> item3 = CreateGalleryItem(item, GalleryValueFlags.Locked);
        LibraryGallerySource.Add(item3);
        GalleryLibrary.SelectedItem = item3;
        GalleryLibrary.EnsureItemVisible(item3);
      }
      GalleryExt.SetGalleryItemWidth(GalleryLibrary);
    }

    /// <summary>
    /// Нажатие кнопки «добавить» элемент библиотеки.
    /// </summary>
    private void buttonAdd_Click(object sender, EventArgs e)
    {
      if (CreateDefaultItemDelegate == null)
      {
        return;
      }
      // A fresh default item is created on every press, so repeated presses add separate items.
      TLibraryItem defaultItem = CreateDefaultItemDelegate();
      AddItem(defaultItem);
    }

    /// <summary>
    /// Установка доступности кнопки <see cref="ButtonAdd"/> добавлениянастройки в библиотеку.
    /// </summary>
    private void SetButtonAddEnabled()
    {
      if (ButtonAdd != null && Library != null)
      {
        // CurrentItem may be null here. The default ActionAllowed permits ADD_ITEM in every case.
        ButtonAdd.Enabled = ActionAllowed(CurrentItem, ActionControlElement.ADD_ITEM);
      }
      else if (ButtonAdd != null)
      {
        ButtonAdd.Enabled = false;
      }
    }

    #endregion

    #region Copy

    /// <summary>
    /// Кнопка  «добавить копию»
    /// </summary>
    public Button ButtonCopy
    {
      get
      {
        return this.buttonCopy;
      }
      set
      {
        // A detached button is re-enabled and loses its Click handler; the new one starts disabled
        // until SetButtonCopyEnabled runs.
        if (this.buttonCopy != null)
        {
          this.buttonCopy.Click -= buttonCopy_Click;
          this.buttonCopy.Enabled = true;
        }
        this.buttonCopy = value;
        if (this.buttonCopy != null)
        {
          this.buttonCopy.Click += buttonCopy_Click;
          this.buttonCopy.Enabled = false;
        }
      }
    }


    /// <summary>
    /// нажати кнопки «добавить копияю».
    /// </summary>
    private void buttonCopy_Click(object sender, EventArgs e)
    {
      // The steps run in a fixed order: confirm the selection may change, flush bound controls
      // into the source, clone, renumber ratings, add to Library, insert the gallery entry, then
      // copy dependent files.
      if (!GalleryLibrary.AskCanChangeCurrentItem())
      {
        return;
      }
      this.FireBeforeCurrentItemChanged();
      var item = this.CurrentItem;
      // The copy starts without a compact file name, so CompareLibraryItems matches it by name
      // until one is assigned.
      var newItem = item.Clone() as TLibraryItem;
      newItem.Parameters.CompactFileName = "";
      bool existsCurrentServiceItem = true;
      // When a service item with the "current" service ID is copied, the search below checks
      // whether another non-"current" item already has the same name; the copy's name is made
      // unique only when such an item exists or when the copied item is not that service item.
      if (newItem.IsService && newItem.Parameters.ServiceID == "current")
      {
        // This check must run before ServiceID is cleared below, because it reads the service ID
        // copied from the source.
        existsCurrentServiceItem = false;
        foreach (TLibraryItem item2 in Library)
        {
          if ((item2 != newItem) && item2.Parameters.ServiceID != "current")
          {
            if (item2.Parameters.Name == newItem.Parameters.Name)
            {
              existsCurrentServiceItem = true;
              break;
            }
          }
        }
      }
      // After this the copy is an ordinary item: no service ID and Priority -1.
      newItem.Parameters.ServiceID = null;
      newItem.Parameters.Priority = -1;
      // The copy is placed right after its source, and items at or above that rating shift up by
      // one. For example, a source at 4 with others at 5 and 6 gives a copy at 5 and moves the
      // others to 6 and 7.
      newItem.Parameters.Rating = item.Parameters.Rating + 1;
      foreach (TLibraryItem item2 in Library)
      {
        if (item2.Parameters.Rating >= newItem.Parameters.Rating)
        {
          item2.Parameters.Rating++;
        }
      }
      newItem.Parameters.Status = LibraryItemStatus.Modified | LibraryItemStatus.New;
      // AffectCurrentDefault is added only when existsCurrentServiceItem is true; the other two
      // flags are always passed.
      AddItemFlags flags = AddItemFlags.AffectImpActive | AddItemFlags.AffectCurrService;
      if (existsCurrentServiceItem)
      {
        flags |= AddItemFlags.AffectCurrentDefault;
      }
      Library.AddItem(newItem, flags);
      // The index comes from GalleryLibrary.Items rather than LibraryGallerySource. Inserting at
      // index plus one shows the copy directly after its source.
      var index = this.GalleryLibrary.Items.IndexOf(this.GalleryLibrary.SelectedItem);
      GalleryValue<TLibraryItem> item3 = CreateGalleryItem(newItem, GalleryValueFlags.Locked);
      LibraryGallerySource.Insert(index + 1, item3);
      GalleryLibrary.SelectedItem = item3;
      GalleryLibrary.EnsureItemVisible(item3);
      GalleryExt.SetGalleryItemWidth(GalleryLibrary);

      // копирование зависимых файлов из item
      newItem.CloneDependentFiles(item);

      // The shortcut is not inherited: when a shortcut box is attached, the copy's shortcut is
      // reset and the box shows CommonStrings.None.
      if (TextBoxShortcut != null)
      {
        this.TextBoxShortcut.TextBox.Text = CommonStrings.None;
        newItem.Parameters.ShortCut = default(ShortCutStruct);
      }
    }

    /// <summary>
    /// Установка состояния доступности кнопки <see cref="ButtonCopy"/> добавления копии.
    /// </summary>
    private void SetButtonCopyEnabled()
    {
      if (ButtonCopy != null && Library != null && CurrentItem != null)
      {
        // Copying needs the current item to be in Library and CREATE_ITEM_COPY to be allowed. The
        // default ActionAllowed refuses this for service items.
        bool en = Library.Contains(CurrentItem);
        bool allow = ActionAllowed(CurrentItem, ActionControlElement.CREATE_ITEM_COPY);
        ButtonCopy.Enabled = en && allow;
      }
      else if (ButtonCopy != null)
      {
        ButtonCopy.Enabled = false;
      }
    }

    #endregion

    #region Remove

    /// <summary>
    /// Кнопка  «удалить копию»
    /// </summary>
    public Button ButtonDelete
    {
      get
      {
        return this.buttonDelete;
      }
      set
      {
        // отписка
        if (this.buttonDelete != null)
        {
          this.buttonDelete.Click -= buttonDelete_Click;
          // A detached button is re-enabled and loses its handler; the new one starts disabled
          // until SetButtonDeleteEnabled runs.
          this.buttonDelete.Enabled = true;
        }
        this.buttonDelete = value;

        // подписка
        if (this.buttonDelete != null)
        {
          this.buttonDelete.Click += buttonDelete_Click;
          this.buttonDelete.Enabled = false;
        }
      }
    }

    /// <summary>
    /// Обработка нажатия кнопки «удалить копию».
    /// </summary>
    private void buttonDelete_Click(object sender, EventArgs e)
    {
      // ссылка на item будет обнуляться в AfterCurrentItemChanged
      if (CurrentItem != null)
      {
        // The item leaves Library first, then its shortcut is released through RemoveDelegate. The
        // stored shortcut is reset to Keys.None only when that call returns true.
        Library.Remove(CurrentItem);
        if (TextBoxShortcut != null && TextBoxShortcut.RemoveDelegate(CurrentItem.Parameters.ShortCut, this))
        {
          CurrentItem.Parameters.ShortCut = new ShortCutStruct(new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.None));
        }
        // The index is read before the rebuild, while the source still holds the old entries. It
        // is then used to pick the entry that slides into the deleted one's place.
        var selectedIndex = LibraryGallerySource.IndexOf((GalleryValue<TLibraryItem>)GalleryLibrary.SelectedItem);
        // Passing null makes the rebuild try to reselect by the deleted entry's compact file name.
        // That normally finds nothing, so the index logic below decides the selection.
        PopulateGalleryLibrary(null, false); // элемент уже удалён
        if (LibraryGallerySource.Count == 0)
        {
          GalleryLibrary.SelectedItem = null;
        }
        else
        {
          // Suppose five entries exist. Deleting index 4 leaves a count of 4, which is not greater
          // than 4, so index 3 (the new last entry) is selected. Deleting index 1 selects the
          // entry that was at index 2.
          if (LibraryGallerySource.Count <= selectedIndex)
          {
            GalleryLibrary.SelectedItem = LibraryGallerySource[LibraryGallerySource.Count - 1]; // последний элемент
          }
          else
          {
            GalleryLibrary.SelectedItem = LibraryGallerySource[selectedIndex]; //берём элемент по индексу
          }
        }
        GalleryLibrary.EnsureItemVisible(GalleryLibrary.SelectedItem);
      }
    }

    /// <summary>
    /// Установка доступности кнопки <see cref="ButtonDelete"/> удаления настройки из библиотеки.
    /// </summary>
    private void SetButtonDeleteEnabled()
    {
      if (ButtonDelete != null && Library != null && CurrentItem != null)
      {
        ButtonDelete.Enabled = Library.Contains(CurrentItem) && ActionAllowed(CurrentItem, ActionControlElement.REMOVE_ITEM);
      }
      else if (ButtonDelete != null)
      {
        ButtonDelete.Enabled = false;
      }
    }
    #endregion

    #region Down

    /// <summary>
    /// Кнопка  «вниз»
    /// </summary>
    public Button ButtonMoveDown
    {
      get
      {
        return this.buttonMoveDown;
      }
      set
      {
        if (this.buttonMoveDown != null)
        {
          this.buttonMoveDown.Click -= buttonMoveDown_Click;
          this.buttonMoveDown.Enabled = true;
        }
        this.buttonMoveDown = value;
        if (this.buttonMoveDown != null)
        {
          this.buttonMoveDown.Click += buttonMoveDown_Click;
          this.buttonMoveDown.Enabled = false;
        }
      }
    }

    /// <summary>
    /// Перемещение элемента библиотеки вниз.
    /// </summary>
    /// <param name="item">Ссылка на элемент библиотеки.</param>
    private bool MoveDown(TLibraryItem item)
    {
      // The target is the visible item with the smallest rating above the item's own. With current
      // 3, visible 5 and 8, and a hidden 4, the target is 5.
      TLibraryItem targetItem = null;
      foreach (TLibraryItem item2 in this.Library)
      {
        if (targetItem == null)
        {
          if ((item2.Parameters.Rating > item.Parameters.Rating)
              && this.VisibleItems(item2)
          )
          {
            targetItem = item2;
          }
        }
        else
        {
          if (item2.Parameters.Rating > item.Parameters.Rating
              && item2.Parameters.Rating < targetItem.Parameters.Rating
              && this.VisibleItems(item2)
              )
          {
            targetItem = item2;
          }
        }
      }

      // добиваем.
      if (targetItem != null)
      {
        // Only the two ratings are swapped, and UpdateItemListOrder re-sorts Library. In the
        // example the current item becomes 5 and the target 3; the hidden item at 4 keeps its
        // place between them. Returns false when nothing visible lies below.
        var targetRating = targetItem.Parameters.Rating;
        targetItem.Parameters.Rating = item.Parameters.Rating;
        item.Parameters.Rating = targetRating;
        this.Library.UpdateItemListOrder();
        return true;
      }
      return false;
    }

    private void buttonMoveDown_Click(object sender, EventArgs e)
    {
      if (this.CurrentItem != null)
      {
        if (this.MoveDown(this.CurrentItem))
        {
          // The gallery is rebuilt to show the new order, then CurrentItem is reselected by
          // reference and the two move buttons are refreshed.
          this.PopulateGalleryLibrary(this.CurrentItem, false);
          this.SetButtonMoveUpEnabled();
          this.SetButtonMoveDownEnabled();
          this.GalleryLibrary.EnsureItemVisible(this.GalleryLibrary.SelectedItem);
        }
      }
    }

    /// <summary>
    /// Установка состояния доступности кнопки <see cref="ButtonMoveDown"/> перемещения вниз, т.е. кнопку перемещения вниз
    /// нужно заблокировать, если это последний элемент.
    /// </summary>
    private void SetButtonMoveDownEnabled()
    {
      if (ButtonMoveDown != null && Library != null && CurrentItem != null)
      {
        // Moving down is possible when any visible item has a higher rating. The current item
        // never counts, because its rating is not higher than itself.
        bool canMove = false;
        bool en = Library.Contains(CurrentItem);
        for (int i = 0; i < Library.Count; i++)
        {
          TLibraryItem item = Library.GetItem(i);
          if (VisibleItems(item) && (item.Parameters.Rating > CurrentItem.Parameters.Rating))
          {
            canMove = true;
          }
        }
        ButtonMoveDown.Enabled = canMove && en && ActionAllowed(CurrentItem, ActionControlElement.MOVE_ITEM_DOWN);
      }
      else if (ButtonMoveDown != null)
      {
        ButtonMoveDown.Enabled = false;
      }
    }
    #endregion

    #region Up

    /// <summary>
    /// Кнопка  «вверх»
    /// </summary>
    public Button ButtonMoveUp
    {
      get
      {
        return this.buttonMoveUp;
      }
      set
      {
        if (this.buttonMoveUp != null)
        {
          this.buttonMoveUp.Click -= buttonMoveUp_Click;
          this.buttonMoveUp.Enabled = true;
        }
        this.buttonMoveUp = value;
        if (this.buttonMoveUp != null)
        {
          this.buttonMoveUp.Click += buttonMoveUp_Click;
          this.buttonMoveUp.Enabled = false;
        }
      }
    }

    /// <summary>
    /// Перемещение текущего элемента вверх.
    /// </summary>
    /// <param name="item">Ссылка на элемент библиотеки</param>
    private bool MoveUp(TLibraryItem item)
    {
      // This mirrors MoveDown: the target is the visible item with the largest rating below the
      // item's own. With current 6 and visible 2 and 4, the target is 4, and after the swap the
      // current item holds 4.
      TLibraryItem targetItem = null;
      foreach (TLibraryItem item2 in this.Library)
      {
        if (targetItem == null)
        {
          if (item2.Parameters.Rating < item.Parameters.Rating
              && this.VisibleItems(item2)
              )
          {
            targetItem = item2;
          }
        }
        else
        {
          if (item2.Parameters.Rating < item.Parameters.Rating
              && item2.Parameters.Rating > targetItem.Parameters.Rating
              && this.VisibleItems(item2)
              )
          {
            targetItem = item2;
          }
        }
      }

      // добиваем.
      if (targetItem != null)
      {
        var targetRating = targetItem.Parameters.Rating;
        targetItem.Parameters.Rating = item.Parameters.Rating;
        item.Parameters.Rating = targetRating;
        this.Library.UpdateItemListOrder();
        return true;
      }
      return false;
    }

    private void buttonMoveUp_Click(object sender, EventArgs e)
    {
      if (this.CurrentItem != null)
      {
        if (this.MoveUp(this.CurrentItem))
        {
          // As with moving down, the gallery is rebuilt and the moved item reselected so the new
          // order and selection show immediately.
          this.PopulateGalleryLibrary(this.CurrentItem, false);
          this.SetButtonMoveUpEnabled();
          this.SetButtonMoveDownEnabled();
          this.GalleryLibrary.EnsureItemVisible(this.GalleryLibrary.SelectedItem);
        }
      }
    }

    /// <summary>
    /// Установка состояния доступности кнопки <see cref="ButtonMoveUp"/> перемещения вверх, т.е. кнопку перемещения вверх
    /// нужно заблокировать, если это первый элемент.
    /// </summary>
    private void SetButtonMoveUpEnabled()
    {
      if (ButtonMoveUp != null && Library != null && CurrentItem != null)
      {
        // Moving up is possible when any visible item has a lower rating than the current one.
        var canMove = false;
        bool en = Library.Contains(CurrentItem);
        for (int i = 0; i < Library.Count; i++)
        {
          TLibraryItem item = Library.GetItem(i);
          if (VisibleItems(item) && (item.Parameters.Rating < CurrentItem.Parameters.Rating))
          {
            canMove = true;
          }
        }
        ButtonMoveUp.Enabled = canMove && en && ActionAllowed(CurrentItem, ActionControlElement.MOVE_ITEM_UP);
      }
      else if (ButtonMoveUp != null)
      {
        ButtonMoveUp.Enabled = false;
      }
    }
    #endregion

    #region Icon

    /// <summary>
    /// Заполнение галерей.   
    /// </summary>
    private void FillGalleryIcon()
    {
      // Nothing happens until both GalleryIcon and IconPattern are set. Setting IconPattern first
      // therefore needs a later PopulateIconsGallery call.
      if (GalleryIcon != null && IconPattern != null)
      {
        IconGallerySource.Populate(() =>
        {
          // Формировать иконки используя шаблон
          string pattern = iconPattern;
          string iconstring = String.Format(pattern, "00");
          Image image = Properties.Resources.ResourceManager.GetObject(iconstring) as Image;
          // Indexes "00" through "09" are always tried, and gaps among them are skipped. From "10"
          // on, probing continues only while each next resource exists and stops at the first
          // missing one. If "03" and "11" are missing, "12" is never reached.
          for (int i = 1; i < 10 || image != null; i++)
          {
            if (image != null)
            {
              IconGallerySource.Add(new IconGalleryValue(iconstring, image));
            }
            iconstring = String.Format(pattern, i.ToString("d2"));
            image = Properties.Resources.ResourceManager.GetObject(iconstring) as Image;
          }
        }, true);
      }
    }

    /// <summary>
    /// Галерея иконок
    /// </summary>
    public ImageDropDownGallery GalleryIcon
    {
      get
      {
        return this.galleryIcon;
      }
      set
      {
        // отписка
        if (this.galleryIcon != null)
        {
          this.galleryIcon.SelectedItemChanged -= this.galleryIcon_SelectedItemChanged;
          this.galleryIcon.Enabled = true;
          // The detached gallery is cut loose from IconGallerySource; only the attached gallery
          // shows it.
          this.galleryIcon.DataSource = null;
        }
        this.galleryIcon = value;
        // подписка
        if (this.galleryIcon != null)
        {
          this.galleryIcon.SelectedItemChanged += this.galleryIcon_SelectedItemChanged;
          this.galleryIcon.Enabled = false;
          this.galleryIcon.DataSource = IconGallerySource;
        }
      }
    }

    private void galleryIcon_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
    {
      // Обработка изменения иконки.
      var item = this.GalleryIcon.SelectedItem as IconGalleryValue;
      // An icon is applied only when a library entry is selected. The key is stored as the item's
      // Thumbnail, which the CurrentItem setter later matches against IconGallerySource.
      if ((item != null) && (this.GalleryLibrary != null) && (this.GalleryLibrary.SelectedItem != null))
      {
        this.CurrentItem.Parameters.Thumbnail = item.Key;
        var galleryItem = this.GalleryLibrary.SelectedItem as GalleryValue<TLibraryItem>;
        // The entry's old image is disposed and replaced by a clone, so the entry owns its image
        // and disposing it never touches the picker's icon.
        if (galleryItem.Thumbnail != null)
        {
          galleryItem.Thumbnail.Dispose();
          galleryItem.Thumbnail = null;
        }
        galleryItem.Thumbnail = (Image)item.Thumbnail.Clone();
        this.GalleryLibrary.InvalidateItem(GalleryLibrary.SelectedItem);
        this.GalleryLibrary.Invalidate();
      }
    }

    /// <summary>
    /// Шаблон иконок на форме
    /// </summary>
    public string IconPattern
    {
      get
      {
        return this.iconPattern;
      }
      set
      {
        // Setting the pattern refills the icon list immediately, provided GalleryIcon is already
        // attached.
        this.iconPattern = value;
        FillGalleryIcon();
      }
    }
    #endregion

    #region Library

    /// <summary>
    /// Заполнение галереи библиотеки.
    /// </summary>
    /// <param name="SelectAnyValidItem">Выбрать любой возможный</param>
    public void PopulateGalleryLibrary(LibraryItem item, bool SelectAnyValidItem, string DefaultItemCompactFileName = null)
    {
      bool SelectedItemFound = false;
      string SelectedItemCompactFileName = null;
      GalleryValue<TLibraryItem> previousGalleryItem = null;
      var selectedItem = GalleryLibrary.SelectedItem as GalleryValue<TLibraryItem>;
      // The compact file name is kept because the selected entry is replaced during the rebuild.
      // That name is the only way to find its successor afterward.
      if (selectedItem != null)
      {
        // запоминаем чтобы позже выбрать, ссылка на саму галерею может быть уже уничтожена если выбор активного элемента был ту
        SelectedItemCompactFileName = selectedItem.Value.Parameters.CompactFileName;
      }

      LibraryGallerySource.Populate(() =>
      {
        for (int i = 0; i < Library.Count; i++)
        {
          TLibraryItem item2 = Library.GetItem(i);
          if (VisibleItems(item2))
          {
            string mapKey = item2.Parameters.CompactFileName; // for GalleryLibrary.SelectedItem
            GalleryValueFlags serviceFlag = GalleryValueFlags.Locked;
            // Every entry is created Locked, and service items also get the Service flag that
            // galleryLibrary_DrawItem uses for their colour.
            if (item2.IsService)
            {
              serviceFlag |= GalleryValueFlags.Service;
            }
            GalleryValue<TLibraryItem> newItem = CreateGalleryItem(item2, serviceFlag);
            LibraryGallerySource.Add(newItem);
            // if new item selection required
            if (selectedItem != null && !SelectedItemFound && mapKey == SelectedItemCompactFileName)
            {
              SelectedItemFound = true;
              previousGalleryItem = newItem;
            }
          }
        }
      }, true);

      GalleryExt.SetGalleryItemWidth(GalleryLibrary);

      if (DefaultItemCompactFileName != null)
      {
        UpdateDefaultItem(DefaultItemCompactFileName);
      }

      // Selection priority is: the explicit item; otherwise the previously selected entry; then,
      // if requested, the first entry.
      if (item == null && previousGalleryItem != null)
      {
        GalleryLibrary.SelectedItem = previousGalleryItem;
      }

      // select item
      if (item != null)
      {
        // The explicit item is looked up first by reference, then by compact file name. If neither
        // matches, the selection is set to null.
        GalleryValue<TLibraryItem> galleryItem = LibraryGallerySource.FirstOrDefault(x => x.Value == item);
        if (galleryItem == null)
        {
          foreach (GalleryValue<TLibraryItem> li in LibraryGallerySource)
          {
            if (li.Value.Parameters.CompactFileName == item.Parameters.CompactFileName)
            {
              galleryItem = li;
              break;
            }
          }
        }
        GalleryLibrary.SelectedItem = galleryItem;
        if (GalleryLibrary.SelectedItem != null)
        {
          SelectedItemFound = true;
        }
      }

      // When nothing could be selected, SelectAnyValidItem falls back to the first entry, which is
      // the first visible item in Library order.
      if (SelectAnyValidItem && !SelectedItemFound && (LibraryGallerySource.Count > 0))
      {
        GalleryLibrary.SelectedItem = LibraryGallerySource[0];
      }
      if (GalleryLibrary.SelectedItem != null)
      {
        GalleryLibrary.EnsureItemVisible(GalleryLibrary.SelectedItem);
      }
    }

    /// <summary>
    /// Отметить элемент по умолчанию в галерее библиотеки.
    /// </summary>
    public void UpdateDefaultItem(string DefaultItemCompactFileName)
    {
      // Every entry is updated, so the default mark moves rather than accumulates. Several entries
      // sharing the same compact file name would all be marked.
      foreach (GalleryValue<TLibraryItem> li in LibraryGallerySource)
      {
        li.Default = li.Value.Parameters.CompactFileName == DefaultItemCompactFileName;
      }
    }

    /// <summary>
    /// Выбрать элемент в галерее.
    /// </summary>
    /// <param name="item">Ссылка на выбираемый элемент. Если равно <see langword="null"/>, то выбор идет первого элемента.</param>
    public void SetCurrentItem(TLibraryItem item)
    {
      // устанавливаем выбранный элемент
      if (item != null)
      {
        // The entry is found with CompareLibraryItems, so a different object with the same compact
        // file name or name also matches. CurrentItem is assigned directly as well as through the
        // selection.
        GalleryValue<TLibraryItem> galleryItem =
          LibraryGallerySource.FirstOrDefaultOrFirst(x => CompareLibraryItems(x.Value, item));
        GalleryLibrary.SelectedItem = galleryItem;
        if (galleryItem != null)
        {
          CurrentItem = galleryItem.Value;
        }
      }
      else
      {
        // выбираем первый из alllist
        if (LibraryGallerySource.Count > 0)
        {
          // With a null argument the first entry is chosen; if the gallery is empty, both the
          // selection and CurrentItem are cleared.
          GalleryLibrary.SelectedItem = LibraryGallerySource[0];
          CurrentItem = LibraryGallerySource[0].Value;
        }
        else
        {
          GalleryLibrary.SelectedItem = null;
          CurrentItem = default(TLibraryItem);
        }
      }
      if (GalleryLibrary.SelectedItem != null)
      {
        GalleryLibrary.EnsureItemVisible(GalleryLibrary.SelectedItem);
      }
    }

    /// <summary>
    /// Сравнить элементы библиотеки.
    /// </summary>
    protected virtual bool CompareLibraryItems(TLibraryItem item1, TLibraryItem item2)
    {
      if ((item1 == null) || (item2 == null))
      {
        return false;
      }
      // Compact file names decide only when both are non-empty; otherwise names decide. So "a"
      // versus "" compares by Name, and two items with different names but the same compact file
      // name are equal.
      if (!String.IsNullOrEmpty(item1.Parameters.CompactFileName) && !String.IsNullOrEmpty(item2.Parameters.CompactFileName))
      {
        return item1.Parameters.CompactFileName == item2.Parameters.CompactFileName;
      }
      return item1.Parameters.Name == item2.Parameters.Name;
    }

    /// <summary>
    /// Галерея пресетов.
    /// </summary>
    public GalleryExt GalleryLibrary
    {
      get
      {
        return this.galleryLibrary;
      }
      set
      {
        SetGalleryLibrary(value);
      }
    }

    /// <summary>
    /// Handlers, data source and property mappings move from the old gallery to the new one. A
    /// detached gallery keeps no link to LibraryGallerySource.
    /// </summary>
    protected virtual void SetGalleryLibrary(GalleryExt gallery)
    {
      if (this.galleryLibrary != null)
      {
        this.galleryLibrary.SelectedItemChanged -= this.galleryLibrary_SelectedItemChanged;
        this.galleryLibrary.DrawItem -= this.galleryLibrary_DrawItem;
        this.galleryLibrary.DataSource = null;
        this.galleryLibrary.ItemTooltipTextPropertyName = "";
        this.galleryLibrary.ItemCategoryNamePropertyName = "";
      }
      this.galleryLibrary = gallery;
      if (this.galleryLibrary != null)
      {
        this.galleryLibrary.SelectedItemChanged += this.galleryLibrary_SelectedItemChanged;
        this.galleryLibrary.DrawItem += this.galleryLibrary_DrawItem;
        this.galleryLibrary.DataSource = this.LibraryGallerySource;
        // The gallery reads tooltips and categories from the ToolTip and Category members of each
        // entry, which CreateGalleryItem fills.
        this.galleryLibrary.ItemTooltipTextPropertyName = "ToolTip";
        this.galleryLibrary.ItemCategoryNamePropertyName = "Category";
      }
    }

    protected virtual GalleryValue<TLibraryItem> CreateGalleryItem(TLibraryItem item, GalleryValueFlags flags = GalleryValueFlags.Locked)
    {
      // The thumbnail's resolution is set to 96 DPI when its pixel format is defined. The entry
      // then receives a clone, so later changes to the entry's image do not reach the item.
      var image = item.GetThumbnail(this.ThumbnailSizeMode) as Bitmap;
      
      if (image != null && image.PixelFormat != System.Drawing.Imaging.PixelFormat.Undefined)
        image.SetResolution(96, 96);

      string ToolTip = item.Parameters.Name;
      // In test mode the tooltip adds the item's file on a second line, for example
      // "Name\n(file.xml)", or "(File not defined)" when there is no compact file name.
      if (Program.TestModeEnabled)
      {
        if (!String.IsNullOrEmpty(item.Parameters.CompactFileName))
        {
          ToolTip += $"\n({item.Parameters.CompactFileName}.xml)";
        }
        else
        {
          ToolTip += "\n(File not defined)";
        }
      }

      string Category = null;
      if (CategoriesEnabled)
      {
        Category = item.Parameters.CategoryName;
        if (Category == null)
        {
          Category = "default";
        }
      }

      return new GalleryValue<TLibraryItem>(item, item.Parameters.Name, image != null ? (Image)image.Clone() : null, Category, ToolTip, flags);
    }

    /// <summary>
    /// Изменение элемента в галерее <see cref="LibraryInterface{TLibraryItem}.GalleryLibrary"/> GalleryLibrary.
    /// </summary>
    private void galleryLibrary_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
    {
      // Selecting an entry makes its item current, and clearing the selection sets CurrentItem to
      // null. The button states are recomputed either way.
      if (GalleryLibrary.SelectedItem != null)
      {
        var item = GalleryLibrary.SelectedItem as GalleryValue<TLibraryItem>;
        CurrentItem = item.Value;
      }
      else
      {
        CurrentItem = default(TLibraryItem);
      }
      SetButtonMoveUpEnabled();
      SetButtonMoveDownEnabled();
      SetButtonDeleteEnabled();
      SetButtonAddEnabled();
      SetButtonCopyEnabled();
      SetButtonSetAsDefaultEnabled();
      SetButtonExportEnabled();
      SetButtonImportEnabled();
    }

    /// <summary>
    /// Entries that are service items or carry any flag, whether stored or from
    /// GetGalleryValueFlags, are drawn from a working copy with overlay marks. Other entries are
    /// drawn directly from their stored thumbnail.
    /// </summary>
    protected virtual void galleryLibrary_DrawItem(object sender, GalleryDrawItemEventArgs e)
    {
      var galleryValue = e.Item as GalleryValue<TLibraryItem>;
      if (galleryValue == null)
      {
        return;
      }
      var item = galleryValue.Value;
      if (item == null)
      {
        return;
      }
      var customFlags = GalleryValueFlags.None;
      if (GetGalleryValueFlags != null)
      {
        customFlags = GetGalleryValueFlags(item as TLibraryItem);
      }
      customFlags |= galleryValue.Flags;
      Image image = null;
      if (item.IsService || customFlags != GalleryValueFlags.None)
      {
        // Overlays go onto a copy so the stored thumbnail is never changed. An entry without a
        // thumbnail uses a 1×1 transparent image as the base.
        if (galleryValue.Thumbnail != null)
          image = (Image)galleryValue.Thumbnail.Clone();
        else
          image = (Image)Properties.Resources.Transparent1x1.Clone();

        if (image != null)
        {
          if (item.Parameters.ServiceID == "current")
          {
            GraphicUtility.CombineImages((Bitmap)image, Properties.Resources.LibraryItemModifiedMark_16, new Point(0, 0));
          }
          if ((customFlags & GalleryValueFlags.Default) > 0)
          {
            GraphicUtility.CombineImages((Bitmap)image, Properties.Resources.Sign_InputDefault, new Point(0, 0));
          }
          // The Read mark is drawn 16 pixels below the top-left corner, while the modified and
          // default marks share the top-left corner.
          if ((customFlags & GalleryValueFlags.Read) > 0)
          {
            const int h = 16;
            GraphicUtility.CombineImages((Bitmap)image, Properties.Resources.Sign_ImpRestricted, new Point(0, h));
          }
          bool serviceFlag = (customFlags & GalleryValueFlags.Service) > 0;
          
          (image as Bitmap).SetResolution(96, 96);

          // Only the Service flag changes the item colour; the other flags add overlays.
          Color color = GalleryExt.GetItemColor_(true, serviceFlag, false);
          
          GalleryExt.DrawGalleryItem(e.Graphics, (Gallery)sender,
            galleryValue.UserValue,
            image, color);
          // The working copy is disposed after drawing; the entry's own thumbnail stays alive.
          image.Dispose();
        }
      }
      else
      {
        Color color = GalleryExt.GetItemColor_(true, false, false);
        GalleryExt.DrawGalleryItem(e.Graphics, sender as Gallery,
          galleryValue.UserValue,
          galleryValue.Thumbnail, color);
      }
    }

    #endregion

    #region ShortCut

    /// <summary>
    /// Родительский контрол галереи <see cref="LibraryInterface{TLibraryItem}.GalleryLibrary"/> GalleryLibrary,
    /// служит для определения ширины галлереии.
    /// </summary>
    public Control ParentControl
    {
      get
      {
        return this.parentControl;
      }
      set
      {
        if (this.parentControl != null)
        {
          this.parentControl.Resize -= this.parentControl_Resize;
        }
        this.parentControl = value;
        if (this.parentControl != null)
        {
          this.parentControl.Resize += this.parentControl_Resize;
        }
      }
    }

    /// <summary>
    /// Each resize of the parent recalculates the gallery item width.
    /// </summary>
    private void parentControl_Resize(object sender, EventArgs e)
    {
      if (this.galleryLibrary != null)
      {
        GalleryExt.SetGalleryItemWidth(this.galleryLibrary);
      }
    }

    /// <summary>
    /// Контрол ввода горячей комнады
    /// </summary>
    public TextBoxShortcutWrapper<TLibraryItem> TextBoxShortcut
    {
      get
      {
        return this.textBoxShortcut;
      }
      set
      {
        // A detached box is re-enabled and loses its key handlers; the new box starts disabled
        // until a current item enables it.
        if (this.textBoxShortcut != null)
        {
          // отписка textbox
          this.textBoxShortcut.TextBox.KeyDown -= TextBoxShortcut_KeyDown;
          this.textBoxShortcut.TextBox.KeyPress -= TextBoxShortcut_KeyPress;
          this.textBoxShortcut.TextBox.Enabled = true;
        }
        this.textBoxShortcut = value;
        // подписка textbox
        if (this.textBoxShortcut != null)
        {
          this.textBoxShortcut.TextBox.KeyDown += TextBoxShortcut_KeyDown;
          this.textBoxShortcut.TextBox.KeyPress += TextBoxShortcut_KeyPress;
          this.textBoxShortcut.TextBox.Enabled = false;
        }
      }
    }

    private void TextBoxShortcut_KeyPress(object sender, KeyPressEventArgs e)
    {
      // When KeyDown has set SuppressKeyPress this handler does not run. It handles only
      // characters that still arrive, which happens when there is no current item or selection.
      e.KeyChar = ' ';
    }

    private void TextBoxShortcut_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if ((this.CurrentItem != null) && (this.GalleryLibrary != null) && (this.GalleryLibrary.SelectedItem != null))
      {
        // Suppressing the key press keeps the typed character out of the box. The displayed text
        // is always rebuilt from the stored shortcut.
        e.SuppressKeyPress = true;

        // proceed if `e.KeyCode` is not a modifier key
        if (e.KeyCode == System.Windows.Forms.Keys.ControlKey
            || e.KeyCode == System.Windows.Forms.Keys.Menu
            || e.KeyCode == System.Windows.Forms.Keys.ShiftKey)
        {
          // A modifier key on its own is ignored, so the shortcut is taken from the following key
          // together with its modifiers. For Ctrl+Shift+F5, only the F5 KeyDown is processed.
          return;
        }

        // выбрать текст в текстовом поле
        var tbox = this.TextBoxShortcut.TextBox;
        tbox.SelectAll();
        if (e.KeyCode == System.Windows.Forms.Keys.Delete || e.KeyCode == System.Windows.Forms.Keys.Back)
        {
          // Delete or Backspace clears the shortcut, but only when RemoveDelegate returns true.
          if (this.TextBoxShortcut.RemoveDelegate(this.CurrentItem.Parameters.ShortCut, this))
          {
            this.CurrentItem.Parameters.ShortCut = new ShortCutStruct(new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.None));
          }
        }
        else
        {
          var hot = new ShortCutStruct(e);
          // The new combination is stored only when RemapDelegate returns true. After a refusal,
          // the line below shows the old shortcut again.
          if (this.TextBoxShortcut.RemapDelegate(this.CurrentItem.Parameters.ShortCut, hot, this))
          {
            this.CurrentItem.Parameters.ShortCut = hot;
          }
        }
        tbox.Text = (this.CurrentItem.Parameters.ShortCut).ToTextRepresentation();
      }
    }

    #endregion

    #region Name

    /// <summary>
    /// Ввод имени для элемента библиотеки.
    /// </summary>
    public Elegant.Ui.TextBox TextBoxName
    {
      get
      {
        return this.textBoxName;
      }
      set
      {
        if (this.textBoxName != null)
        {
          this.textBoxName.TextChanged -= textBoxName_TextChanged;
          this.textBoxName.Enabled = true;
        }
        this.textBoxName = value;
        if (this.textBoxName != null)
        {
          this.textBoxName.TextChanged += textBoxName_TextChanged;
          // LostFocus is used to undo a rejected duplicate name when the user leaves the box.
          this.textBoxName.LostFocus += textBoxName_LostFocus;
          // The error provider is tied to this box so SetError and ClearError show and hide the
          // duplicate-name mark on it.
          nameErrorProvider.TuneToControl(this.textBoxName);
          this.textBoxName.Enabled = false;
        }
      }
    }

    private void textBoxName_LostFocus(object sender, EventArgs e)
    {
      if (nameErrorProvider.IsError)
      {
        // On leaving the box with a name error, the text reverts to the stored name. The
        // TextChanged handler writes only non-duplicate values into the item, so this restores
        // the last accepted name.
        this.textBoxName.Text = CurrentItem.Parameters.Name;
        nameErrorProvider.ClearError();
      }
    }

    private void textBoxName_TextChanged(object sender, EventArgs e)
    {
      if ((this.CurrentItem != null) && (this.GalleryLibrary != null) && (this.GalleryLibrary.SelectedItem != null))
      {
        // The name is written on every keystroke unless it is a duplicate; a duplicate keeps the
        // previous name and raises the error display.
        if (Library.AllowDuplicateNames)
        {
          CurrentItem.Parameters.Name = this.TextBoxName.Text;
        }
        else
        {
          // The previous name is kept so it can be restored when the new text turns out to be a
          // duplicate.
          string previousName = CurrentItem.Parameters.Name;
          CurrentItem.Parameters.Name = this.TextBoxName.Text;
          bool existName = false;
          // учитываем, что имя может содержать пробелы, выравниваем их для надёжности при сравнении
          string temp = this.TextBoxName.Text.Trim();

          // Look for existing item with the same name
          foreach (TLibraryItem item in this.Library)
          {
            if ((this.CurrentItem != item) && this.VisibleItems(item))
            {
              // Null names on other items are replaced with an empty string so Trim can run. The
              // check therefore also changes those items.
              if (item.Parameters.Name == null)
              {
                item.Parameters.Name = "";
              }

              // Both sides are trimmed, so " Alpha " collides with "Alpha". Hidden items and the
              // current item are not checked.
              if (temp == item.Parameters.Name.Trim())
              {
                existName = true;
              }
            }
          }
          CurrentItem.Parameters.Name = existName ? previousName : this.TextBoxName.Text;
          if (existName)
          {
            nameErrorProvider.ErrorTip = Strings.ApplicationOptionsDlg_ItemAlreadyExist;
            nameErrorProvider.SetError();
          }
          else
          {
            nameErrorProvider.ClearError();
          }
        }

        // если текущий загружен, обновляем его Name, чтобы не всплывал message box о том, чтобы его сохранить.
        if (this.Library.ActiveItem != null)
        {
          this.Library.ActiveItem.Parameters.Name = this.CurrentItem.Parameters.Name;
        }
        // обновляем так-же галерею Library
        this.SetGalleryItemTextLibrary(this.GalleryLibrary.SelectedItem, CurrentItem);
      }
    }

    /// <summary>
    /// Установка имени в галерее библиотеки, по событию <see cref="textBoxName_TextChanged"/> textBoxName_TextChanged.
    /// </summary>
    protected virtual void SetGalleryItemTextLibrary(object gitem, TLibraryItem item)
    {
      // UserValue is the caption that galleryLibrary_DrawItem passes to DrawGalleryItem, so the
      // entry is redrawn with the new name as the user types.
      var galleryValue = gitem as GalleryValue<TLibraryItem>;
      if ((galleryValue != null) && (item != null))
      {
        galleryValue.UserValue = item.Parameters.Name;
        this.GalleryLibrary.InvalidateItem(galleryValue);
      }
    }

    #endregion

    /// <summary>
    /// значку иконки в галерее.
    /// </summary>
    private sealed class IconGalleryValue : GalleryValue
    {
      /// <summary>
      /// The resource name the icon was loaded from. It is stored into Parameters.Thumbnail when
      /// chosen and compared with GetThumbnailID when an item is shown.
      /// </summary>
      public string Key { get; private set; }
      /// <summary>
      /// Icon entries have an empty caption and are created Locked, like the library entries.
      /// </summary>
      public IconGalleryValue(string key, Image image)
        : base("", image, null, null, GalleryValueFlags.Locked)
      {
        this.Key = key;
      }
    }
  }
}
