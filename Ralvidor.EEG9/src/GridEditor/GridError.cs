using System;
using System.Collections.Generic;
using System.Text;

namespace Ralvidor.EEG9.GridEditor
{
  /// <summary>
  /// Элемент списка ошибок, неизменным образом привязанный к одной ошибке
  /// </summary>
  public class GridError
  {
    /// <summary>
    /// Код ошибки
    /// </summary>
    public uint ErrorCode;
    /// <summary>
    /// Способ отображения
    /// </summary>
    public int ErrorMode;
    /// <summary>
    /// Индекс устройства в сборке, создавшим эту ошибку
    /// </summary>
    public int ErrorDeviceIndex = -1;
    /// <summary>
    /// быбран ли элемент
    /// </summary>
    public bool Selected;

    /// <summary>
    /// индексы элементов таблицы, с которыми связана данная ошибка
    /// </summary>
    public List<int> Indices
    {
      get { return indices; }
    }

    private List<int> indices = new List<int>();

    public void AddItemIndex(int ItemIndex)
    {
      // A row index is stored once per error even if reported repeatedly.
      if (!indices.Contains(ItemIndex))
      {
        indices.Add(ItemIndex);
      }
    }
    
    #region Constructors & Destructors

    /// <summary>
    /// Constructor parameter order here is Code, Mode, DeviceIndex, unlike GridErrorList.Add, where
    /// DeviceIndex comes before Mode.
    /// </summary>
    public GridError(uint ErrorCode, int ErrorMode = 0, int ErrorDeviceIndex = -1, bool Selected = false)
    {
      this.ErrorCode = ErrorCode;
      this.ErrorMode = ErrorMode;
      this.ErrorDeviceIndex = ErrorDeviceIndex;
      this.Selected = Selected;
      this.indices = new List<int>();
    }

    #endregion

    #region Overriden TOStringMethod
    public override String ToString()
    {
      StringBuilder builder = new StringBuilder();
      // Fields are appended with no separator, e.g. "Code=4Mode=0DevIndex=-1".
      builder.AppendFormat("Code={0}", this.ErrorCode);
      builder.AppendFormat("Mode={0}", this.ErrorMode);
      builder.AppendFormat("DevIndex={0}", this.ErrorDeviceIndex);
      for (int i = 0; i < indices.Count; i++)
      {
        builder.Append(indices[i].ToString() + ", ");
      }
      builder.Append(" Sel: ");
      builder.Append(this.Selected);
      return builder.ToString();
    }
    #endregion
  }

  /// <summary>
  /// Список ошибок определённого индекса ошибок
  /// </summary>
  public class GridErrorList : IEnumerable<GridError>
  {
    /// <summary>
    /// Получение размера списка
    /// </summary>
    public int Count
    {
      get {
        if (Items != null)
        {
          return Items.Count;
        }
        return 0;
      }
    }

    /// <summary>
    /// Удаление всех элементов из списка
    /// </summary>
    public void Clear()
    {
        // Items is never null here, though Count and ToString check for it.
        Items.Clear();
    }

    private GridError GetItem(uint Code, int Mode, int DeviceIndex)
    {
      foreach (GridError item in Items)
      {
        if (item.ErrorCode == Code
          && item.ErrorMode == Mode
          && item.ErrorDeviceIndex == DeviceIndex)
        {
          return item;
        }
      }
      return null;
    }

    /// <summary>
    /// получение элемента списка по индексу
    /// </summary>
    /// <param name="Index">Индекс элемента списка</param>
    /// <returns></returns>
    public GridError GetItem(int Index)
    {
      if (Index >= 0 & Index < Items.Count)
      {
        return Items[Index];
      }
      return null;
    }

    /// <summary>
    /// Добавление ошибки к списку ошибок
    /// </summary>
    /// <param name="Code">Код ошибки</param>
    /// <param name="ItemIndex">Индекс элемента таблицы</param>
    /// <param name="Selected">Выбран ли данный элемент</param>
    public void Add(uint Code, int ItemIndex = -1, bool Selected = false)
    {
      // The short overloads use device index -1 and mode 0 unless given.
      Add(Code, -1, 0, ItemIndex, Selected);
    }

    /// <summary>
    /// Добавление ошибки к списку ошибок
    /// </summary>
    /// <param name="Code">Код ошибки</param>
    /// <param name="ItemIndex">Индекс элемента таблицы</param>
    /// <param name="Mode">Способ отображения</param>
    /// <param name="Selected">Выбран ли данный элемент</param>
    public void Add(uint Code, int Mode, int ItemIndex, bool Selected = false)
    {
      Add(Code, -1, Mode, ItemIndex, Selected);
    }

    /// <summary>
    /// Добавление ошибки к списку ошибок
    /// </summary>
    /// <param name="Code">Код ошибки</param>
    /// <param name="ItemIndex">Индекс элемента таблицы</param>
    /// <param name="Mode">Способ отображения</param>
    /// <param name="DeviceIndex">Индекс устройства</param>
    /// <param name="Selected">Выбран ли данный элемент</param>
    public void Add(uint Code, int DeviceIndex, int Mode, int ItemIndex, bool Selected = false)
    {
      uint CodeValue = Code;
      // A combined code is split into one entry per set bit; 0x5 yields entries for codes 1 and 4,
      // each listing ItemIndex. A zero code adds nothing.
      for (int bit = 0; bit < 32; bit++)
      {
        // At bit 31 the int shift gives a negative value, which the uint cast turns back into
        // 0x80000000.
        uint newCode = (uint)(1 << bit);

        if ((CodeValue & newCode) > 0)
        {
          GridError OldError = GetItem(newCode, Mode, DeviceIndex);
          if (OldError == null)
          {
            OldError = new GridError(newCode, Mode, DeviceIndex, false);
            Items.Add(OldError);
          }
          // Selection is only ever raised here: adding an unselected report never clears an
          // existing selection.
          if (Selected)
          {
            OldError.Selected = Selected;
          }
          OldError.AddItemIndex(ItemIndex);
        }
      }
    }

    public IEnumerator<GridError> GetEnumerator()
    {
      return Items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
    
    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      if (Items != null)
      {
        foreach (GridError item in Items)
        {
          builder.AppendLine(item.ToString());
        }
      }
      return builder.ToString();
    }
    
    private System.Collections.Generic.List<GridError> Items = new System.Collections.Generic.List<GridError>();
  }
}
