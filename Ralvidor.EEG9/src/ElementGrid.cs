/*
 * Edits the colors of plot elements from a DataPlotStyle in a grid with a name column and a color
 * column. CreateOrder builds the row order and must run before Load. Load walks that order, looks
 * up each type in the style, and adds a row only for elements that are found with Adjustable == 1.
 * Colors are changed through a color menu opened by double-click, and ApplyValue writes the choice
 * into the row object. Extract then copies each row's color back to the style element of the same
 * type and records each row's selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
    using System.ComponentModel;
    using System.Drawing;
    using Ralvidor.CommonData;
    using Ralvidor.EEG9.GridEditor;
    using Ralvidor.ObsaNor;
    using Ralvidor.Parameters;

    internal class ElementGridEditor : GridEditor<ElementGridObject>
    {
        /// <summary>
        /// Element types in display order. It is null until CreateOrder runs, and in that case Load
        /// binds an empty list.
        /// </summary>
        List<DataPlotElementType> OrderList;

        public ElementGridEditor(DataGridView Grid, Form Owner) : base(Grid, Owner)
        {
            AddColumn(GridEditorColumnType.Name, nameof(ElementGridObject.Name), 40);
            AddColumn(GridEditorColumnType.ElementColor, nameof(ElementGridObject.ElementColor), 20);
        }

        /// <summary>
        /// Refills the list on each call rather than appending to it. It holds 28 types, or 32 when
        /// TrackerEvents is set. Types missing from this list never get a row, whatever the style
        /// contains.
        /// </summary>
        public void CreateOrder(DataEventSupportFlags Flags)
        {
            if (OrderList == null)
            {
                OrderList = new List<DataPlotElementType>();
            }
            else
            {
                OrderList.Clear();
            }
            OrderList.Add(DataPlotElementType.Background);
            OrderList.Add(DataPlotElementType.TopArea);
            OrderList.Add(DataPlotElementType.BottomArea);
            OrderList.Add(DataPlotElementType.RecordLine);
            OrderList.Add(DataPlotElementType.GridLines);
            OrderList.Add(DataPlotElementType.Seconds);
            OrderList.Add(DataPlotElementType.ZeroLines);
            OrderList.Add(DataPlotElementType.Waveforms);
            OrderList.Add(DataPlotElementType.OtherWaveforms);
            OrderList.Add(DataPlotElementType.SelectedWaveforms);
            OrderList.Add(DataPlotElementType.SuperimposedData);
            OrderList.Add(DataPlotElementType.Artifacts);
            OrderList.Add(DataPlotElementType.Spikes);
            OrderList.Add(DataPlotElementType.Epochs);
            OrderList.Add(DataPlotElementType.Markers);
            OrderList.Add(DataPlotElementType.FlashStimuli);
            OrderList.Add(DataPlotElementType.AudioStimuli);
            OrderList.Add(DataPlotElementType.PatternEventVideo);
            OrderList.Add(DataPlotElementType.PatternEventAudio);
            OrderList.Add(DataPlotElementType.EvenSync);
            OrderList.Add(DataPlotElementType.UserEvent1);
            OrderList.Add(DataPlotElementType.UserEvent2);
            OrderList.Add(DataPlotElementType.UserEvent3);
            OrderList.Add(DataPlotElementType.UserEvent4);
            // Any set bit of TrackerEvents inserts UserEvent5 to UserEvent8 between UserEvent4 and
            // WaterMark.
            if ((Flags & DataEventSupportFlags.TrackerEvents) > 0)
            {
                OrderList.Add(DataPlotElementType.UserEvent5);
                OrderList.Add(DataPlotElementType.UserEvent6);
                OrderList.Add(DataPlotElementType.UserEvent7);
                OrderList.Add(DataPlotElementType.UserEvent8);
            }
            OrderList.Add(DataPlotElementType.WaterMark);
            OrderList.Add(DataPlotElementType.WaveHighlight);
            OrderList.Add(DataPlotElementType.PrimaryMediaTrack);
            OrderList.Add(DataPlotElementType.SecondaryMediaTrack);

        }

        /// <summary>
        /// Only the Name column gets header text; the color column gets just a tooltip.
        /// </summary>
        public override void Localize()
        {
            if (Grid.Columns != null)
            {
                foreach (DataGridViewColumn Column in Grid.Columns)
                {
                    switch (ColumnNameToColumnType(Column.Name, true))
                    {
                        case GridEditorColumnType.Name:
                            Column.HeaderText = Strings.ViewOptionsPage_Grid_ElementName_Text;
                            Column.ToolTipText = Strings.ViewOptionsPage_Grid_ElementName_Tip;
                            break;
                        case GridEditorColumnType.ElementColor:
                            Column.ToolTipText = Strings.ViewOptionsPage_Grid_ElementColor_Tip;
                            break;                        
                    }
                }
            }
        }

        /// <summary>
        /// Maps a type to its row text; types not listed here return null.
        /// </summary>
        private String GetElementName(DataPlotElementType ElemType)
        {
            switch (ElemType)
            {
                case DataPlotElementType.Background: return Strings.ViewOptionsPage_GridElement_Background;
                case DataPlotElementType.TopArea: return Strings.ViewOptionsPage_GridElement_TopArea;
                case DataPlotElementType.Seconds: return Strings.ViewOptionsPage_GridElement_Seconds;
                case DataPlotElementType.BottomArea: return Strings.ViewOptionsPage_GridElement_BottomArea;
                case DataPlotElementType.Waveforms: return Strings.ViewOptionsPage_GridElement_Waveforms;
                case DataPlotElementType.OtherWaveforms: return Strings.ViewOptionsPage_GridElement_OtherWaveforms;
                // SelectedWaveforms shows the enum name itself rather than a localized string.
                case DataPlotElementType.SelectedWaveforms: return ElemType.ToString();
                case DataPlotElementType.SuperimposedData: return Strings.ViewOptionsPage_GridElement_SuperimposedData;
                case DataPlotElementType.GridLines: return Strings.ViewOptionsPage_GridElement_GridLines;
                case DataPlotElementType.ZeroLines: return Strings.ViewOptionsPage_GridElement_ZeroLines;
                case DataPlotElementType.Markers: return Strings.ViewOptionsPage_GridElement_Markers;
                case DataPlotElementType.PatternEventVideo: return Strings.ViewOptionsPage_GridElement_PatternEventVideo;
                case DataPlotElementType.PatternEventAudio: return Strings.ViewOptionsPage_GridElement_PatternEventAudio;
                case DataPlotElementType.EvenSync: return Strings.ViewOptionsPage_GridElement_EvenSync;
                case DataPlotElementType.UserEvent1:
                case DataPlotElementType.UserEvent2:
                case DataPlotElementType.UserEvent3:
                case DataPlotElementType.UserEvent4:
                case DataPlotElementType.UserEvent5:
                case DataPlotElementType.UserEvent6:
                case DataPlotElementType.UserEvent7:
                case DataPlotElementType.UserEvent8:
                    {
                        // The number is the type's distance from UserEvent1 plus one, appended
                        // after the localized label. With consecutive enum values, UserEvent3
                        // gives the label followed by " 3".
                        int Index = (int)ElemType - (int)DataPlotElementType.UserEvent1 + 1;
                        return String.Format(Strings.ViewOptionsPage_GridElement_UserEvent + " {0}", Index);
                    }
                case DataPlotElementType.FlashStimuli: return Strings.ViewOptionsPage_GridElement_FlashStimuli;
                case DataPlotElementType.AudioStimuli: return Strings.ViewOptionsPage_GridElement_AudioStimuli;
                case DataPlotElementType.RecordLine: return Strings.ViewOptionsPage_GridElement_RecordLine;
                case DataPlotElementType.Artifacts: return Strings.ViewOptionsPage_GridElement_Artifacts;
                case DataPlotElementType.Spikes: return Strings.ViewOptionsPage_GridElement_Spikes;
                case DataPlotElementType.Epochs: return Strings.ViewOptionsPage_GridElement_Epochs;
                case DataPlotElementType.WaterMark: return Strings.ViewOptionsPage_GridElement_WaterMark;
                case DataPlotElementType.WaveHighlight: return Strings.ViewOptionsPage_GridElement_WaveHighlight;
				case DataPlotElementType.PrimaryMediaTrack:    return Strings.ViewOptionsPage_GridElement_PrimaryMediaTrack;
                case DataPlotElementType.SecondaryMediaTrack:  return Strings.ViewOptionsPage_GridElement_SecondaryMediaTrack;
            }
            return null;
        }


        /// <summary>
        /// The name is derived from the type on each load and is not read from the style.
        /// </summary>
        private void TransferToObject(ElementGridObject o, DataPlotElementStyle elem)
        {
            o.ElementType = elem.ElementType;
            o.Name = GetElementName(elem.ElementType);
            o.ElementColor = elem.Col.ToColor();
        }

        /// <summary>
        /// Only the color is written back; the name is for display only.
        /// </summary>
        private void TransferFromObject(ElementGridObject o, DataPlotElementStyle elem)
        {
            elem.Col = new ColorStorage(o.ElementColor);
        }

        /// <summary>
        /// A null style empties the grid and disables editing; any other style makes the grid fully
        /// editable.
        /// </summary>
        public void Load(DataPlotStyle style)
        {
            if (style == null)
            {
                EditMode = GridEditMode.Nothing;
                Clear();
                return;
            }
            else
                EditMode = GridEditMode.All;

            // Selection is captured before rebinding and restored by UpdateSelectedRow after
            // unlocking.
            var SelectedIndices = GetSelectedIndices();

            BindingSource bsElements = null;

            try
            {
                LockGrid(true);

                // A null or empty element list clears the existing binding instead of binding a
                // new source.
                if (style.Element != null)
                {
                    if (style.Element.Count > 0)
                    {
                        bsElements = new BindingSource();

                        if (OrderList != null)
                        {
                            foreach (var type in OrderList)
                            {
                                DataPlotElementStyle elem = style.GetElementStyle(type);
                                // Elements missing from the style or not marked adjustable are
                                // left out, so row indices need not match OrderList positions.
                                if (elem != null && elem.Adjustable == 1)
                                {
                                    var o = new ElementGridObject();
                                    TransferToObject(o, elem);
                                    bsElements.Add(o);
                                }
                            }
                        }

                        Grid.DataSource = bsElements;
                        bindingSource = Grid.DataSource as BindingSource;
                    }
                    else
                        bindingSource.Clear();
                }
                else
                    bindingSource.Clear();
            }
            finally
            {
                UnlockGrid(true, true);
            }

            UpdateSelectedRow(style, SelectedIndices);
        }

        /// <summary>
        /// Matches rows to style elements by ElementType, not by index, so re-sorted rows still
        /// write to the right element. The adjustable check is repeated, so only elements that are
        /// still adjustable receive a color.
        /// </summary>
        public void Extract(DataPlotStyle style)
        {
            if (style == null)
                return;

            try
            {
                LockGrid(false);

                if (bindingSource != null)
                {
                    for (int i = 0; i < bindingSource.Count; i++)
                    {
                        DataGridViewRow row = GetRow(i);
                        var item = bindingSource.List[i] as ElementGridObject;
                        if (item != null)
                        {
                            DataPlotElementStyle elem = style.GetElementStyle(item.ElementType);
                            if (elem != null && elem.Adjustable == 1)
                                TransferFromObject(item, elem);

                            // Selection is copied into each row object even when its element was
                            // not found in the style.
                            item.Selected = row != null && row.Selected;
                        }
                    }
                }
            }
            finally
            {
                UnlockGrid(false, false);
            }
        }

        /// <summary>
        /// Only the color column reacts to a double-click; the menu opens at the row's current
        /// color.
        /// </summary>
        protected override void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            GridEditorColumnType ColumnType = GetColumnTypeForIndex(e.ColumnIndex);

            if (ColumnType == GridEditorColumnType.ElementColor)
            {
                if (GetCellEditState(ColumnType, e.RowIndex) == CellEditState.Enabled)
                {
                    var Col = Color.Red;

                    ElementGridObject parameter = GetGridEditorObject(e.RowIndex);
                    if (parameter != null)
                    {
                        Col = parameter.ElementColor;
                        ShowColorMenuEx(e.ColumnIndex, e.RowIndex, Col);
                    }
                }
            }
        }

        /// <summary>
        /// Returns Nothing during grid updates or for row -1. Only color changes are applied, and
        /// Value must be a boxed Color.
        /// </summary>
        protected override GlobalGridChangeLevel ApplyValue(GridEditorColumnType ColType, int RowIndex, Object Value)
        {
            if (GridUpdating)
                return GlobalGridChangeLevel.Nothing;

            if (RowIndex == -1)
                return GlobalGridChangeLevel.Nothing;

            ElementGridObject parameter = null;
            GlobalGridChangeLevel Flag = GlobalGridChangeLevel.Nothing;

            switch (ColType)
            {
                case GridEditorColumnType.ElementColor:
                    {
                        parameter = GetGridEditorObject(RowIndex);
                        if (parameter != null)
                        {
                            Color col = (Color)Value;
                            parameter.ElementColor = col;

                            Flag = GlobalGridChangeLevel.Full;
                        }
                    }
                    break;
            }

            return Flag;
        }

        /// <summary>
        /// Color cells are editable whenever a row object exists, regardless of EditMode; every
        /// other column stays Unknown.
        /// </summary>
        protected override CellEditState GetCellEditState(GridEditorColumnType ColType, int RowIndex)
        {
            CellEditState State = CellEditState.Unknown;
            switch (ColType)
            {
                case GridEditorColumnType.ElementColor:
                    {
                        ElementGridObject parameter = GetGridEditorObject(RowIndex);
                        if (parameter != null)
                        {
                            State = CellEditState.Enabled;
                        }
                    }
                    break;
            }

            return State;
        }
        /// <summary>
        /// Only the color cell has its foreground painted, through the base class; other columns
        /// get nothing drawn here.
        /// </summary>
        protected override void PaintCellContentForeground(Graphics g, Rectangle CellBounds, GridEditorColumnType ColType, int RowIndex, Object Value)
        {
            switch (ColType)
            {
                case GridEditorColumnType.ElementColor:
                    base.PaintCellContentForeground(g, CellBounds, ColType, RowIndex, Value);
                    break;
            }
        }
    }

    /// <summary>
    /// One grid row. ElementType is hidden from the grid and is the key Extract uses to find the
    /// matching style element.
    /// </summary>
    internal class ElementGridObject : GridEditorObject
    {
        public string Name { get; set; }
        public Color ElementColor { get; set; }

        [Browsable(false)]
        public DataPlotElementType ElementType;

        public ElementGridObject()
        {
        }

        public override string ToString()
        {
            return Name.ToString() + " " + ElementColor.ToString();
        }
    }
}
