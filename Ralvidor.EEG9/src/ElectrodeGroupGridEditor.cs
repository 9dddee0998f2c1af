/*
 * Edits the electrode groups of an ElectrodeGroupManager in a DataGridView. Load copies each group
 * into an ElectrodeGroupGridObject and binds the list to the grid. Extract rebuilds the manager's
 * group list from the bound objects in their current row order. Grid objects hold the ID as an
 * eight-digit hex string, and the two Transfer methods convert between them and groups. Load must
 * run first, because DuplicateItem and GetDefaultObject use the manager it stores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.EEG9.GridEditor;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Adds column setup, localized headers, group conversion, cell editing rules and sort orderers
	/// on top of the generic grid editor.
	/// </summary>
	class ElectrodeGroupGridEditor : GridEditor<ElectrodeGroupGridObject>
	{
		/// <summary>
		/// Set by Load and used by GetDefaultObject and DuplicateItem to create groups and to get
		/// unused IDs.
		/// </summary>
		private ElectrodeGroupManager GroupMan;

	    public ElectrodeGroupGridEditor( DataGridView Grid, Form Owner ) : 
			base( Grid, Owner )
		{
			AddColumn( GridEditorColumnType.Using, "Using", 8, false );
			// The ID column exists only in test mode.
			if ( Program.TestModeEnabled )
				AddColumn( GridEditorColumnType.IDHex, "IDHex", 12, true );
			AddColumn( GridEditorColumnType.Name, "Name", 40, true );
			AddColumn( GridEditorColumnType.GlyphLetter, "GlyphLetter", 20, true );
			AddColumn( GridEditorColumnType.GlyphColor, "GlyphColor", 20, true );
			MultiMoveEnabled = true;
		}

		public override void Localize( )
		{
			// Columns are matched by name. Using and GlyphColor get only tooltips, and the ID
			// column gets fixed English text.
			if ( Grid.Columns != null )
			{
				foreach ( DataGridViewColumn col in Grid.Columns )
				{
					GridEditorColumnType ColumnType = ColumnNameToColumnType( col.Name, true );
					switch ( ColumnType )
					{
						case GridEditorColumnType.Using:
							col.ToolTipText = Strings.ElectrodeGroupDlg_GridUsing_Tip;
							break;
                        case GridEditorColumnType.IDHex:
                            col.HeaderText = "ID";
                            col.ToolTipText = "Group ID";
                            break;
						case GridEditorColumnType.Name:
							col.HeaderText = Strings.ElectrodeGroupDlg_GridCommonName_Text;
							col.ToolTipText = Strings.ElectrodeGroupDlg_GridCommonName_Tip;
							break;
						case GridEditorColumnType.GlyphLetter:
							col.HeaderText = Strings.ElectrodeGroupDlg_GridSymbol_Text;
							col.ToolTipText = Strings.ElectrodeGroupDlg_GridSymbol_Tip;
							break;
						case GridEditorColumnType.GlyphColor:
							col.ToolTipText = Strings.ElectrodeGroupDlg_GridColor_Tip;
							break;
						case GridEditorColumnType.LineColor:
							col.ToolTipText = "_Line Color";
							break;
					}
				}
			}
		}

		private void TransferToObject( ElectrodeGroupGridObject o, ElectrodeGroup group )
		{
			// Any nonzero State shows as checked, and TransferFromObject writes back 1 or 0, so a
			// State of 2 comes back as 1 after a round trip.
			o.Using = ( group.State != 0 );
			// Eight uppercase hex digits: 26 becomes "0000001A". GetSelectedIndex compares against
			// this same format.
			o.IDHex = group.ID.ToString( "X8" );
			o.GlyphLetter = group.GlyphLetter;
			o.Name = group.BaseName;
			o.Created = group.Created;
			o.GlyphColor = group.GlyphColor.ToColor( );
			o.LineColor = group.LineColor.ToColor( );
		}

		private void TransferFromObject( ElectrodeGroupGridObject o, ElectrodeGroup group )
		{
			if ( group == null )
				return;
			if ( o == null )
				return;

			group.State = ( o.Using ? 1 : 0 );
            // HexNumber parsing reads the digits as a signed 32-bit value, so "FFFFFFFF" comes
            // back as -1 and IDs formatted with X8 round-trip unchanged.
            int ID = Int32.Parse(o.IDHex, System.Globalization.NumberStyles.HexNumber);
            group.ID = ID;
			group.GlyphLetter = o.GlyphLetter;
			group.BaseName = o.Name;
			group.Created = o.Created;
			group.GlyphColor = new ColorStorage( o.GlyphColor );
			group.LineColor = new ColorStorage( o.LineColor );
		}

		public ElectrodeGroupGridObject GetDefaultObject()
		{
			if ( GroupMan == null )
				return null;
			// Returns null until Load has supplied a manager.
			ElectrodeGroup group = GroupMan.CreateNew( Strings.ElectrodeGroupDlg_DefautlGroupName );
			ElectrodeGroupGridObject ret = new ElectrodeGroupGridObject();
			TransferToObject( ret, group );
			return ret;
		}

		public void Load( ElectrodeGroupManager GroupMan, GridEditMode EditMode )
		{
			this.GroupMan = GroupMan;
			// Without a manager, editing is disabled and the grid is cleared.
			if ( GroupMan == null )
			{
				this.EditMode = GridEditMode.Nothing;
				Clear();
				return;
			}
			this.EditMode = EditMode;

            GridEditorBindingSource<ElectrodeGroupGridObject> src = null;
			try
			{
				// The finally block releases the lock even if a conversion throws.
				LockGrid( true );
				Grid.ClearSelection();
                if ( GroupMan.Groups.Count > 0 )
				{
					src = new GridEditorBindingSource<ElectrodeGroupGridObject>( this );
					for ( int i = 0; i < GroupMan.Groups.Count; i++ )
					{
						ElectrodeGroup group = GroupMan.Groups[ i ];
						ElectrodeGroupGridObject o = new ElectrodeGroupGridObject();
						TransferToObject( o, group );
						src.Add( o );
					}
					Grid.DataSource = src;
					bindingSource = Grid.DataSource as BindingSource;
				}
				else
					bindingSource.Clear();
			}
			finally
			{
				UnlockGrid( true, true );
			}
		}

		public void Extract( ElectrodeGroupManager groupMan, int Param = 0 )
		{
			if ( groupMan == null )
				return;
			try
			{
				LockGrid( false );

				// The list is emptied or created before refilling, so it ends up holding only the
				// bound objects, in their current grid order.
				if ( groupMan.Groups == null )
                    groupMan.Groups = new List<ElectrodeGroup>();
                else
                    groupMan.Groups.Clear();

				if ( bindingSource != null )
				{
					for ( int i = 0; i < bindingSource.Count; i++ )
					{
						DataGridViewRow row = GetRow( i );
						ElectrodeGroupGridObject o = bindingSource.List[ i ] as ElectrodeGroupGridObject;
						if ( o != null )
						{
                            ElectrodeGroup group = new ElectrodeGroup();
							TransferFromObject( o, group );
							// Each object also records whether the grid row at the same index is
							// selected.
							o.Selected = ( row != null &&  row.Selected );
                            groupMan.Groups.Add( group );
						}
					}
				}
            }
            finally
            {
                UnlockGrid(false, false);
            }
        }

		public int GetSelectedIndex( ElectrodeGroup group )
		{
			if ( group == null )
				return -1;
			return GetSelectedIndex( group.ID );
		}

		public int GetSelectedIndex( int GroupID )
		{
			// Both -1 and 0 mean no group and never match a row.
			if ( GroupID == -1 )
				return -1;
			if ( GroupID == 0 )
				return -1;
			int idx = -1;
			if ( bindingSource != null )
			{
				for ( int i = 0; i < bindingSource.Count; i++ )
				{
					ElectrodeGroupGridObject o = bindingSource.List[ i ] as ElectrodeGroupGridObject ;
    				if ( o != null )
					{
						// Marks the first matching object as selected and returns its index. The
						// string compare works because both sides use the X8 format.
						if ( o.IDHex == GroupID.ToString( "X8" ) )
						{
							o.Selected = true;
							return i;
						}
					}
				}
			}

			return -1;
		}

        protected override ElectrodeGroupGridObject DuplicateItem(ElectrodeGroupGridObject item)
        {
            // The clone gets a fresh ID from the manager, so the copy does not share the source
            // group's ID after Extract.
            ElectrodeGroupGridObject obj = item.Clone() as ElectrodeGroupGridObject;
            int Unused = GroupMan.GetUnusedID();
            obj.IDHex = Unused.ToString("X8");
            return obj;
        }

		/// <summary>
		/// Text columns start inline editing, and color columns open a color menu seeded with the
		/// row's current color. Both happen only when GetCellEditState reports Enabled.
		/// </summary>
		protected override void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			GridEditorColumnType ColumnType = GetColumnTypeForIndex( e.ColumnIndex );
			switch ( ColumnType )
			{
				case GridEditorColumnType.Name:
				case GridEditorColumnType.GlyphLetter:
					if ( GetCellEditState( ColumnType, e.RowIndex ) == CellEditState.Enabled )
						EnterEditMode( ColumnType, e.RowIndex );
					break;
				case GridEditorColumnType.GlyphColor:
				{
					if ( GetCellEditState( ColumnType, e.RowIndex ) == CellEditState.Enabled )
					{
						Color c = Color.Red;
						ElectrodeGroupGridObject Object = GetGridEditorObject( e.RowIndex );
						if ( Object != null )
						{
							c = Object.GlyphColor;
							string Name = null;
							ShowColorMenuEx( e.ColumnIndex, e.RowIndex, c, Name );
						}
					}
				}
				break;
				case GridEditorColumnType.LineColor:
				{
                    if (GetCellEditState(ColumnType, e.RowIndex) == CellEditState.Enabled)
                    {
                        Color c = Color.Blue;
                        ElectrodeGroupGridObject Object = GetGridEditorObject(e.RowIndex);
                        if (Object != null)
                        {
                            c = Object.LineColor;
                            string Name = null;
                            ShowColorMenuEx(e.ColumnIndex, e.RowIndex, c, Name);
                        }
                    }
				}
				break;
			}
		}

		protected override void OnGridCellClick( object sender, DataGridViewCellEventArgs e )
		{
			GridEditorColumnType ColumnType = GetColumnTypeForIndex( e.ColumnIndex );
			if ( ColumnType == GridEditorColumnType.Name ||
				 ColumnType == GridEditorColumnType.GlyphLetter )
			{
				if ( GetCellEditState( ColumnType, e.RowIndex ) == CellEditState.Enabled )
					EnterEditMode( ColumnType, e.RowIndex );
			}
		}


		protected override GlobalGridChangeLevel ApplyValue( GridEditorColumnType ColType, int RowIndex, object Value )
		{
			// Returns NoChanges while the grid is updating, or for row index -1.
			if ( GridUpdating )
				return GlobalGridChangeLevel.NoChanges;

			if ( RowIndex == -1 )
				return GlobalGridChangeLevel.NoChanges;

			ElectrodeGroupGridObject o = null;
			GlobalGridChangeLevel Changed = GlobalGridChangeLevel.NoChanges;
			switch ( ColType )
			{
				case GridEditorColumnType.Using:
                    o = GetGridEditorObject( RowIndex );
                    if ( o != null )
                    {
                        // The Using cell toggles the flag and ignores Value.
                        o.Using = !o.Using;
                        Changed = GlobalGridChangeLevel.FittingChanged;
                    }
                    break;
				case GridEditorColumnType.Name:
					o = GetGridEditorObject( RowIndex );
					if ( o != null )
					{
						// If the row has no symbol yet, the name's first character becomes the
						// symbol ("Frontal" gives "F"); names starting with '?' are skipped.
						if ( ( o.GlyphLetter == null ) && ( o.Name != null ) && ( o.Name.Length > 0 ) && ( o.Name[ 0 ] != '?' ) )
                            o.GlyphLetter = o.Name[0].ToString();
                        Changed = GlobalGridChangeLevel.FittingChanged;
                    }
					break;
				case GridEditorColumnType.GlyphLetter:
					o = GetGridEditorObject( RowIndex );
					if ( o != null )
						Changed = GlobalGridChangeLevel.FittingChanged;
					break;
				case GridEditorColumnType.GlyphColor:
					o = GetGridEditorObject( RowIndex );
					if ( o != null )
					{
                        // Value must be a boxed Color; the cast throws for any other type.
                        Color c = (Color)Value;
						o.GlyphColor = c;
						Changed = GlobalGridChangeLevel.FittingChanged;
					}
					break;
				case GridEditorColumnType.LineColor:
				{
					o = GetGridEditorObject( RowIndex );
					if ( o != null )
					{
                        Color c = (Color)Value;
                        o.LineColor = c;
						Changed = GlobalGridChangeLevel.FittingChanged;
					}
					break;
				}
				default:
					Changed = GlobalGridChangeLevel.FittingChanged;
					break;
			}
			CheckResetSort( ColType );
			return Changed;
		}
		protected override CellEditState GetCellEditState( GridEditorColumnType ColType, int RowIndex )
		{
			// Columns not listed here, Using among them, report Unknown. Listed columns are
			// editable only when the row has a grid object.
			CellEditState state = CellEditState.Unknown;
			switch ( ColType )
			{
			    case GridEditorColumnType.Name:
				case GridEditorColumnType.GlyphLetter:
				case GridEditorColumnType.GlyphColor:
				case GridEditorColumnType.LineColor:
				{
					ElectrodeGroupGridObject o = GetGridEditorObject( RowIndex );
					if ( o != null )
						state = CellEditState.Enabled;
					else
						state = CellEditState.Disabled;
					break;
				}
			}
			return state;

		}
		public override UniversalOrdererBase<ElectrodeGroupGridObject> GetOrderer(string Name, ListSortDirection Direction, ref string AlternatePropertyName)
		{
			UniversalOrdererBase<ElectrodeGroupGridObject> Orderer = null;
			AlternatePropertyName = null;
			// Zero-padded IDs all have the same length, so string order matches numeric order for
			// non-negative IDs. Glyph colors sort by their ARGB integer through GlyphColorInt, and
			// other columns get no orderer.
			if ( Name == "IDHex" || Name == "Name" || Name == "GlyphLetter" )
				Orderer = new StringOrderer<ElectrodeGroupGridObject>();
			else if ( Name == "GlyphColor" )
			{
				Orderer = new IntOrderer<ElectrodeGroupGridObject>();
				AlternatePropertyName = "GlyphColorInt";
			}
			return Orderer;
		}
	}

	class ElectrodeGroupGridObject : GridEditorObject
	{
		public bool Using { set; get; }

		public string IDHex { set; get; }

		public string GlyphLetter { set; get; }

		public string Name { set; get; }

		public Color GlyphColor { set; get; }

		/// <summary>
		/// Browsable(false) keeps these properties out of generated grid columns; the integer
		/// properties exist for sorting.
		/// </summary>
		[Browsable( false )]
		public int GlyphColorInt { get { return GlyphColor.ToArgb( ); } }

		public Color LineColor { set; get; }

		[Browsable( false )]
		public int LineColorInt { get { return LineColor.ToArgb( ); } }

		[Browsable( false )]
		public bool Created { set; get; }


		public ElectrodeGroupGridObject()
		{
		}

		public override string ToString()
		{
            return Using.ToString() + " " + IDHex.ToString() + "- Name=" + (Name ?? "NULL") + " Letter=" + (GlyphLetter ?? "NULL") + " Selected: " + Selected.ToString();
		}
	}
}
