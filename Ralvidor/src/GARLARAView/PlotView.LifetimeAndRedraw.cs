/*
 * Manages the plot control's lifetime and its on-screen output. The constructor binds a session
 * and creates helpers, cursors and the queue task, and DestroyControlContents tears them down
 * again. AssembleCompound rebuilds Compound from the bound session's active view under
 * compoundlocker, building one ViewCompound per composite with its races and sequences, and
 * records the view's hash so IsReassembleRequired can detect a change. Redraw_Core paints the next
 * run of samples into the renderer's back buffer, advances each race's SmartX, and rolls PageX
 * over by one back-buffer width when the trace leaves the buffer. Present then copies the back
 * buffer to the screen, splitting the copy in two when the visible window straddles the buffer's
 * wrap point.
 */
using System;
using System.Windows.Forms;

using System.Drawing;

using System.Drawing.Drawing2D;

using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Contexts;

using System.IO;


using System.Collections.Generic;

using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Win32API;

using Ralvidor.Render;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;

using Ralvidor.GARLARAView.Properties;

namespace Ralvidor.GARLARAView
{
	public partial class PlotView : UserControl
	{
		/// <summary>Constructor.</summary>
		public PlotView(Session session)
		{
			// The session is bound first; AssembleCompound later reads it through BoundSession.
			SetBoundSession(session);

			// AssembleCompound and DestroyControlContents both call into the operation manager and
			// the wave detector, so both must exist before either of those runs.
			OperationMan = new PlotViewOperationManager(this);
			WaveDetector = new SignalWaveDetector();

			// Everything created in this group is released in DestroyControlContents: the queue
			// task, cursors, bitmaps and tool tip.
			CreateQueueTask();
			LoadCursors();
			CreateBitmaps();
			CreateToolTip();

			// Match GDI+ style.
			SetStyle(ControlStyles.ResizeRedraw, false);
			// Opaque stops WinForms from erasing the background before painting, and
			// AllPaintingInWmPaint keeps all drawing inside WM_PAINT. With ResizeRedraw off, a
			// resize does not by itself invalidate the control.
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			// WinForms double buffering stays off. Output reaches the screen through Renderer in
			// Present, or through a window Graphics in DrawInvalidArea.
			DoubleBuffered = false;
		}

		/// <summary>
		/// Master switch for screen output: when false, Present returns at once and
		/// WatermarkSecondarySurfaceMode reports false.
		/// </summary>
		public bool DropEnabled
		{
			get;
			set;
		} = true;
		/// <summary>
		/// Performs drawings on the device screen.
		/// </summary>
		///
		/// <remarks>Internal "true" value means that no validation is performed.</remarks>
		internal void Present(bool Internal)
		{
			// This is checked before any validation, so with DropEnabled false not even the
			// invalid-area cross is painted.
			if (!DropEnabled) return;

			// Internal callers skip these checks, so they must already know that Renderer is
			// non-null, initialized and in Normal state; otherwise the Renderer accesses below
			// throw.
			if (!Internal)
			{
				if (Renderer == null || !Renderer.Initialized)
				{
					// A missing or uninitialized renderer is shown as a white area with a red
					// cross instead of plot content.
					DrawInvalidArea();
                    return;
				}
                if (GetRendererState() != RendererState.Normal)
				{
				    // An abnormal renderer state triggers a full complex update instead of a copy
				    // for this call.
				    ResetRenderer();
				    return;
				}
			}
			
            // With the CompatibilityKit platform, nothing is copied here.
            if (Renderer.PlatformType == RendererType.CompatibilityKit) return;
            
			if (!Active)
			{
				// An inactive control still calls the argument-less Drop. Active becomes true only
				// through TryActivate, once Renderer exists.
				Renderer.Drop();
				return;
			}

			// A zero-width or zero-height view has nothing to copy, and without PageX there is no
			// page origin to measure view_X against.
			if (Renderer.ViewArea.Width == 0 || Renderer.ViewArea.Height == 0) return;
			
			if (!PageX.HasValue) return;
			
            // ExtractDrawBackX is the absolute x at which the back-buffer page holding view_X
            // begins. It starts as PageX; going forward, if view_X lies left of PageX, the
            // previous page, one buffer width earlier, is used.
            int ExtractDrawBackX = PageX.Value;
			if (DrawDirection >= 0)
			{
				int? Difference = view_X - PageX;
			    if (Difference < 0) ExtractDrawBackX = PageX.Value - Renderer.BackArea.Width;
			}
			else
			{
				// Going backward, if view_X is one buffer width or more past PageX, the next page
				// is used instead.
				int? Difference = view_X - PageX;
			    if (Difference >= Renderer.BackArea.Width) ExtractDrawBackX = PageX.Value + Renderer.BackArea.Width;
			}
			// ExtractSizeX is the offset of view_X inside that page; for example, PageX 2000 and
			// view_X 2300 give 300.
			int ExtractSizeX = view_X.Value - ExtractDrawBackX;
			
			// cache check
			Renderer.CrossSplit = ExtractSizeX > Renderer.BackArea.Width - Renderer.ViewArea.Width;
			
			// CrossSplit, set just above, is true when the view would run past the buffer's right
			// edge. With BackArea width 1000 and ViewArea width 800, an offset of 300 exceeds 200,
			// so the copy is split in two.
			Rectangle ExtractFragment = Rectangle.Empty;
			Rectangle ExtractCrossFragment = Rectangle.Empty;
			
			// ExtractFragment always spans the full buffer height; only its X, width and source
			// origin vary by case.
			int ExtractOriginX = 0;
            ExtractFragment = new Rectangle();
            ExtractFragment.Y = 0;
            ExtractFragment.Height = Renderer.BackArea.Height;
			
			int ExtractCrossOriginX = 0;
			// The second fragment gets a height only when a split is needed; otherwise it stays
			// Rectangle.Empty.
			if (Renderer.CrossSplit)
			{
                ExtractCrossFragment = new Rectangle();
                ExtractCrossFragment.Y = 0;
                ExtractCrossFragment.Height = Renderer.BackArea.Height;
			}
			
			// While input runs in WaveTrace scroll mode, the whole buffer width is copied from its
			// left edge with no offset, and any split is cancelled.
			if (Compound.SessionLink.Parameters.Inputing && PlotPar.InputScrollMode == DataPlotInputScrollMode.WaveTrace)
			{
                ExtractFragment.X = Renderer.ViewArea.Left;
                ExtractFragment.Width = Renderer.BackArea.Width;
				ExtractOriginX = Renderer.BackArea.Left;
				Renderer.CrossSplit = false;
			}
			else if (Renderer.CrossSplit)
			{
                // Split copy, traced with offset 300, buffer width 1000 and view width 800: the
                // first fragment takes 700 columns starting at BackLeft+300 and places them in the
                // view's left part.
                ExtractFragment.X = Renderer.ViewArea.Left;
                ExtractFragment.Width = Renderer.BackArea.Width - ExtractSizeX;
				ExtractOriginX = Renderer.BackArea.Left + ExtractSizeX;
				
				// The second fragment fills the remaining 100 view columns from the buffer's left
				// edge, so 700 + 100 equals the view width.
				ExtractCrossFragment.X = Renderer.ViewArea.Left + Renderer.BackArea.Width - ExtractSizeX;
				ExtractCrossFragment.Width = Renderer.ViewArea.Width - Renderer.BackArea.Width + ExtractSizeX;
				ExtractCrossOriginX = Renderer.BackArea.Left;
			}
			else
			{
                // No split: the whole view width is taken from BackLeft plus the offset. For
                // example, offset 150 copies buffer columns 150 to 949 for an 800-wide view.
                ExtractFragment.X = Renderer.ViewArea.Left;
                ExtractFragment.Width = Renderer.ViewArea.Width;
				ExtractOriginX = Renderer.BackArea.Left + ExtractSizeX;
			}
			
			Renderer.SetPen(0xFFFFFFFF, ColorCombinationMode.Uniform, PenLineStyle.Solid);	// white background color (alpha, red, green, blue = 255)
			Renderer.Drop(ExtractFragment, ExtractOriginX, ExtractCrossFragment, ExtractCrossOriginX);
		}

		private void DrawInvalidArea()
		{
			if (IsDisposed) return;

			// This draws straight onto the window's device context and bypasses Renderer, so it
			// works when no renderer exists.
			Graphics PlotViewGraphics = Graphics.FromHwnd(this.Handle);

			using (SolidBrush whiteBrush = new SolidBrush(Color.White))
			{
				// The fill and the two diagonals cover the whole client area, corner to corner.
				PlotViewGraphics.FillRectangle(whiteBrush, new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height));
				
				using (Pen redPen = new Pen(Color.Red))
				{
					PlotViewGraphics.DrawLine(redPen, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
					PlotViewGraphics.DrawLine(redPen, this.ClientRectangle.Width, 0, 0, this.ClientRectangle.Height);
				} // using (Pen redPen = new Pen(Color.Red))
			} // using (SolidBrush whiteBrush = new SolidBrush(Color.White))
			
			PlotViewGraphics.Dispose();
		}

		private void ResetRenderer()
		{
			#region PlotView Update Modes
			// Refreshes subview flags, lead scales and subview appearance, plus all dashboard and
			// derivation parts. Present uses this when the renderer state is not Normal.
			PlotViewUpdateMode UpdateShowOccurrencesAspect = PlotViewUpdateMode.SubviewFlags | PlotViewUpdateMode.LeadScales | PlotViewUpdateMode.SubviewAppearance;
			DashboardUpdateMode UpdateDashboardAppearance = DashboardUpdateMode.All;
			DerivationsUpdateMode UpdateDerivationsAppearance = DerivationsUpdateMode.All;
			#endregion PlotView Update Modes

			FireComplexUpdate(UpdateShowOccurrencesAspect, UpdateDashboardAppearance, UpdateDerivationsAppearance);
		}

		/// <summary>
		/// Performs complex control update including repainting, DearchivedEDF signal processing and occurrence status updates.
		/// </summary>
		public void ComplexResize()
		{
			#region PlotView Update Modes
			// Narrower than ResetRenderer: the plot refreshes only lead scales, and the dashboard
			// only its text list, bar content and object states, while derivations are still fully
			// refreshed.
			PlotViewUpdateMode UpdateShowOccurrencesAspect = PlotViewUpdateMode.LeadScales;
			DashboardUpdateMode UpdateDashboardAppearance = DashboardUpdateMode.TextList | DashboardUpdateMode.BarContent | DashboardUpdateMode.ObjectStates;
			DerivationsUpdateMode UpdateDerivationsAppearance = DerivationsUpdateMode.All;
			#endregion PlotView Update Modes

			FireComplexUpdate(UpdateShowOccurrencesAspect, UpdateDashboardAppearance, UpdateDerivationsAppearance);
			
			// UpdateTime_ runs only after FireComplexUpdate has returned.
			UpdateTime_(true, false, true, true, BroadcastMode.DisplayAndOperation, MediaBroadcastMode.VideoOnly, false);
		}

		public Session BoundSession
		{
			get { return _session; }
		}

		/// <summary>
		/// This only stores the reference; Compound picks it up at the next AssembleCompound, so a
		/// new session is not shown until reassembly.
		/// </summary>
		public void SetBoundSession(Session session)
		{
			_session = session;
		}

		/// <summary>
		/// Set once in the constructor. DestroyControlContents calls Destroy on it but keeps the
		/// reference.
		/// </summary>
		public PlotViewOperationManager OperationMan
		{
            get;
			private set;
		}

		#region Displaced private members
		private int SleepStagesHighlightHeight = 12;
		internal int SwitcherSize = 16;
		public int ScaleMarkAreaWidth = -1;
		/// <summary>Buffer for processing waveforms.</summary>
		private Win32.POINT[] pnt = new Win32.POINT[3000];
		/// <summary>Событие обнаруженная стимуляция аудиэподражателем.</summary>
		private DataEvent AudioStimEventMask = DataEvent.AudioStimMask;
		/// <summary>
		/// Everything is reinterpreted as an int; unchecked lets the cast compile even when the
		/// value does not fit a signed int.
		/// </summary>
		private int CommonEventMask = unchecked((int)DataEvent.Everything);
		private int EventID_ = -1;
		public Rectangle PrintArea = Rectangle.Empty;
		private object RendererLock = new object();
		public Size FrameSize = Size.Empty;
		/// <summary>Секундная координата окна, на которую в последний раз проекцировалась курсорная информация.</summary>
		internal int LastViewSecond = -1;
		/// <summary>Stride in which we readjust renders to keep view intact.</summary>
		public int PixelScroll_Step = 1;
		/// <summary>
		/// Four cursors per scroll direction, indexed 0 to 3. LoadCursors fills them from the L1–L4
		/// and R1–R4 resources, and DestroyCursors iterates exactly these four.
		/// </summary>
		internal Cursor[] CursorScrollLeft = new Cursor[4];
		internal Cursor[] CursorScrollRight = new Cursor[4];
		/// <summary>
		/// AssembleCompound rebinds and refills this object, and DestroyCompound sets the field to
		/// null.
		/// </summary>
		internal SessionCompound Compound = new SessionCompound();
		/// <summary>
		/// Guards the rebuilding of Compound in AssembleCompound.
		/// </summary>
		private object compoundlocker = new object();
		/// <summary>
		/// Backing field of DetectedProbeIndex; it stays -1 until set.
		/// </summary>
		internal int _DetectedProbeIndex = -1;
		private List<Sprite> ForeDrawList = new List<Sprite>();
		private List<Sprite> BackDrawList = new List<Sprite>();
		private List<Sprite> TailDrawList = new List<Sprite>();
		private Point OldMouseLocation = Point.Empty;
		private PowerSupplyMode PowerMode = PowerSupplyMode.Wireless;
		#endregion Displaced private members

		#region Dispose

		/// <summary>
		/// Starts false. Only TryActivate sets it, and nothing shown here clears it.
		/// </summary>
		public bool Active { get; private set; }

		public void TryActivate()
		{
			// Without a renderer the call is ignored, so Active is true only once Renderer existed
			// at some call.
			if (Renderer != null) Active = true;
		}

		private void LoadCursors()
		{
			// Cursor from stream.
			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorSetLabel_32))
			{
				CursorLabelSet = new Cursor(CursorMemoryStream);
			}

			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorDeleteLabel_32))
			{
				CursorLabelSearch = new Cursor(CursorMemoryStream);
			}

			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorDeleteLabelHover_32))
			{
				CursorLabelDetect = new Cursor(CursorMemoryStream);
			}

			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorDeleteLabelDisabled_32))
			{
				CursorLabelLocked = new Cursor(CursorMemoryStream);
			}
			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorDeleteLabelDisabled_32))
			{
				CursorLabelLocked = new Cursor(CursorMemoryStream);
			}
			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorToolHighlight_32))
			{
				CursorMeasureScan = new Cursor(CursorMemoryStream);
			}
			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorToolFrame_32))
			{
				CursorMeasureRange = new Cursor(CursorMemoryStream);
			}
			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorToolRuler_32))
			{
				CursorMeasureComb = new Cursor(CursorMemoryStream);
			}
			using (Stream CursorMemoryStream = new MemoryStream(Resources.ClusterMove_32))
			{
				CursorClusterMove = new Cursor(CursorMemoryStream);
			}

			// The scroll cursors fill the arrays in order, from index 0 (L1/R1) to index 3
			// (L4/R4).
			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorScroll_L1_32))
			{
				CursorScrollLeft[0] = new Cursor(CursorMemoryStream);
			}
			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorScroll_L2_32))
			{
				CursorScrollLeft[1] = new Cursor(CursorMemoryStream);
			}
			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorScroll_L3_32))
			{
				CursorScrollLeft[2] = new Cursor(CursorMemoryStream);
			}
			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorScroll_L4_32))
			{
				CursorScrollLeft[3] = new Cursor(CursorMemoryStream);
			}

			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorScroll_R1_32))
			{
				CursorScrollRight[0] = new Cursor(CursorMemoryStream);
			}
			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorScroll_R2_32))
			{
				CursorScrollRight[1] = new Cursor(CursorMemoryStream);
			}
			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorScroll_R3_32))
			{
				CursorScrollRight[2] = new Cursor(CursorMemoryStream);
			}
			using (Stream CursorMemoryStream = new MemoryStream(Resources.CursorScroll_R4_32))
			{
				CursorScrollRight[3] = new Cursor(CursorMemoryStream);
			}
		}

		private void DestroyCursors()
		{
			// Each cursor is disposed without a null check, so this must follow a completed
			// LoadCursors and run only once; the fields are nulled afterwards.
			CursorLabelSet.Dispose(); CursorLabelSet = null;
			CursorLabelSearch.Dispose(); CursorLabelSearch = null;
			CursorLabelDetect.Dispose(); CursorLabelDetect = null;
			CursorLabelLocked.Dispose(); CursorLabelLocked = null;
			CursorMeasureScan.Dispose(); CursorMeasureScan = null;
			CursorMeasureRange.Dispose(); CursorMeasureRange = null;
			CursorMeasureComb.Dispose(); CursorMeasureComb = null;
			CursorClusterMove.Dispose(); CursorClusterMove = null;
			
			// The bound 4 matches the length of both scroll-cursor arrays.
			for (int l = 0; l < 4; l ++)
			{
				CursorScrollLeft[l].Dispose(); CursorScrollLeft[l] = null;
				CursorScrollRight[l].Dispose(); CursorScrollRight[l] = null;
			} // for (int l = 0; l < 4; l ++)
		}
		
		/// <summary>Loads resources.</summary>
		private void CreateBitmaps()
		{
            // Leaves OccurrenceSkinBmp null; DestroyBitmaps releases it through GraphicUtility.
            OccurrenceSkinBmp = null;
		}

		/// <summary>Releases resources.</summary>
		private void DestroyBitmaps()
		{
            GraphicUtility.DestroyBitmapDelicate(ref OccurrenceSkinBmp);
		}

		#region Message processing
		public void DestroyControlContents()
		{
			// Teardown runs in this order: the queue task, then the operation manager and wave
			// detector if present, then the tool tip, compound, renderer, bitmaps and cursors.
			// Afterwards Compound is null, so AssembleCompound, IsReassembleRequired and
			// Redraw_Core must not be called.
			DestroyQueueTask();
			
			if(OperationMan != null)
			{
                OperationMan.Destroy();
            }
			if(WaveDetector != null)
			{
                WaveDetector.Destroy();
			}
            DestroyToolTip();
			DestroyCompound();
			DestroyRenderer();
			DestroyBitmaps();
			DestroyCursors();
		}
		#endregion Message processing
		#endregion Dispose

		#region Forced update.
		public bool IsReassembleRequired()
		{
			// Returns true when no session is linked, when the session has no active view, or when
			// the active view's hash differs from the one AssembleCompound stored. A null
			// ActiveView keeps returning true, because the placeholder path never stores a hash.
			if (Compound.SessionLink == null) return true;
			if (Compound.SessionLink.ActiveView == null) return true;
			if (CurrentActiveViewHashCode != Compound.SessionLink.ActiveView.GetHashCode()) return true;
			
			return false;
		}
		#endregion Forced update.

		public int DetectedProbeIndex
		{
			get { return _DetectedProbeIndex; }
			set { _DetectedProbeIndex = value; }
		}

		public void AssembleCompound()
		{
			lock (compoundlocker)
			{
				// The compound is rebound to the current session and emptied before the view list
				// is rebuilt, so nothing from a previous session survives.
				Compound.SessionLink = BoundSession;
				Compound.Clear();

                Compound.View_List = new List<ViewCompound>();
                
				// Without an active view, a single placeholder view is built with one 125 Hz race,
				// and the method returns early. Glyph, area, bound, lead, detector and hash
				// updates are skipped.
				if (Compound.SessionLink._activeView == null)
				{
					ViewCompound viewComposite = new ViewCompound();
					Compound.View_List.Add(viewComposite);

					SampleSequenceRace composite = new SampleSequenceRace();
					composite.DataSourceLink = new DataSource(MatrixDataType.Float1d, 125);
					viewComposite.Races.Add(composite);
					return;
				}
				
				foreach (AdvancedViewComposite viewComposite in Compound.SessionLink._activeView)
				{
                    // Null entries in the active view are skipped and produce no ViewCompound.
                    if (viewComposite == null) continue;
                    
                    ViewCompound PlotorView = new ViewCompound();
                    Compound.View_List.Add(PlotorView);

                    // Race 0 of each view runs at the master sampling frequency, or 250 when that
                    // is 1 or less, and carries the session's maximum collapsed and expanded
                    // sample counts.
                    SampleSequenceRace Raceor = new SampleSequenceRace();
					int frequency = Compound.SessionLink.Parameters.MasterSamplingFrequency;
					if (frequency <= 1) frequency = 250;
                    Raceor.DataSourceLink = new DataSource(MatrixDataType.Float1d, frequency);
                    Raceor.DataSourceLink.TotalCollapsedSampleCount = Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax;
                    Raceor.DataSourceLink.TotalExpandedSampleCount = Compound.SessionLink.Parameters.TotalExpandedSampleCountMax;
                    PlotorView.Races.Add(Raceor);

                    // Each data source adds one race whose Index equals its position in Races: the
                    // master race is 0, the first source gets 1, the second gets 2.
                    if (viewComposite.DataSources != null)
					{
                        foreach (DataSource dsp in viewComposite.DataSources)
						{
                            SampleSequenceRace rp = new SampleSequenceRace();
                            rp.DataSourceLink = dsp;
                            rp.RenderTicOffset = 0;
                            rp.Index = PlotorView.Races.Count;
                            PlotorView.Races.Add(rp);
						} // foreach (DataSource dsp in viewComposite.DataSources)
					}
					
                    foreach (SampleSequenceRace race in PlotorView.Races)
                    {
                        race.TimeStretch = -0;
                    }
                    
					PlotorView.ComplexWeight = viewComposite.ComplexWeight;

					// Each channel becomes a sequence bound to the race that GetRace finds for its
					// DataSourceID, copying the channel's weight and weight shift.
					foreach (ViewCompositeChannel compositeChannel in viewComposite.Channels)
					{
						SampleSequence seqPanel = new SampleSequence();

						seqPanel.CompositeChannelLink = compositeChannel;
						seqPanel.Race = PlotorView.GetRace(compositeChannel.DataSourceID);
						seqPanel.Weight = compositeChannel.Weight;
						seqPanel.WeightShift = compositeChannel.WeightShift;
						
						PlotorView.Sequences.Add(seqPanel);
					} // foreach (ViewCompositeChannel compositeChannel in viewComposite.Channels)

                    // Count is 1 only while the first composite is processed, so the extra
                    // impedance sequence goes to the first view only, and only when extended info
                    // values are available.
                    if (Compound.SessionLink.IsInfoValueDataAvailable(InfoValueChannelFlag.Extended) && Compound.View_List.Count == 1)
                    {
                        PlotorView.ExtraSequenceList = new List<SampleSequence>();
                        SampleSequence seqPanel = new SampleSequence();
                        seqPanel.CompositeChannelLink = new ViewCompositeChannel(UID.ExtraChannel);
                        seqPanel.CompositeChannelLink.ValidateInfoValue();
                        seqPanel.CompositeChannelLink.ResetInfoValue(ChannelInfoValueType.Impedance, DerivationPanelInfoValueMode.None, true);
                        seqPanel.CompositeChannelLink.InfoDisplayMode = InfoValueDisplayMode.Default;
                        seqPanel.CompositeChannelLink.ImpedanceInfoMode = ChannelImpedanceInfoMode.Visible;
                        PlotorView.ExtraSequenceList.Add(seqPanel);
                    }


				} // foreach (AdvancedViewComposite viewComposite in Compound.SessionLink._activeView)

                // Once all views exist, glyph resources are checked against the input commutation,
                // and areas and horizontal bounds are recomputed from the new compound.
                GroupGlyphResource.Check(Compound.SessionLink.Input.Commutation);

                UpdateAreas();

                UpdateHorizontalBounds();

                // Now ensure that eventual "active" lead is within current bounds.
                if (Compound.SessionLink.Parameters.ActiveLeadPositionIndex != -1)
                {
                        // Any stored active lead outside 0 to PositionedChannelCount minus 1 is
                        // cleared to -1. With 8 positioned channels, index 8 becomes -1 while
                        // index 7 is kept.
                        if (Compound.SessionLink.Parameters.ActiveLeadPositionIndex < 0 || Compound.SessionLink.Parameters.ActiveLeadPositionIndex >= Compound.SessionLink.Parameters.PositionedChannelCount)
                        {
                            Compound.SessionLink.Parameters.ActiveLeadPositionIndex = -1;
                        }
                    
                }
                
                // The operation mode, the wave detector's sampling frequency and the sleep-stage
                // indices are refreshed against the new compound.
                OperationMan.UpdateActiveOperationMode();

                WaveDetector.SetParameters(this, Compound.SessionLink.Parameters.MasterSamplingFrequency);

                UpdateSleepStageIndices();
                
                // Storing the hash last marks the compound as current for IsReassembleRequired.
                CurrentActiveViewHashCode = Compound.SessionLink.ActiveView.GetHashCode();
            }
		}

		private void DestroyCompound()
		{
			// The links and view list are dropped and the compound is cleared, then the field
			// itself is set to null.
			if (Compound != null)
			{
				Compound.SessionLink = null;
				Compound.View_List = null;
				Compound.Clear();
				Compound = null;
			}
		}

        public bool WatermarkSecondarySurfaceMode
		{
		    get
		    {
				// Reads Renderer without a null check, so this property may only be used while a
				// renderer exists.
				return Renderer.WatermarkSurfaceEnabled && DropEnabled;
		    }
		}

		/// <param name="RedrawData">Determines whether signal waveforms are to be redrawn from a scratch.</param>
		/// <param name="Recapture">Determines whether backbuffer may be recaptured.</param>
		private void Redraw_Core(bool RedrawData, bool Recapture = true)
		{
			// For each race, SmartX is saved to SmartX_Reserved for the page roll-over below.
			// RenderTicStart becomes the sample index at the race's absolute x, floor((PageX +
			// SmartX) / TimeStretch); for example, PageX 1000, SmartX 20 and stretch 4 give 255.
			foreach(ViewCompound Composite in Compound.View_List)
			{
				foreach(SampleSequenceRace Race in Composite.Races)
				{
                    Race.SmartX_Reserved = Race.SmartX;
					Race.RenderTicStart = CommonProc.FloorDown((PageX.Value + Race.SmartX) / Race.TimeStretch);
					
                    DataMatrixBase Matrix = Race.DataSourceLink.AccessMatrix();
                    if(Matrix != null)
					{
                        // Outside input, the observe window is placed by DrawDirection. For -1 it
                        // starts RenderTicCount samples before RenderTicStart; for 0 it covers
                        // exactly the samples to render; for 1 it ends at RenderTicStart plus
                        // RenderTicCount and reaches back one view width of samples. Only case 0
                        // sets ObserveTickCount.
                        if(!Compound.SessionLink.Parameters.Inputing)
                        {
                            switch(DrawDirection)
                            {
                                case -1:
                                    {
                                        Matrix.ObserveTickOrigin = Race.RenderTicStart - Race.RenderTicCount;
                                    } break;
                                case 0:
                                    {
                                        Matrix.ObserveTickOrigin = Race.RenderTicStart;
                                        Matrix.ObserveTickCount = Race.RenderTicCount;
                                    } break;
                                case 1:
                                    {
                                        long WaveFormLength_Stretched = CommonProc.FloorDown(Renderer.ViewArea.Width / Race.TimeStretch);
                                        Matrix.ObserveTickOrigin = Race.RenderTicStart + Race.RenderTicCount - WaveFormLength_Stretched;
                                    } break;
                            } // switch(DrawDirection)
                        }
                        else
                        {
                            // During input, the race's tick offset follows the matrix's safe start
                            // tick instead.
                            Race.RenderTicOffset = Matrix.SafeBoundTickStart;
                        }
					}
				}
			}

			// Cleared so that only a PrepareOccurrences call in this pass can widen the repaint
			// range below.
			OccurrenceBackgroundExtentBackX = null;

			// FirstBackX and LastBackX bound the back-buffer columns whose background is
			// repainted. VacantGeneralBackX marks how far the background is already painted in the
			// drawing direction.
			FirstBackX = CommonProc.FloorDown(Compound.PrimaryDataView.ScaleRace.SmartX);

			if (DrawDirection >= 0)
			{
				// Going forward, the range covers the samples about to be drawn plus 2 columns and
				// starts no earlier than the painted edge; ranges narrower than 7 are widened by
				// 7. For example, FirstBackX 100, stretch 0.5 and 8 ticks give LastBackX 106, a
				// width of 6, so LastBackX becomes 113.
				LastBackX = FirstBackX + (CommonProc.FloorDown(Compound.PrimaryDataView.ScaleRace.TimeStretch * Compound.PrimaryDataView.ScaleRace.RenderTicCount) + 2);
				if(VacantGeneralBackX.HasValue && FirstBackX < VacantGeneralBackX.Value) FirstBackX = VacantGeneralBackX.Value;
				
				if (FirstBackX < LastBackX)
				{
					if((LastBackX - FirstBackX) < 7)
					{
					    LastBackX += 7;
					}
				}
				
				// Going forward, the painted edge only moves right.
				if(!VacantGeneralBackX.HasValue || LastBackX > VacantGeneralBackX.Value)
				{
					VacantGeneralBackX = LastBackX;
				}
			}
			else
			{
			    // Going backward mirrors this: the range is computed to the left, then swapped so
			    // FirstBackX is the smaller value. It is clamped at the painted edge and widened
			    // leftwards by 7 when narrow.
			    LastBackX = FirstBackX - (CommonProc.FloorDown(Compound.PrimaryDataView.ScaleRace.TimeStretch * Compound.PrimaryDataView.ScaleRace.RenderTicCount) + 2);
			    int t = FirstBackX;
			    FirstBackX = LastBackX;
			    LastBackX = t;
			    if (VacantGeneralBackX.HasValue && LastBackX > VacantGeneralBackX.Value) LastBackX = VacantGeneralBackX.Value;
			    
				if (FirstBackX < LastBackX)
				{
					if ((LastBackX - FirstBackX) < 7)
					{
					    FirstBackX -= 7;
					}
				}
				
				// Going backward, the painted edge only moves left.
				if (!VacantGeneralBackX.HasValue || FirstBackX < VacantGeneralBackX.Value)
				{
					VacantGeneralBackX = FirstBackX;
				}
			}
			
			// An empty range means the background there is already painted, so occurrence
			// preparation and all background drawing are skipped.
			if(FirstBackX < LastBackX)
			{
				if(OperationMan.OccurrencesPrepareRequried) PrepareOccurrences();
            
                if (DrawDirection >= 0)
                {
                    // Occurrence preparation may report a background extent beyond the range; that
                    // extent widens the range and advances the painted edge.
                    if (OccurrenceBackgroundExtentBackX.HasValue && OccurrenceBackgroundExtentBackX > LastBackX) LastBackX = OccurrenceBackgroundExtentBackX.Value;
                    if (!VacantGeneralBackX.HasValue || LastBackX > VacantGeneralBackX.Value)
                    {
                        VacantGeneralBackX = LastBackX;
                    }
                }
                else
                {
                    if (OccurrenceBackgroundExtentBackX.HasValue && OccurrenceBackgroundExtentBackX < FirstBackX) FirstBackX = OccurrenceBackgroundExtentBackX.Value;
                    if (!VacantGeneralBackX.HasValue || FirstBackX < VacantGeneralBackX.Value)
					{
						VacantGeneralBackX = FirstBackX;
					}
                }
			}

			// Only the outer call captures the graphic context. The repeat after a page roll-over
			// passes Recapture false and draws into the same context, and the outer call releases
			// it at the end.
			if(Recapture) Renderer.CaptureGraphicContext(0);

			if(FirstBackX < LastBackX)
			{
				// Normal mode draws the background, footer, highlights, watermarks, axis and
				// scale. Watermark-surface mode draws only the background, highlights and footer,
				// passing the flag to the background and footer.
				if(!WatermarkSecondarySurfaceMode)
				{
					DrawBackground(false);
					DrawFooterBar(0, false);
					DrawBackgroundHighlights();
					DrawViewWaterMarks();
					DrawAxis();
					DrawScale();
				}
				else
				{
				    DrawBackground(true);
					DrawBackgroundHighlights();
					DrawFooterBar(0, true);
				}
				
				// Occurrence layer 1 and the seconds bar are drawn over the background but under
				// the waveforms.
				DrawGraphicOccurrences(1);
				DrawSecondsBar();
			}

			if (RedrawData)
			{
				// During input, the event mask also includes input-end and bad-power-module
				// events.
				EventMask = DataEvent.Everything;
                if(Compound.SessionLink.Parameters.Inputing)
                {
                    EventMask = EventMask | DataEvent.InputEnd | DataEvent.InputMaintenanceModulePowerBad;
                }

                // External references are drawn before clipping is set. Regular, secondary and
                // wave-trace data are drawn inside the clip, which is reset before the footer's
                // data layer.
                DrawData(LeadDisplayType.ReferenceExternal, 0);

				Renderer.SetClip();

                DrawData(LeadDisplayType.Regular, 0);
                DrawSecondaryData(LeadDisplayType.WaveTraceExternal, 0);
                DrawData(LeadDisplayType.WaveTraceExternal, 0);

				Renderer.ResetClip();
            
				DrawFooterBar(1, false);
			}

			// Tail frames, occurrence layer 0, the scale mark (only when ScaleMarkAreaWidth is not
			// -1) and the wave-detection marks are all drawn over the data.
			DrawTailFrames();
			
			DrawGraphicOccurrences(0);

			if(ScaleMarkAreaWidth != -1)
			{
				DrawScaleMark();
			}

			// Wave-detection marks appear only in tick service-occurrence mode, outside input, and
			// while the capture feature is Scanning.
			if(Compound.SessionLink.Parameters.ServiceOccMode == ServiceOccurrenceMode.Ticks
                && !Compound.SessionLink.Parameters.Inputing
                && OperationMan.CaptureFeature == Feature.Scanning
                )
            {
                DrawWaveDetect();
			}

			// The overlay marker state is passed to the renderer on every pass; its left position
			// is updated only while the marker is enabled.
			Renderer.OverlayDrawEnabled = OverlayMarkerEnabled;
			if (OverlayMarkerEnabled)
			{ 
				Renderer.OverlayObjectLeft = OverlayMarkerLeft;
			}

			foreach (ViewCompound Composite in Compound.View_List)
			{
				foreach (SampleSequenceRace Race in Composite.Races)
				{
					// Each race with samples advances SmartX by the span from its first to its
					// last rendered sample, TimeStretch times (RenderTicCount minus 1), so the
					// next pass begins at the last drawn sample. For example, stretch 4 and 11
					// ticks move SmartX by 40 columns.
					if (Race.RenderTicCount != 0)
					{
						double WaveFormLength_Stretched = Race.TimeStretch * (Race.RenderTicCount - 1);
						// Repaint at current position:
						Race.SmartX = DrawDirection >= 0 ? Race.SmartX + WaveFormLength_Stretched : Race.SmartX - WaveFormLength_Stretched;
					}
				}
			}

			double Inbound = Renderer.BackArea.Width;

			// When the primary scale race leaves the back buffer (at or past its width going
			// forward, below 0 going backward), PageX moves by one buffer width and the pass is
			// repeated on the new page.
			if((DrawDirection > 0 && (Compound.PrimaryDataView.ScaleRace.SmartX >= Inbound))
				|| (DrawDirection < 0 && (Compound.PrimaryDataView.ScaleRace.SmartX < 0.0f)))
			{
                PageX = DrawDirection < 0 ? PageX - Renderer.BackArea.Width : PageX + Renderer.BackArea.Width;
				
				foreach (ViewCompound Composite in Compound.View_List)
				{
					foreach (SampleSequenceRace Race in Composite.Races)
					{
						if (DrawDirection >= 0)
						{
						    // SmartX is rebased from its pre-advance value into the new page's
						    // coordinates; for example, reserved 990 with width 1000 gives -10.
						    // While it is still positive, it is stepped back one sample at a time
						    // and RenderTicCount grows by one per step.
						    Race.SmartX = Race.SmartX_Reserved - Inbound;
							while (Race.SmartX > 0.0)
							{
								Race.SmartX -= Race.TimeStretch;
								++Race.RenderTicCount;
							}
						}
						else
						{
						    // Going backward mirrors this: SmartX moves one buffer width right and
						    // is stepped forward while it is at or below the width, each step
						    // adding a tick.
						    Race.SmartX = Race.SmartX_Reserved + Inbound;
							while (Race.SmartX <= Inbound)
							{
								Race.SmartX += Race.TimeStretch;
								++Race.RenderTicCount;
							}
						}
					}
				}
				
				// All painted-edge and scale markers are reset, so the new page's background and
				// scale are drawn from scratch.
				VacantGeneralBackX = null;
				VacantRecord_BackX = null;
				VacantWaterMark_BackX = null;
				LastScaleTic = null;
			    LastScaleSecondTic = null;
			    
                // Only the outer call repeats, because the repeat passes Recapture false. With
                // PageX shifted and SmartX rebased, RenderTicStart resolves to the same absolute
                // position, so those samples are drawn again on the new page.
                if(Recapture) Redraw_Core(RedrawData, false);
			}
			
			// Released by the outer call after any repeat, matching the capture above.
			if(Recapture) Renderer.ReleaseGraphicContext(0);
		}
	} // public class PlotView : UserControl
} // namespace Ralvidor.GARLARAView
