/*
 * Binds one HeadControl to an edit controller and a select controller. Assigning Control passes
 * the same control to both controllers and moves the SizeChanged subscription to it.
 * ElectrodesAndConnectionsWasChanged copies the given electrodes and connections, adds missing
 * connection endpoints in UID order, and hands the result to the control's ElectrodeLayout.Arrange
 * and to both controllers' rules before rendering. The public events add and remove handlers
 * directly on the controllers. ElectrodesAndConnectionsWasChanged expects a control to be set.
 */
namespace Ralvidor.EEG9.Controls.HeadControl_
{
    using System;
    using System.Collections.Generic;
    using Ralvidor.EEG9.Managers;
    using Ralvidor.Essentials;

    /// <summary>
    /// Некий грязный комок.
    /// </summary>
    internal sealed class HeadControlCompound
    {
        #region Fields (4)

        public bool DebugMessages = false;
        /// <summary>
        /// Both controllers are created once in the constructor and retargeted each time Control is
        /// assigned.
        /// </summary>
        private HeadControlEditController EditController;
        private HeadControlSelectController SelectController;


        private HeadControl control;

        

        #endregion

        #region Constructors (1)

        public HeadControlCompound(HeadControl Control)
        {
            EditController = new HeadControlEditController();
            SelectController = new HeadControlSelectController();
            // Assigned through the property, so both controllers and the size handler are wired to
            // the new control.
            this.Control = Control;
        }

        #endregion

        #region Methods (9)

        // Public Methods (5)

        //---------------------------------------
        public void DestroyContents()
        {
            // Destroy, Activate, Deactivate and SetResourceManager all do nothing when no control
            // is set.
            if (Control != null)
            {
                Control.Destroy();
            }
        }

        //---------------------------------------
        public HeadControl Control
        {
            get
            {
                return control;
            }
            set
            {
                // The controllers are retargeted before the handler is moved, even when the new
                // value is null.
                SelectController.Control = value;
                EditController.Control = value;
                // отключаем обработчик
                if (control != null)
                {
                    // Detaching from the old control stops it from calling Render through this
                    // compound after being replaced.
                    control.SizeChanged -= OnHeadControlSizeChangedEventHandler;
                }

                control = value;

                // подключаем обработчик
                if (control != null)
                {
                    control.SizeChanged += OnHeadControlSizeChangedEventHandler;
                }
            }
        }

        public void ActivateControl()
        {
            if (Control != null)
            {
                Control.Activate();
            }
        }

        public void DeativateControl()
        {
            if (Control != null)
            {
                Control.Deactivate();
            }
        }

        //---------------------------------------
        public void SetResourceManager(ResourceManager ResMan)
        {
            if (control != null)
            { 
                control.SetResourceManager(ResMan);
            }
        }

        //---------------------------------------
        private void OnHeadControlSizeChangedEventHandler(object sender, EventArgs e)
        {
            if (control.AutoSize)
            {
                // если контрол изменяет размер и используется автомасштабирование - перерисовываемся
                control.Render(false);
            }
        }

        //---------------------------------------
        /// <summary>
        /// Изменение состава электродов или соединений и/или режима отображения (обязательный источник возбуждения).
        /// </summary>
        public void ElectrodesAndConnectionsWasChanged(IEnumerable<UIDItem> uiditems, IEnumerable<ConnectionDescription> connections, bool ForceRebuild, string PolyName = null)
        {
            // The assignment comes first so that Render works on the new electrodes and
            // connections; ForceRebuild is passed to Render unchanged.
            AssignElectodesAndConnections(uiditems, connections, PolyName);
            Control.Render(ForceRebuild);
        }

        public void ElectrodesAndConnectionsWasChanged()
        {
            // Re-renders the current assignment without forcing a rebuild.
            Control.Render(false);
        }

        public void CancelEditing()
        {
            EditController.CancelEditing();
        }

        /// <summary>
        /// Builds the electrode list for the head from uiditems plus any missing connection
        /// endpoints, then passes the poly name, electrodes and connections to Arrange and gives
        /// the same connection copy to both controllers as their rules.
        /// </summary>
        private void AssignElectodesAndConnections(IEnumerable<UIDItem> uiditems, IEnumerable<ConnectionDescription> connections, string CommonPolyName)
        {
            //create copy of arg
            List<ConnectionDescription> connectionsCopy = new List<ConnectionDescription>();
            connectionsCopy.Clear();
            // Null connections give an empty list to Arrange and to the controllers.
            if (connections != null)
            {
                connectionsCopy.AddRange(connections);
            }

            // Returns null and adds nothing for a UID that ElectrodeSpace.IsAcceptableForHead
            // rejects. Otherwise it takes a clone of the electrode-space item, or a bare UIDItem
            // when the space has none. It inserts this before the first item with a larger uid, or
            // appends it. For example, adding 9 to uids 3, 7, 12 gives indTo = 2 and the list 3,
            // 7, 9, 12; adding 15 appends it. Duplicates are not checked here.
            AddSortedItemFunc AddSortedItem = (uid, currentUIDItems) =>
            {
                UIDItem addedItem = null;
                if (ElectrodeSpace.IsAcceptableForHead(uid))
                {
                    UIDItem elementInSpace = Control.ResMan.electrodeSpace.GetItem(uid);
                    if (elementInSpace != null) //found!
                    {
                        // The clone, not the space's own instance, goes into the head's list.
                        addedItem = elementInSpace.Clone() as UIDItem;
                    }
                    else// missing
                    {
                        addedItem = new UIDItem(uid);
                    }

                    //insert or add new element in a proper position
                    int indTo = -1;
                    for (int ind = 0; ind < currentUIDItems.Count; ind++)
                    {
                        UIDItem destItem = currentUIDItems[ind];
                        if (addedItem.uid < destItem.uid)
                        {
                            indTo = ind;
                            break;
                        }
                    }

                    if (indTo != -1)
                    {
                        currentUIDItems.Insert(indTo, addedItem);
                    } else
                    {
                        currentUIDItems.Add(addedItem);
                    }

                }

                return addedItem;
            };

            // The inserts below go into this separate list, so the caller's sequence is not
            // changed; the items themselves are the same objects.
            List<UIDItem> uidItemsCopy = new List<UIDItem>();
            foreach (UIDItem uiditem in uiditems)
            {
                uidItemsCopy.Add(uiditem);
            }

            // In Electrodes mode the rules are stricter: UID 999 is never added, and an active
            // endpoint is added only when the passive one is also missing.
            if (Control.Mode == HeadActiveMode.Electrodes)
            {
                if (connections != null)
                {
                    //добавляем неопределившиеся вершины

                    //проверяем корекктность расположения
                    if (connections != null)
                    {
                        // Each connection looks up both endpoints in the copy; the loop stops
                        // early once both are found.
                        foreach (ConnectionDescription desc in connections)
                        {
                            //проверим что UIDы не NULL
                            UIDItem uidActive = null;
                            UIDItem uidPassive = null;

                            //проверим что UIDы имеются
                            foreach (UIDItem uiditem in uidItemsCopy)
                            {
                                if (uiditem.uid == desc.ActiveUID)
                                {
                                    uidActive = uiditem;
                                }

                                if (uiditem.uid == desc.PassiveUID)
                                {
                                    uidPassive = uiditem;
                                }

                                if ((uidActive != null) && (uidPassive != null))
                                {
                                    break;
                                }
                            }//проверку существования UIDов выполнили

                            // Only connections with a missing endpoint add items.
                            if ((uidActive == null) || (uidPassive == null))
                            {
                                // Worked case: active 5 and passive 9 both missing gives two added
                                // items, with 5 marked Invalid. If 9 was present, 5 is not added
                                // at all.
                                if ((uidActive == null) && (desc.ActiveUID != (UID)999))
                                {
                                    if (uidPassive == null)
                                    {
                                        UIDItem addedItem = AddSortedItem(desc.ActiveUID, uidItemsCopy);
                                        if (addedItem != null)
                                        {
                                            // addedItem is null when the UID is not acceptable for
                                            // the head, so the mark is skipped.
                                            addedItem.OutletMode = ElectrodeOutLetMode.Invalid;
                                        }
                                    }
                                }

                                if ((uidPassive == null) && (desc.PassiveUID != (UID)999))
                                {
                                    AddSortedItem(desc.PassiveUID, uidItemsCopy);
                                }
                            }//вставили вершины
                        }
                    }
                }
            }
            else if (connections != null)
            {
                //добавляем неопределившиеся вершины

                //проверяем корекктность расположения
                if (connections != null)
                {
                    // In other modes every missing endpoint is added, with no UID 999 exclusion
                    // and no Invalid mark.
                    foreach (ConnectionDescription desc in connections)
                    {
                        //проверим что UIDы не NULL
                        UIDItem uidActive = null;
                        UIDItem uidPassive = null;

                        //проверим что UIDы имеются
                        foreach (UIDItem uiditem in uidItemsCopy)
                        {
                            if (uiditem.uid == desc.ActiveUID)
                            {
                                uidActive = uiditem;
                            }

                            if (uiditem.uid == desc.PassiveUID)
                            {
                                uidPassive = uiditem;
                            }

                            if ((uidActive != null) && (uidPassive != null))
                            {
                                break;
                            }
                        }//проверку существования UIDов выполнили

                        if ((uidActive == null) || (uidPassive == null))
                        {
                            if (uidActive == null)
                            {
                                AddSortedItem(desc.ActiveUID, uidItemsCopy);
                            }

                            if (uidPassive == null)
                            {
                                AddSortedItem(desc.PassiveUID, uidItemsCopy);
                            }
                        }
                    }
                }
            }

            // The order is poly name, then electrodes, then connections; the controllers receive
            // the same list that Arrange got.
            Control.ElectrodeLayout.Arrange.CommonPolyName_ = CommonPolyName;
            Control.ElectrodeLayout.Arrange.AssignElectrodes(uidItemsCopy);
            Control.ElectrodeLayout.Arrange.AssignConnections(connectionsCopy);
            EditController.UpdateRules(connectionsCopy);
            SelectController.UpdateRules(connectionsCopy);
        }

        #endregion

        #region Delegates and Events (7)

        /// <summary>
        /// Signature of the local inserter: it takes a UID and the target list, and returns the
        /// added item or null.
        /// </summary>
        private delegate UIDItem AddSortedItemFunc(UID uid, List<UIDItem> currentUIDItems);

        // Events (7)

        /// <summary>
        /// Событие "Выбор электрода"
        /// </summary>
        public event EventHandler<ElectrodeSelectedEventArgs> EventElectrodeSelected
        {
            // Each event accessor forwards to a controller, so handlers are attached to that
            // controller and fire from it.
            add
            {
                SelectController.EventElectrodeSelected += value;
            }
            remove
            {
                SelectController.EventElectrodeSelected -= value;
            }
        }

        /// <summary>
        /// Событие "Выбор соединения"
        /// </summary>
        public event EventHandler<ConnectionSelectedEventArgs> EventConnectionSelected
        {
            // Selection of a connection is raised by the select controller.
            add
            {
                SelectController.EventConnectionSelected += value;
            }
            remove
            {
                SelectController.EventConnectionSelected -= value;
            }
        }

        /// <summary>
        /// Событие "Запрос на добавление нового соединения"
        /// </summary>
        public event EventHandler<NewConnectionEventArgs> EventNewConnection
        {
            // Requests for a new connection come from the edit controller.
            add
            {
                EditController.EventNewConnection += value;
            }
            remove
            {
                EditController.EventNewConnection -= value;
            }
        }

        /// <summary>
        /// Событие "Запрос на редактирование/удаление соединения"
        /// </summary>
        public event EventHandler<EditConnectionEventArgs> EventEditConnection
        {
            // Requests to edit or delete a connection come from the edit controller.
            add
            {
                EditController.EventEditConnection += value;
            }
            remove
            {
                EditController.EventEditConnection -= value;
            }
        }

        /// <summary>
        /// Событие "Запрос на редактирование электрода"
        /// </summary>
        public event EventHandler<EditElectrodeEventArgsEx> EventEditElectrodeEx
        {
            // Requests to edit an electrode come from the edit controller.
            add
            {
                EditController.EventEditElectrodeEx += value;
            }
            remove
            {
                EditController.EventEditElectrodeEx -= value;
            }
        }

        #endregion
    }
}
