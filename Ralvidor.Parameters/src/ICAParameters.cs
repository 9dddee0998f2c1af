/*
 * Holds ICA calculation settings that XML serialization reads and writes as attributes and child
 * elements. SetDefaults builds the standard mode list and the three prefilters and sets the master
 * filter switches. Validate bounds the divergence with CommonProc.Ensure, rebuilds the mode list
 * when it is missing or empty, and clears every mode's window. Because Validate can rebuild the
 * list itself, it also works on objects loaded from XML that have no IcaModes element.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using Ralvidor.Essentials;
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
	/// <summary>
	/// ICA settings. Validate clamps only the iteration count and the divergence; the other limits
	/// are left as loaded.
	/// </summary>
	public class IcaParameters : CalcParametersBase
	{
		[XmlAttribute(AttributeName = "AbsPower")]
		public Boolean AbsPower;

		[XmlAttribute(AttributeName = "RandomSeed")]
		public Int32 Seed;
		[XmlAttribute(AttributeName = "RandomSpread")]
		public Single RandomSpread = 1;

		private const Int32 IterationsMaxMax = 5000;
		/// <summary>
		/// The default of 1000 lies inside the range that Validate keeps.
		/// </summary>
		private const Int32 IterationsMaxDefault = 1000;
		[XmlAttribute(AttributeName = "Iterations")]
		public Int32 IterationsMax = IterationsMaxDefault; 

		/// <summary>
		/// Validate keeps Divergence between 1e-8 and 0.1; the default of 1e-5 lies inside that
		/// range.
		/// </summary>
		private const Single DivergenceMin = 0.00000001f;
		private const Single DivergenceMax = 0.1f;
		private const Single DivergenceDefault = 0.00001f;
		[XmlAttribute(AttributeName = "Divergence")]
		public Single Divergence = DivergenceDefault;

		[XmlAttribute(AttributeName = "IntervalMin")]
		public Single IntervalSecondsMin = 10;
		[XmlAttribute(AttributeName = "IntervalMax")]
		public Single IntervalSecondsMax = 3600;
		
		[XmlAttribute(AttributeName = "EnergyMin")]
		public Single EnergyMin = 0f;
		
		[XmlAttribute(AttributeName = "ComponentsMax")]
		public Int32 ComponentsMax = 0;

		[XmlAttribute(AttributeName = "Method")]
		public ICAMethod Method = ICAMethod.FastICATanh;
		
		[XmlAttribute(AttributeName = "MontageOnly")]
		public Boolean MontageChannelsOnly = true;
		
		[XmlAttribute(AttributeName = "AADIFFEnabled")]
		public Boolean AADIFFChannelEnabled = true;
		
		[XmlAttribute(AttributeName = "AffectionReset")]
		public Boolean ResetOnAffectionChangeEnabled = true;

		[XmlAttribute(AttributeName = "Scale")]
		public String GradientScaleCompactFileName = "ru_sample";

		[XmlAttribute(AttributeName = "Electrodes")]
		public Boolean ShowElectrodes = true;
		[XmlAttribute(AttributeName = "Names")]
		public Boolean ShowNames = true;

		public const Single DefaultDockFactor = 0.5f;
		[XmlAttribute(AttributeName = "DockFactor")]
		public Single DockFactor = DefaultDockFactor;
		
		#region PreFiltering
		
		[XmlAttribute(AttributeName = "Prefiltering")]
		public Boolean PrefilteringEnabled = true;
		/// <summary>
		/// These three filters have no initializer, so they stay null until SetDefaults or XML sets
		/// them. This class's Validate leaves them as they are.
		/// </summary>
		[XmlElement(ElementName = "LowCut")]
		public SoftFilter	PreLowCut;
		[XmlElement(ElementName = "HighCut")]
		public SoftFilter	PreHighCut;
		[XmlElement(ElementName = "Notch")]
		public SoftFilter	PreNotch;

		[XmlAttribute(AttributeName = "MasterLowCut")]
		public Boolean MasterLowCutEnabled = true;
		[XmlAttribute(AttributeName = "MasterHighCut")]
		public Boolean MasterHighCutEnabled = true;
		[XmlAttribute(AttributeName = "MasterNotch")]
		public Boolean MasterNotchEnabled = true;

		#endregion

		[XmlElement(ElementName = "IcaModes")]
		public List<ICAModeDescription> IcaModeList;

		public override void SetDefaults()
		{
			// The call replaces any mode list already present rather than merging with it.
			PopulateIcaModeList();
			PreLowCut = new SoftFilter(5);
			PreHighCut = new SoftFilter(0);
			PreNotch = new SoftFilter(50, 5, FilterFlags.AmplitudeStabilization | FilterFlags.Inverse);

			// These switches differ from the field initializers, which set all three to true. So a
			// newly built object and one after SetDefaults have different master filter settings.
			MasterLowCutEnabled = false;
			MasterHighCutEnabled = false;
			MasterNotchEnabled = true;
		}
		public override void Validate()
		{
			base.Validate();
			// Any iteration count below 1 becomes 1, and any count above IterationsMaxMax becomes
			// 5000.
			CommonProc.Ensure(ref IterationsMax, 1, IterationsMaxMax);
			CommonProc.Ensure(ref Divergence, DivergenceMin, DivergenceMax);
			// Only a null or empty list is rebuilt. A loaded list that lacks some of the six modes
			// is kept as it is.
			if (IcaModeList == null || IcaModeList.Count == 0)
				PopulateIcaModeList();
			// Mode window assignments are reset to -1 on every Validate, so values loaded from XML
			// are never kept.
			foreach (ICAModeDescription I in IcaModeList)
				I.WindowsMode = -1;
		}
		/// <summary>
		/// Replaces the existing list with the six standard modes, each with window -1.
		/// </summary>
		public void PopulateIcaModeList()
		{
			// A new list is created instead of clearing the old one, so any other reference to the
			// old list keeps its entries.
			IcaModeList = new List<ICAModeDescription>();
			IcaModeList.Add(new ICAModeDescription(ICAMode.EOG, -1));
			IcaModeList.Add(new ICAModeDescription(ICAMode.ECG, -1));
			IcaModeList.Add(new ICAModeDescription(ICAMode.EMG, -1));
			IcaModeList.Add(new ICAModeDescription(ICAMode.Rhythms, -1));
			IcaModeList.Add(new ICAModeDescription(ICAMode.Custom, -1));
			IcaModeList.Add(new ICAModeDescription(ICAMode.Muscle, -1));
		}
		public override Object Clone()
		{
			// A shallow copy: the clone shares IcaModeList and the three prefilter objects with
			// the original.
			return (IcaParameters)base.Clone();
		}
	}
}
