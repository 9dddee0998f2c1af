/*
 * Coherence calculation settings built on the spectrum settings, with a serialized Inherit flag.
 * SetDefaults chooses the window and overlap and fills EdgeList_old with ten enabled edges.
 * Inherit copies the window, precision and overlap settings from another spectrum parameter set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
	[Serializable]
	public class CoherenceCalcParameters : SpectrumCalcParameters
	{
		[XmlAttribute(AttributeName="Inherit")]
		public Boolean InheritParameters = true;

		/// <summary>
		/// Sets its own values without calling the base SetDefaults, and replaces any existing
		/// EdgeList_old with a new list.
		/// </summary>
		public override void SetDefaults()
		{
			WindowType = FFTWindowType.Hanning;
			WindowWidthIndex = 2;
			OverlapMode = 1;
			Master = 0;
			// The edges start at 0.0 and rise by 0.1 up to 0.9, in the ascending order that
			// GetEdgeParameters expects. Each one is enabled and takes 25 as its last argument. A
			// value of 0.45, for instance, selects the 0.4 edge.
			EdgeList_old = new List<EdgeParameters>();
			EdgeParameters Edge = new EdgeParameters(   0.0F, System.Drawing.Color.FromArgb(255, 0xF2, 0xF2, 0xF2), 25);
			Edge.EnabledState = 1;
			EdgeList_old.Add(Edge);
			Edge = new EdgeParameters(                  0.1F, System.Drawing.Color.FromArgb(255, 0xF2, 0xF2, 0x00), 25);
			Edge.EnabledState = 1;
			EdgeList_old.Add(Edge);
			Edge = new EdgeParameters(                  0.2F, System.Drawing.Color.FromArgb(255, 0xF2, 0x00, 0xF2), 25);
			Edge.EnabledState = 1;
			EdgeList_old.Add(Edge);
			Edge = new EdgeParameters(                  0.3F, System.Drawing.Color.FromArgb(255, 0x00, 0xF2, 0xF2), 25);
			Edge.EnabledState = 1;
			EdgeList_old.Add(Edge);
			Edge = new EdgeParameters(                  0.4F, System.Drawing.Color.FromArgb(255, 0x80, 0xF2, 0xF2), 25);
			Edge.EnabledState = 1;
			EdgeList_old.Add(Edge);
			Edge = new EdgeParameters(                  0.5F, System.Drawing.Color.FromArgb(255, 0x00, 0x00, 0xF2), 25);
			Edge.EnabledState = 1;
			EdgeList_old.Add(Edge);
			Edge = new EdgeParameters(                  0.6F, System.Drawing.Color.FromArgb(255, 0x00, 0xF2, 0x00), 25);
			Edge.EnabledState = 1;
			EdgeList_old.Add(Edge);
			Edge = new EdgeParameters(                  0.7F, System.Drawing.Color.FromArgb(255, 0xB6, 0xB6, 0x00), 25);
			Edge.EnabledState = 1;
			EdgeList_old.Add(Edge);
			Edge = new EdgeParameters(                  0.8F, System.Drawing.Color.FromArgb(255, 0xB6, 0x00, 0xB6), 25);
			Edge.EnabledState = 1;
			EdgeList_old.Add(Edge);
			Edge = new EdgeParameters(                  0.9F, System.Drawing.Color.FromArgb(255, 0x00, 0xB6, 0xB6), 25);
			Edge.EnabledState = 1;
			EdgeList_old.Add(Edge);
		}
		/// <summary>
		/// Copies only WindowType, WindowWidthIndex, PrecisionIndex and OverlapMode; Master, the
		/// edges and InheritParameters itself stay unchanged. The InheritParameters flag is not
		/// checked here, so the caller decides when to call this.
		/// </summary>
		public void Inherit(SpectrumCalcParameters CalcParams)
		{
			WindowType = CalcParams.WindowType;
			WindowWidthIndex = CalcParams.WindowWidthIndex;
			PrecisionIndex = CalcParams.PrecisionIndex;
			OverlapMode = CalcParams.OverlapMode;
		}
	}
}
