/*
 * Holds an electrode commutation profile made of XML-serialized settings, a sparse list of
 * per-electrode overrides keyed by logical UID, electrode groups and a set of profile codes. The
 * codes are persisted through the Mask string attribute. IncorporateElectrode keeps the list
 * sparse by storing an electrode only when some property differs from the default values it tests.
 * GetPhysicalUID and the lookup methods resolve UIDs against that list. ValidateParameters creates
 * absent Electrodes, Settings and GroupManager, Clone deep-copies each of them, and binary
 * conversion goes through a fresh CommutationProfileBinarySupport per call.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.Essentials;
using System;

namespace Ralvidor.ObsaNor
{
	public class CommutationProfile : LibraryItem, ICloneable
	{
		[System.Xml.Serialization.XmlElement(ElementName = "Settings")]
		public CommutationProfileSettings Settings;

		/// <summary>
		/// Not serialized directly; its content travels through __CodeMask as a space-separated
		/// hexadecimal string.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public CommutationProfileCodesEx Codes = new CommutationProfileCodesEx();

		[System.Xml.Serialization.XmlAttribute(AttributeName = "BioMode")]
		public int BioMode;

		[System.Xml.Serialization.XmlAttribute(AttributeName = "Sort")]
		public string SortColumn;

		/// <summary>
		/// Both accessors recreate Codes when it is null, so XML serialization and deserialization
		/// never meet a null code set.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "Mask")]
		public string __CodeMask
		{
			get
			{
				if (Codes == null)
				{
					Codes = new CommutationProfileCodesEx();
				}
				return Codes.GetSerializationString();
			}
			set
			{
				if (Codes == null)
				{
					Codes = new CommutationProfileCodesEx();
				}
				Codes.SetSerializationString(value);
			}
		}

		/// <summary>
		/// May be null; the methods below either create it on demand or treat null as an empty
		/// list.
		/// </summary>
		public System.Collections.Generic.List<Electrode> Electrodes;

		[System.Xml.Serialization.XmlElement(ElementName = "Groups")]
		public ElectrodeGroupManager GroupManager = new ElectrodeGroupManager();

		public void Clear()
		{
			if (Electrodes != null)
			{
				Electrodes.Clear();
			}
		}

		/// <summary>
		/// Works on a clone, so the caller's electrode is never stored or changed. Each flag
		/// records whether one property still has its default value.
		/// </summary>
		public void IncorporateElectrode(Electrode pretenderElectrode, string StandardName)
		{
			Electrode electrode = pretenderElectrode.Clone() as Electrode;
			bool flag = true;
			// The name counts as default when it is empty or equals StandardName, and it is then
			// cleared so the stored copy carries no redundant name.
			if (!string.IsNullOrEmpty(electrode.Name) && electrode.Name != StandardName)
			{
				flag = false;
			}
			if (flag)
			{
				electrode.Name = null;
			}
			bool flag2 = true;
			// flag2 requires an identity mapping, flag3 an enabled state, flag4 device index 0 and
			// flag5 group 0.
			if (electrode.LogicalUID != electrode.PhysicalUID)
			{
				flag2 = false;
			}
			bool flag3 = true;
			if (electrode.State != ElectrodeState.Enabled)
			{
				flag3 = false;
			}
			bool flag4 = true;
			if (electrode.DeviceIndex != 0)
			{
				flag4 = false;
			}
			bool flag5 = true;
			if (electrode.GroupID != 0)
			{
				flag5 = false;
			}
			UTID type = UIDDefaultsEx.GetType(electrode.LogicalUID);
			bool flag6 = true;
			bool flag7;
			Electrode electrode2;
			// Coordinates are compared with the Phi and Theta derived from the UID only for
			// ncBLACK UIDs whose subtype has the tested bit and whose Coords is set. In every
			// other case flag6 stays true and the coordinates are dropped.
			if (type == UTID.ncBLACK && ((int)UIDDefaultsEx.GetSubType(electrode.LogicalUID) & 268435456) != 0 && electrode.Coords != null)
			{
				double phi = UIDDefaultsEx.GetPhi(electrode.LogicalUID);
				double theta = UIDDefaultsEx.GetTheta(electrode.LogicalUID);
				if (electrode.Coords.Phi != phi)
				{
					flag6 = false;
				}
				if (electrode.Coords.Theta != theta)
				{
					flag6 = false;
				}
			}
			if (flag6)
			{
				electrode.Coords = null;
			}
			if (Electrodes == null)
			{
				Electrodes = new System.Collections.Generic.List<Electrode>();
			}
			// flag7 is true only when every tested property is at its default. Example: an enabled
			// electrode with logical equal to physical, device 0, group 0 and a null name gives
			// true, so any existing entry for its UID is removed and nothing is added.
			flag7 = flag && flag2 && flag4 && flag6 && flag5 && flag3;
			electrode2 = null;
			// A logical UID whose integer value is 999 skips matching against existing entries, so
			// it can only be appended as a new entry.
			if ((int)electrode.LogicalUID != 999)
			{
				foreach (Electrode electrode3 in Electrodes)
				{
					if (electrode3.LogicalUID == electrode.LogicalUID)
					{
						// The first entry with the same logical UID is updated in place, with
						// fields at their defaults written as null or 0. The method returns here,
						// so it never appends a duplicate.
						if (!flag7)
						{
							electrode3.PhysicalUID = electrode.PhysicalUID;
							if (flag)
							{
								electrode3.Name = null;
							}
							else
							{
								electrode3.Name = electrode.Name;
							}
							electrode3.State = electrode.State;
							electrode3.DeviceIndex = electrode.DeviceIndex;
							if (flag6)
							{
								electrode3.Coords = null;
							}
							else
							{
								electrode3.Coords = electrode.Coords;
							}
							if (flag5)
							{
								electrode3.GroupID = 0;
								return;
							}
							electrode3.GroupID = electrode.GroupID;
							return;
						}
						electrode2 = electrode3;
						break;
					}
				}
			}
			if (electrode2 != null)
			{
				Electrodes.Remove(electrode2);
			}
			else if (!flag7)
			{
				electrode.Default = false;
				Electrodes.Add(electrode);
			}
		}

		/// <summary>
		/// Appends without any duplicate check and returns the new element's index.
		/// </summary>
		public int AddElectrode(Electrode Electrode)
		{
			if (Electrodes == null)
			{
				Electrodes = new System.Collections.Generic.List<Electrode>();
			}
			Electrodes.Add(Electrode);
			return Electrodes.Count - 1;
		}

		/// <summary>
		/// The first pass notes whether an electrode on this device already uses the UID as its
		/// physical UID. The second pass returns the physical UID of the first entry with that
		/// logical UID, whatever its device. Example: with one entry L=A, P=B, querying A returns
		/// B, querying B on that device returns EnergyPowerSupply, and querying any other UID
		/// returns the UID itself.
		/// </summary>
		public UID GetPhysicalUID(UID LogicalUID, int DeviceIndex)
		{
			if (Electrodes == null)
			{
				return LogicalUID;
			}
			bool flag = false;
			for (int i = 0; i < Electrodes.Count; i++)
			{
				if (Electrodes[i].DeviceIndex == DeviceIndex && Electrodes[i].PhysicalUID == LogicalUID)
				{
					flag = true;
					break;
				}
			}
			for (int j = 0; j < Electrodes.Count; j++)
			{
				if (Electrodes[j].LogicalUID == LogicalUID)
				{
					return Electrodes[j].PhysicalUID;
				}
			}
			if (flag)
			{
				return UID.EnergyPowerSupply;
			}
			return LogicalUID;
		}

		public Electrode GetElectrode(UID LogicalUID)
		{
			if (Electrodes != null)
			{
				foreach (Electrode item in Electrodes)
				{
					if (item.LogicalUID == LogicalUID)
					{
						return item;
					}
				}
			}
			return null;
		}

		public Electrode GetElectrodeInstance(UID LogicalUID, bool ValidateParameters = true)
		{
			return Electrode.GetElectrodeInstanceForLogical(Electrodes, LogicalUID, ValidateParameters);
		}

		public Electrode GetElectrodeInstanceForPhysical(UID PhysicalUID, int DeviceIndex, bool ValidateParameters)
		{
			return Electrode.GetElectrodeInstanceForPhysical(Electrodes, PhysicalUID, DeviceIndex, ValidateParameters);
		}

		/// <summary>
		/// Returns 1 when either argument is null, including when both are. Otherwise it orders by
		/// physical UID using the SameFrequency ordering and breaks ties by ascending DeviceIndex.
		/// </summary>
		public static int ComparePhysicalUIDs(Electrode electrode1, Electrode electrode2)
		{
			if (electrode1 == null || electrode2 == null)
			{
				return 1;
			}
			int num = UIDDefaultsEx.Compare(electrode1.PhysicalUID, electrode2.PhysicalUID, UIDDefaultsEx.UIDOrderType.SameFrequency);
			if (num == 0)
			{
				if (electrode1.DeviceIndex < electrode2.DeviceIndex)
				{
					return num = -1;
				}
				if (electrode1.DeviceIndex > electrode2.DeviceIndex)
				{
					return num = 1;
				}
			}
			return num;
		}

		public override bool CheckBeforeSerialization()
		{
			if (Electrodes != null)
			{
				foreach (Electrode electrode in Electrodes)
				{
					// Names are normalized by CommonProc.ValidateString before the base class
					// check runs.
					electrode.Name = CommonProc.ValidateString(electrode.Name);
				}
			}
			return base.CheckBeforeSerialization();
		}

		public override void ValidateParameters()
		{
			if (Electrodes == null)
			{
				Electrodes = new System.Collections.Generic.List<Electrode>();
			}
			ValidateSettings();
			ValidateGroupManager();
		}

		/// <summary>
		/// Expects Settings to be non-null, since it reads Settings.CommSystem before any check.
		/// Only ncBLACK electrodes whose subtype is not A are examined.
		/// </summary>
		public void CheckElectrodeSystem()
		{
			CommutationElectrodeSystem commutationElectrodeSystem = Settings.CommSystem;
			if (Electrodes != null)
			{
				bool flag = false;
				bool flag2 = false;
				foreach (Electrode electrode in Electrodes)
				{
					if (UIDDefaultsEx.GetType(electrode.LogicalUID) == UTID.ncBLACK)
					{
						USTID uSTID = UIDDefaultsEx.GetSubType(electrode.LogicalUID);
						if (uSTID != USTID.A)
						{
							if ((uSTID & USTID.custom) != 0)
							{
								flag = true;
							}
							if ((uSTID & USTID.user) == USTID.user)
							{
								flag2 = true;
							}
						}
					}
				}
				// If any subtype has all of the user bits, CommSystem is masked with the constant
				// shown and Unipolar is added. If any subtype has a custom bit, Monopolar is added
				// as well.
				if (flag2)
				{
					commutationElectrodeSystem &= (CommutationElectrodeSystem)2147418112u;
					commutationElectrodeSystem |= CommutationElectrodeSystem.Unipolar;
				}
				if (flag)
				{
					commutationElectrodeSystem |= CommutationElectrodeSystem.Monopolar;
				}
			}
			Settings.CommSystem = commutationElectrodeSystem;
		}

		/// <summary>
		/// Returns false when it had to create Settings and true when Settings already existed.
		/// </summary>
		public bool ValidateSettings()
		{
			if (Settings == null)
			{
				Settings = new CommutationProfileSettings();
				return false;
			}
			return true;
		}

		public void ValidateGroupManager()
		{
			if (GroupManager == null)
			{
				GroupManager = new ElectrodeGroupManager();
			}
			GroupManager.Validate();
		}

		public void Sort()
		{
			if (Electrodes != null)
			{
				Electrodes.Sort();
			}
		}

		/// <summary>
		/// p must be non-null. Only the electrode lists, compared in order, and the codes take
		/// part, so the same electrodes in a different order compare unequal. When both lists are
		/// null the result is true without comparing the codes.
		/// </summary>
		public bool Compare(CommutationProfile p, ItemCompareRules rules)
		{
			CompareListDimentionsResult compareListDimentionsResult = CommonProc.CompareListDimentions(Electrodes, p.Electrodes);
			if (compareListDimentionsResult == CompareListDimentionsResult.FirstNullSecondNotEmpty || compareListDimentionsResult == CompareListDimentionsResult.BothNotNullButSizeDifferent || (p.Electrodes == null && Electrodes != null && Electrodes.Count > 0))
			{
				return false;
			}
			if (compareListDimentionsResult == CompareListDimentionsResult.BothNull)
			{
				return true;
			}
			if (!CommutationProfileCodesEx.TheSame(Codes, p.Codes))
			{
				return false;
			}
			for (int i = 0; i < Electrodes.Count; i++)
			{
				Electrode electrode = Electrodes[i];
				Electrode electrode2 = p.Electrodes[i];
				if (!electrode.EqualTo(electrode2))
				{
					return false;
				}
			}
			return true;
		}

		public byte[] ToBinary(EmitterDescriptionFactory EmmFactory, int DeviceIndex)
		{
			return ToBinary(this, EmmFactory, DeviceIndex);
		}

		/// <summary>
		/// A new helper is created for each call because the helper keeps ChannelCount as instance
		/// state.
		/// </summary>
		public static byte[] ToBinary(CommutationProfile profile, EmitterDescriptionFactory EmmFactory, int DeviceIndex)
		{
			CommutationProfileBinarySupport commutationProfileBinarySupport = new CommutationProfileBinarySupport();
			return commutationProfileBinarySupport.ToBinary(profile, EmmFactory, DeviceIndex);
		}

		public static CommutationProfile FromBinary(byte[] b)
		{
			CommutationProfileBinarySupport commutationProfileBinarySupport = new CommutationProfileBinarySupport();
			return commutationProfileBinarySupport.FromBinary(b);
		}

		/// <summary>
		/// Replaces Codes, Settings, GroupManager and Electrodes with copies so the clone shares
		/// none of them. A null member of this instance is created on the source as a side effect.
		/// </summary>
		public override object Clone()
		{
			CommutationProfile commutationProfile = base.Clone() as CommutationProfile;
			if (Codes == null)
			{
				Codes = new CommutationProfileCodesEx();
			}
			commutationProfile.Codes = (Codes.Clone() as CommutationProfileCodesEx);
			if (Settings == null)
			{
				Settings = new CommutationProfileSettings();
			}
			commutationProfile.Settings = (Settings.Clone() as CommutationProfileSettings);
			if (GroupManager == null)
			{
				GroupManager = new ElectrodeGroupManager();
			}
			commutationProfile.GroupManager = (GroupManager.Clone() as ElectrodeGroupManager);
			if (Electrodes != null)
			{
				commutationProfile.Electrodes = new System.Collections.Generic.List<Electrode>();
				foreach (Electrode electrode in Electrodes)
				{
					commutationProfile.Electrodes.Add(electrode.Clone() as Electrode);
				}
			}
			else
			{
				commutationProfile.Electrodes = null;
			}
			return commutationProfile;
		}

		public override string ToString()
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append(Parameters.Name + " " + Parameters.CompactFileName + " R=" + Parameters.Rating + " P=" + Parameters.Priority);
			// Appends the hash code as eight hexadecimal digits.
			stringBuilder.Append(" HASH " + GetHashCode().ToString("X8"));
			return stringBuilder.ToString();
		}

		public CommutationProfile()
		{
		}
	}
}
