/*
 * Holds the per-electrode record for one UID: default spherical angles, drawing shape and size,
 * several names, a glow state and a bit set of attributes that the boolean properties read and
 * write. The constructor runs SetDefaults, which resets most fields; SetDefaultAttributes
 * separately derives role and display flags from the UID's type and subtype. Clone copies fields
 * shallowly but gives the copy its own Coordinate.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using Ralvidor.Essentials;
using Ralvidor.EEG9.Controls.HeadControl_;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
    public class UIDItem : ICloneable
    {
		public UID uid;
		public Coordinate Coords;
		public GenericAlign Align;
		public ElectrodeShape Shape;
		public ElectrodeArrangeSection Section;
		public string CommutationLogicalName, PhysicalName, NumericName;
		public string SubName;
		public string ResultText, CompactText;
		public SizeF TextSize;
		public NameAlignMode SubNameMode;
		public ElectrodeOutLetMode OutletMode;
		public bool IsFlexible;
		public float ElectrodeSize; //read from EAS, same sizing as before (=0.1)
		/// <summary>
		/// SetGlow and ResetGlow are the only writers; ResetGlow sets White, unlike the Black
		/// initializer.
		/// </summary>
		public ElectrodeGlowMode GlowMode { get; private set; }
		public void SetGlow(ElectrodeGlowMode Mode, Color color)
		{
			GlowMode = Mode;
			GlowColor = color;
		}
		public void ResetGlow()
		{
			GlowMode = ElectrodeGlowMode.None;
			GlowColor = Color.White;
		}
		public Color GlowColor { get; private set; } = Color.Black;
		public int Tag;
		public NameAlignMode NameAlign = NameAlignMode.Detect;
		public UIDItemAttributes Attributes;
		/// <summary>
		/// Builds a square centred on X,Y with half-width FloorDown(BaseFactor*ElectrodeSize): a
		/// half-width of 20 at (100,100) gives Rectangle(80,80,40,40).
		/// </summary>
		public Rectangle GetElectrodeBounds(int X, int Y, float BaseFactor)
		{
			int Size = CommonProc.FloorDown(BaseFactor*ElectrodeSize);
			int Dia = Size*2;
			return new Rectangle(X - Size, Y - Size, Dia, Dia);
		}
		public Rectangle GetElectrodeBounds(float BaseFactor)
		{
			return GetElectrodeBounds((int)Coords.X, (int)Coords.Y, BaseFactor);
		}
		/// <summary>
		/// SetDefaults resets this to -1; nothing in this class sets another value.
		/// </summary>
		public int MasterDeviceIndex = -1;
		/// <summary>
		/// SetDefaultAttributes puts EMPTY_ELEC here for Bio, Extra and Ref uids and Invalid
		/// otherwise; SetDefaults does not touch it.
		/// </summary>
		public UID MandatorySecondaryUID = UID.Invalid;
		//constructors
		public UIDItem(UID uid)
		{
			SetDefaults(uid);


		}
		/// <summary>
		/// Leaves Tag, NameAlign, SubNameMode, OutletMode, MandatorySecondaryUID and the glow state
		/// unchanged, so reusing an item keeps them.
		/// </summary>
		public void SetDefaults(UID uid)
		{
			this.uid = uid;
			MasterDeviceIndex = -1;
			Coords = new Coordinate();
			Coords.Theta = UIDDefaultsEx.GetTheta(uid);
			Coords.Phi = UIDDefaultsEx.GetPhi(uid);
			Align = GenericAlign.Center;
			Shape = ElectrodeShape.None;
			Section = null;
			IsFlexible = false;
			ElectrodeSize = 0.1f;
			CommutationLogicalName = null;
			PhysicalName = null;
			NumericName = null;
			SubName = null;
			ResultText = "-R-";
			CompactText = "-C-";
			TextSize = Size.Empty;
			Attributes = UIDItemAttributes.None;

		}
		/// <summary>
		/// Copies only Theta and Phi into a new Coordinate, so the item never shares the caller's
		/// object; null gives a default Coordinate.
		/// </summary>
		public void UpdateCoordinates(Coordinate Coords_)
		{
			Coords = new Coordinate();
			if (Coords_ != null)
			{
				Coords.Theta = Coords_.Theta;
				Coords.Phi = Coords_.Phi;
			}
		}
		/// <summary>
		/// Returns Point.Empty when Coords is null instead of throwing; otherwise truncates like
		/// GetElectrodeBounds.
		/// </summary>
		public Point GetPoint()
		{
			if (Coords == null)
			{
				return Point.Empty;
			}
			return new Point((int)Coords.X, (int)Coords.Y);
		}

		/// <summary>
		/// Changes Attributes in place and also returns it, so the setters' reassignment writes the
		/// same value again.
		/// </summary>
		UIDItemAttributes SetBit(bool Value, UIDItemAttributes Bit)
		{
			if (Value)
			{
				Attributes |= Bit;
			}
			else
			{
				Attributes &= ~Bit;
			}
			return Attributes; //just to return
		}
		public bool Allowed { get { return AllowedAsPrimary || AllowedAsSecondary; } }
		public bool Valid { get { return ValidAsPrimary || ValidAsSecondary; } }
		public bool MainElectrode { get { return (Attributes & UIDItemAttributes.MainElectrode) != 0; } set { Attributes = SetBit(value, UIDItemAttributes.MainElectrode);} }
		public bool AllowedAsPrimary { get { return (Attributes & UIDItemAttributes.AllowedAsPrimary) != 0; } set { Attributes = SetBit(value, UIDItemAttributes.AllowedAsPrimary);} }
		public bool AllowedAsSecondary { get { return (Attributes & UIDItemAttributes.AllowedAsSecondary) != 0; } set { Attributes = SetBit(value, UIDItemAttributes.AllowedAsSecondary);} }
		public bool ValidAsPrimary { get { return (Attributes & UIDItemAttributes.ValidAsPrimary) != 0; } set { Attributes = SetBit(value, UIDItemAttributes.ValidAsPrimary);} }
		public bool ValidAsSecondary { get { return (Attributes & UIDItemAttributes.ValidAsSecondary) != 0; } set { Attributes = SetBit(value, UIDItemAttributes.ValidAsSecondary);} }
		public bool Registered { get { return (Attributes & UIDItemAttributes.Registered) != 0; } set { Attributes = SetBit(value, UIDItemAttributes.Registered); } }
		public bool DisplayedOnHead { get { return (Attributes & UIDItemAttributes.DisplayedOnHead) != 0; } set { Attributes = SetBit(value, UIDItemAttributes.DisplayedOnHead); } }
		public bool DisplayedInMenu { get { return (Attributes & UIDItemAttributes.DisplayedInMenu) != 0; } set { Attributes = SetBit(value, UIDItemAttributes.DisplayedInMenu); } }
		public bool Switchable { get { return (Attributes & UIDItemAttributes.Switchable) != 0; } set { Attributes = SetBit(value, UIDItemAttributes.Switchable); } }

		/// <summary>
		/// Clears eight flags but not Registered, then grants roles and display by type; types not
		/// listed keep everything false.
		/// </summary>
		public void SetDefaultAttributes()
		{
			AllowedAsPrimary = AllowedAsSecondary = ValidAsPrimary = ValidAsSecondary =MainElectrode = 
				DisplayedOnHead = DisplayedInMenu = Switchable = false;
			MandatorySecondaryUID = UID.Invalid;
			UTID type = UIDDefaultsEx.GetType(uid);
			// A scalp uid shows on head and in menu only if its subtype shares a bit with Logic,
			// RefL, RefR, Auxiliary or Reference.
			USTID stmask = USTID.Logic | USTID.RefL | USTID.RefR;
			stmask |= USTID.Auxiliary | USTID.Reference;
			switch (type)
			{
				case UTID.Scalp:
					{
						AllowedAsPrimary = true;
						USTID stype = UIDDefaultsEx.GetSubType(uid);
						DisplayedInMenu = DisplayedOnHead = (stype & stmask) != 0;
						if (!uid.IsComplex())
						{
							MainElectrode = true;
						}
						AllowedAsSecondary = true;
						//set exception here
						if (uid == UID.EMG || uid == UID.FPG)
						{
							// EMG and FPG keep their display flags and both roles but are not
							// main.
							MainElectrode = false;
							break;
						}
						// LIGHT is shown only in the menu and can act only as primary.
						if (uid == UID.LIGHT)
						{
							DisplayedOnHead = false;
							DisplayedInMenu = true;
							MainElectrode = false;
							AllowedAsSecondary = false;
						}
						break;
					}
				case UTID.Bio:
					{
						DisplayedOnHead = DisplayedInMenu = true;
						AllowedAsPrimary = AllowedAsSecondary = true;
						MandatorySecondaryUID = UID.EMPTY_ELEC;
						Switchable = true;
						break;
					}
				// Extra and Ref may only be primary, with EMPTY_ELEC as mandatory secondary.
				case UTID.Extra: //muscle
				case UTID.Ref: //auricular
					{
						DisplayedOnHead = DisplayedInMenu = true;
						AllowedAsPrimary = true;
						MandatorySecondaryUID = UID.EMPTY_ELEC;
						Switchable = true;
						break;
					}
				case UTID.LCD:
					{
						// Only L1 and L2 may be primary; every LCD uid may be secondary.
						if (uid == UID.L1 || uid == UID.L2)
						{
							AllowedAsPrimary = true;
						}
						DisplayedOnHead = true;
						DisplayedInMenu = true;
						AllowedAsSecondary = true;
						break;
					}
				case UTID.Logic:
						// Logic N uids go on the head but not in the menu; other Logic uids get no
						// flags.
						if (uid.IsLogicN())
						{
							AllowedAsPrimary = true;
							DisplayedOnHead = true;
						}
					break;
			}

		}
		/// <summary>
		/// Complex numbers count from zero at SCALP_COMPLEX_FIRST, Bio and BION from one:
		/// BIO_FIRST+2 gives 3; other uids leave NumericName unchanged.
		/// </summary>
		void UpdateNumericName()
		{
			if (uid.IsComplex())
			{
				NumericName = (uid - UID.SCALP_COMPLEX_FIRST).ToString();
			}
			else if (uid.IsBIO())
			{
				NumericName = (uid - UID.BIO_FIRST + 1).ToString();
			}
			else if (uid.IsBION())
			{
				NumericName = (uid - UID.BION_FIRST + 1).ToString();
			}
		}
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(uid);
			sb.AppendFormat(" [{0}]", MasterDeviceIndex);
			// Identity-based hash, as GetHashCode is not overridden.
			sb.AppendFormat(" Hash:[{0}]", (this.GetHashCode()).ToString("X8"));
			sb.Append("\t Vp=" + (ValidAsPrimary ? "1" : "0") + " Vs=" + (ValidAsSecondary ? "1" : "0"));
			sb.Append("\t Ap=" + (AllowedAsPrimary ? "1" : "0") + " As=" + (AllowedAsSecondary ? "1" : "0"));
			sb.Append("\t M=" + (MainElectrode ? "1" : "0"));
			sb.Append("\t Dh=" + (DisplayedOnHead ? "1" : "0"));
			sb.Append("\t Dm=" + (DisplayedInMenu ? "1" : "0"));
			sb.Append("\t R=" + (Registered ? "1" : "0"));
			sb.Append("\t CommName=" + CommutationLogicalName);
			sb.Append("\t PhName=" + PhysicalName);
			sb.Append("\t NumName=" + NumericName);
			if (ResultText != null)
			{
				sb.Append("\t RText=" + ResultText);
			}
			if (CompactText != null)
			{
				sb.Append("\t CText=" + CompactText);
			}
			
			if (Coords != null)
			{
				sb.Append("\t Coord=" + Coords);
			}
			return sb.ToString();
		}


		/// <summary>
		/// Section and other reference-type fields stay shared with the source; only Coords is
		/// copied.
		/// </summary>
		public object Clone()
		{
			UIDItem clone = (UIDItem)this.MemberwiseClone();
			if (Coords != null)
			{
				clone.Coords = (Coordinate)Coords.Clone();
			}
			else
			{
				clone.Coords = null;
			}
			return clone;
		}
	}


}
