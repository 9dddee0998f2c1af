/*
 * Adds electrode-pair handling to the generic grid editor for rows that carry a primary and a
 * secondary UID. Users pick UIDs through a pop-up selector, and a change in that selector writes
 * the chosen value into the cell being edited. Other callers add, replace or select rows by
 * electrode. Each change to the rows runs between LockGrid and UnlockGrid, refreshes row colors
 * through UpdateHighlights and ends with FireGridChanged. Derived editors supply row objects,
 * validation and naming through GetDefaultObject, ValidateUIDCombination and
 * UpdateCombinationName, whose base versions do nothing.
 */
using System;
using System.Linq;

using System.Drawing;
using System.Windows.Forms;

using Elegant.Ui;

using Ralvidor.Essentials;

namespace Ralvidor.EEG9.GridEditor
{
  internal abstract class UIDGridEditor<T> : GridEditor<T> where T : UIDGridEditorObject, new()
  {

    /// <summary>
    /// These fields are static, so one popup and one selector serve every editor built over the
    /// same T; both are created on first use and reused afterwards.
    /// </summary>
    private static Popup HostPopup = null;
    static protected Ralvidor.EEG9.Controls.UIDSelector UIDSelectorMenu = null;

    #region Construction/Destruction

    public UIDGridEditor(DataGridView Grid, Form OwnerForm) : base(Grid, OwnerForm)
    {
    }

    #endregion


    #region Grid Service Functions
    /// <summary>

    /// Показать меню для выбора UID-а
    /// </summary>
    /// <param name="ColumnIndex">
    /// Столбец элемента
    /// </param>
    /// <param name="RowIndex">
    /// Строка элемента
    /// </param>
    /// <param name="MainTitle">
    /// Основной заголовок меню
    /// </param>
    /// <param name="AuxTitle">
    /// Дополнительный заголовок меню
    /// </param>
    /// <param name="SelectedValue">
    /// Уже выбранный UID
    /// </param>
    /// <param name="PrimaryValue">
    /// UID на соседней колонке (последней  редактируемой пользователем). 
    /// Используется для справочных целей
    /// </param>
    public void ShowUIDSelectorMenu(int ColumnIndex, int RowIndex, string MainTitle, string AuxTitle,
      UID SelectedValue, UID PrimaryValue, UIDSelectorOptions options)
    {
      ShowUIDSelectorMenu(ColumnIndex, RowIndex, MainTitle, AuxTitle, SelectedValue, null, PrimaryValue, options);
    }

    public void ShowUIDSelectorMenu(int ColumnIndex, int RowIndex, string MainTitle, string AuxTitle,
      UID SelectedValue, System.Collections.Generic.List<UID> DefaultValueList, UID PrimaryValue, UIDSelectorOptions options)
    {
      
      // Marks the target cell before the menu opens, because OnUIDDataChange writes to
      // InstantEditColumnIndex and InstantEditRowIndex.
      SetEditCell(ColumnIndex, RowIndex);

      if (HostPopup == null)
      {
        HostPopup = new Popup();
        HostPopup.PlacementMode = PopupPlacementMode.Custom;
        HostPopup.AutoCloseOnHide = false;
      }
      if (UIDSelectorMenu == null)
      {
        UIDSelectorMenu = new Ralvidor.EEG9.Controls.UIDSelector(HostPopup);
        HostPopup.Child = UIDSelectorMenu;
      }
      UIDSelectorMenu.EEGCategory_Name = MainTitle;
      // If Setup refuses the values, the popup is not shown and no handlers are attached, but the
      // edit cell stays marked.
      if (!UIDSelectorMenu.Setup(ResMan, SelectedValue, DefaultValueList, PrimaryValue, 0, options))
        return;
      
      Point Location = GetPopupPoint(ColumnIndex, RowIndex, UIDSelectorMenu.Size);
      HostPopup.PlacementOffset = new Size(Location);
      HostPopup.ShowWithoutOwner();
            
      // Handlers are attached on every showing and removed in OnUIDEditFinished; without that
      // removal each later showing would add another pair and one change would be written several
      // times.
      UIDSelectorMenu.EditFinished += OnUIDEditFinished;
      UIDSelectorMenu.DataChange += OnUIDDataChange;
    }
    
    private void OnUIDDataChange(object sender, UIDSelectorChangeEventArgs e)
    {
      // Turns the marked column into its column type and passes the selected UID to DoValueChanged
      // for the marked row, then clears the mark.
      var ColType = GetColumnTypeForIndex(InstantEditColumnIndex);
      DoValueChanged(ColType, InstantEditRowIndex, e.SelectedUID);
      ClearEditCell();
    }

    private void OnUIDEditFinished(object sender, EventArgs e)
    {
      UIDSelectorMenu.EditFinished -= OnUIDEditFinished;
      UIDSelectorMenu.DataChange -= OnUIDDataChange;
    }
    #endregion

    #region Color assignment

    protected override void AssignCellStyle(
      GridEditorColumnType ColType,
      GridEditorObject o,
      DataGridViewCellStyle style)
    {
      // The two UID columns take their back color from the row and a fore color of their own, so
      // the primary and secondary electrodes can differ in color within one row. Rows that are not
      // UIDGridEditorObject get no color in these columns, and every other column goes to the base
      // rules.
      if (ColType == GridEditorColumnType.ColumnPrimaryUID)
      {
        if (o is UIDGridEditorObject uidObject)
        {
          SetBackColor(style, uidObject.BackColor);
          SetForeColor(style, uidObject.PrimaryForeColor);
        }
      }
      else if (ColType == GridEditorColumnType.ColumnSecondaryUID)
      {
        if (o is UIDGridEditorObject uidObject)
        {
          SetBackColor(style, uidObject.BackColor);
          SetForeColor(style, uidObject.SecondaryForeColor);
        }
      }
      else
        base.AssignCellStyle(ColType, o, style);
    }

    #endregion

    #region Other service
    public void SelectFirstRowWithElectrodes(UID uid1, UID uid2)
    {
      // Pairs match in either order, so (uid1, uid2) also finds a row stored as (uid2, uid1). Only
      // the first match is selected, and when nothing matches the change is still fired with index
      // -1.
      int SelIndex = -1;
      for (int index = 0; index < bindingSource.List.Count; index++)
      {
        var o = bindingSource.List[index] as UIDGridEditorObject;
        UID o_uid1 = o.PrimaryUID;
        UID o_uid2 = o.SecondaryUID;
        if ((o_uid1 == uid1 && o_uid2 == uid2) || (o_uid1 == uid2 && o_uid2 == uid1))
        {
          SelIndex = index;
          SetSelected(index);
          break;
        }
      }
      FireGridChanged(GlobalGridChangeLevel.GridChangeLevelSelection, GridEditorColumnType.ColumnNone, SelIndex);
    }

    private System.Collections.Generic.List<int> GetIndices(UID uid,
      EEG9.GridEditor.SelectRowsWithElectrodeMode Mode)
    {
      // Returns null instead of an empty list when the mode is Nothing or no row matches;
      // SelectRowsWithElectrode relies on that null to try its fallback mode.
      if (Mode == SelectRowsWithElectrodeMode.Nothing)
        return null;

      System.Collections.Generic.List<int> Indices = null;
      for (int index = 0; index < bindingSource.List.Count; index++)
      {
        if (bindingSource.List[index] is UIDGridEditorObject o)
        {
          if (((Mode & SelectRowsWithElectrodeMode.IncludingPrimary) > 0) && o.PrimaryUID == uid)
          {
            if (Indices == null)
            {
              Indices = new System.Collections.Generic.List<int>();
            }
            Indices.Add(index);
          }
          // Both tests run for the same row, so with both flags set a row holding uid in both
          // columns is added twice.
          if (((Mode & SelectRowsWithElectrodeMode.IncludingSecondary) > 0) && o.SecondaryUID == uid)
          {
            if (Indices == null)
            {
              Indices = new System.Collections.Generic.List<int>();
            }
            Indices.Add(index);
          }
        }
      }
      return Indices;
    }

    /// <summary>
    /// Выбирает строки, подходящие по критериям
    /// </summary>
    /// <param name="Mode">
    /// Однократное выполнение логики:
    /// SelectRowsWithElectrodeMode.Any - ищется любой подходящий элемент
    /// SelectRowsWithElectrodeMode.IncludingPrimary - ищутся только первые элементы combination. Да/нет.
    /// SelectRowsWithElectrodeMode.IncludingSecondary - ищутся только вторые элементы combination. Да/нет.
    /// 
    /// Последовательное применение (первый успешный выбор останавливает пошаговое выполнение:
    /// SelectRowsWithElectrodeMode.SecondaryOrPrimary - выбор вторых, ели нет, то первых
    /// SelectRowsWithElectrodeMode.PrimaryOrSecondary - выбор первых, ели нет, то вторых
    /// </param>
    /// <param name="uid"></param>
    public void SelectRowsWithElectrode(UID uid, SelectRowsWithElectrodeMode Mode)
    {
      if (Mode == SelectRowsWithElectrodeMode.Nothing)
        return;

      System.Collections.Generic.List<int> Indices = new System.Collections.Generic.List<int>();
      // Single-pass modes go straight to GetIndices. The two ordered modes try one column and fall
      // back to the other only if the first found nothing. Any other mode value leaves the list
      // empty.
      if (Mode == SelectRowsWithElectrodeMode.Any ||
        Mode == SelectRowsWithElectrodeMode.IncludingPrimary ||
        Mode == SelectRowsWithElectrodeMode.IncludingSecondary)
      {
        Indices = GetIndices(uid, Mode);
      }
      else if (Mode == SelectRowsWithElectrodeMode.SecondaryOrPrimary)
      {
        Indices = GetIndices(uid, SelectRowsWithElectrodeMode.IncludingSecondary);
        if (Indices == null)
        {
          Indices = GetIndices(uid, SelectRowsWithElectrodeMode.IncludingPrimary);
        }
      }
      else if (Mode == SelectRowsWithElectrodeMode.PrimaryOrSecondary)
      {
        Indices = GetIndices(uid, SelectRowsWithElectrodeMode.IncludingPrimary);
        if (Indices == null)
        {
          Indices = GetIndices(uid, SelectRowsWithElectrodeMode.IncludingSecondary);
        }
      }

      // A null from GetIndices becomes an empty list, so SetSelected always receives a list.
      if (Indices == null)
        Indices = new System.Collections.Generic.List<int>();

      SetSelected(Indices);

      FireGridChanged(GlobalGridChangeLevel.GridChangeLevelSelection, GridEditorColumnType.ColumnNone, -1);
    }

    /// <summary>
    /// Заменяет электрод OldUID на NewUID в строках, соответствующих связям;
    /// при пустом NewUID удаляет все выбранные строки
    /// </summary>
    public void EditConnections(UID OldUID, UID NewUID, System.Collections.Generic.IEnumerable<EEG9.Controls.HeadControl_.ConnectionDescription> Connections)
    {
      // Clearing an electrode (old UID set, new one None) deletes the selected rows instead of
      // editing them; with both None only a selection change is fired.
      if (OldUID != UID.None && NewUID == UID.None)
      {
        DeleteAllSelected();
        return;
      }
      if (OldUID == UID.None && NewUID == UID.None)
      {
        FireGridChanged(GlobalGridChangeLevel.GridChangeLevelSelection, GridEditorColumnType.ColumnNone, -1);
        return;
      }
      try
      {
        LockGrid();
        // Connections is enumerated here to count the drawable ones and again for every row below,
        // so it must be a sequence that can be enumerated more than once.
        int ConnectionCount = 0;
        foreach (var connction in Connections)
        {
          if (connction.IsDrawableAsLine)
          {
            ConnectionCount++;
          }
        }

        foreach (var obj in bindingSource.List)
        {
          var ob = (UIDGridEditorObject)obj;
          // Rows whose two UIDs are equal are skipped. A row changes only when some connection has
          // the row's primary UID as ActiveUID and its secondary UID as PassiveUID.
          if (ob.PrimaryUID != ob.SecondaryUID)
          {
            if (Connections.Any(connction => connction.ActiveUID == ob.PrimaryUID && connction.PassiveUID == ob.SecondaryUID))
            {
              // An A1–A2 row is left alone when more than one connection is drawable as a line;
              // with one or none it is edited like any other row.
              if (ConnectionCount <= 1 || ob.PrimaryUID != UID.A1 || ob.SecondaryUID != UID.A2)
              {
                // The replacement is built on a scratch object, so the row stays untouched until
                // validation has run. For example, row (A1, X) with OldUID A1 and NewUID Y gives
                // (Y, X), which SwapIfRequired may then reorder.
                var temp = new T()
                {
                  PrimaryUID = ob.PrimaryUID == OldUID ? NewUID : ob.PrimaryUID,
                  SecondaryUID = ob.SecondaryUID == OldUID ? NewUID : ob.SecondaryUID
                };

                temp.SwapIfRequired();

                var res = ValidateUIDCombination(temp, false, false);
                // The row is overwritten only when ValidateUIDCombination returns false; the base
                // version always returns false, so without an override every matching row is
                // changed.
                if (!res)
                {
                  var oldUid1 = ob.PrimaryUID;
                  var oldUid2 = ob.SecondaryUID;

                  ob.PrimaryUID = temp.PrimaryUID;
                  ob.SecondaryUID = temp.SecondaryUID;
                  ob.PrimaryUIDName = GetPrimaryUIDName(ob.PrimaryUID);
                  ob.SecondaryUIDName = GetSecondaryUIDName(ob.SecondaryUID);

                  UpdateCombinationName(ob, oldUid1, oldUid2);
                }
              }
            }
          }
        }
        // Colors are recomputed once for all rows after the edits, inside the lock; the change
        // event is raised only after the lock is released.
        UpdateAllHighlights();
      }
      finally
      {
        UnlockGrid();
      }
      FireGridChanged(GlobalGridChangeLevel.GridChangeLevelCommon, GridEditorColumnType.ColumnNone, -1);
    }

    public void AddConnection(UID uid1, UID uid2, bool SetSelected)
    {
      // Nothing happens when adding is disabled; with both UIDs None nothing happens either, and
      // no change is fired.
      if (!AddEnabled)
      {
        return;
      }

      // A single given UID becomes a one-electrode row; the SetSelected argument matters only on
      // the two-electrode path.
      if ((uid1 != UID.None) && (uid2 == UID.None))
      {
        AddSingleUIDCombination(uid1, true);
        return;
      }
      if ((uid1 == UID.None) && (uid2 != UID.None))
      {
        AddSingleUIDCombination(uid2, true);
        return;
      }
      if ((uid1 != UID.None) && (uid2 != UID.None))
      {
        if ((
          ((uid1 == UID.A1 || uid1 == UID.AKI) && (uid2 == UID.A2 || uid1 == UID.AKC))
          ||
          ((uid1 == UID.A2 || uid1 == UID.AKC) && (uid2 == UID.A1 || uid1 == UID.AKI))
          ))
        {
          AddDoubleUIDCombination(uid1, uid2, SetSelected, true);
          return;
        }
        // For an equal pair, A1 or AKI yields a single AKI row, A2 or AKC yields a single AKC row,
        // and any other UID yields a single row of that UID.
        if (uid1 == uid2)
        {
          if (uid1 == UID.A1 || uid1 == UID.AKI)
          {
            AddSingleUIDCombination(UID.AKI, true);
            return;
          }
          if (uid2 == UID.A2 || uid1 == UID.AKC )
          {
            AddSingleUIDCombination(UID.AKC, true);
            return;
          }

          AddSingleUIDCombination(uid1, true);
          return;
        }
        AddDoubleUIDCombination(uid1, uid2, SetSelected, true);
      }
    }

    protected virtual void AddSingleUIDCombination(UID uid, bool Insert = true)
    {
      int rowInsert = -1;
      try
      {
        LockGrid();
        // The second electrode is always Ground here. If GetDefaultObject returns null, as the
        // base version does, no row is added but the insert change is still fired.
        UIDGridEditorObject Obj = GetDefaultObject(uid, UID.Ground); // Ref. potential
        if (Obj != null)
        {
          if (Insert)
          {
            // With Insert set, the row goes in at the position derived from the last selected row;
            // otherwise it is appended. In both cases the new row is selected.
            var InsertionRow = GetLastSelectedRow();
            rowInsert = InsertObject_(InsertionRow, Obj as T);
          }
          else
          {
            rowInsert = bindingSource.Add(Obj);
          }
          UpdateAllHighlights();
          SetSelectedInternal(rowInsert);
        }
      }
      finally
      {
        UnlockGrid();
      }
      FireGridChanged(GlobalGridChangeLevel.GridChangeLevelCommon | GlobalGridChangeLevel.GridChangeLevelInsert, GridEditorColumnType.ColumnNone, -1);
    }

    private void AddDoubleUIDCombination(UID uid1, UID uid2, bool SetSelectedEnabled, bool Insert = true)
    {

      // Ground counts as absent just like None, so (Ground, X) becomes a single X row and (Ground,
      // None) adds nothing.
      bool uid1IsNone = (uid1 == UID.None || uid1 == UID.Ground);
      bool uid2IsNone = (uid2 == UID.None || uid2 == UID.Ground);

      int insertRow = -1;
      // When a single-row path is taken, AddSingleUIDCombination fires its own change, and the
      // FireGridChanged at the end of this method then fires a second one with index -1.
      if (uid1IsNone && !uid2IsNone)
      {
        AddSingleUIDCombination(uid2, true);
      }
      else if (uid2IsNone && !uid1IsNone)
      {
        AddSingleUIDCombination(uid1, true);
      }
      else if (!(uid1IsNone || uid2IsNone) && (uid1 == uid2))
      {
        AddSingleUIDCombination(uid1, true);
      }
      else if (!(uid1IsNone || uid2IsNone))
      {
        try
        {
          LockGrid();
          UIDGridEditorObject obj = GetDefaultObject(uid1, uid2);
          if (obj != null)
          {
            if (Insert)
            {
              var InsertionRow = GetLastSelectedRow();
              insertRow = InsertObject_(InsertionRow, obj as T);
              // The insert path recomputes the colors of every row, while the append path colors
              // only the new row.
              UpdateAllHighlights();
            }
            else
            {
              insertRow = bindingSource.Add(obj);
              UpdateHighlights(obj as T);
            }
            if (SetSelectedEnabled)
            {
              SetSelectedInternal(insertRow);
            }
            else
            {
              SetSelectedInternal(-1);
            }
          }
        }
        finally
        {
          UnlockGrid();
        }
      }
      FireGridChanged(GlobalGridChangeLevel.GridChangeLevelCommon | GlobalGridChangeLevel.GridChangeLevelInsert, GridEditorColumnType.ColumnNone, insertRow);

    }

    /// <summary>
    /// The base version supplies no object, so both add paths insert nothing until a derived editor
    /// overrides it.
    /// </summary>
    public virtual UIDGridEditorObject GetDefaultObject(UID uid1, UID uid2)
    { return null; }

    #endregion

    #region IGridEditor members restauration


    protected override void UpdateHighlights(T o)
    {

      // Colors start as a white back and black fore. A used, valid row gets its back color from
      // the pair part of its joint type, and unlisted values keep white. An invalid row gets the
      // invalid pair. Used rows then take their electrode fore colors from RetrieveColorsForJoint.
      // Unused rows get the non-active back color and the non-active color in all three fore
      // colors.
      Color NewBackColor = Color.White;
      Color NewForeColor = Color.Black;
      Color NewPrimaryForeColor = Color.Black;
      Color NewSecondaryForeColor = Color.Black;

      if (o.IsUsing())
      {
        if (o.IsValid())
        {
          switch (o.JointType & Ralvidor.CommonData.LeadJointType.MobTypePair5)
          {
            case Ralvidor.CommonData.LeadJointType.MobTypeActive:
              NewBackColor = BackExclusiveBlue;
              break;
            case Ralvidor.CommonData.LeadJointType.MobTypeKardiozond:
              NewBackColor = BackExclusiveGreen;
              break;
            case Ralvidor.CommonData.LeadJointType.MobTypeReference:
              NewBackColor = BackExclusiveFuchsia;
              break;
            case Ralvidor.CommonData.LeadJointType.MobTypeService:
              NewBackColor = BackExclusiveService;
              break;
          }
        }
        else
        {
          NewBackColor = BackInvalid;
          NewForeColor = ForeInvalid;
        }

        RetrieveColorsForJoint(o.JointType, ForeDefault, out NewPrimaryForeColor, out NewSecondaryForeColor);


        if (o.PrimaryUID == UID.A1 && o.SecondaryUID == UID.A2)
        {
          // Если ареал, то цвет одинаковый
          NewSecondaryForeColor = NewPrimaryForeColor;
        }

      }
      else
      {
        NewBackColor = BackNonActive;
        Color clr = ForeNonActive;
        NewForeColor = clr;
        NewPrimaryForeColor = clr;
        NewSecondaryForeColor = clr;
      }

      o.BackColor = NewBackColor;
      o.ForeColor = NewForeColor;
      o.PrimaryForeColor = NewPrimaryForeColor;
      o.SecondaryForeColor = NewSecondaryForeColor;
    }

    /// <summary>
    /// Sorting a name column is redirected to the matching UID property and done by UIDOrderer, so
    /// rows sort by UID rather than by display text. AlternatePropertyName is reset first, so other
    /// columns report none unless the base sets one.
    /// </summary>
    public override Ralvidor.CommonData.UniversalOrdererBase<T> GetOrderer(string Name,
      System.ComponentModel.ListSortDirection Direction, ref string AlternatePropertyName)
    {
      Ralvidor.CommonData.UniversalOrdererBase<T> o = null;
      AlternatePropertyName = null;
      if (Name == "PrimaryUIDName")
      {
        o = new Ralvidor.CommonData.UIDOrderer<T>();
        AlternatePropertyName = "PrimaryUID";
      }
      else if (Name == "SecondaryUIDName")
      {
        o = new Ralvidor.CommonData.UIDOrderer<T>();
        AlternatePropertyName = "SecondaryUID";
      }
      if (o != null)
      {
        o.Direction = Direction;
        return o;
      }

      return base.GetOrderer(Name, Direction, ref AlternatePropertyName);
    }
    #endregion

    #region UID/Name
    protected string GetPrimaryUIDName(UID uid)
    {
      // Returns "?" when the resource manager or its electrode space is missing;
      // GetSecondaryUIDName uses the same lookup.
      if (ResMan != null && ResMan.electrodeSpace != null)
      {
        return ResMan.electrodeSpace.GetUIDItemName(uid);
      } 
      else
        return "?";
    }
    protected string GetSecondaryUIDName(UID uid)
    {
      return GetPrimaryUIDName(uid);
    }
    #endregion

    #region Group assignment

    public virtual void UpdateCombinationName(UIDGridEditorObject o, UID OldPrimaryUID, UID OldSecondaryUID)
    {
    }

    /// <summary>
    /// Returning true makes EditConnections keep the row as it was.
    /// </summary>
    protected virtual bool ValidateUIDCombination(UIDGridEditorObject o, bool SwapEnabled, bool AutoSelectDefaultSecondaryEnabled)
    {
      return false;
    }

    #endregion

    #region Static tools

    public static void RetrieveColorsForJoint(Ralvidor.CommonData.LeadJointType jointType, System.Drawing.Color DefaultColor,
      out System.Drawing.Color PrimaryColor, out System.Drawing.Color SecondaryColor)
    {
      // The primary color comes from the part under MobMask1: MobTypeNone gives DefaultColor,
      // MobTypeReference gives fuchsia, and MobTypeActive, MobTypeKardiozond and any other value
      // give red.
      var lojt = jointType & Ralvidor.CommonData.LeadJointType.MobMask1; // Sensor Type: Active, Reference, Service etc

      switch (lojt)
      {
        case Ralvidor.CommonData.LeadJointType.MobTypeNone:
          PrimaryColor = DefaultColor;
          break;
        case Ralvidor.CommonData.LeadJointType.MobTypeActive:
        case Ralvidor.CommonData.LeadJointType.MobTypeKardiozond:
          PrimaryColor = System.Drawing.Color.Red;
          break;
        case Ralvidor.CommonData.LeadJointType.MobTypeReference:
          PrimaryColor = System.Drawing.Color.Fuchsia;
          break;
        default:
          PrimaryColor = System.Drawing.Color.Red;
          break;
      }

      // The secondary color follows the same scheme on the MobMask2 part, with MobTypeReference2
      // as the only fuchsia case.
      switch (jointType & Ralvidor.CommonData.LeadJointType.MobMask2)
      {
        case Ralvidor.CommonData.LeadJointType.MobTypeNone:
          SecondaryColor = DefaultColor;
          break;
        case Ralvidor.CommonData.LeadJointType.MobTypeActive3:
        case Ralvidor.CommonData.LeadJointType.MobTypeActive4:
        case Ralvidor.CommonData.LeadJointType.MobTypeActive5:
        case Ralvidor.CommonData.LeadJointType.MobTypeActive6:
        case Ralvidor.CommonData.LeadJointType.MobTypeActive7:
        case Ralvidor.CommonData.LeadJointType.MobTypeActiveOrKardiozond:
          SecondaryColor = System.Drawing.Color.Red;
          break;
        case Ralvidor.CommonData.LeadJointType.MobTypeReference2:
          SecondaryColor = System.Drawing.Color.Fuchsia;
          break;
        default:
          SecondaryColor = System.Drawing.Color.Red;
          break;
      }

      // When a bipolarization or exotic bit is set and one of the listed body-electrode bits is
      // present, both colors are forced to red, replacing the results above.
      if ((jointType & (Ralvidor.CommonData.LeadJointType.MobMaskBipolarization |
        Ralvidor.CommonData.LeadJointType.MobIsExotic)) > 0)
      {
        bool IsBipolarBodyElectrode =
          (jointType & Ralvidor.CommonData.LeadJointType.MobBipolarEKG) > 0 ||
          (jointType & Ralvidor.CommonData.LeadJointType.MobBipolarEMG) > 0 ||
          (jointType & Ralvidor.CommonData.LeadJointType.MobBipolarEOGVert) > 0 ||
          (jointType & Ralvidor.CommonData.LeadJointType.MobBipolarEOGHor) > 0 ||
          (jointType & Ralvidor.CommonData.LeadJointType.MobBipolarVolume) > 0 ||
          (jointType & Ralvidor.CommonData.LeadJointType.MobIsPulseRespirationRate) > 0;
        if (IsBipolarBodyElectrode)
        {
          PrimaryColor = System.Drawing.Color.Red;
          SecondaryColor = System.Drawing.Color.Red;
        }
      }
    }

    #endregion

  }
}
