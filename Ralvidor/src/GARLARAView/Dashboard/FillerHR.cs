/*
 * Converts the gaps between consecutive clusters of a target occurrence into per-minute rates (60
 * × sampling frequency ÷ gap in samples) and draws them in a trend slot as gradient-colored bars
 * under a polyline through the interval ends. SetTargetOccurrence, and CheckRebuildConditions when
 * the tail checksum changes, call SetupNormalization, which scans the clusters to find the most
 * frequent rate (ValueMedian) and a low value (ValueMin). DrawHR uses these to map each rate onto
 * a palette index. Cluster.Tag is shared state: the scan and the drawing both store each
 * interval's truncated rate there, and DoRecalculateCurrentValue reads it back.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Drawing2D;

using Ralvidor.ObsaNor.Depository;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Essentials;

namespace Ralvidor.GARLARAView.Dashboard
{
	class FillerHR : FillerIntervalClustered
	{
		/// <summary>
		/// Tail checksum seen on the last CheckRebuildConditions call; a mismatch triggers
		/// renormalization.
		/// </summary>
		UInt32 IntegrityCheckSum = 0;
		const float ValueMedianDefault = 60; // beats per minute
		/// <summary>
		/// ValueMin is the rate at the 5% position of the sorted distinct rates, ValueMedian is the
		/// most frequent rate, and NormSpread is their difference, used as the half-width of the
		/// color range.
		/// </summary>
		float ValueMin = 30; // beats per minute
		float ValueMedian = 60f;
		float NormSpread = 10;

		/// <summary>
		/// One distinct rate and how many intervals produced exactly that value; CompareTo orders
		/// by Value ascending so List.Sort sorts by rate.
		/// </summary>
		class HRVariability : IComparable
		{
			public double Value;
			public int Count;

			public int CompareTo( object obj )
			{
				if ( this.Value > ( (HRVariability)obj ).Value )
				{
					return ( 1 );
				}
				else if ( this.Value < ( (HRVariability)obj ).Value )
				{
					return ( -1 );
				}
				else
				{
					return ( 0 );
				}
			}
		}
		/// <summary>
		/// Distinct rates gathered by CheckValue; cleared at the start of every
		/// DetectScaleNormalizationBounds scan.
		/// </summary>
		List<HRVariability> vlist;
		/// <summary>
		/// Right-end x of the last interval drawn in the current DrawHR pass, or -1 before the
		/// first; the next interval's start is clipped to it so fills don't overlap.
		/// </summary>
		int LastFillX;
		const bool DrawContour = true;

		public FillerHR( DashScaling Scaling, FillerGroupingParameters Grouping = null )
			: base( Scaling, Grouping, FillerRenderScope.ContoursFillingGrid | FillerRenderScope.MagnifierBarsGrid )
		{
		}

		/// <summary>
		/// Reports true when the tail checksum differs from the stored one, or when InitialRebuild
		/// is set; the new checksum is stored, so one change is reported only once. With no target
		/// or tail the stored checksum becomes 0.
		/// </summary>
		public override bool CheckRebuildConditions( bool InitialRebuild )
		{
			var slot = this.Slot;

			var ret = false;
			var sum = (UInt32)0;
			if ( this.TargetOccurrence != null && this.TargetOccurrence.Tail != null )
			{
				if ( this.TargetOccurrence.Tail.IntegrityCheckSum != this.IntegrityCheckSum )
				{
					ret = true;
					sum = this.TargetOccurrence.Tail.IntegrityCheckSum;
				}
				else
				{
					sum = this.IntegrityCheckSum;
				}
			}

			this.IntegrityCheckSum = sum;

			// Normalization is refreshed before the rebuild is reported, so the redraw uses the
			// new bounds.
			if ( ret == true )
			{
				this.SetupNormalization();
			}

			ret |= InitialRebuild;

			return ( ret );
		}

		public float DefaultScaleMin
		{
			get;
			private set;
		}

		public float DefaultScaleMax
		{
			get;
			private set;
		}

		void ResetStats()
		{
			this.NormSpread = 10;
			this.DefaultScaleMin = 50;
			this.DefaultScaleMin = 70;
		}

		/// <summary>
		/// Renormalizes only when the base accepts the new occurrence.
		/// </summary>
		public override bool SetTargetOccurrence( GraphicOccurrence TargetOccurrence )
		{
			var ret = base.SetTargetOccurrence( TargetOccurrence );

			if ( ret == true )
			{
				this.SetupNormalization();
			}

			return ( ret );
		}

		/// <summary>
		/// Runs only in a trend slot whose layout has a gradient scale adjust; otherwise every
		/// field keeps its value.
		/// </summary>
		void SetupNormalization()
		{
			var trendSlot = this.Slot as DashScrollerTrend;
			if ( trendSlot == null ) return;
			var layout = trendSlot.Layout;
			var adj = layout.Adj_GradientScale;
			if ( adj == null ) return;

			this.ResetStats();

			this.DetectScaleNormalizationBounds( trendSlot, this.TargetOccurrence );

			// Guards against a zero or negative most-frequent rate, which the scan can produce
			// from a negative gap.
			if ( this.ValueMedian <= 0 )
			{
				this.ValueMedian = ValueMedianDefault;
			}

			// Example: median 72 and min 55 give a spread of 17; a min above the median clamps the
			// spread to 0.
			var s = this.ValueMedian - this.ValueMin;
			if ( s < 0 )
			{
				s = 0;
			}

			var defspread = 25f;

			// Default scale is the median ± 37.5; for a median of 72 that is 34.5 to 109.5.
			this.DefaultScaleMin = this.ValueMedian - defspread * 1.5f;
			this.DefaultScaleMax = this.ValueMedian + defspread * 1.5f;

			this.NormSpread = s;
			adj.DefaultDetected = true;

		}

		/// <summary>
		/// Linear search over exact double equality; each distinct value gets one entry, so a call
		/// costs O(number of distinct rates).
		/// </summary>
		public void CheckValue( double Value )
		{
			if ( this.vlist == null )
			{
				this.vlist = new List<HRVariability>();
			}

			foreach ( var v in this.vlist )
			{
				if ( v.Value == Value )
				{
					v.Count++;
					return;
				}
			}

			var n = new HRVariability();
			n.Value = Value;
			n.Count = 1;
			this.vlist.Add( n );
		}

		void DetectScaleNormalizationBounds( DashScrollerTrend trendSlot, GraphicOccurrence Occ )
		{
			if ( Occ == null )
			{
				return;
			}

			// No scan while inputing; fixed defaults are used instead.
			if ( this.Slot.Board.BoundSession.Parameters.Inputing )
			{
				this.ValueMedian = ValueMedianDefault;
				this.NormSpread = 10;
				return;
			}

			var tstc = this.Slot.Board.GetTotalSampleCount();

			// nothing yet, try to extract existing
			this.vlist = null;

			var srate = this.Slot.Board.BoundSession.Parameters.MasterSamplingFrequency;
			// Dividing coeff by a gap in samples gives a per-minute rate: at 500 Hz coeff is
			// 30000, and a 400-sample gap gives 75.
			var coeff = ValueMedianDefault * srate;

			if ( Occ.Tail != null )
			{
				if ( Occ.Tail.Clusters != null && Occ.Tail.Clusters.Items.Count > 1 )
				{
					// detect variability
					for ( int i = 0; i < Occ.Tail.Clusters.Items.Count - 1; i++ )
					{
						var cluster = Occ.Tail.Clusters.Items[i];
						var ncluster = Occ.Tail.Clusters.Items[i + 1];

						var hasexcl = false;
						// Starts are converted to collapsed offsets (excluded intervals removed)
						// so they compare with the total sample count.
						var pos = this.Slot.Board.BoundSession.Depository.ExcludeIntervalList.GetLeftEdgeCollapsedOffset( cluster.ExpandedOffsetStart, ref hasexcl );

						var hasexcl2 = false;
						var npos = this.Slot.Board.BoundSession.Depository.ExcludeIntervalList.GetLeftEdgeCollapsedOffset( ncluster.ExpandedOffsetStart, ref hasexcl2 );

						if ( pos > tstc ) break;

						if ( npos > tstc ) npos = tstc;

						var df = (double)(npos - pos);
						// Skips gaps where both starts collapse to the same offset, which would
						// divide by zero.
						if ( df == 0 ) continue;
						var v = (double)coeff / df;
						cluster.Tag = (int)v; // cache bpm
						this.CheckValue( v );
					}
				}

				var bpmcount = Occ.Tail.Clusters != null ? Occ.Tail.Clusters.Items.Count : 0;
				var avgbpm = (double)0;
				var maxcount = (int)0;
				double maxv = 0;

				if ( this.vlist != null && this.vlist.Count > 0 )
				{
					// Ascending order makes index alen a low cut over distinct values, not
					// weighted by count: 40 distinct rates give alen 2, the third lowest; fewer
					// than 20 give alen 0, the lowest.
					this.vlist.Sort();

					foreach ( var v in this.vlist )
					{
						avgbpm += v.Value * v.Count;
						// Strict comparison on the ascending list means a tie in count keeps the
						// lower rate.
						if ( v.Count > maxcount )
						{
							maxcount = v.Count;
							maxv = v.Value;
						}
					}

					avgbpm /= bpmcount;

					var alen = (int)( this.vlist.Count * 0.05f );
					this.ValueMin = 0;
					if ( alen >= 0 && alen < this.vlist.Count )
					{
						this.ValueMin = (float)this.vlist[alen].Value;
					}

					// The most frequent rate, not an arithmetic median, becomes ValueMedian.
					this.ValueMedian = (float)maxv;
				}
			}
		}

		/// <summary>
		/// Walks consecutive cluster pairs, converts each gap to a rate and an x-range, then fills
		/// a bar and a transition triangle in the rate's palette color and extends the polyline,
		/// which is stroked at the end.
		/// </summary>
		void DrawHR( Graphics g, GraphicOccurrence Occ, int LeftEdge, int RightEdge, int StartItemIndex, bool Partial )
		{
			if ( Occ == null || Occ.Tail == null || Occ.Tail.Clusters == null || Occ.Tail.Clusters.Items == null )
			{
				return;
			}

			this.LastFillX = -1;

			var sampleCount = (double)this.Slot.TotalSamplesMax;
			var srate = this.Slot.Board.BoundSession.Parameters.MasterSamplingFrequency;
			var coeff = ValueMedianDefault * srate;

			var trendSlot = this.Slot as DashScrollerTrend;
			var layout = trendSlot.Layout;
			var bandrect = this.VirtualRect;

			var bpmreal0 = (double)0;
			// ky is pixels per rate unit and bpmreal0 the rate at the band bottom; ky of -1 means
			// the layout cannot give them yet.
			var ky = layout.GetValueFactor( bandrect.Height, out bpmreal0 );

			if ( ky == -1 )
			{
				return; // somewhy those factors are not ready
			}

			var yaxtop = bandrect.Top;
			var yaxbottom = bandrect.Bottom;

			CommonData.GradientScaleAdjust adj = layout.Adj_GradientScale;
			if ( adj == null )
			{
				return;
			}

			var scale = adj.ActiveScale;
			if ( scale == null )
			{
				return;
			}

			var colors = (Color[])null;
			var normmul = (double)1;
			var midv = (double)0;
			var grscale = (double)1;

			// With an empty gradient colors stays null, and only the polyline is drawn.
			if ( scale.Colors.Count > 0 )
			{
				if ( scale.IsDeployed( GradientDeployMode.Reversed ) == false )
				{
					scale.DeployPalette( GradientDeployMode.Reversed );
				}

				colors = new Color[scale.Palette.Length];
				for ( int i = 0; i < colors.Length; i++ )
				{
					var x = GraphicUtility.GetDissolveColor( (uint)scale.Palette[i].ToArgb(), UInt32.MaxValue, 60, false );
					colors[i] = Color.FromArgb( (int)( x ) );
				}

				// Color range is ValueMedian ± NormSpread × Norm_To/100, with normmul holding the
				// upper bound. Example: median 72, spread 17, Norm_To 100 give 55 to 89; with 64
				// colors grscale is 64/34 ≈ 1.88, so rate 80 maps to index 47. Equal bounds fall
				// back to 0 to 1 to avoid dividing by zero.
				var spread = this.NormSpread * ( adj.Norm_To / 100f );
				midv = this.ValueMedian - spread;
				normmul = ( this.ValueMedian + spread );
				if ( normmul == midv )
				{
					normmul = 1;
					midv = 0;
				}
				grscale = colors.Length / ( normmul - midv );

			}

			var tstart = (long)0;
			var tstop = (long)0;
			var lastX1 = 0;
			var lastX2 = 0;

			var polyline = new List<Point>();
			var asbpath = new GraphicsPath();
			var hasy = false;

			for ( int i = 0; i < Occ.Tail.Clusters.Items.Count - 1; i++ )
			{
				var cluster = Occ.Tail.Clusters.Items[i];
				var ncluster = Occ.Tail.Clusters.Items[i + 1];

				// Input mode uses raw input offsets; otherwise offsets are collapsed past excluded
				// intervals.
				if ( this.Slot.Board.BoundSession.Parameters.Inputing )
				{
					tstart = cluster.ExpandedInputOffsetStart;
					tstop = ncluster.ExpandedInputOffsetStart;
				}
				else
				{
					//NOTE: The right edge is tracked via INPUT mode
					var hasexcl = false;
					tstart = this.Slot.Board.BoundSession.Depository.ExcludeIntervalList.GetLeftEdgeCollapsedOffset( cluster.ExpandedOffsetStart, ref hasexcl );

					var hasexcl2 = false;
					tstop = this.Slot.Board.BoundSession.Depository.ExcludeIntervalList.GetLeftEdgeCollapsedOffset( ncluster.ExpandedOffsetStart, ref hasexcl2 );

				}

				if ( tstart > sampleCount )
				{
					break;
				}

				if ( tstop > sampleCount )
				{
					tstop = (long)sampleCount;
				}

				lastX1 = this.CollapsedOffsetToX( tstart );

				// Clusters are visited in order, so once a start passes the right edge the rest do
				// too; intervals ending before the left edge are skipped.
				if ( lastX1 > RightEdge )
				{
					break;
				}

				lastX2 = this.CollapsedOffsetToX( tstop );

				if ( lastX2 < LeftEdge )
				{
					continue;
				}

				var x1 = lastX1;
				var x2 = lastX2;

				if ( this.LastFillX != -1 && x1 < this.LastFillX )
				{
					x1 = this.LastFillX;
				}

				var baseColor = Occ.BackColor;
				var period = tstop - tstart;
				var bpmy = 0;

				if ( period > 0 )
				{
					// Both clusters are tagged; the next iteration overwrites ncluster, so only
					// the final cluster keeps the last interval's rate, which input mode reads.
					var bpmreal = (double)coeff / period;
					cluster.Tag = (int)bpmreal;
					ncluster.Tag = (int)bpmreal;

					if ( bpmreal > 1 )
					{
						// draw
						var ypos = (double)( bpmreal - bpmreal0 ) * ( ky );
						var wid = (int)( x2 - x1 );

						// Screen y grows downward, so the height is subtracted from the band
						// bottom.
						bpmy = yaxbottom - CommonProc.FloorDown( ypos );

						// The first drawn interval seeds LastY so it starts without a vertical
						// step.
						if ( hasy == false )
						{
							this.LastY = bpmy;
							hasy = true;
						}


						if ( colors != null )
						{
							var ppos = CommonProc.FloorDown( ypos );
							var cindex1 = CommonProc.FloorDown( ( bpmreal - midv ) * grscale );

							CommonProc.Ensure( ref cindex1, 0, colors.Length - 1 );

							var needpoly = ( wid > 1 );
							var needpoly0 = this.LastY;

							// For a wide interval whose level changed, a triangle between the
							// previous and new levels is filled: on a rise at the right end, on a
							// fall at the left end, where the bar top then moves down to the new
							// level.
							if ( needpoly == true )
							{
								if ( bpmy < this.LastY )
								{
									asbpath.Reset();
									asbpath.AddLines( new Point[] { new Point( x1, this.LastY ), new Point( x2, this.LastY ), new Point( x2, bpmy ) } );
								}
								else if ( bpmy > this.LastY )
								{
									asbpath.Reset();
									asbpath.AddLines( new Point[] { new Point( x1, this.LastY ), new Point( x1, bpmy ), new Point( x2, bpmy ) } );
									needpoly0 = bpmy;
								}
								else
								{
									needpoly = false;
									needpoly0 = bpmy;
								}
							}

							if ( needpoly == true )
							{
								asbpath.CloseFigure();
								using ( var sb = new SolidBrush( colors[cindex1] ) )
								{
									g.FillPath( sb, asbpath );

								}
							}



							// The bar spans x1 to x2+1 down to the band bottom; a one-pixel
							// interval gets a single vertical line unless its x was already
							// filled.
							if ( wid > 1 )
							{
								var bpmheight = bandrect.Bottom - needpoly0;
								DrawVerticalBar( g, colors[cindex1], x1, x2 + 1, bpmheight, bandrect.Bottom );

							}
							else
							{

								if ( lastX1 != this.LastFillX )
								{
									using ( var p = new Pen( colors[cindex1] ) )
									{
										g.DrawLine( p, lastX1, bandrect.Bottom, lastX1, bpmy );
									}

								}

							}
						}


						// Only the first wide interval adds its left point; later ones add just
						// their right end, so consecutive ends are joined directly.
						if ( wid > 1 )
						{
							// Line drawing, Wide BPM draw from x1 to x2
							if ( polyline.Count == 0 )
							{
								polyline.Add( new Point( x1, bpmy ) );
							}
							polyline.Add( new Point( x2, bpmy ) );

							this.LastFillX = x2;
						}
						else
						{
							polyline.Add( new Point( x1, bpmy ) );
							this.LastFillX = x1;
						}
					}
					this.LastY = bpmy;
					hasy = true;
				}

			}

			asbpath.Dispose();

			var strokeColor = trendSlot.Layout.KindPars.ForeColor;


			if ( this.Slot.Board.DebugDrawing )
			{
				strokeColor = CommonProc.GetRandomColor( false );
			}

			using ( var p = new Pen( strokeColor ) )
			{
				GraphicUtility.DrawOptimizedPolyline( g, p, polyline, false );
			}
		}
		/// <summary>
		/// Drawing happens only in trend slots, clipped to the slot's filler limits.
		/// </summary>
		protected override void DrawClusteredIntervalOccurrence( Graphics g, GraphicOccurrence Occ, int StartClusterIndex, SectionDrawMode DrawMode, bool Partial )
		{
			// enable rendering in trend slot exclusively
			if ( !( this.Slot is DashScrollerTrend ) )
			{
				return;
			}

			var leftEdge = this.Slot.GetLeftFillerDrawLimit( false );
			var rightEdge = this.Slot.GetRightFillerDrawLimit( false );
			this.DrawHR( g, Occ, leftEdge, rightEdge, StartClusterIndex, Partial );
		}

		/// <summary>
		/// Replaces the scaling with a single parameter set placed at the bottom of the virtual
		/// rect, using the layout's double scales and units.
		/// </summary>
		public override void PrepareScaling( TrendSlotLayout Layout )
		{
			if ( this.Scaling == null )
			{
				return;
			}

			this.Scaling.Params = new List<ScaleParameters>();
			var statpars = this.GetStandardScaling( Layout, 1f );
			statpars.TargetY = this.Slot.MarginHighlightWideness + this.Slot.BorderThickness + this.VirtualRect.Top + this.VirtualRect.Height;
			statpars.RulerAttributes = ( ScaleDrawAttributes.DrawArrow
										| ScaleDrawAttributes.RelatedValues | ScaleDrawAttributes.DrawDoubleText
										| ScaleDrawAttributes.DrawFramedTexts | ScaleDrawAttributes.ForegroundText
										| ScaleDrawAttributes.BackgroundText | ScaleDrawAttributes.BoldText );

			statpars.GridAttributes = ( ScaleDrawAttributes.DrawArrow | ScaleDrawAttributes.BackArrow
										| ScaleDrawAttributes.RelatedValues | ScaleDrawAttributes.TextOnGrid
										| ScaleDrawAttributes.ForegroundText );

			var vmin = (double)0;
			var vmax = (double)0;
			Layout.GetDoubleScales( ref vmin, ref vmax );
			var su = Layout.GetScaleUnits();

			statpars.CalculateValueUnitFactors( 0, su, UnitFactor.OneToTenMaxValue, UnitsDisplayMode.PrimaryOnly );
			statpars.CalculateDoubleBaseScaleParams( this.VirtualRect.Height, vmin, vmax );

			this.Scaling.Params.Add( statpars );
		}

		/// <summary>
		/// Outside input mode the value is the Tag of the cluster at the view offset; in input mode
		/// it is the last cluster's Tag. The result is Updated only when the value changes.
		/// </summary>
		protected override CurrentValueRecalculateResult DoRecalculateCurrentValue( long ViewOffset, bool InputMode )
		{
			if ( this.TargetOccurrence == null || this.TargetOccurrence.Tail == null || this.TargetOccurrence.Tail.Clusters == null || this.TargetOccurrence.Tail.Clusters.Items == null )
			{
				return ( CurrentValueRecalculateResult.Error );
			}

			var sampleCount = (double)this.Slot.TotalSamplesMax;

			var newCurrentValue = (float?)null;
			float? bmpvalue = null;

			if ( InputMode == false )
			{
				var itemIndex = this.TargetOccurrence.Tail.Clusters.GetItemIndexForCollapsedOffset( ViewOffset );

				if ( itemIndex >= 0 && itemIndex < this.TargetOccurrence.Tail.Clusters.Items.Count - 1 ) // two clusters are needed for an interval
				{
					var cluster = this.TargetOccurrence.Tail.Clusters.Items[itemIndex];
					bmpvalue = (float)cluster.Tag;
					newCurrentValue = bmpvalue;
				}
			}
			else // input mode, last cluster
			{
				var lastCluster = this.TargetOccurrence.Tail.Clusters.GetLastItem();
				if ( lastCluster != null )
				{
					// Last cluster ended more than three seconds' worth of samples before the
					// input end, so the value is treated as stale.
					if ( this.Slot.Board.BoundSession.Parameters.TotalExpandedSampleCountMax - lastCluster.ExpandedInputOffsetStop > this.Slot.Board.BoundSession.Parameters.MasterSamplingFrequency * 3 )
					{
						this.currentValue = null;
						return ( CurrentValueRecalculateResult.Error );
					}

					if ( lastCluster.Tag <= 0 )
					{
						this.currentValue = null;
						return ( CurrentValueRecalculateResult.Error );
					}

					bmpvalue = (float)lastCluster.Tag;
					newCurrentValue = bmpvalue;
				}
				else
				{
					return ( CurrentValueRecalculateResult.Error );
				}
			}

			if ( this.currentValue != newCurrentValue )
			{
				this.currentValue = newCurrentValue;
				return ( CurrentValueRecalculateResult.Updated );
			}

			return ( CurrentValueRecalculateResult.NothingChanged );
		}


		/// <summary>
		/// One detailed time line per cluster start, excluding the last cluster.
		/// </summary>
		public override StringBuilder GetExportText()
		{
			var ret = new StringBuilder();
			var dt = this.Slot as DashScrollerTrend;
			if ( dt != null && this.TargetOccurrence != null && this.TargetOccurrence.Tail != null && this.TargetOccurrence.Tail.Clusters != null )
			{
				var ses = dt.Board.BoundSession;
				for ( int i = 0; i < this.TargetOccurrence.Tail.Clusters.Items.Count - 1; i++ )
				{
					var cluster = this.TargetOccurrence.Tail.Clusters.Items[i];
					var dt2 = ses.GetAbsoluteDateTime_ExportDefault( cluster.ExpandedOffsetStart );
					ret.Append( dt2.ToDetailedTimeString( true ) );
					ret.Append( Environment.NewLine );
				}
			}

			return ( ret );
		}
	}
}
