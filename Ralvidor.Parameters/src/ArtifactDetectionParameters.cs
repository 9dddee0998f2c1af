/*
 * Holds the artifact-detection settings: a list of detection methods, plus flags for clearing and
 * collapsing, a connection threshold in milliseconds and a set of channel types. Validate makes
 * sure the list contains the Amplitude, SlowWaves and FastWaves methods, creates any that are
 * missing with defaults, and validates each one. GetMethod runs Validate when a lookup fails.
 * Clone copies each method through that method's own Clone.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Ralvidor.Essentials;

namespace Ralvidor.Parameters
{
	public class ArtifactDetectionParameters : CalcParametersBase
	{
		[XmlIgnore] public const Int32 MethodCount = 3;
		[XmlElement(ElementName = "Method")]
		public List<ArtifactDetectionMethod> Methods;
		[XmlAttribute(AttributeName = "Clear")]
		public Boolean ClearPrevious = true;		

		[XmlAttribute(AttributeName = "CollapseAuto")]
		public Boolean Collapse_Auto = false;
		[XmlAttribute(AttributeName = "CollapseManual")]
		public Boolean Сollapse_Manual = true;		
		[XmlAttribute(AttributeName = "ConnectionEdge")]
		public Int32 ConnectionMillisecondsThreshold = 1000;		
		/// <summary>
		/// Exposes the UTID flag set as a plain unsigned number so it can be stored in the Channels
		/// attribute; the getter and setter only cast to and from ChannelTypeSet.
		/// </summary>
		[XmlAttribute(AttributeName = "Channels")]
		public UInt32 _ChannelTypeSet { get { return (UInt32)ChannelTypeSet; } set { ChannelTypeSet = (UTID)value; } }
		[XmlIgnore]
		public UTID ChannelTypeSet = UTID.EEG;

		/// <summary>
		/// Returns the first method of the given type. When an outside call finds no match, it runs
		/// Validate, which adds the three standard methods, and then searches once more with
		/// InternalRequest set. The recursion therefore goes only one level deep, and a type other
		/// than those three still returns null.
		/// </summary>
		public ArtifactDetectionMethod GetMethod(MethodType mType, Boolean InternalRequest = false)
		{
			if (Methods != null)
				foreach (ArtifactDetectionMethod a in Methods)
					if (a.MethodType == mType)
						return a;
			if (InternalRequest)
				return null;
			Validate();
			return GetMethod(mType, true);
		}
		/// <summary>
		/// Only SlowWaves (0 to 1) and FastWaves (20 to 35) get filter parameters, both with order
		/// 640. Amplitude and any other type get null.
		/// </summary>
		public ArtifactDetectionFirParameters GetDefaultFirParams(MethodType mType)
		{
			switch(mType)
			{
				case MethodType.SlowWaves:	return new ArtifactDetectionFirParameters(0, 1, ArtifactDetectionFirParameters.OrderDefault);
				case MethodType.FastWaves:	return new ArtifactDetectionFirParameters(20, 35, ArtifactDetectionFirParameters.OrderDefault);
				default:					return null;
			}
		}
		public override void SetDefaults()
		{
		}
		public override void Validate()
		{
			base.Validate();

			Boolean RecalculateNeeded = false;
			// A list whose size is wrong is thrown away, along with any entries it held, and is
			// rebuilt below. A list of exactly three entries is kept as it is.
			if (Methods == null)
				RecalculateNeeded = true;
			else if (Methods.Count != MethodCount)
				RecalculateNeeded = true;

			if (RecalculateNeeded)
				Methods = new List<ArtifactDetectionMethod>();

			ArtifactDetectionMethod M;
			Int32 Order = ArtifactDetectionFirParameters.OrderDefault;
			MethodType mType;

			// Amplitude is created enabled with an edge of 200. Because GetDefaultFirParams
			// returns null for it, it has no filter parameters.
			mType = MethodType.Amplitude;
			M = GetMethod(mType, true);
			if (M == null)
			{
				M = new ArtifactDetectionMethod(mType);
				M.Enabled = true;
				M.AmplitudeEdge = 200;
				M.FirParams = GetDefaultFirParams(mType);
				Methods.Add(M);
			}
			if (M.FirParams != null)
				M.FirParams.Validate();

			Order = ArtifactDetectionFirParameters.OrderDefault;
			mType = MethodType.SlowWaves;
			M = GetMethod(mType, true);
			if (M == null)
			{
				M = new ArtifactDetectionMethod(mType);
				M.Enabled = false;
				M.AmplitudeEdge = 100;
				M.FirParams = GetDefaultFirParams(mType);
				Methods.Add(M);
			}
			if (M.FirParams != null)
			{
				M.FirParams.Validate();
				// The validated SlowWaves order is kept so that FastWaves can be given the same
				// order. If SlowWaves has no filter parameters, Order stays at 640.
				Order = M.FirParams.Order;
			}

			mType = MethodType.FastWaves;
			M = GetMethod(mType, true);
			if (M == null)
			{
				M = new ArtifactDetectionMethod(mType);
				M.Enabled = false;
				M.AmplitudeEdge = 100;
				M.FirParams = GetDefaultFirParams(mType);
				Methods.Add(M);
			}
			if (M.FirParams != null)
			{
				M.FirParams.Validate();
				// For example, if SlowWaves has order 1024 and FastWaves has 640, FastWaves is set
				// to 1024.
				if (M.FirParams.Order != Order)
					M.FirParams.Order = Order;
			}

			if (ConnectionMillisecondsThreshold < 0)
				ConnectionMillisecondsThreshold = 0;

			// This runs after the defaults are added, so newly created and loaded methods alike
			// get their type and ranges checked.
			foreach (ArtifactDetectionMethod M2 in Methods)
				M2.Validate();
		}
		public override Object Clone()
		{
			ArtifactDetectionParameters R = (ArtifactDetectionParameters)base.Clone();
			// A new list of cloned methods replaces the list that the memberwise copy would
			// otherwise share.
			R.Methods = new List<ArtifactDetectionMethod>();
			foreach (ArtifactDetectionMethod M in Methods)
				R.Methods.Add((ArtifactDetectionMethod)M.Clone());
			return R;
		}
	}
}
