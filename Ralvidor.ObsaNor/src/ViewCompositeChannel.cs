/*
 * Holds one displayed lead: its UID pair, group, visibility, colour, weight and shift, plus
 * runtime-only display state that is excluded from XML. Fields that need custom XML handling are
 * paired with string properties mapped to attributes. These properties return null for the default
 * value, so XmlSerializer leaves the attribute out, and they turn missing or unparsable text back
 * into the default. Constructors set the identifiers and then reset runtime state through
 * SetDefaultValues, and the copy constructor carries over layout fields while detaching the copy
 * from its data source.
 */
using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;

namespace Ralvidor.ObsaNor
{
	/// <summary>
	/// Record of block data for wave display
	/// </summary>
	[Serializable]
	public class ViewCompositeChannel : CompositeChannel
	{

		/// <summary>
		/// Not serialized directly; the RUID attribute goes through _REF_UID.
		/// </summary>
		[XmlIgnore]public UID REF_UID = UID.REF_L1;

		[XmlIgnore]public int DeviceIndex = -1;

		[XmlIgnore] //working var
		public int MatrixID = 0;

		[XmlIgnore] //working var
		public LeadJointType JointType { get; set; }
		[XmlAttribute(AttributeName = "RUID")]
		public UID _REF_UID {
			get { return REF_UID; }
			set { 
				REF_UID = value; 
				// Any logic reference read from XML is replaced by UID.REF.
				if (REF_UID.IsLogicN ())
					REF_UID = UID.REF;
			}
		}

		[XmlAttribute(AttributeName = "MatrixID")]
		public string __MatrixID {
			get {
				// Zero is the unset value, so it is left out of the XML.
				if (MatrixID == 0)
					return null;
				
				return MatrixID.ToString ();
			}
			set {
				if (value == null) {
					MatrixID = 0;
					return;
				}

				// Unparsable text leaves MatrixID at 0.
				if (!int.TryParse (value, out MatrixID))
					MatrixID = 0;
			}
		}

		[XmlIgnore] //working var
		private LeadDisplayType _displayType;

		[XmlIgnore] //working var
		public LeadDisplayType DisplayType {
			get {
				return _displayType;
			}
			set {
				_displayType = value;
			}
		}

		[XmlAttribute(AttributeName = "Group")]
		public int GroupID;

		[XmlAttribute (AttributeName = "Display")]
		public int Display = 1;

		/// <summary>The values of Display.</summary>
		public static class EDisplay
		{
			public const int Invisible = 0;
			public const int Visible = 1;
		}

		[XmlIgnore] // working var
		public int PositionIndex = -1;

		[XmlIgnore] //working var
		public double LastVShift = 0;

		[XmlIgnore] //working var
		public double GShift = 0;

		[XmlAttribute(AttributeName = "GShift")]
		public string __GShift {
			get {
				if (GShift == 0)
					return null;

				return GShift.ToString();
			}
			set {
				if (value == null) {
					GShift = 0;
					return;
				}

				if (!double.TryParse(value, out GShift))
					GShift = 0;
			}
		}

		[XmlIgnore] public const int BaseWeight = 100;
		[XmlIgnore] public const int BaseWeightShift = 1;
		[XmlIgnore] public const int BaseWeightSeparatorShift = 25;
		[XmlIgnore] public int Weight = 0;

		[XmlAttribute (AttributeName = "Weight")]
		public string __weight {
			// Both 0 and BaseWeight count as default and are omitted; the setter resets Weight to
			// 0 first, so blank or unparsable text reads back as 0, not BaseWeight.
			get { if (Weight == BaseWeight || Weight == 0) return null; else return Weight.ToString (); }
			set { Weight = 0; if (!string.IsNullOrWhiteSpace (value)) int.TryParse (value, out Weight); }
		}

		[XmlIgnore] //working var
		public float WeightShift = 0;

		[XmlIgnore] public const float DisplayedDCValueMax = 1000000000f;

		[XmlIgnore] public InfoValueDisplayMode InfoDisplayMode = InfoValueDisplayMode.Undetermined;

		[XmlIgnore] public bool OnScalp = false;

		#region "Color"
		[XmlIgnore] public uint Color;

		[XmlAttribute (AttributeName = "Color")]
		public string __RGBStr {
			get {
				// A colour of 0 is not written, and a missing attribute reads back as 0.
				if (Color == 0)
					return null;
				
				return CommonProc.DWORDToStr (Color, 16);
			}
			set {
				if (value == null){
					Color = 0;
					return;
				}
				
				Color = CommonProc.StrToDWORD (value, 16);
			}
		}
		#endregion

		[XmlIgnore]
		public MeasureUnits Units;

		[XmlIgnore] public MeasureSet MsrSet;

		[XmlIgnore] public int FilterCheckCode;

		public ViewCompositeChannel ()
		{
			// for serialization
		}

		private void SetDefaultValues(UID uid)
		{
			MatrixID = 0;
			JointType = LeadJointType.fromLeadDefinition;
			DisplayType = LeadDisplayType.notset;
			// Reads the UID property, which every constructor assigns just before this call, so it
			// matches the argument.
			Units = UIDDefaultsEx.GetMeasureUnits (UID);
			LastVShift = 0;
			GShift = 0;
			InfoValues = null;
			InfoDisplayMode = InfoValueDisplayMode.Undetermined;
			OnScalp = false;
			Color = 0;
			Display = 1;
		}

		public ViewCompositeChannel (UID UID, UID REF_UID, string Name = null)
		{
			this.UID = UID;
			this.REF_UID = REF_UID;
			this.Name = Name;
			this.GroupID = 0;
			SetDefaultValues (UID);
		}

		public ViewCompositeChannel (UID UID, UID REF_UID, int groupID)
		{
			this.UID = UID;
			this.REF_UID = REF_UID;
			this.Name = null;
			this.GroupID = groupID;

			SetDefaultValues (UID);
		}


		public ViewCompositeChannel (UID UID)
		{
			this.UID = UID;
			// Without a reference argument, the reference defaults to LOGIC_0.
			this.REF_UID = UID.LOGIC_0;
			this.Name = null;
			this.GroupID = 0;

			SetDefaultValues (UID);
		}

		public ViewCompositeChannel (ViewCompositeChannel lead)
		{
			UID = lead.UID;
			REF_UID = lead.REF_UID;
			Name = lead.Name;
			MatrixID = lead.MatrixID;
			JointType = lead.JointType;
			DisplayType = lead.DisplayType;
			Units = lead.Units;
			// The copy is detached from any source, with an empty DataSourceID, DataIndex -1 and
			// info values cleared; fields not assigned here, such as DeviceIndex, Weight and
			// PositionIndex, keep their initializer values.
			DataSourceID = "";
			DataIndex = -1;
			GroupID = lead.GroupID;
			LastVShift = lead.LastVShift;
			GShift = lead.GShift;
			InfoValues = null;
			InfoDisplayMode = InfoValueDisplayMode.Undetermined;
			OnScalp = false;
			Color = lead.Color;
			Display = lead.Display;
		}

		/// <summary>
		/// Gets the filter group check code.
		/// </summary>
		/// <returns>The filter group check code.</returns>
		/// <param name="group">Group.</param>
		public int GetFilterGroupCheckCode(LeadGroup group)
		{
			// A null group gives a check code of 0.
			if (group == null)
				return 0;

			// One FilterCheckCode serves as a converter: each check code is assigned to value and
			// read back through Code.
			var fcc = new FilterCheckCode();

			fcc.value = group.HighCut.CheckCode;
			var lp_c = fcc.Code;
			fcc.value = group.LowCut.CheckCode;
			var hp_c = fcc.Code;
			fcc.value = group.Notch.CheckCode;
			var nt_c = fcc.Code;

			byte attr = 0;

			if (group.Inverted)
				attr |= 0x1;

			fcc.value = attr;
			var atr_c = fcc.Code;

			// The attribute code is shifted by 24, the notch by 16, the high-pass by 8 and the
			// low-pass by 0; only Inverted feeds the attribute byte, and SensitivityLocked does
			// not.
			var crc = ((int)atr_c << 24) |
				((int)nt_c << 16) |
				((int)hp_c << 8) |
				((int)lp_c);
			return crc;
		}

		public override string ToString ()
		{
			var stb = new System.Text.StringBuilder ();
			stb.AppendFormat ("UIDS={0}-{1}", UID, REF_UID);
			if (Name == null) {
				stb.Append (" Name=null");
			} else {
				stb.AppendFormat (" Name={0}", Name);
			}
			if (InfoValues != null)
				stb.Append (" IV " + InfoValues.ToString ());
			return stb.ToString ();
		}

	}
}
