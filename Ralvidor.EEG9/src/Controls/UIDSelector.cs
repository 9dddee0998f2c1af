/*
 * Builds a popup widget of two galleries from the items in a ResourceManager's electrodeSpace,
 * filtered by UIDSelectorOptions and by the chosen primary electrode. The main gallery is grouped
 * into EEG and complex categories. The auxiliary one is grouped into reference, polygraphy, pulse
 * and service categories unless AuxInUndetermined is set. After the constructor receives the host
 * Popup, Setup must be called: it stores the manager and primary, refills the binding lists behind
 * both galleries, sizes them and marks the current selection, while SelectorsUpdating keeps the
 * selection handler silent. Choosing an enabled gallery entry, a default button or Auto raises
 * DataChange, and any hiding of the popup raises EditFinished. Destroy must be called to drop the
 * popup subscription and clean both binding lists.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Elegant.Ui;
using System.Drawing;
using System.ComponentModel;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.CommonData;
using System.Linq;
using Ralvidor.Win32API;
using Ralvidor.EEG9.Managers;
using Ralvidor.Essentials;

namespace Ralvidor.EEG9.Controls
{
    using UID = Ralvidor.Essentials.UID;

    /// <summary>
    /// Набор из галерей, объединённых по общей логике в чем-то наподобие виджета
    /// для вставки в контекстные меню
    /// </summary>
    internal class UIDSelector : UserControl
    {
        // group names
        private const string EEGCategory = "_EEG";                    // канал отведений
        /// <summary>
        /// These constants are internal category keys. Each GalleryValue stores one of them as its
        /// Category, and the CategoryDescription with the same key, passed to FillCategory,
        /// supplies the caption that the gallery shows for that group.
        /// </summary>
        private const string COMPLEXCategory = "_X";                  // комплексный канал отведений
        private const string POLYCategory = "_POLY";                  // полиграфия
        private const string REFCategory = "_REF";                    // канал преобразования сигнала 
        private const string PULSECategory = "_PULSE";
        private const string ServiceCategory = "_SRV";                // канал служебной информации
        /// <summary>
        /// When one of these caption fields is left null, PopulateGalleries falls back to the
        /// matching localized string from Strings. Setting a field before Setup overrides the
        /// caption shown for that category.
        /// </summary>
        public string EEGCategory_Name = null;
        public string COMPLEXCategory_Name = null;
        public string POLYCategory_Name = null;
        public string REFCategory_Name = null;
        public string PULSECategory_Name = null;
        public string ServiceCategory_Name = null;
        /// <summary>
        /// Ссылка на окно, в котором находится данный элемент управления
        /// </summary>
        private Popup HostPopup;

        /// <summary>
        /// Built by CreateGallery_ and placed by InitGallery in row 0 of the layout grid, the main
        /// gallery in column 1 and the auxiliary one in column 2.
        /// </summary>
        protected TextDropDownGallery galleryEEG;
        protected TextDropDownGallery galleryAux;

        /// <summary>
        /// Управление секциями, макетом
        /// </summary>
        protected UIDSelectorOptions options;

        //----------------------
        // размер квадратика и расстояние между квадратиками в галерее
        // не скалированы
        private int BaseChannelWidth;
        /// <summary>
        /// Set in ResizeControls, and this height is given to every gallery item as ItemHeight in
        /// GetRecommendedSize.
        /// </summary>
        private int BaseChannelHeight;

        // true, когда производится обновление из логики менюшки
        private bool SelectorsUpdating = false;

        /// <summary>
        /// Set to true once a value has been sent through DataChange, and reset to false at the end
        /// of every successful Setup.
        /// </summary>
        private bool ValueCommited = false;

        // список с вариантами, которые можно выбрать по кнопке DEFAULT
        private List<UID> DefaultUIDList = null;

        /// <summary>
        /// When true, GetRecommendedSize lets the shared row height only grow to the tallest
        /// gallery. In that case it applies no minH/maxH clamp and adds no scroll-bar width.
        /// </summary>
        public bool AutoSizeGalleries = false;

        /// <summary>
        /// Stored by Setup. The auxiliary items are widened to at least this width when the main
        /// section is not shown.
        /// </summary>
        private int ParentWidth;
        //----------------------
        // назначение основного электрода
        //----------------------
        private UID UIDPrimary = UID._990__mISEG;
        // тип основного электрода
        private UTID UIDPrimaryType;

        /// <summary>
        /// A value of -1 means the primary item was not found or has no device. Otherwise Allowed
        /// accepts secondary items only when they are on this same device.
        /// </summary>
        protected int PrimaryMasterDeviceIndex = -1;

        // источники данных для bindinglist по гелереям
        private BindingList<GalleryValue<ChannelConfigSelectionEx>> EEGGallerySource =
            new BindingList<GalleryValue<ChannelConfigSelectionEx>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
        /// <summary>
        /// Each binding list is the DataSource of its gallery, set in InitGallery.
        /// PopulateGalleries clears and refills it, and Destroy passes it to
        /// GalleryExtentions.CleanUp.
        /// </summary>
        private BindingList<GalleryValue<ChannelConfigSelectionEx>> AuxGallerySource =
            new BindingList<GalleryValue<ChannelConfigSelectionEx>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };

        /// <summary>
        /// Designer container, disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Layout grid from InitializeComponent. Row 0 receives the galleries, while row 1 holds
        /// the Auto button (column 0), the default-button panel (column 1) and the no-channel
        /// button (column 2).
        /// </summary>
        protected System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        /// <summary>
        /// The constructor gives the two default buttons Tag 0 and Tag 1, which buttonDefault_Click
        /// uses as indices into DefaultUIDList.
        /// </summary>
        protected Elegant.Ui.Button buttonDefaultUID;
        protected Elegant.Ui.ToggleButton buttonAuto;
        protected Elegant.Ui.Button buttonNone;
        private System.Windows.Forms.FlowLayoutPanel panelDefaultButtons;
        protected Elegant.Ui.Button buttonDefaultUIDX;
        private Elegant.Ui.Label labelDefault;

        // compare - последнее значение не null
        private static int CompareChannelConfigSelections(ChannelConfigSelectionEx sel1, ChannelConfigSelectionEx sel2)
        {
            // An entry whose uid is _12__mCK1 always sorts after the other entry. All other pairs
            // are ordered by the integer value of uid; for example, uids casting to 5 and 9
            // compare as -1, so the 5 comes first.
            if (sel1.uid == UID._12__mCK1)
                return 1;
            if (sel2.uid == UID._12__mCK1)
                return -1;

            if ((int)sel1.uid < (int)sel2.uid)
                return -1;
            else if ((int)sel1.uid > (int)sel2.uid)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// The control depends on the popup for its whole life: it subscribes to the popup's
        /// VisibleChanged here, and later hides the popup after a choice is made.
        /// </summary>
        public UIDSelector(Popup p)
        {
            // Это вызов необходим для конструктора гуя.
            this.InitializeComponent();

            this.HostPopup = p;

            // This subscription keeps the popup holding a reference to this control until Destroy
            // removes it.
            this.HostPopup.VisibleChanged += new EventHandler(OnHostPopup_VisibleChanged);

            // These tags are read back as list indices when a default button is clicked: Tag 0
            // maps to the first default UID and Tag 1 to the second.
            this.buttonDefaultUID.Tag = 0;
            this.buttonDefaultUID.SetStyle(ControlStyles.Selectable, false); // Чтобы после нажатия на кнопку Popup не закрывался.
            this.buttonDefaultUIDX.Tag = 1;
            this.buttonDefaultUIDX.SetStyle(ControlStyles.Selectable, false); // Чтобы после нажатия на кнопку Popup не закрывался.

            try
            {
                // Layout is suspended while the galleries are added to the grid. The finally block
                // resumes it even if creating a gallery throws.
                this.SuspendLayout();
                this.tableLayoutPanelMain.SuspendLayout();

                this.CreateGalleries();

                // The designer gives the columns absolute widths such as 185 and 305. Switching
                // them to AutoSize lets each column follow the gallery size that UpdateLayout
                // assigns later.
                for (int i = 0; i < this.tableLayoutPanelMain.ColumnCount; ++i)
                {
                    this.tableLayoutPanelMain.ColumnStyles[i].SizeType = SizeType.AutoSize;
                }
                // Replaces the designer's LightSteelBlue background with the skin's panel color.
                this.tableLayoutPanelMain.BackColor = Skin.GetPanelBackColor();
            }
            finally
            {
                this.tableLayoutPanelMain.ResumeLayout();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Для удаления контрола -- нужна очистка подвешенных подписок на события. В данном случае подписка на событие 
        /// в классе, являющимся родителем для данной сущности.
        /// </summary>
        public virtual void Destroy()
        {
            // Removing a newly built delegate works because C# delegate equality compares target
            // and method, so this detaches the handler added in the constructor.
            this.HostPopup.VisibleChanged -= new EventHandler(OnHostPopup_VisibleChanged);
            GalleryExtentions.CleanUp(this.EEGGallerySource, true);
            GalleryExtentions.CleanUp(this.AuxGallerySource, true);
        }

        /// <summary>
        /// Virtual, so a derived selector can build a different set of galleries. The base version
        /// creates the main and auxiliary galleries and wires both to the same two handlers.
        /// </summary>
        protected virtual void CreateGalleries()
        {
            this.galleryEEG = this.CreateGallery_();
            this.InitGallery(this.galleryEEG, this.EEGGallerySource, 1, 0);

            this.galleryAux = this.CreateGallery_();
            this.InitGallery(this.galleryAux, this.AuxGallerySource, 2, 0);

            // The designer fixed row 0 at 207 pixels. With AutoSize, rows 0 to 2 follow the
            // heights set by UpdateLayout instead.
            this.tableLayoutPanelMain.RowStyles[0].SizeType = SizeType.AutoSize;
            this.tableLayoutPanelMain.RowStyles[1].SizeType = SizeType.AutoSize;
            this.tableLayoutPanelMain.RowStyles[2].SizeType = SizeType.AutoSize;
        }

        /// <summary>
        /// Binds a gallery to its binding list and puts it into the grid cell (Col, Row). The
        /// BeginInit/EndInit pair brackets the setup, and EndInit runs in finally even if adding
        /// the control fails.
        /// </summary>
        protected void InitGallery(Gallery gal, BindingList<GalleryValue<ChannelConfigSelectionEx>> datasource, int Col, int Row)
        {
            try
            {
                gal.BeginInit();

                gal.DataSource = datasource;
                // Items are grouped by their Category string, which must match a key given to
                // FillCategory; the tooltip text is taken from UserValue. Using nameof keeps these
                // names tied to the real GalleryValue properties.
                gal.ItemCategoryNamePropertyName = nameof(GalleryValue<ChannelConfigSelectionEx>.Category);
                gal.ItemTooltipTextPropertyName = nameof(GalleryValue<ChannelConfigSelectionEx>.UserValue);

                this.tableLayoutPanelMain.Controls.Add(gal, Col, Row);
                gal.Dock = DockStyle.Fill;
            }
            finally
            {
                gal.EndInit();
            }
        }

        /// <summary>
        /// Every gallery starts with one item per row and placeholder item sizes. PopulateGalleries
        /// changes the row count of the main gallery, and GetRecommendedSize replaces ItemWidth and
        /// ItemHeight.
        /// </summary>
        protected TextDropDownGallery CreateGallery_()
        {
            TextDropDownGallery gallery = new TextDropDownGallery();

            gallery.AutoEllipsis = true;
            gallery.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            gallery.CustomOwnerDraw = true;
            gallery.DefaultPreferedSizeMode = false;
            gallery.UseVisualThemeForBackground = false;
            gallery.UseVisualThemeForForeground = false;
            gallery.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            gallery.ItemCategoryFilterEnabled = true;
            gallery.ItemCategoryFilterDropDownVisible = true;
            gallery.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            gallery.HeaderText = null;

            gallery.ItemDrawMode = GalleryItemDrawMode.TextOnly;
            // Item height 50 and width 150 are only initial values; GetRecommendedSize overwrites
            // both.
            gallery.ItemHeight = 50;
            gallery.MaximumItemsInRowCount = 1;
            gallery.ItemWidth = 150;
            gallery.Location = new System.Drawing.Point(14, 36);

            gallery.Popup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            gallery.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            gallery.Popup.PlacementMode = PopupPlacementMode.Absolute;
            gallery.Popup.RedirectKeyboardInputToChild = false;
            gallery.Popup.Size = new System.Drawing.Size(150, 150);
            gallery.PopupMaximumItemsInRowCount = 1;
            gallery.PopupMinimumItemsInRowCount = 1;
            // Built-in bound scaling is turned off because sizes are scaled by hand through
            // SizingAndSpacing.ScaledPixels in ResizeControls and GetRecommendedSize.
            gallery.ScaleBounds = false;
            gallery.ScaleItemsBounds = false;

            gallery.Size = new System.Drawing.Size(220, 199);
            gallery.TabIndex = 1;
            gallery.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            gallery.UseMnemonic = false;
            // This overrides the true set above, so the category filter drop-down ends up hidden
            // while category filtering itself stays enabled.
            gallery.ItemCategoryFilterDropDownVisible = false;
            gallery.DrawHeaderFromSelected = false;
            gallery.ExpandedLayout = true;
            gallery.ExpandButtonVisible = false;
            gallery.InformativenessMinimumLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            // Both galleries share these handlers, which find the gallery that raised the event
            // through sender.
            gallery.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.gallery_SelectedItemChanged);
            gallery.PreviewMouseClick += new Elegant.Ui.PreviewMouseEventHandler(this.GalleryPreviewMouseClick);

            return gallery;
        }
        /// <summary>
        /// Decides whether an electrodeSpace item may be offered. With MainSectionVisible set, the
        /// item must be shown in menus and allowed as primary. Otherwise it must be allowed as
        /// secondary, compatible with the primary type and, when both device indices are known, on
        /// the primary's device. For example, primary device 2 and item device 3 gives false, while
        /// item device -1 gives true.
        /// </summary>
        protected virtual bool Allowed(UIDItem item)
        {
            // ShowAllUIDs relaxes only the ValidAsPrimary and ValidAsSecondary checks.
            // DisplayedInMenu and the AllowedAs flags still apply.
            bool ShowAllUIDs = ResMan.ShowAllUIDs;

            if ((this.options & UIDSelectorOptions.MainSectionVisible) > 0)
            {
                return item.DisplayedInMenu && (item.AllowedAsPrimary && (item.ValidAsPrimary || ShowAllUIDs));
            }
            else
            {
                bool ValidItemCondition = item.DisplayedInMenu && (item.AllowedAsSecondary && (item.ValidAsSecondary || ShowAllUIDs));

                if (ValidItemCondition && UIDDefaultsEx.CompatibleAsSecondary(item.uid, this.UIDPrimaryType))
                {
                    // The device check runs only when both indices are known. If either one is -1,
                    // a compatible item is accepted on any device.
                    if (this.PrimaryMasterDeviceIndex != -1 && item.MasterDeviceIndex != -1)
                    {
                        if (this.PrimaryMasterDeviceIndex == item.MasterDeviceIndex)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Заполнение масок выбора, и обновление компонентов используемых 
        /// для управления выбором
        /// </summary>
        /// <returns>Есть ли каналы для отображения в галереях</returns>
        protected virtual bool PopulateGalleries()
        {
            // список кнопок выше/ только дла ЭЭГ и КО
            List<ChannelConfigSelectionEx> EEGChannels = new List<ChannelConfigSelectionEx>();

            // список кнопок ниже
            List<ChannelConfigSelectionEx> ComplexChannels = new List<ChannelConfigSelectionEx>();

            // массив хранения признака, входит ли карточка EEG с соответствующим индексом в макет
            int MainElectrodesCount = 11;
            // This array is indexed by ArrangeGrid column, so every ArrangeGrid row must have at
            // most 11 entries. A cell is marked true when that column holds a usable main
            // electrode in any row.
            bool[] arrEEG = new bool[MainElectrodesCount];

            // список
            List<ChannelConfigSelectionEx> AUXChannels = new List<ChannelConfigSelectionEx>();

            // Заполнить масив обозначений каналов отведенния  - for EEG & KO Channels      
            if ((this.options & UIDSelectorOptions.CanUseMain) > 0 && (this.options & UIDSelectorOptions.MainIsAux) == 0)
            {
                // найти и заполнить существующие каналы отведения
                for (int i = 0; i < UIDDefaultsEx.ArrangeGrid.Length; ++i)
                {
                    // Scans all rows and marks the columns that hold at least one usable main
                    // electrode. Columns already marked are skipped, and null cells are gaps in
                    // the grid.
                    for (int j = 0; j < UIDDefaultsEx.ArrangeGrid[i].Length; ++j)
                    {
                        if (!arrEEG[j] && UIDDefaultsEx.ArrangeGrid[i][j] != null)
                        {
                            UIDItem item = this.ResMan.electrodeSpace.GetItem(UIDDefaultsEx.ArrangeGrid[i][j].Value);
                            // A column counts only when its cell resolves to an existing item that
                            // is flagged MainElectrode and passes Allowed.
                            if (item != null && item.MainElectrode && this.Allowed(item))
                            {
                                arrEEG[j] = true;
                            }
                        }
                    }
                }

            }

            // When the primary type is _32_ICA_POLY, an extra auxiliary entry with uid _991__main
            // is added, labelled with the NoREF string. It is built from a new UIDItem rather than
            // one taken from electrodeSpace, and the category switch later files it under REF.
            if (this.UIDPrimaryType == UTID._32_ICA_POLY)
            {
                string s = Strings.ChannelMenuDlg_Selector_NoREF;

                UIDItem item = new UIDItem(UID._991__main);
                item.CommutationLogicalName = s;
                AUXChannels.Add(new ChannelConfigSelectionEx(item, s));
            }


            // Заполнить списки каналов отведенния  - for EEG & KO Channels
            foreach (UIDItem item in ResMan.electrodeSpace)
            {
                // With DescriptionAsPhysical set, every allowed item goes into the auxiliary list.
                // No complex split or linked filtering takes place, and the label is still chosen
                // by MainInPhysicalName.
                if ((options & UIDSelectorOptions.DescriptionAsPhysical) > 0)
                {
                    if (Allowed(item))
                    {
                        string s = (options & UIDSelectorOptions.MainInPhysicalName) > 0 ? item.PhysicalName : item.CommutationLogicalName;
                        AUXChannels.Add(new ChannelConfigSelectionEx(item, s));
                    }
                    continue;
                }
                // Only items of type _16_LINKED can be complex. Every other allowed item ends up
                // in AUXChannels.
                bool complex = false;
                // зависимости, не являющиеся комплексными, пропускаются, кроме карточек рефа 82, 83 и 84
                if (UIDDefaultsEx.GetType(item.uid) == UTID._16_LINKED)
                {
                    complex = UIDDefaultsEx.IsComplex(item.uid);
                    // Linked items that are not complex are dropped, except for _82__mREF,
                    // _83__mREF and _84__mREF, which continue and land in the auxiliary list.
                    if (!complex && item.uid != UID._82__mREF && item.uid != UID._83__mREF && item.uid != UID._84__mREF)
                    {
                        continue;
                    }
                }

                if (Allowed(item))
                {
                    string s = (options & UIDSelectorOptions.MainInPhysicalName) > 0 ? item.PhysicalName : item.CommutationLogicalName;
                    if (complex == true)
                    {
                        ComplexChannels.Add(new ChannelConfigSelectionEx(item, s));
                    }
                    else
                    {
                        AUXChannels.Add(new ChannelConfigSelectionEx(item, s));
                    }
                }
            }


            //сортируем AUXChannels
            if (AUXChannels.Count > 0)
            {
                // The sort puts any _12__mCK1 entry at the end and orders the rest by uid value.
                AUXChannels.Sort(CompareChannelConfigSelections);
            }

            //-------------------------------------
            // вычислить из макета фактическую ширину главной ЭЭГ галлереи
            // вставить отсутствующие каналы, тем самым сформировав реальный макет, который отобразим как есть
            if ((this.options & UIDSelectorOptions.CanUseMain) > 0 && (this.options & UIDSelectorOptions.MainIsAux) == 0)
            {
                //cчитаем в списке arrEEG количество EEG каналов, которые задействованы (выбраны)
                int EEGChannelsCount = 0;
                // Counts the marked columns; this count becomes the number of cells per row in the
                // main gallery.
                for (int i = 0; i < arrEEG.Length; ++i)
                {
                    if (arrEEG[i] == true)
                        EEGChannelsCount++;
                }

                //проверяем количество задействованных (выбраных) ЭЭГ-каналов и если их количество меньше пяти, то дополняем его до "5"
                int deficit = 0;
                // Rows are padded to at least 5 cells. For example, with 3 used columns the
                // deficit is 2, so each row gets 2 extra NOP cells and the row width becomes 5.
                if (EEGChannelsCount < 5)
                {
                    deficit = 5 - EEGChannelsCount;
                }

                //формируем список EEG каналов из arrEEG (for EEG & KO channels)
                for (int i = 0; i < UIDDefaultsEx.ArrangeGrid.Length; ++i)
                {
                    // Each grid row is built in its own list and added only if it holds at least
                    // one real item, so rows with nothing usable disappear entirely.
                    List<ChannelConfigSelectionEx> channelInRow = new List<ChannelConfigSelectionEx>();
                    bool rowIsValid = false;
                    for (int j = 0; j < UIDDefaultsEx.ArrangeGrid[i].Length; ++j)
                    {
                        //если в arrEEG[j] - true - то есть если вошел в список - выбран
                        if (arrEEG[j] == true)
                        {
                            // Every marked column produces exactly one cell in every kept row,
                            // which keeps the columns aligned. For example, with columns 0, 2 and
                            // 5 used and a row filled only at column 2, the row becomes NOP, item,
                            // NOP, followed by the deficit padding.
                            bool isValidItem = false;

                            // может быть null
                            if (UIDDefaultsEx.ArrangeGrid[i][j] != null)
                            {
                                UIDItem item = this.ResMan.electrodeSpace.GetItem(UIDDefaultsEx.ArrangeGrid[i][j].Value);
                                if (item != null && item.MainElectrode && this.Allowed(item))
                                {
                                    ChannelConfigSelectionEx csl;

                                    if ((options & UIDSelectorOptions.MainInPhysicalName) > 0)
                                        csl = new ChannelConfigSelectionEx(item, item.PhysicalName);
                                    else
                                        csl = new ChannelConfigSelectionEx(item, item.CommutationLogicalName);

                                    channelInRow.Add(csl);

                                    isValidItem = true;
                                    rowIsValid = true;
                                }
                            }

                            // A null cell or an item that fails the checks becomes a NOP
                            // placeholder instead of being skipped, so the cells after it stay
                            // under their column.
                            if (!isValidItem)
                            {
                                ChannelConfigSelectionEx item = ChannelConfigSelectionEx.NOP;
                                channelInRow.Add(item);
                            }
                        }
                    }
                    if (rowIsValid)
                    {
                        //добиваем количество EEG карт для каждой строки если не хватает
                        for (int k = 0; k < deficit; k++)
                        {
                            ChannelConfigSelectionEx item = ChannelConfigSelectionEx.NOP;
                            channelInRow.Add(item);
                        }
                        EEGChannels.AddRange(channelInRow);
                    }
                }


                //вычисляем количество элементов в строке EEG, галерея уже сформирована
                if (EEGChannelsCount == 0)
                {
                    // With no used column the deficit is already 5, and EEGChannels is empty
                    // because no cell was added. The count is therefore set to 5 and then raised
                    // to 10 by the deficit. With 3 columns the result is 3 + 2 = 5, and with 7
                    // columns it is 7 + 0 = 7.
                    EEGChannelsCount = 1;
                    if (EEGChannels.Count == 0)
                    {
                        EEGChannelsCount = 5;
                    }
                }
                EEGChannelsCount += deficit;

                // Setting the minimum and maximum to the same value fixes the number of items per
                // row, so each kept grid row fills exactly one gallery row.
                galleryEEG.MaximumItemsInRowCount = EEGChannelsCount;
                galleryEEG.MinimumItemsInRowCount = EEGChannelsCount;
            }

            //-------------------------------------
            // расчитать содержимое секции основного канала
            if ((options & UIDSelectorOptions.CanUseMain) > 0)
            {
                // When there is nothing for the main section, its list is emptied. Unless
                // MainSectionKeepEmpty is set, CanUseMain is also cleared from options, so
                // UpdateSelection later skips the main gallery.
                if (EEGChannels.Count == 0 && ComplexChannels.Count == 0)
                {
                    EEGGallerySource.Clear();
                    if ((this.options & UIDSelectorOptions.MainSectionKeepEmpty) == 0)
                    {
                        // clear main section bit
                        options &= ~UIDSelectorOptions.CanUseMain;
                    }
                }
                else
                {
                    List<CategoryDescription> EEGComplexCategoryDescriptions = new List<CategoryDescription>();
                    // The EEG category is registered first and the complex one second. The fourth
                    // argument of the complex category is bComplex, which is computed from the
                    // counts below.
                    EEGComplexCategoryDescriptions.Add(new CategoryDescription(EEGCategory, (EEGCategory_Name ?? Strings.ChannelMenuDlg_Selector_Type_EEG), true, true));

                    // bComplex is true when there are at most 8 complex entries or no EEG entries,
                    // and always when Complex19_Blank is set. For example, 12 complex entries with
                    // 20 EEG entries gives false.
                    bool bComplex = ComplexChannels.Count <= 8 || EEGChannels.Count == 0;

                    if ((this.options & UIDSelectorOptions.Complex19_Blank) > 0)
                        bComplex = true;

                    EEGComplexCategoryDescriptions.Add(new CategoryDescription(COMPLEXCategory, (COMPLEXCategory_Name ?? Strings.ChannelMenuDlg_Selector_Type_X), true, bComplex));

                    GalleryExtentions.FillCategory(this.galleryEEG, EEGComplexCategoryDescriptions);
                    // Grid cells are added first in row order, then the complex entries, so the
                    // gallery shows the grid before the complex group.
                    GalleryExtentions.Populate(this.EEGGallerySource, () =>
                    {
                        foreach (ChannelConfigSelectionEx csl in EEGChannels)
                        {
                            csl.Validate();
                            // Only entries whose uid is _990__mISEG are left without the Validated
                            // flag. Every complex entry below gets it.
                            GalleryValueFlags flags = csl.uid != UID._990__mISEG ? GalleryValueFlags.Validated : GalleryValueFlags.None;
                            string value = csl.Name;
                            GalleryValue<ChannelConfigSelectionEx> gv = new GalleryValue<ChannelConfigSelectionEx>(csl, value, null, EEGCategory, null, flags);
                            this.EEGGallerySource.Add(gv);
                        }
                        foreach (ChannelConfigSelectionEx csl in ComplexChannels)
                        {
                            csl.Validate();
                            GalleryValueFlags flags = GalleryValueFlags.Validated;
                            string value = csl.Name;
                            GalleryValue<ChannelConfigSelectionEx> gv = new GalleryValue<ChannelConfigSelectionEx>(csl, value, null, COMPLEXCategory, null, flags);
                            this.EEGGallerySource.Add(gv);
                        }
                    }, true);
                }
            }

            //-------------------------------------
            // расчитать содержимое вспомогательной секции
            if ((this.options & UIDSelectorOptions.CanUseAux) > 0)
            {
                // An empty auxiliary list is handled like the main one: the list is cleared, and
                // CanUseAux is dropped from options unless AuxSectionKeepEmpty is set.
                if (AUXChannels.Count == 0)
                {
                    AuxGallerySource.Clear();
                    if ((this.options & UIDSelectorOptions.AuxSectionKeepEmpty) == 0)
                    {
                        // clear aux section bit
                        options &= ~UIDSelectorOptions.CanUseAux;
                    }
                }
                else
                {
                    #region for other blank
                    // With AuxInUndetermined set, no categories are registered for the auxiliary
                    // gallery, and every entry gets the category "-" further down.
                    if ((this.options & UIDSelectorOptions.AuxInUndetermined) == 0)
                    {
                        List<CategoryDescription> AUXCategoryDescriptions = new List<CategoryDescription>();
                        AUXCategoryDescriptions.Add(new CategoryDescription(REFCategory, (REFCategory_Name ?? Strings.ChannelMenuDlg_Selector_Type_REF), true, true));
                        AUXCategoryDescriptions.Add(new CategoryDescription(POLYCategory, (POLYCategory_Name ?? Strings.ChannelMenuDlg_Selector_Type_POLY), true, true));
                        AUXCategoryDescriptions.Add(new CategoryDescription(PULSECategory, (PULSECategory_Name ?? Strings.ChannelMenuDlg_Selector_Type_PULSE), true, true));
                        AUXCategoryDescriptions.Add(new CategoryDescription(ServiceCategory, (ServiceCategory_Name ?? Strings.ChannelMenuDlg_Selector_Type_AUX), true, true));
                        GalleryExtentions.FillCategory(this.galleryAux, AUXCategoryDescriptions);
                    }
                    #endregion for other blank

                    GalleryExtentions.Populate(this.AuxGallerySource, () =>
                    {
                        foreach (ChannelConfigSelectionEx csl in AUXChannels)
                        {
                            csl.Validate();
                            GalleryValueFlags flags = csl.uid != UID._990__mISEG ? GalleryValueFlags.Validated : GalleryValueFlags.None;
                            string value = csl.Name;
                            string category = null;
                            #region for other blank
                            if ((this.options & UIDSelectorOptions.AuxInUndetermined) == 0)
                            {
                                // The category comes from the uid's type. _82__mREF and the
                                // synthetic _991__main entry are forced to REF, while _83__mREF
                                // and _84__mREF keep whatever type GetType returns.
                                UTID baseType = UIDDefaultsEx.GetType(csl.uid);
                                if (csl.uid == UID._82__mREF || csl.uid == UID._991__main)
                                    baseType = UTID._131072_REF;

                                switch (baseType)
                                {
                                    // POLY, PULSE and REF types get their own groups; every other
                                    // type falls to the service group.
                                    case UTID._32_ICA_POLY:
                                        category = POLYCategory;
                                        break;
                                    case UTID._256_PULSE:
                                        category = PULSECategory;
                                        break;
                                    case UTID._131072_REF:
                                        category = REFCategory;
                                        break;
                                    default:
                                        category = ServiceCategory;
                                        break;
                                }
                            }
                            else
                            {
                                category = "-";
                            }
                            #endregion for other blank
                            GalleryValue<ChannelConfigSelectionEx> gv = new GalleryValue<ChannelConfigSelectionEx>(csl, value, null, category, null, flags);

                            this.AuxGallerySource.Add(gv);
                        }
                    }, true);
                }
            }
            // The result is true if any list got an entry, even if the section it belongs to is
            // not in use. Setup uses it to hide buttonNone.
            return EEGChannels.Count > 0 || ComplexChannels.Count > 0 || AUXChannels.Count > 0;
        }

        private ResourceManager resman;
        /// <summary>
        /// Gets or sets resource manager to use
        /// </summary>
        public ResourceManager ResMan
        {
            // The setter is protected, and inside this class only Setup assigns it.
            protected set
            {
                this.resman = value;
            }

            get
            {
                return this.resman;
            }
        }

        // назначить основной элемент, и его параметры тип/группа
        private void SetPrimary(UID UIDPrimary)
        {
            // ResMan must already be set, because the item lookup below reads electrodeSpace;
            // Setup sets the manager before calling this. The stored type and device index drive
            // Allowed and the POLY branch of PopulateGalleries.
            this.UIDPrimary = UIDPrimary;
            this.UIDPrimaryType = UIDDefaultsEx.GetType(UIDPrimary);
            
            // The index is reset first, so a primary missing from electrodeSpace leaves -1 rather
            // than the previous primary's device.
            this.PrimaryMasterDeviceIndex = -1;

            UIDItem item = ResMan.electrodeSpace.GetItem(this.UIDPrimary);
            
            if (item != null)
            {
                this.PrimaryMasterDeviceIndex = item.MasterDeviceIndex;
            }
        }

        // публичная функция перезагрузки данных и прячки
        internal bool Setup(ResourceManager ResMan, UID uid, List<UID> uid_defaultList, UID uid_primary, int ParentWidth,
            UIDSelectorOptions options)
        {
            // Wraps a bare uid into a selection named "-" with reference _991__main, then runs the
            // full Setup.
            ChannelConfigSelectionEx selection = new ChannelConfigSelectionEx("-", uid, UID._991__main);
            return this.Setup(ResMan, selection, uid_defaultList, uid_primary, ParentWidth, options);
        }
        // публичная функция перезагрузки данных и прячки (новый вариант для поддержки конфигураций)
        internal bool Setup(ResourceManager ResMan, ChannelConfigSelectionEx selection, List<UID> uid_defaultlist, UID uid_primary, int ParentWidth, UIDSelectorOptions options)
        {
            // The manager is stored before it is checked. A null manager or a missing
            // electrodeSpace returns false before ParentWidth, options or any control is touched.
            this.ResMan = ResMan;
            if (ResMan == null)
            {
                return false;
            }
            if (ResMan.electrodeSpace == null)
            {
                return false;
            }

            this.ParentWidth = ParentWidth;
            // макет галереи по умолчанию
            this.options = options;

            try
            {
                // While this flag is true, the SelectedItem assignments in UpdateSelection do not
                // raise DataChange. The finally block clears it even if a step throws.
                this.SelectorsUpdating = true;
                this.SuspendLayout();

                // The order of these steps matters. The primary comes first because Allowed reads
                // its type and device. Sizing follows population because widths are measured from
                // the items. ResizeControls comes before UpdateLayout because it sets
                // BaseChannelHeight, and the selection is applied last because it searches the
                // filled lists.
                this.SetPrimary(uid_primary);

                bool HavePopupalation = this.PopulateGalleries();
                this.TuneView();
                this.ResizeControls();
                this.UpdateLayout();

                this.UpdateSelection(selection);
                this.UpdateDefaultList(uid_defaultlist);

                // The no-channel button is shown only when neither gallery list received an entry.
                this.buttonNone.Visible = !HavePopupalation;
                this.UpdateAuto(selection);

            }
            finally
            {
                this.SelectorsUpdating = false;
                this.ResumeLayout(true);
            }

            // здесь устанавливаем признак что в процессе взаимодействия не было внесения изменений
            this.ValueCommited = false;
            return true;
        }
        /// <summary>
        /// Virtual hook for adjusting the view after population. The base version only localizes
        /// the texts.
        /// </summary>
        protected virtual void TuneView()
        {
            Localize();
        }

        protected virtual void Localize()
        {
            // Replaces the designer's placeholder texts with localized strings.
            this.buttonNone.Text = Strings.ChannelMenuDlg_Selector_NoValidChannels;
            this.labelDefault.Text = Strings.ChannelMenuDlg_Selector_LabelDefault_Text;
        }

        // привести размеры к масштабу
        protected void ResizeControls()
        {
            // The base cell is 50 by 22 pixels before DPI scaling. The height becomes the item
            // height of both galleries.
            this.BaseChannelWidth = SizingAndSpacing.ScaledPixels(50);
            this.BaseChannelHeight = SizingAndSpacing.ScaledPixels(22);
            SizingAndSpacing.SetLabelWidth(this.labelDefault, false);
            // Measured on a graphics of its own: the button's (SetButtonBaseWidth) makes its window, which
            // under Mono lies outside the popup, hidden behind a lead's list, and leaves the no-channel entry blank.
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
                SizingAndSpacing.SetButtonWidth(this.buttonNone, g);
        }

        // занесение в основные элементы текущих параметров
        protected virtual bool UpdateSelection(ChannelConfigSelectionEx selection)
        {
            // A linked selection is looked for in the main gallery, but only when its reference is
            // _991__main or equals the default referent that GetReferentUID derives for it.
            // Otherwise a non-linked selection with reference _991__main is looked for in the
            // auxiliary gallery.
            bool isSelected = false;
            if ((this.options & UIDSelectorOptions.CanUseMain) > 0)
            {
                if (UIDDefaultsEx.GetType(selection.uid) == UTID._16_LINKED)
                {
                    UID ref_uid = this.GetReferentUID(selection);
                    if (selection.ref_uid == UID._991__main || selection.ref_uid == ref_uid)
                    {
                        // FirstOrDefault returns the first entry with the same uid, or null.
                        // Assigning null clears the gallery's selection.
                        var item = EEGGallerySource.FirstOrDefault(x => x.Value.uid == selection.uid);

                        this.galleryEEG.SelectedItem = item;

                        // The object cast forces a reference comparison with null, bypassing any
                        // == operator that GalleryValue may define.
                        if ((object)item != null)
                        {
                            isSelected = true;
                        }
                    }
                }
            }

            if (isSelected)
            {
                return true;
            }

            if ((options & UIDSelectorOptions.CanUseAux) > 0)
            {
                if (selection.ref_uid == UID._991__main // если это референт, и основной электрод	
                    && UIDDefaultsEx.GetType(selection.uid) != UTID._16_LINKED) // и не зависимость
                {
                    var item = AuxGallerySource.FirstOrDefault(x => x.Value.uid == selection.uid);
                    this.galleryAux.SelectedItem = item;
                    if ((object)item != null)
                    {
                        // Only the auxiliary gallery is scrolled to bring the selected entry into
                        // view.
                        this.galleryAux.EnsureItemVisible(item);
                        isSelected = true;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Only the first two UIDs of the list feed the two default buttons; later entries are
        /// ignored. A UID missing from electrodeSpace leaves its button hidden. For example, with a
        /// list a, b, c where b is unknown, only the first button shows, while the label shows
        /// whenever the list is non-empty.
        /// </summary>
        private void UpdateDefaultList(List<UID> uidlist)
        {
            this.DefaultUIDList = uidlist;
            bool AnyDefaults = false;
            if (uidlist != null && uidlist.Count > 0)
            {
                AnyDefaults = true;
            }
            bool dbutton0enabled = false;
            bool dbutton1enabled = false;

            if (AnyDefaults)
            {
                this.labelDefault.Visible = true;

                for (int j = 0; j < this.DefaultUIDList.Count; ++j)
                {
                    UID uid = this.DefaultUIDList[j];
                    UIDItem item = this.ResMan.electrodeSpace.GetItem(uid);
                    if (item != null)
                    {
                        string s = item.PhysicalName;
                        switch (j)
                        {
                            case 0:
                                this.buttonDefaultUID.Text = s;
                                // The tooltip is built from a localized format string filled with
                                // the item's physical name.
                                this.buttonDefaultUID.ScreenTip.Text =
                                    string.Format(Strings.ChannelMenuDlg_Selector_ButtonDefault_Tip, s);
                                dbutton0enabled = true;
                                break;
                            case 1:
                                this.buttonDefaultUIDX.Text = s;
                                this.buttonDefaultUIDX.ScreenTip.Text =
                                    string.Format(Strings.ChannelMenuDlg_Selector_ButtonDefault_Tip, s);
                                dbutton1enabled = true;
                                break;
                        }
                    }
                }
            }
            this.labelDefault.Visible = AnyDefaults;
            this.buttonDefaultUID.Visible = dbutton0enabled;
            this.buttonDefaultUIDX.Visible = dbutton1enabled;
            // The width is recomputed only for buttons that are shown, after their text has been
            // set.
            if (dbutton0enabled)
                SizingAndSpacing.SetButtonBaseWidth(this.buttonDefaultUID, false, 20);
            if (dbutton1enabled)
                SizingAndSpacing.SetButtonBaseWidth(this.buttonDefaultUIDX, false, 20);
        }

        /// <summary>
        /// Устанавливает доступность кнопки Auto
        /// </summary>
        /// <param name="selection"></param>
        private void UpdateAuto(ChannelConfigSelectionEx selection)
        {
            bool auto_enabled = false;
            this.buttonAuto.Visible = auto_enabled;
        }

        /// <summary>
        /// Returns Size.Empty when the section's option bit is clear, which UpdateLayout treats as
        /// hide this gallery. Otherwise it sets the item width and height and returns a gallery
        /// size. rH carries the shared row height from one call to the next.
        /// </summary>
        protected Size GetRecommendedSize(Gallery gallery, bool CheckCategoryCaptions, int Factor_, UIDSelectorOptions option, bool AutoSizeItems, ref int rH)
        {
            // deactivate
            if ((this.options & option) == 0)
            {
                return Size.Empty;
            }


            bool CalculateWidth = true;
            int w = 0;
            if (CalculateWidth)
            {
                List<string> existing = new List<string>();
                SizeF size_;
                using (Graphics graphics = Graphics.FromHwnd(gallery.Handle))
                {
                    // Every entry in the gallery's items must be a GalleryValue of
                    // ChannelConfigSelectionEx, because the foreach casts each entry to that type.
                    foreach (GalleryValue<ChannelConfigSelectionEx> gv in (ListWithEvents<object>)gallery.Items)
                    {
                        string userValue = gv.UserValue;

                        // пустые пропускаем
                        if (string.IsNullOrEmpty(userValue))
                            continue;

                        // The item width is the widest text times 1.5, rounded up by CeilUp.
                        // Entries with empty text are left out of the measurement.
                        size_ = graphics.MeasureString(userValue, gallery.Font);
                        if (!string.IsNullOrEmpty(gv.Category))
                        {
                            if (!existing.Contains(gv.Category))
                                existing.Add(gv.Category);
                        }
                        if (CommonProc.CeilUp((double)(size_.Width * 1.5f)) > w)
                            w = CommonProc.CeilUp((double)(size_.Width * 1.5f));
                    }
                    if (existing != null && existing.Count > 0 && gallery.ItemCategories != null && gallery.ItemCategories.Count > 0)
                    {
                        // Each used category caption is measured plus 16 scaled pixels of padding.
                        int num = SizingAndSpacing.ScaledPixels(16);
                        int val2 = 0;
                        foreach (GalleryItemCategory galleryItemCategory in (ListWithEvents<object>)gallery.ItemCategories)
                        {
                            if (existing.Contains(galleryItemCategory.Name))
                            {
                                size_ = graphics.MeasureString(galleryItemCategory.Caption, gallery.Font);
                                if ((double)size_.Width + (double)num > (double)val2)
                                    val2 = (int)size_.Width + num;
                            }
                        }
                        float num1 = (float)w;
                        // The item width grows in 10% steps until a row of items is as wide as the
                        // widest caption, or until it passes 200. For example, a width of 60, a
                        // caption of 100 and one item per row give 66, 72.6, 79.9, 87.8, 96.6 and
                        // then 106.3, so the width becomes 106.
                        while ((double)val2 > (double)num1 * (double)gallery.MaximumItemsInRowCount)
                        {
                            num1 *= 1.1f;
                            if ((double)num1 > 200.0)
                                break;
                        }
                        w = (int)num1;
                    }
                }
            }
            else
            {
                w = BaseChannelWidth * Factor_;
            }

            #region for other blank
            if (AutoSizeItems)
            {
                // When AutoSizeItems is set, items are stretched to the parent width if they are
                // narrower than it.
                if (ParentWidth > 0 && w < ParentWidth)

                    w = ParentWidth;
            }
            #endregion for other blank
            // The content padding on both sides is scaled and added to the measured text width.
            gallery.ItemWidth = w + SizingAndSpacing.ScaledPixels(gallery.ItemContentPadding.Left + gallery.ItemContentPadding.Right);
            gallery.ItemHeight = this.BaseChannelHeight;


            // The preferred size is taken after the item size is set, so it reflects the new item
            // width and height.
            Size s = gallery.GetPreferredSize(gallery.ClientSize);

            int width = s.Width;
            int height = s.Height;

            if (AutoSizeGalleries)
            {
                if (height > rH)
                    rH = height;
            }
            else
            {
                // calculate height
                if (rH == 0)
                {
                    // The first gallery measured sets the shared height, clamped to the range minH
                    // to maxH. For example, a preferred height of 90 becomes 160, and 700 becomes
                    // 600.
                    rH = height;
                    if (rH < minH)
                        rH = minH;
                    if (rH > maxH)
                        rH = maxH;

                    height = rH;
                }
                else if (height > rH)
                {
                    // A later gallery that is less than 1.5 times taller raises the shared height;
                    // a taller one is cut to it. For example, with rH at 300, a height of 400
                    // (ratio 1.33) sets rH to 400, while a height of 500 (ratio 1.67) is cut to
                    // 300.
                    float p = (float)height / rH;
                    if (p < 1.5)
                        rH = height;
                    else
                        height = rH;
                }

                // When the gallery's preferred height exceeds the shared height, 18 scaled pixels
                // are added to the width for a scroll bar.
                if (s.Height > rH)
                {
                    width += SizingAndSpacing.ScaledPixels(18);// scroll bar width
                }
            }

            // Both dimensions get 2 extra scaled pixels.
            return new Size(width + SizingAndSpacing.ScaledPixels(2), height + SizingAndSpacing.ScaledPixels(2));
        }
        // minimal and maximal heights of the galleries
        private static int minH = 160;
        /// <summary>
        /// These bounds apply only when AutoSizeGalleries is false, and only to the first gallery
        /// measured in a layout pass.
        /// </summary>
        private static int maxH = 600;

        // определяем расположение контролов
        protected virtual void UpdateLayout()
        {
            // rH starts at 0, so the main gallery, which is measured first, sets the clamped
            // reference height, and the auxiliary gallery is then measured against it.
            int rH = 0;
            Size mainsize = GetRecommendedSize(galleryEEG, false, 1, UIDSelectorOptions.MainSectionVisible, false, ref rH);

            bool HaveMain = !mainsize.IsEmpty;
            // The auxiliary items are stretched to ParentWidth only when the main section is not
            // shown.
            bool AutoSizeAux = !HaveMain;

            // check items count for side section only, if we can use this section items
            Size auxsize = GetRecommendedSize(galleryAux, true, 2, UIDSelectorOptions.AuxSectionVisible, AutoSizeAux, ref rH);

            // Visibility follows the MainSectionVisible and AuxSectionVisible bits through the
            // empty size, not the CanUseMain and CanUseAux bits.
            galleryEEG.Visible = HaveMain;
            if (HaveMain)
            {
                galleryEEG.Size = mainsize;
            }

            bool HaveAuxChannels = !auxsize.IsEmpty;

            galleryAux.Visible = HaveAuxChannels;
            if (HaveAuxChannels)
            {
                // The 7-pixel left margin separates the auxiliary gallery from the main one;
                // without a main gallery the margin is zero.
                if (HaveMain)
                {
                    // отступ слева
                    galleryAux.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
                }
                else
                {
                    galleryAux.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
                }
                galleryAux.Size = auxsize;
            }
        }

        /// <summary>
        /// Обработчик смены UID основного канала 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gallery_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            // Selection changes made by Setup are ignored, so only user picks are reported.
            if (this.SelectorsUpdating)
            {
                return;
            }
            Gallery gallery = sender as Gallery;
            GalleryValue<ChannelConfigSelectionEx> gv = gallery.SelectedItem as GalleryValue<ChannelConfigSelectionEx>;

            // Disabled entries raise no DataChange. Committing an entry does not hide the popup
            // here; that happens in GalleryPreviewMouseClick.
            if ((object)gv != null && gv.Enabled)
            {
                this.FireDataChange(gv.Value);

                this.ValueCommited = true;
            }
        }
        /// <summary>
        /// Обработчик нажатия кнопок "По умолчанию"
        /// </summary>
        private void buttonDefault_Click(object sender, EventArgs e)
        {
            if (this.SelectorsUpdating)
            {
                return;
            }
            Elegant.Ui.Button button = sender as Elegant.Ui.Button;
            if ((object)button == null)
            {
                return;
            }

            // The Tag was set to an int in the constructor, so this unboxing cast expects that
            // type.
            int id = (int)button.Tag;

            if (this.DefaultUIDList == null)
            {
                return;
            }
            // The index must fall within the current default list. For example, clicking Tag 1
            // with a one-entry list does nothing.
            if (id >= 0 && id < this.DefaultUIDList.Count)
            {
                UID uid = this.DefaultUIDList[id];
                // Like the Setup overload, the selection is named "-" and uses reference
                // _991__main.
                ChannelConfigSelectionEx item = new ChannelConfigSelectionEx("-", uid, UID._991__main);
                this.FireDataChange(item);

                this.ValueCommited = true;

                // Hiding the popup raises VisibleChanged, which in turn fires EditFinished.
                this.HostPopup.Hide();
            }
        }
        /// <summary>
        /// Обработчик нажатия кнопки Auto
        /// </summary>
        private void buttonAuto_Click(object sender, EventArgs e)
        {
            if (this.SelectorsUpdating)
            {
                return;
            }
            // Auto sends a selection whose uid and reference are both _991__main.
            ChannelConfigSelectionEx selection = new ChannelConfigSelectionEx("-", UID._991__main, UID._991__main);
            this.FireDataChange(selection);

            this.ValueCommited = true;
            this.HostPopup.Hide();
        }

        /// <summary>
        /// Only clicks on an item body close the popup; clicks in the space around items are
        /// ignored. If the gallery's current selection is disabled, the popup also stays open.
        /// </summary>
        private void GalleryPreviewMouseClick(object sender, PreviewMouseEventArgs e)
        {
            // проверим что нажали именно на тело элемента, а не место вокруг него
            if (e.Target is GalleryItemControl)
            {
                Gallery gallery = sender as Gallery;
                GalleryValue<ChannelConfigSelectionEx> gv = gallery.SelectedItem as GalleryValue<ChannelConfigSelectionEx>;

                if ((object)gv != null && !gv.Enabled)
                {
                    return;
                }
                // Hiding the popup leads to EditFinished through OnHostPopup_VisibleChanged.
                this.HostPopup.Hide();
            }
        }
        /// <summary>
        /// Событие, возникающее при окончании редактирования
        /// </summary>
        public event EventHandler EditFinished;
        /// <summary>
        /// Изменение значения.
        /// </summary>
        internal event EventHandler<UIDSelectorChangeEventArgs> DataChange;
        /// <summary>
        /// Virtual, so a derived selector can change what is sent. The -1 is passed as the second
        /// argument of UIDSelectorChangeEventArgs, and no event is raised when nothing is
        /// subscribed.
        /// </summary>
        protected virtual void FireDataChange(ChannelConfigSelectionEx selection)
        {
            if (DataChange != null)
            {
                DataChange(this, new UIDSelectorChangeEventArgs(selection, -1));
            }
        }
        private void FireEditFinished()
        {
            if (EditFinished != null)
            {
                EditFinished(this, new EventArgs());
            }
        }
        /// <summary>
        /// EditFinished fires on every hide, whether it comes from a selection, a default button,
        /// Auto or any other close; showing the popup fires nothing.
        /// </summary>
        private void OnHostPopup_VisibleChanged(object sender, EventArgs e)
        {
            if (!HostPopup.Visible)
            {
                FireEditFinished();
            }
        }

        /// <summary>
        /// Референт по умолчанию для выбранного канала
        /// </summary>
        /// <param name="selection"></param>
        protected UID GetReferentUID(ChannelConfigSelectionEx selection)
        {
            // The result stays _991__main when the selection's item is missing from electrodeSpace
            // or has device index -1. Otherwise the referent kit's mode for that device and the
            // selection's Align choose the default referent, which UpdateSelection compares with
            // the selection's ref_uid.
            UID ref_uid = UID._991__main;

            int MasterDeviceIndex = -1;

            UIDItem item = ResMan.electrodeSpace.GetItem(selection.uid);

            if (item != null)
            {
                MasterDeviceIndex = item.MasterDeviceIndex;
            }

            if (MasterDeviceIndex != -1)
            {
                ReferentKit rk = ResMan.GetCurrentReferentKit();
                ReferentOperationMode rom = rk.GetMode(MasterDeviceIndex);
                ref_uid = ReferentForge.GetDefaultSecondaryUID(selection.uid, rom, selection.Align);
            }
            return ref_uid;
        }

        public static void ShowSample()
        {
        }

        internal static void UpdateGalleryBounds(Gallery gallery)
        {
        }

        /// <summary>
        /// Disposal releases only the designer components. The popup subscription and the binding
        /// lists are released by Destroy, which must be called separately.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.buttonAuto = new Elegant.Ui.ToggleButton();
            this.buttonNone = new Elegant.Ui.Button();
            this.panelDefaultButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.labelDefault = new Elegant.Ui.Label();
            this.buttonDefaultUID = new Elegant.Ui.Button();
            this.buttonDefaultUIDX = new Elegant.Ui.Button();
            this.tableLayoutPanelMain.SuspendLayout();
            this.panelDefaultButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.LightSteelBlue;
            this.tableLayoutPanelMain.ColumnCount = 6;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 185F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 305F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 73F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 168F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 63F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 347F));
            this.tableLayoutPanelMain.Controls.Add(this.buttonAuto, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.buttonNone, 2, 1);
            this.tableLayoutPanelMain.Controls.Add(this.panelDefaultButtons, 1, 1);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(1, 1);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(10, 11, 10, 11);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 3;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 207F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(1141, 416);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // buttonAuto
            // 
            this.buttonAuto.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonAuto.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonAuto.Id = "3a84f6f3-815f-4783-93f0-75d006ae18fa";
            this.buttonAuto.Location = new System.Drawing.Point(5, 213);
            this.buttonAuto.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.buttonAuto.Name = "buttonAuto";
            this.buttonAuto.Size = new System.Drawing.Size(163, 25);
            this.buttonAuto.TabIndex = 0;
            this.buttonAuto.Text = "_Auto";
            this.buttonAuto.Click += new System.EventHandler(this.buttonAuto_Click);
            // 
            // buttonNone
            // 
            this.buttonNone.Enabled = false;
            this.buttonNone.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonNone.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonNone.Id = "cf19ae76-a76e-4da5-83a7-67d950e27bb7";
            this.buttonNone.Location = new System.Drawing.Point(495, 213);
            this.buttonNone.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.buttonNone.Name = "buttonNone";
            this.buttonNone.Size = new System.Drawing.Size(63, 25);
            this.buttonNone.TabIndex = 0;
            this.buttonNone.Text = "_No valid channels";
            // 
            // panelDefaultButtons
            // 
            this.panelDefaultButtons.AutoSize = true;
            this.panelDefaultButtons.Controls.Add(this.labelDefault);
            this.panelDefaultButtons.Controls.Add(this.buttonDefaultUID);
            this.panelDefaultButtons.Controls.Add(this.buttonDefaultUIDX);
            this.panelDefaultButtons.Location = new System.Drawing.Point(185, 207);
            this.panelDefaultButtons.Margin = new System.Windows.Forms.Padding(0);
            this.panelDefaultButtons.Name = "panelDefaultButtons";
            this.panelDefaultButtons.Size = new System.Drawing.Size(187, 37);
            this.panelDefaultButtons.TabIndex = 1;
            // 
            // labelDefault
            // 
            this.labelDefault.AutoSize = false;
            this.labelDefault.Location = new System.Drawing.Point(14, 7);
            this.labelDefault.Margin = new System.Windows.Forms.Padding(14, 7, 0, 0);
            this.labelDefault.Name = "labelDefault";
            this.labelDefault.Size = new System.Drawing.Size(53, 23);
            this.labelDefault.TabIndex = 28;
            this.labelDefault.Text = "_Default:";
            this.labelDefault.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonDefaultUID
            // 
            this.buttonDefaultUID.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonDefaultUID.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonDefaultUID.Id = "81affe9a-af19-4677-b500-17e0f3d2070e";
            this.buttonDefaultUID.Location = new System.Drawing.Point(72, 6);
            this.buttonDefaultUID.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.buttonDefaultUID.Name = "buttonDefaultUID";
            this.buttonDefaultUID.Size = new System.Drawing.Size(50, 25);
            this.buttonDefaultUID.TabIndex = 0;
            this.buttonDefaultUID.Text = "_Default";
            this.buttonDefaultUID.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // buttonDefaultUIDX
            // 
            this.buttonDefaultUIDX.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonDefaultUIDX.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonDefaultUIDX.Id = "4b88ab5f-bb5a-468a-a5f0-dc12bae788f8";
            this.buttonDefaultUIDX.Location = new System.Drawing.Point(132, 6);
            this.buttonDefaultUIDX.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.buttonDefaultUIDX.Name = "buttonDefaultUIDX";
            this.buttonDefaultUIDX.Size = new System.Drawing.Size(50, 25);
            this.buttonDefaultUIDX.TabIndex = 0;
            this.buttonDefaultUIDX.Text = "_DefaultX";
            this.buttonDefaultUIDX.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // UIDSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "UIDSelector";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(1143, 418);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.panelDefaultButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
