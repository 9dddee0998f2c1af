/*
 * Draws a head diagram with electrodes, connection lines and editing overlays as a WinForms user
 * control built from stacked bitmap layers. Render asks TryRebuild whether the size, the mode or
 * the Enabled state changed. If so, Rebuild sizes the Shadow bitmap and the layers, fits the
 * electrode layout into the picture box, derives the head centre and radius, and places each
 * accepted item through RebuildElectrode into the visible item list. The background layer receives
 * the banner, the head picture, the grid, the layout rects and the electrode outlets, while the
 * connection layer is cleared and redrawn from the visible items' coordinates on every Render.
 * CombineLayers merges the layers into Shadow, which the picture box shows as its BackgroundImage,
 * and dynamic editing drawings are shown separately as its Image. Layers exist only after
 * CreateLayers_, and after Destroy nothing is drawn until SetResourceManager is called again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

using Ralvidor.Essentials;
using Ralvidor.CommonData;




using Ralvidor.EEG9.Controls.HeadControl_;
using Ralvidor.EEG9.GridEditor;
using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.Properties;

namespace Ralvidor.EEG9.Controls.HeadControl_
{
    public partial class HeadControl : UserControl
    {
        /// <summary>
        /// Read only in DrawLayoutRects, and only together with Program.TestModeEnabled. When both
        /// are set, every layout rect gets a random colour and the Rect style, including rects that
        /// are not highlighted.
        /// </summary>
        protected bool DebugRandomColors = false;
        /// <summary>
        /// When true, all five colour getters (cap, connection, outlet frame, outlet background and
        /// outlet text) return a random colour whatever the state. Unlike the other debug switches,
        /// this one is not tied to Program.TestModeEnabled.
        /// </summary>
        protected bool DebugRandomElectrodeColors = false;
        /// <summary>
        /// Defaults to true, but DrawElectrodeLair draws the device index squares only while
        /// Program.TestModeEnabled is also true.
        /// </summary>
        protected bool DebugDeviceIndexIndicator = true;

        /// <summary>
        /// When true, DrawText_ outlines each label rectangle in red after drawing the text. This
        /// shows the clamped rectangle, not the one first computed.
        /// </summary>
        protected bool DrawNameFrames = false;
        protected bool DrawWholeRect = false;
        /// <summary>
        /// Prints each Rect-style layout rect's ShortName in grey at its top-left corner, and only
        /// in test mode.
        /// </summary>
        protected bool DebugDrawAllRects = false;
        /// <summary>
        /// Adds diagonal crosses to framed layout rects in DrawRectangleFrameRect. It also adds
        /// crosses to the red label frames, but those are drawn only while DrawNameFrames is set
        /// too.
        /// </summary>
        protected bool DebugDrawRectCrosses = false;

        public bool DebugMessages = false;

        /// <summary>
        /// Holds the Enabled state recorded at the end of the last Rebuild. TryRebuild compares it
        /// with the current Enabled state, so toggling Enabled forces a rebuild. That matters
        /// because DrawGrid draws nothing while the control is disabled.
        /// </summary>
        private bool LastEnabled = false;

        public bool DrawSourceElectrodesEnabled = false;

        public bool ActiveUIDValid;

        /// <summary>
        /// Id of the item whose highlight DrawDynamicEditingLine and DrawDynamicEditingLines draw
        /// over the editing lines. The highlight appears only when the visible list holds an item
        /// with this id.
        /// </summary>
        public UID ActiveUID = UID.NONE;

        /// <summary>
        /// Half the width of the main layout rect in pixels, set by Rebuild. The head metafile is
        /// drawn as a 2*HeadR square, and the fallback positions of external electrodes are
        /// percentages of this diameter.
        /// </summary>
        private float HeadR;
        /// <summary>
        /// Top-left corner of the main layout rect. The head picture and the percentage fallback
        /// positions are both measured from here.
        /// </summary>
        private int iHeadX;
        private int iHeadY;

        /// <summary>
        /// Set only through UdpateInteractionLevel. Full allows editing and keeps the small Pimp
        /// inset. Service and None recolour outlets, lines and caps in the draw methods.
        /// </summary>
        public HeadInteractionLevel InteractionLevel
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets the level from the item and edit mode. A null item or null parameters mean no
        /// interaction.
        /// </summary>
        public void UdpateInteractionLevel(LibraryItem libraryItem, GridEditMode EditMode)
        {
            if (libraryItem == null || libraryItem.Parameters == null)
            {
                this.InteractionLevel = HeadInteractionLevel.None;
                return;
            }
            // A service item whose ServiceID is "current" does not get the Service level. It falls
            // through to the edit-mode test like any other item.
            if (libraryItem.IsService && libraryItem.Parameters.ServiceID != "current")
            {
                InteractionLevel = HeadInteractionLevel.Service;
            }
            else if ((EditMode & GridEditMode.Head) > 0)
            {
                // Any set GridEditMode.Head bit is enough for Full, whatever other bits the mode
                // carries.
                InteractionLevel = HeadInteractionLevel.Full;
            }
            else
            {
                InteractionLevel = HeadInteractionLevel.None;
            }
        }

        /// <summary>
        /// EditMode, SelectMode and ConnectionDrawMode have private setters and change only
        /// together through SetModes.
        /// </summary>
        public HeadEditMode EditMode
        {
            get;
            private set;
        } = HeadEditMode.None;

        public HeadSelectMode SelectMode
        {
            get;
            private set;
        } = HeadSelectMode.None;

        /// <summary>
        /// Read only by DrawConnections, which casts it to a byte and tests single bits to decide
        /// which caps and lines to draw.
        /// </summary>
        public HeadConnectionDrawMode ConnectionDrawMode
        {
            get;
            private set;
        } = HeadConnectionDrawMode.All;

        /// <summary>
        /// Stores all three modes at once and redraws nothing. The next Render or Redraw picks them
        /// up, and SelectEnabled and EditEnabled follow immediately because they are computed on
        /// each read.
        /// </summary>
        public void SetModes(HeadEditMode EditMode, HeadSelectMode SelectMode, 
            HeadConnectionDrawMode ConnectionDrawMode)
        {
            this.EditMode = EditMode;
            this.SelectMode = SelectMode;
            this.ConnectionDrawMode = ConnectionDrawMode;
        }

        /// <summary>
        /// Every SelectMode except None enables selection. DrawConnections draws selection halos
        /// only while this is true.
        /// </summary>
        public bool SelectEnabled
        {
            get
            {
                if (SelectMode == HeadSelectMode.None)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Computed on every read from InteractionLevel and EditMode, so it changes as soon as
        /// UdpateInteractionLevel or SetModes runs.
        /// </summary>
        public bool EditEnabled
        {
            get
            {
                // Editing needs full interaction and a non-None edit mode.
                if (InteractionLevel != HeadInteractionLevel.Full)
                {
                    return false;
                }
                if (EditMode == HeadEditMode.None)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Set only by SetActiveMode when banner text is given. DrawBackGroundLayer copies it into
        /// a local before it may be replaced for the simulation banner.
        /// </summary>
        private Color BannerColor = Color.Black;
        /// <summary>
        /// Holds the flag passed to ResetElectrodeLayout.
        /// </summary>
        private bool DifferentiateValidAndNotValid_
        {
            get;
            set;
        } = true;

        public int ConnectionLineThickness
        {
            get;
            set;
        }  = 15;

        /// <summary>
        /// Default multiplier for hit tests through GetVisibleUIDItemAt(Point). The capture radius
        /// is this factor times the item's ElectrodeSize.
        /// </summary>
        public int ElectrodeRadiusDetectionFactor
        {
            get;
            private set;
        }  = 3;

        /// <summary>
        /// None skips the grid entirely. SphereProjection10_10 makes DrawGrid take theta from the
        /// default grid table instead of even 18 degree steps.
        /// </summary>
        public HeadGridDrawMode GridDrawMode
        {
            get;
            set;
        }

        /// <summary>
        /// When true, DrawBackGroundLayer also runs the banner branch outside Banner mode, and
        /// draws the simulation text if no banner text is set.
        /// </summary>
        public bool SimulatorActive
        {
            get;
            set;
        }

        /// <summary>
        /// The mode fixed by the constructor. Activate restores it, and SetActiveMode maps Default
        /// to it.
        /// </summary>
        public HeadActiveMode Mode
        {
            get;
            private set;
        }

        /// <summary>
        /// The mode actually in effect. None makes Render, CombineLayers, RefreshShadow and
        /// RenderLayer return at once, and DeployLayers asks it which layer types need bitmaps.
        /// </summary>
        protected HeadActiveMode ActiveMode
        {
            get;
            private set;
        }

        /// <summary>
        /// Recorded at the end of a completed Rebuild. TryRebuild skips a rebuild only if this
        /// previous mode also required UID items.
        /// </summary>
        public HeadActiveMode LastActiveMode
        {
            get;
            private set;
        }

        /// <summary>
        /// Only restores the mode. The caller still has to call Render to draw anything.
        /// </summary>
        public void Activate()
        {
            ActiveMode = Mode;
        }

        /// <summary>
        /// Later Render calls return at once until Activate or SetActiveMode sets another mode.
        /// Layer bitmaps and the shadow stay allocated.
        /// </summary>
        public void Deactivate()
        {
            ActiveMode = HeadActiveMode.None;
        }
        
        /// <summary>
        /// Null means no banner. Any non-null value, even an empty string, puts the control into
        /// Banner mode, but an empty string draws nothing unless SimulatorActive is set.
        /// </summary>
        private string _BannerText;
        /// <summary>
        /// With null BannerText, Default maps to the constructor Mode and any other value is used
        /// as given. With non-null text, _Mode is ignored and the mode becomes Banner with the
        /// given colour.
        /// </summary>
        public void SetActiveMode(HeadActiveMode _Mode, string BannerText, Color BannerColor)
        {
            _BannerText = BannerText;
            if (_BannerText == null)
            {
                if (_Mode == HeadActiveMode.Default)
                {
                    ActiveMode = Mode;
                }
                else
                {
                    ActiveMode = _Mode;
                }
            }
            else
            {
                ActiveMode = HeadActiveMode.Banner;
                this.BannerColor = BannerColor;
            }
        }

        /// <summary>
        /// Fixed at construction. It chooses the default layer set and is passed to
        /// HeadElectrodeLayout. It also stops DrawElectrodeLair from replacing outlet states by the
        /// interaction level, and it enables the polarity signs in DrawElectrodeName.
        /// </summary>
        public bool ImpedanceMode
        {
            get;
            private set;
        }

        /// <summary>
        /// Created once in the constructor. Placement, scaling, layout rects and the arrange
        /// counters all come from this object.
        /// </summary>
        public HeadElectrodeLayout ElectrodeLayout
        {
            get;
            protected set;
        }

        /// <summary>
        /// Starts false, so a new control can render before SetResourceManager is called.
        /// RebuildVisibleElectrodes copes with a null ResMan by using a default referent kit.
        /// </summary>
        protected bool destroying = false;

        /// <summary>
        /// Mode and ImpedanceMode are assigned before anything else because CreateLayerTypeList
        /// reads ImpedanceMode. The layers themselves are not created here: LayerList stays null
        /// until CreateLayers_ is called, and until then DeployLayers and CombineLayers do nothing.
        /// </summary>
        public HeadControl(HeadActiveMode Mode, List<HeadControlLayerType> LayerTypeList = null, bool ImpedanceMode = false)
        {
            this.Mode = Mode;
            this.ImpedanceMode = ImpedanceMode;
            InitializeComponent();

            // The designer's test button is never shown.
            buttonTest.Visible = false;

            // Painting is fully owned by the control. Resizing does not repaint by itself, and the
            // picture box shows the composed bitmaps.
            this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, false);
            this.SetStyle(System.Windows.Forms.ControlStyles.Opaque, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = false;
            
            // AutoSize is enabled and the control takes no keyboard focus through Tab.
            AutoSize = true;
            TabStop = false;


            // Only the list of layer types is decided here. Bitmaps are allocated later by
            // DeployLayers during Rebuild.
            CreateLayerTypeList(LayerTypeList);
            ElectrodeLayout = new HeadElectrodeLayout(ImpedanceMode);
            
            // Geometry defaults give the projection radius a usable value before the first Rebuild
            // replaces it.
            InitDefaultMeasurements();
            InitColors();

            // Shadow is still null at this point, so the first non-forced Render rebuilds anyway.
            // The false value only seeds the later comparison.
            LastEnabled = false;
        }

        /// <summary>
        /// Supplies the current referent kit in RebuildVisibleElectrodes and is passed to
        /// Arrange.Initialize. Destroy sets it back to null.
        /// </summary>
        public ResourceManager ResMan
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Clears the destroying flag so Render works again after Destroy. Destroy empties
        /// LayerList, so CreateLayers_ must run again before layers can receive bitmaps.
        /// </summary>
        public void SetResourceManager(ResourceManager ResMan)
        {
            destroying = false;
            this.ResMan = ResMan;
        }

        /// <summary>
        /// Projection radius for electrodes and grid. It keeps its default of 100 until Rebuild
        /// finds a main layout rect.
        /// </summary>
        public float HeadRCorrected
        {
            get;
            private set;
        } = 100;

        /// <summary>
        /// Centre of the main layout rect in picture box pixels. It is the projection origin, and
        /// the default horizontal and vertical centre in CalculateCoordinatesEx.
        /// </summary>
        public int HeadCenterX
        {
            get;
            private set;
        }

        public int HeadCenterY
        {
            get;
            private set;
        }

        /// <summary>
        /// Extra downward offset added to every projected point, shared by the electrode projection
        /// and DrawGrid.
        /// </summary>
        public int HeadYShift
        {
            get;
            private set;
        }

        /// <summary>
        /// Gives the head radius a non-zero default so projections before the first Rebuild do not
        /// collapse to a point.
        /// </summary>
        private void InitDefaultMeasurements()
        {
            HeadR = 100;
            HeadRCorrected = 100;
        }

        /// <summary>
        /// The control background takes the skin's panel colour, the same colour DrawElectrodeLair
        /// paints under every outlet.
        /// </summary>
        private void InitColors()
        {
            BackColor = Skin.GetPanelBackColor();
        }

        /// <summary>
        /// Sets destroying first so that a Render arriving during teardown returns before touching
        /// the released bitmaps. Both picture box slots are cleared along the way: DestroyLayers
        /// clears the Image, and DestroyShadow clears Image and BackgroundImage.
        /// </summary>
        public void Destroy()
        {
            destroying = true;
            DestroyLayers();
            DestroyMetaFile();
            DestroyShadow();

            ResMan = null;
        }

        /// <summary>
        /// Only stores the flag and rejects the arranged electrodes. Nothing is redrawn here, so
        /// the change shows on the next Render.
        /// </summary>
        public void ResetElectrodeLayout(bool DevicePresentOrInputSecured)
        {
            DifferentiateValidAndNotValid_ = DevicePresentOrInputSecured;
            if (ElectrodeLayout != null && ElectrodeLayout.Arrange != null)
            {
                ElectrodeLayout.Arrange.RejectElectrodes();
            }
        }

        /// <summary>
        /// Static, so every HeadControl instance draws the same metafile, loaded by the first
        /// Rebuild that reaches CreateMetaBackground.
        /// </summary>
        private static Metafile mfHeadBackground_ = null;

        /// <summary>
        /// Composed picture shown as the picture box BackgroundImage. Its size is the picture box
        /// size at the last rebuild, and TryRebuild compares against it to detect resizing.
        /// </summary>
        private Bitmap Shadow = null;
        
        /// <summary>
        /// The order of this list is the composition order: CombineLayers blends layers with
        /// SourceOver in list order, so Background ends up under ConnectionsAndElectrodes.
        /// </summary>
        private List<HeadControlLayerType> LayerTypeList = null;
        /// <summary>
        /// One layer per entry of LayerTypeList. It is null until CreateLayers_, and lookups scan
        /// it linearly and return the first layer of a type.
        /// </summary>
        protected List<HeadControlLayer> LayerList = null;

        #region Colors
        /// <summary>
        /// Outlet background in Disabled state, RGB [136, 136, 136].
        /// </summary>
        private const uint BaseDisabledColor = 8947848;
        /// <summary>
        /// Outlet background in Invalid state, RGB [238, 153, 153].
        /// </summary>
        private const uint BaseInvalidColor = 15636889;
        /// <summary>
        /// Outlet background in Unregistered state, RGB [238, 153, 238].
        /// </summary>
        private const uint BaseUnregisteredColor = 15636974;
        /// <summary>
        /// Outlet background in Service state, RGB [0, 0, 255].
        /// </summary>
        private const uint BaseServiceColor = 255;

        /// <summary>
        /// Scales the drawn head's half width down to the radius used for sphere projection.
        /// </summary>
        private const float fHeadRadiusCorrect = 0.76f;
        #endregion

        #region Vertical position of localization texts
        /// <summary>
        /// Placement fractions of a layout rect: AV_TOP 0.03, AVX_TOP 0.09, AARF_TOP 0.73 and
        /// GND_TOP 0.82. EXTRA_TOP adds nothing.
        /// </summary>
        private const float AV_TOP = 0.03f;
        private const float AVX_TOP = AV_TOP * 3;
        private const float EXTRA_TOP = 0;
        private const float AARF_TOP = 0.73f;
        private const float GND_TOP = AARF_TOP + 0.09f;
        #endregion
        
        /// <summary>
        /// Builds fresh layers without bitmaps. If Shadow already matches the size and the mode, a
        /// non-forced Render skips the rebuild and these layers stay without bitmaps, so
        /// Render(true) is needed after this call.
        /// </summary>
        public void CreateLayers_()
        {
            DestroyLayers();
            CreateLayersList();
        }

        /// <summary>
        /// Virtual, so derived controls can choose other layers. A given list is kept by reference
        /// rather than copied. Null builds the default set: two layers in impedance mode, four
        /// otherwise. LayerList is not rebuilt here.
        /// </summary>
        public virtual void CreateLayerTypeList(List<HeadControlLayerType> LayerTypeList = null)
        {
            this.LayerTypeList = LayerTypeList;
            if (this.LayerTypeList == null)
            {
                this.LayerTypeList = new List<HeadControlLayerType>();
                if (ImpedanceMode)
                {
                    this.LayerTypeList.Add(HeadControlLayerType.Background);
                    this.LayerTypeList.Add(HeadControlLayerType.TopInvisibleOverlay);
                }
                else
                {
                    this.LayerTypeList.Add(HeadControlLayerType.Background);
                    this.LayerTypeList.Add(HeadControlLayerType.ConnectionsAndElectrodes);
                    this.LayerTypeList.Add(HeadControlLayerType.TopInvisibleOverlay);
                    this.LayerTypeList.Add(HeadControlLayerType.DynamicLines);
                }
            }
        }

        /// <summary>
        /// Creates layers in list order without bitmaps. A duplicated type yields a second layer
        /// that lookups never return.
        /// </summary>
        private void CreateLayersList()
        {
            LayerList = new List<HeadControlLayer>();
            foreach (HeadControlLayerType layerType in LayerTypeList)
            {
                LayerList.Add(new HeadControlLayer(layerType));
            }
        }

        /// <summary>
        /// The overlay image is detached before the bitmaps are disposed, so the picture box never
        /// holds a disposed bitmap. The list is cleared rather than set to null, so later lookups
        /// see an empty list.
        /// </summary>
        private void DestroyLayers()
        {
            SetActiveBitmap(null, false);

            if (LayerList != null)
            {
                foreach (HeadControlLayer layer in LayerList)
                {
                    if (layer.Bmp != null)
                    {
                        layer.Bmp.Dispose();
                        layer.Bmp = null;
                    }
                }
                LayerList.Clear();
            }
        }

        /// <summary>
        /// Returns the layer whether or not it is deployed, so callers must still check Bmp.
        /// GetLayerBitmap_ also checks Deployed.
        /// </summary>
        private HeadControlLayer GetLayer_(HeadControlLayerType layerType)
        {
            if (LayerList != null)
            {
                foreach (HeadControlLayer layer in LayerList)
                {
                    if (layer.LayerType == layerType)
                    {
                        return (layer);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null both for a missing type and for a layer the current mode does not deploy.
        /// Callers use this to skip drawing into layers that are not part of the current mode.
        /// </summary>
        private Bitmap GetLayerBitmap_(HeadControlLayerType layerType)
        {
            if (LayerList != null)
            {
                foreach (HeadControlLayer layer in LayerList)
                {
                    if (layer.LayerType == layerType)
                    {
                        if (layer.Deployed)
                        {
                            return (layer.Bmp);
                        }
                        return (null);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Layers the mode does not need keep their bitmaps allocated and are only marked
        /// undeployed, so switching back to such a mode can reuse them.
        /// </summary>
        private void DeployLayers(int width, int height)
        {
            if (LayerList != null)
            {
                foreach (HeadControlLayer layer in LayerList)
                {
                    // Deployed is reset for every layer, so layers the mode does not need return
                    // null from GetLayerBitmap_.
                    layer.Deployed = false;
                    if (ActiveMode.RequiresLayerType(layer.LayerType))
                    {
                        if (layer.Bmp == null)
                        {
                            // A new layer first gets a bitmap at the target size, so that
                            // CreateBitmapDelicate has an existing bitmap to compare or replace.
                            layer.Bmp = new Bitmap(width, height);
                        }
                        // CreateBitmapDelicate returns true when the bitmap already matched. A
                        // layer is cleared only when it was recreated.
                        bool NoChanges = GraphicUtility.CreateBitmapDelicate(ref layer.Bmp, 
                            new Size(width, height), PixelFormat.Format32bppArgb, false);
                        if (!NoChanges)
                        {
                            ClearLayer(layer, true);
                        }
                        layer.Deployed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Looks the layer up by type, so a missing layer is silently ignored.
        /// </summary>
        protected void ClearLayer(HeadControlLayerType layertype, bool Transparent)
        {
            HeadControlLayer layer = GetLayer_(layertype);
            ClearLayer(layer, Transparent);
        }

        /// <summary>
        /// A null layer or a layer without a bitmap is ignored. Transparent false fills opaque
        /// white instead.
        /// </summary>
        protected void ClearLayer(HeadControlLayer layer, bool Transparent)
        {
            if (layer == null)
            {
                return;
            }
            if (layer.Bmp != null)
            {
                using (Graphics G = Graphics.FromImage(layer.Bmp))
                {
                    // SourceCopy makes Clear write exact transparent pixels so stale alpha does
                    // not survive.
                    G.CompositingMode = CompositingMode.SourceCopy;
                    if (Transparent)
                    {
                        G.Clear(Color.Transparent);
                    }
                    else
                    {
                        G.Clear(Color.White);
                    }
                }
            }
        }

        /// <summary>
        /// Creates or resizes the shadow to the picture box size. Its previous content is not
        /// cleared here, because CombineLayers clears it before every composition.
        /// </summary>
        private void CheckShadow(int width, int height)
        {
            GraphicUtility.CreateBitmapDelicate(ref Shadow, new Size(width, height), PixelFormat.Format32bppArgb, false);
        }

        /// <summary>
        /// Both picture box slots are emptied so that neither can keep displaying the released
        /// shadow or the last overlay.
        /// </summary>
        private void DestroyShadow()
        {
            GraphicUtility.DestroyBitmapDelicate(ref Shadow);
            pictureBoxHead.Image = null;
            pictureBoxHead.BackgroundImage = null;
        }

        /// <summary>
        /// Runs at the end of each Rebuild for UID-item modes, before Render draws the background
        /// layer. The head picture is therefore loaded before DrawBackGroundLayer first needs it.
        /// </summary>
        private void CreateMetaBackground()
        {
            // The metafile is static and shared by all instances. It is loaded once and kept.
            if (mfHeadBackground_ == null)
            {
                // The embedded resource bytes are wrapped in a MemoryStream, and the metafile is
                // built from that stream.
                using (Stream mfStream = new MemoryStream(Ralvidor.EEG9.Properties.Resources.Head))
                {
                    mfHeadBackground_ = new Metafile(mfStream);
                }
            }
        }

        public void DestroyMetaFile()
        {
        }

        /// <summary>
        /// Background content, including the electrode outlets, is redrawn only after a rebuild.
        /// Connections and their caps are redrawn on every call. Forced makes TryRebuild skip its
        /// size and mode comparison.
        /// </summary>
        public void Render(bool Forced = false)
        {
            // Nothing is drawn between Destroy and the next SetResourceManager.
            if (destroying)
            {
                return;
            }

            if (ActiveMode == HeadActiveMode.None)
            {
                return;
            }

            // True when Rebuild actually ran, which also means the background bitmap may have been
            // recreated or resized.
            bool Changed = TryRebuild(Forced);
            if (Changed)
            {
                RenderLayer(HeadControlLayerType.Background);
            }

            // The connection layer is redrawn on every render, while the background only redraws
            // after a rebuild.
            ClearLayer(HeadControlLayerType.ConnectionsAndElectrodes, true);
            // With no assigned connections the connection layer stays cleared, so only background
            // content remains visible.
            List<ConnectionDescription> conns = ElectrodeLayout.Arrange.GetAssignedConnections();
            if (conns != null)
            {
                // Electrodes mode draws the connection ends in the inset Pimp style, and every
                // other mode draws them as bevelled caps.
                ElectrodeDrawStyle eds = ElectrodeDrawStyle.Cap;
                if (ActiveMode == HeadActiveMode.Electrodes)
                {
                    eds = ElectrodeDrawStyle.Pimp;
                }
                DrawConnections(conns, eds);
            }

            // The composition runs even when nothing was rebuilt, because the connection layer
            // changed above.
            Redraw();
        }

        /// <summary>
        /// Check if the chldren items must be rebuilt
        /// </summary>
        /// <returns>Returns true if must rebuild the children; false - otherwise</returns>
        private bool TryRebuild(bool Forced)
        {
            if (ActiveMode == HeadActiveMode.None)
            {
                return false;
            }

            // The picture box size is used, not the control size, so the layers match what the
            // picture box shows.
            int w = pictureBoxHead.Width;
            int h = pictureBoxHead.Height;

            // A zero width or height, such as a collapsed picture box, returns false without
            // rebuilding and without accepting pending electrodes.
            if (w == 0 || h == 0)
            {
                return false;
            }

            // A rebuild is skipped only when the size, the UID-item mode and the Enabled state are
            // all unchanged since the last rebuild.
            bool NeedRebuild = true;
            if (!Forced)
            {
                // Modes that need no UID items never qualify for skipping, so every non-forced
                // Render in such a mode rebuilds.
                if (ActiveMode.RequiresUIDItems())
                {
                    if (Shadow != null)
                    {
                        if (Shadow.Width == w && Shadow.Height == h)
                        {
                            // Both the previous mode and the Enabled state must match. A rebuild
                            // in a mode without UID items therefore forces another rebuild when
                            // the control returns to a UID-item mode.
                            if (LastActiveMode.RequiresUIDItems() && LastEnabled == this.Enabled)
                            {
                                NeedRebuild = false;
                            }
                        }
                    }
                }

                if (!NeedRebuild)
                {
                    // An arrange mismatch forces a rebuild even when the size is unchanged.
                    if (ElectrodeLayout.Arrange.State == ElectrodeArrangeState.Mismatch)
                    {
                        NeedRebuild = true;
                    }
                }

            }

            if (NeedRebuild)
            {
                // Rebuild accepts the electrodes itself in UID-item modes, so this branch does not
                // call AcceptElectrodes again.
                Rebuild(w, h);
            }
            else
            {
                // Without a rebuild the pending electrodes are still accepted, so the arrange
                // state stays current.
                ElectrodeLayout.Arrange.AcceptElectrodes();
            }

            return NeedRebuild;
        }

        /// <summary>
        /// Rebuild all levels
        /// </summary>
        private void Rebuild(int w_, int h_)
        {
            // The overlay image is dropped before bitmaps are resized, so the picture box never
            // shows a stale size.
            ResetActiveBitmap();
            CheckShadow(w_, h_);
            // Layers are sized from the shadow after CheckShadow, so every deployed layer has
            // exactly the shadow's size and DrawImageUnscaled at 0,0 aligns them.
            DeployLayers(Shadow.Width, Shadow.Height);

            if (ActiveMode.RequiresUIDItems())
            {
                // Pending electrodes are accepted before the arrange is initialised and the layout
                // rects are deployed, so sizing uses the current electrode set.
                ElectrodeLayout.Arrange.AcceptElectrodes();
                Bitmap bmp_background = GetLayerBitmap_(HeadControlLayerType.Background);
                if (bmp_background != null)
                {
                    // Initialisation needs the deployed background bitmap. In a mode where
                    // Background is not deployed, this step is skipped.
                    ElectrodeLayout.Arrange.Initialize(bmp_background, ResMan);
                }
                ElectrodeLayout.DeployLayoutRects();
                // The whole layout's size in layout units. Its aspect ratio decides which
                // dimension of the shadow limits the fit.
                SizeF sizeall = ElectrodeLayout.GetEntireSize();
                // An empty layout skips the fitting, and the head geometry keeps the values of the
                // previous rebuild.
                if (sizeall.Width > 0 && sizeall.Height > 0)
                {
                    float sizefactor = 1;
                    float max_sizerectfactor = 1;
                    float real_sizerectfactor = 1;

                    // Working copies of the target size. Only the height is reduced for the
                    // flexible part, while SetTransform still gets the full width w_.
                    float shadow_w = w_;
                    float shadow_h = h_;

                    // The flexible part keeps its own height, so only the rest is shared out. It
                    // is subtracted only when the shadow is taller than it, so shadow_h never goes
                    // to zero or below.
                    if (shadow_h > ElectrodeLayout.FlexiblePartHeight)
                    {
                        shadow_h -= ElectrodeLayout.FlexiblePartHeight;
                    }

                    // Fit the layout's aspect ratio into the available area. Example: a 200x100
                    // layout gives sizefactor 0.5. On a 400x300 shadow the ratio is 0.75 > 0.5, so
                    // the width limits: real 400x200, and both scale factors are 2.
                    sizefactor = sizeall.Height / sizeall.Width;
                    // Height per width of the free area. It is compared with the layout's own
                    // ratio below.
                    float TentativeRatio = ((float)shadow_h) / ((float)shadow_w);

                    float real_w = 1;
                    float real_h = 1;

                    if (TentativeRatio > sizefactor)
                    {
                        real_w = shadow_w;
                        real_h = shadow_w * sizefactor;
                    }
                    else
                    {
                        real_w = shadow_h / sizefactor;
                        real_h = shadow_h;
                    }

                    // Separate X and Y factors. They are equal when the fit is exact and differ
                    // only by float rounding.
                    real_sizerectfactor = real_w / sizeall.Width;
                    max_sizerectfactor = real_h / sizeall.Height;

                    HeadElectrodeLayoutRect hrect = ElectrodeLayout.CenterLayoutRect;
                    if (hrect == null)
                    {
                        // Returning here also skips RebuildVisibleElectrodes, CreateMetaBackground
                        // and the recording of LastActiveMode and LastEnabled. The next TryRebuild
                        // therefore rebuilds again.
                        return;
                    }

                    // Hands both scale factors to the layout along with the full width and the
                    // reduced height. XScale, YScale and the rect positions read later come from
                    // this transform.
                    ElectrodeLayout.SetTransform(real_sizerectfactor, max_sizerectfactor,
                        w_, shadow_h);
                    
                    HeadElectrodeLayoutRect rect = ElectrodeLayout.MainLayoutRect;
                    if (rect != null)
                    {
                        // The head's drawn diameter is the main rect width. Example: rect width
                        // 300 gives HeadR 150.
                        HeadR = (float)(rect.Width / 2);
                        // Vertical shift of the projected head is 1/15 of the radius, e.g. HeadR
                        // 150 gives 10 px. DrawGrid uses the same shift, so electrodes and grid
                        // stay aligned.
                        HeadYShift = (int)(HeadR * 2.0f / 30.0f);

                        iHeadX = (int)(rect.Left);
                        iHeadY = (int)(rect.Top);
                        // The centre is taken from the rect's left and top plus half its size.
                        // Example: Left 50, Width 300 gives HeadCenterX 200.
                        HeadCenterX = (int)(rect.Left + rect.Width / 2);
                        HeadCenterY = (int)(rect.Top + rect.Height / 2);
                        // The projection radius is 0.76 of the drawn head half width, e.g. width
                        // 300 gives 114. Projected electrodes therefore land inside the outline of
                        // the head picture.
                        HeadRCorrected = fHeadRadiusCorrect * (rect.Width / 2);
                    }
                    // The standard electrode size follows the main rect's height when its pHeight
                    // is 1, or its width when its pWidth is 1. Otherwise it keeps its earlier
                    // value.
                    if (rect != null && rect.pHeight == 1)
                    {
                        ElectrodeLayout.Arrange.SetStandardElectrodeSize(rect.Height);
                    }
                    else if (rect != null && rect.pWidth == 1)
                    {
                        ElectrodeLayout.Arrange.SetStandardElectrodeSize(rect.Width);
                    }
                }
                // Placement runs only after the geometry above is known, because projections and
                // rect fractions read HeadCenterX/Y, HeadRCorrected and the layout scales.
                RebuildVisibleElectrodes();
                CreateMetaBackground();
            }

            // These are stored for the next TryRebuild comparison.
            LastActiveMode = ActiveMode;
            LastEnabled = Enabled;
        }

        /// <summary>
        /// Recomposes and shows the layers without any rebuild. It is used after Render and is
        /// enough when only layer contents changed.
        /// </summary>
        public void Redraw()
        {
            CombineLayers();
            RefreshShadow();
        }

        /// <summary>
        /// Does nothing before CreateLayers_ or before the first Rebuild has created the shadow.
        /// </summary>
        private void CombineLayers()
        {
            if (ActiveMode == HeadActiveMode.None)
            {
                return;
            }

            if (LayerList == null || Shadow == null)
            {
                return;
            }
            using (Graphics gShadow = Graphics.FromImage(Shadow))
            {
                // The shadow is cleared with SourceCopy, then switched to SourceOver so layers
                // blend in list order.
                gShadow.CompositingMode = CompositingMode.SourceCopy;
                gShadow.Clear(Color.Transparent);
                gShadow.CompositingMode = CompositingMode.SourceOver;
                foreach (HeadControlLayer layer in LayerList)
                {
                    // PrepareLayer runs for every layer, even those that are not merged, and its
                    // result is ignored. Derived controls use it to refresh a layer just before
                    // composition.
                    PrepareLayer(layer);
                    if (layer.Bmp != null)
                    {
                        HeadControlLayerType LayerType = layer.LayerType;
                        // Only these layer types are merged into the shadow. Dynamic and overlay
                        // layers are shown separately or not at all.
                        switch (LayerType)
                        {
                            case HeadControlLayerType.Background:
                            case HeadControlLayerType.ConnectionsAndElectrodes:
                            case HeadControlLayerType.ElectrodeHighlight:
                                // A bitmap whose pixel format reads as Undefined is left out of
                                // the composition.
                                if (layer.Bmp.PixelFormat != PixelFormat.Undefined)
                                {
                                    gShadow.DrawImageUnscaled(layer.Bmp, 0, 0);
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Assigning the same shadow again and calling Refresh repaints the picture box at once
        /// rather than waiting for a later paint message.
        /// </summary>
        private void RefreshShadow()
        {
            if (ActiveMode == HeadActiveMode.None)
            {
                return;
            }
            if (Shadow != null)
            {
                // Centred layout draws the shadow at its own size in the middle if the picture box
                // has grown since the rebuild.
                pictureBoxHead.BackgroundImageLayout = ImageLayout.Center;
                pictureBoxHead.BackgroundImage = Shadow;
                pictureBoxHead.Refresh();
            }

        }

        /// <summary>
        /// Base implementation prepares nothing and reports no change.
        /// </summary>
        protected virtual bool PrepareLayer(HeadControlLayer layer)
        {
            return false;
        }

        #region Draw Background

        /// <summary>
        /// Drawing style for a highlighted layout rect: None draws nothing, Rect draws a filled,
        /// framed rectangle, and Line draws a thin horizontal strip.
        /// </summary>
        enum LayoutRectStyle
        {
            None,
            Rect,
            Line
        };

        /// <summary>
        /// Draws onto the background bitmap without clearing it first. DeployLayers clears a layer
        /// only when its bitmap was recreated.
        /// </summary>
        private void DrawBackGroundLayer(HeadControlLayer layer)
        {
            Bitmap b = layer.Bmp;
            if (b == null)
            {
                return;
            }
            using (Graphics g = Graphics.FromImage(b))
            {
                // The banner branch also runs whenever the simulator is active, so the simulation
                // text can sit under the head and electrodes drawn below.
                if (ActiveMode == HeadActiveMode.Banner || SimulatorActive)
                {
                    // Local copies let the simulation defaults replace text, size and colour for
                    // this draw without changing the stored banner fields.
                    string BannerText = _BannerText;
                    float BannerFontSize = ElectrodeLayout.Arrange.BannerFontSize;
                    Color BannerColor = this.BannerColor;
                    if (String.IsNullOrEmpty(BannerText) && SimulatorActive)
                    {
                        BannerText = CommonStrings.Simulation;
                        // The simulation banner font is 10 % of the bitmap width, e.g. 600 px
                        // gives 60, with nearly transparent red.
                        BannerFontSize = b.Width / 100f * 10f;
                        BannerColor = Color.FromArgb(16, 255, 0, 0);
                    }

                    if (!String.IsNullOrEmpty(BannerText))
                    {
                        Rectangle r = new Rectangle(0, 0, b.Width, b.Height);
                        DrawBannerText(g, BannerText, BannerFontSize, BannerColor, r);
                    }
                }
                else if (ActiveMode == HeadActiveMode.None)
                {
                    g.FillRectangle(Brushes.Transparent, 0, 0, b.Width, b.Height);
                }
                // The head picture and grid appear only when at least one pure EEG electrode
                // exists and the metafile is loaded. Layout rects are drawn in every UID-item
                // mode.
                if (ActiveMode.RequiresUIDItems())
                {
                    g.CompositingMode = CompositingMode.SourceOver;

                    if (ElectrodeLayout.Arrange.PureEEGCount > 0 && mfHeadBackground_ != null)
                    {
                        // The head is drawn as a square of side 2*HeadR from iHeadX, iHeadY.
                        // Example: HeadR 150 gives a 300 px square.
                        int s = (int)(HeadR * 2);
                        Rectangle rectHead = new Rectangle(iHeadX, iHeadY, s, s);
                        g.DrawImage(mfHeadBackground_, rectHead);

                        if (GridDrawMode != HeadGridDrawMode.None)
                        {
                            DrawGrid(g, rectHead);
                        }
                    }

                    DrawLayoutRects(g);
                }
            }
        }

        /// <summary>
        /// Only rects with a highlighted background get a colour here, so every other rect stays
        /// invisible unless the random-colour debug switch is on.
        /// </summary>
        private void DrawLayoutRects(Graphics g)
        {
            foreach (HeadElectrodeLayoutRect rect in ElectrodeLayout.RectList)
            {
                LayoutRectStyle style = LayoutRectStyle.None;
                Color color = Color.Transparent;
                if (rect.HighlightedBackground)
                {
                    // Separator rects get blue but keep the None style, so nothing is drawn for
                    // them in either branch below.
                    switch (rect.SectionType)
                    {
                        case ElectrodeArrangeSectionType.Separator:
                            color = Color.Blue;
                            break;
                        case ElectrodeArrangeSectionType.ComplexValidL2:
                        case ElectrodeArrangeSectionType.ComplexValidL1:
                        case ElectrodeArrangeSectionType.ComplexInvalidL1:
                        case ElectrodeArrangeSectionType.ComplexInvalidL2:
                        case ElectrodeArrangeSectionType.ComplexValidR1:
                        case ElectrodeArrangeSectionType.ComplexValidR2:
                        case ElectrodeArrangeSectionType.ComplexInvalidR1:
                        case ElectrodeArrangeSectionType.ComplexInvalidR2:
                            color = this.LayoutRectComplexBackColor;
                            style = LayoutRectStyle.Rect;
                            break;
                        case ElectrodeArrangeSectionType.BioCentralValid:
                        case ElectrodeArrangeSectionType.BioBottomValid:
                            color = this.LayoutRectBIOBackColor;
                            style = LayoutRectStyle.Line;
                            break;
                    }
                }
                if (Program.TestModeEnabled && DebugRandomColors)
                {
                    color = CommonProc.GetRandomColor();
                    style = LayoutRectStyle.Rect;
                }
                // Transparent is the "nothing to draw" marker, so rects that were not highlighted
                // are skipped before any drawing state changes.
                if (color == Color.Transparent)
                {
                    continue;
                }

                // The picture box width is used for bottom strips, because they span the whole
                // picture rather than their own layout rect.
                int iw = pictureBoxHead.Width;
                int ih = pictureBoxHead.Height;
                if (style == LayoutRectStyle.Rect)
                {
                    // One pixel is added to width and height so adjacent rects meet without a gap
                    // after truncation to int.
                    Rectangle r = new Rectangle((int)rect.Left, (int)rect.Top, (int)(rect.Width + 1), (int)(rect.Height + 1));

                    if (rect.RectType == HeadLayoutRectType.Bottom)
                    {
                        // Bottom rects span the picture width with a 14 px margin on each side.
                        r = new Rectangle(14, (int)rect.Top, iw - 28, (int)(rect.Height + 1));
                    }
                    if (rect.SectionType == ElectrodeArrangeSectionType.BioBottomValid
                        || rect.SectionType == ElectrodeArrangeSectionType.BioCentralValid)
                    {
                        // Bio rects are drawn only when a common name exists. An empty name leaves
                        // the rect completely undrawn.
                        string Name = ElectrodeLayout.Arrange.CommonPolyName_;
                        if (!String.IsNullOrEmpty(Name))
                        {
                            DrawRectangleFrameRect(g, r, color, true);
                            // The name uses the electrode font at 12 pt bold in the rect colour
                            // with alpha 212, so it stands out against the 112-alpha fill.
                            using (Font font = new Font(ElectrodeLayout.Arrange.ElectrodeFontName, 12, FontStyle.Bold))
                            using (SolidBrush br2 = new SolidBrush(Color.FromArgb(212, color)))
                            {
                                g.CompositingMode = CompositingMode.SourceOver;
                                g.CompositingQuality = CompositingQuality.HighQuality;
                                g.TextRenderingHint = TextRenderingHint.AntiAlias;

                                g.DrawString(Name, font, br2, r.Left, r.Top);
                            }
                        }
                    }
                    else
                    {
                        DrawRectangleFrameRect(g, r, color, true);
                    }
                    if (DebugDrawAllRects && Program.TestModeEnabled)
                    {
                        string DebugText = rect.ShortName;
                        if (!String.IsNullOrEmpty(DebugText))
                        {
                            g.DrawString(DebugText, SystemFonts.DefaultFont, Brushes.Gray, r.Left, r.Top);
                        }
                    }
                }
                else if (style == LayoutRectStyle.Line)
                {
                    // AlingTop is set by the first placed item of the bio section, which puts the
                    // line at that row.
                    float LineY = rect.AlingTop;
                    // The strip is 8 px tall and centred on LineY. Example: LineY 200 covers rows
                    // 196 to 203 and runs from x 14 to the width less 14.
                    Rectangle r = new Rectangle(14, (int)(LineY - 4), iw - 28, 8);

                    string Name = ElectrodeLayout.Arrange.CommonPolyName_;
                    if (!String.IsNullOrEmpty(Name))
                    {
                        DrawRectangleFrameRect(g, r, color, false);
                        using (Font font = new Font(ElectrodeLayout.Arrange.ElectrodeFontName, 12, FontStyle.Bold))
                        {
                            SizeF sz = g.MeasureString(Name, font);
                            // The name is centred vertically on the 8 px strip and starts at x 32.
                            float yy = r.Top + r.Height / 2 - sz.Height / 2;
                            Rectangle rr3 = new Rectangle(32, (int)yy, (int)sz.Width, (int)sz.Height);

                            // The gap behind the name is 2 px wider on each side than the measured
                            // text.
                            rr3.Inflate(2, 0);
                            // SourceCopy with a transparent brush cuts a gap in the strip behind
                            // the name so the text stays readable.
                            g.CompositingMode = CompositingMode.SourceCopy;
                            using (SolidBrush br3 = new SolidBrush(Color.Transparent))
                            {
                                g.FillRectangle(br3, rr3);
                            }
                            // SourceOver is restored at once, so the text blends over the gap
                            // rather than replacing pixels.
                            g.CompositingMode = CompositingMode.SourceOver;
                            using (SolidBrush br2 = new SolidBrush(Color.FromArgb(212, color)))
                            {
                                g.CompositingMode = CompositingMode.SourceOver;
                                g.CompositingQuality = CompositingQuality.HighQuality;
                                g.TextRenderingHint = TextRenderingHint.AntiAlias;

                                g.DrawString(Name, font, br2, rr3);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills with the colour at alpha 112, then optionally draws a 1 px frame in the colour's
        /// own alpha. The frame rect is one pixel smaller so the outline stays inside the filled
        /// area.
        /// </summary>
        private void DrawRectangleFrameRect(Graphics g, Rectangle rect, Color col, bool FrameEnabled = true)
        {
            g.CompositingMode = CompositingMode.SourceOver;
            using (SolidBrush b = new SolidBrush(Color.FromArgb(112, col)))
            {
                g.FillRectangle(b, rect);
            }

            if (FrameEnabled)
            {
                using (Pen p = new Pen(col, 1f))
                {
                    // DrawRectangle covers Width+1 by Height+1 pixels, hence the shrink by one.
                    rect = new Rectangle(rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
                    g.DrawRectangle(p, rect);

                    if (DebugDrawRectCrosses)
                    {
                        g.DrawLine(Pens.Yellow, rect.Left + rect.Width / 2, rect.Top, rect.Left + rect.Width / 2, rect.Height);
                        GraphicUtility.DrawCross(g, p, rect);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the live list, not a copy. A caller holding it sees every later rebuild clear
        /// and refill it.
        /// </summary>
        public List<UIDItem> VisibleUIDItems
        {
            get
            {
                return visibleUIDItems;
            }
        }

        /// <summary>
        /// Filled only by RebuildVisibleElectrodes. It holds exactly the items that received
        /// coordinates in the last placement pass.
        /// </summary>
        private List<UIDItem> visibleUIDItems = new List<UIDItem>();

        /// <summary>
        /// Linear search that returns the first item with the id, or null.
        /// </summary>
        public UIDItem GetVisibleUIDItem(UID uid )
        {
            if (visibleUIDItems == null)
            {
                return null;
            }

            return visibleUIDItems.Find(x => x.uid == uid);
        }

        /// <summary>
        /// Items are appended in placement order, which later decides which item wins a hit test
        /// where capture circles overlap.
        /// </summary>
        private void AddVisibleItem(UIDItem item)
        {
            if (visibleUIDItems == null)
            {
                return;
            }

            visibleUIDItems.Add(item);
        }

        /// <summary>
        /// Returns whether anything was removed.
        /// </summary>
        private bool ClearVisibleUIDItems()
        {
            if (visibleUIDItems.Count == 0)
            {
                return false;
            }
            visibleUIDItems.Clear();
            return true;
        }

        /// <summary>
        /// Uses the control's default detection factor of 3.
        /// </summary>
        public UIDItem GetVisibleUIDItemAt(Point pt)
        {
            return GetVisibleUIDItemAt(pt, (float)ElectrodeRadiusDetectionFactor);
        }

        /// <summary>
        /// Returns UID.NONE when no visible item is close enough to the point.
        /// </summary>
        public UID GetVisibleUIDAt(Point pt)
        {
            UIDItem item = GetVisibleUIDItemAt(pt);
            if (item != null)
            {
                return item.uid;
            }
            return UID.NONE;
        }

        /// <summary>
        /// The point is compared with item coordinates directly, so it must be in picture box
        /// pixels, as the mouse events forwarded below deliver it.
        /// </summary>
        public UIDItem GetVisibleUIDItemAt(Point pt, float electrode_radius_factor)
        {
            foreach (UIDItem item in visibleUIDItems)
            {
                // Items with no size were never given a place by RebuildElectrode, so they must
                // not catch clicks.
                if (item.ElectrodeSize <= 0)
                {
                    continue;
                }
                if (item.Coords == null)
                {
                    continue;
                }
                // Hit test by plain Euclidean distance. The capture radius scales with the
                // electrode, e.g. ElectrodeSize 10 with factor 3 catches clicks up to 30 px from
                // the centre. The first item in list order wins where circles overlap.
                double dist = Math.Sqrt((item.Coords.X - pt.X) * (item.Coords.X - pt.X) + (item.Coords.Y - pt.Y) * (item.Coords.Y - pt.Y));
                if (dist < item.ElectrodeSize * electrode_radius_factor)
                {
                    return item;
                }
            }

            return null;
        }

        private void RebuildVisibleElectrodes()
        {
            // Only electrodes the arrange has accepted are placed. The rest never enter the
            // visible list.
            List<UIDItem> uiditems = ElectrodeLayout.Arrange.GetAcceptedUIDItems();

            List<ReferentOperationMode> refmodes = new List<ReferentOperationMode>();

            ReferentKit refkit = null;
            if (ResMan != null)
            {
                refkit = ResMan.GetCurrentReferentKit();
            }
            if (refkit == null)
            {
                // Without a resource manager kit, a default kit is used so placement still runs.
                refkit = new ReferentKit(ReferentOperationMode.HIGH_PASS_ON | ReferentOperationMode.HDTV_OFF);
            }
            // Names are measured with a Graphics on the background bitmap. If that layer is not
            // deployed, the visible list is not rebuilt and keeps its previous items.
            Bitmap layerBmp = GetLayerBitmap_(HeadControlLayerType.Background);
            if (layerBmp !=null)
            {
                using (Graphics g = Graphics.FromImage(layerBmp))
                {
                    RebuildVisibleElectrodes(g, uiditems, refkit);
                }
            }
        }

        private void RebuildVisibleElectrodes(Graphics g_, IEnumerable<UIDItem> uiditems, ReferentKit refKit)
        {
            // Order matters. Visible items and arrange counters are reset before placement,
            // because placement increments per-section counters such as ComplexIntegratedIndex and
            // IncreasingWidth.
            ClearVisibleUIDItems();
            ElectrodeLayout.Arrange.Reset();
            // One StringFormat serves every FitText and MeasureString call of this pass, and it is
            // released when the pass ends.
            using (StringFormat sf = ElectrodeLayout.Arrange.GetElectodeNameStringFormat())
            if (uiditems != null)
            {
                foreach (UIDItem uiditem in uiditems)
                {
                    // An item joins the visible list only when RebuildElectrode reports that its
                    // coordinates were set.
                    if (RebuildElectrode(g_, uiditem, refKit, sf))
                    {
                        AddVisibleItem(uiditem);
                    }
                }

                // Flexible sections are corrected only after every item has been placed, because
                // the correction depends on the full width each line reached.
                foreach (ElectrodeArrangeSection section in ElectrodeLayout.Arrange.Sections)
                {
                    if (section.SectionType.IsFlexible())
                    {
                        // Shadow has already been sized by Rebuild before this runs.
                        section.CalculateCorrection(HeadCenterX, Shadow.Width);
                    }
                }

                // The correction applies to every flexible item of the input, whether or not it
                // was added to the visible list.
                foreach (UIDItem uiditem in uiditems)
                {
                    if (uiditem.Section != null && uiditem.Section.SectionType.IsFlexible())
                    {
                        UID uid = uiditem.uid;
                        // The BION twin shares its partner's line, so the lookup uses the partner
                        // id.
                        if (UIDExtentions.IsBION(uid))
                        {
                            uid = UIDDefaultsEx.GetTwinUID(uid);
                        }
                        ElectrodeArrangeSection.ArrangeLine line = uiditem.Section.GetLine(uid);
                        if (line != null)
                        {
                            // The correction shifts whole lines left by the amount computed for
                            // that line.
                            uiditem.Coords.X = (int)uiditem.Coords.X - line.XCorr;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sizes an item, fits its label, gives it coordinates by kind and stores its name side.
        /// The type checks below are independent ifs, and true is returned only when some branch
        /// really set coordinates. A kind matched by no branch returns false and stays invisible.
        /// </summary>
        private bool RebuildElectrode(Graphics g_, UIDItem item, ReferentKit refkit, StringFormat sf)
        {
            if (item == null)
            {
                return false;
            }

            UID uid = item.uid;
            // Type and subtype come from the id itself, so every item with the same id is treated
            // the same way.
            UTID type = UIDDefaultsEx.GetType(uid);
            USTID subtype = UIDDefaultsEx.GetSubType(uid);

            // An item already placed is reported visible again without recomputing, so duplicates
            // in the input keep their first coordinates.
            UIDItem exists = GetVisibleUIDItem(item.uid);
            if (exists != null)
            {
                return true;
            }

            ElectrodeArrangeSection section = item.Section;
            if (section == null)
            {
                // Without a section there is no layout rect or alignment to place the item, so it
                // is not shown.
                return false;
            }


            bool pflexible = false;
            if (item.Section.SectionType.IsFlexible())
            {
                pflexible = true;
            }

            // Size multipliers per kind relative to the standard electrode. Flexible manual items
            // keep the size they already have.
            switch (type)
            {
                // Example with StandardElectrodeSize 20: DUMMY 22, DEVICE_TOP and DUMMY_SPARE
                // 18.6, complex 19.6, and plain items 20.
                case UTID.DEVICE_MANUAL:
                    if (pflexible)
                    {
                        break;
                    }
                    item.ElectrodeSize = ElectrodeLayout.Arrange.StandardElectrodeSize;
                    break;
                case UTID.DUMMY:
                    item.ElectrodeSize = ElectrodeLayout.Arrange.StandardElectrodeSize * 1.1f;
                    break;
                case UTID.DEVICE_TOP:
                    item.ElectrodeSize = ElectrodeLayout.Arrange.StandardElectrodeSize * 0.93f;
                    break;
                case UTID.DUMMY_SPARE:
                    item.ElectrodeSize = ElectrodeLayout.Arrange.StandardElectrodeSize * 0.93f;
                    break;
                default:
                    if (uid.IsComplex())
                    {
                        item.ElectrodeSize = ElectrodeLayout.Arrange.StandardElectrodeSize * 0.98f;
                    }
                    else
                    {
                        item.ElectrodeSize = ElectrodeLayout.Arrange.StandardElectrodeSize;
                    }
                    break;
            }

            float fontsize = ElectrodeLayout.Arrange.GetFontSize(item);
            // A negative font size is the arrange object's way of saying the item must not be
            // drawn.
            if (fontsize < 0)
            {
                return false;
            }

            // Flexible items skip fitting, keep their full text and keep their earlier TextSize,
            // because the flexible arrange measures them in its own way.
            if (!pflexible)
            {
                string compacttext = item.ResultText;

                using (Font fnt = new Font(ElectrodeLayout.Arrange.ElectrodeFontName, fontsize))
                {
                    // Text width limit scales with electrode size. Example: width max 100, size 10
                    // gives 110 px.
                    int maxwidth = (int)(ElectrodeLayout.Arrange.GetTextSizeWidthMax(type) * item.ElectrodeSize * 0.11f);
                    // FitText shortens the text to maxwidth, and the shortened string is what
                    // DrawText finally prints.
                    compacttext = ElectrodeLayout.Arrange.FitText(g_, item, item.ResultText, sf, maxwidth);
                    // The size is measured on the full text, not the fitted one. DrawText
                    // positions by this size.
                    item.TextSize = g_.MeasureString(item.ResultText, fnt, maxwidth + 1, sf);
                }
                item.CompactText = compacttext;
            }
            else
            {
                item.CompactText = item.ResultText;
            }
            NameAlignMode na = NameAlignMode.Default;
            double x = 0;
            double y = 0;

            // Coordinates are created here at the latest, so every placement branch below can
            // write into them.
            if (item.Coords == null)
            {
                item.Coords = new Coordinate();
            }
            bool CoordinatesSet = false;

            if (type == UTID.DEVICE_EXTERNAL)
            {
                if (!uid.IsComplex())
                {

                    if((subtype & USTID.DEVICE_EXTERNAL_EEG) > 0 || (subtype & USTID.ATDUMMY) > 0)
                    {
                        double theta = -1;
                        double phi = -1;
                        if (item.Coords != null)
                        {
                            // The sphere angles come from the item's own coordinate object. They
                            // must have been stored there before placement.
                            theta = item.Coords.Theta;
                            phi = item.Coords.Phi;
                            // A negative angle marks an electrode with no sphere position, and it
                            // is left out of the visible list.
                            if (phi < 0 || theta < 0)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            theta = UIDDefaultsEx.GetTheta(uid);
                            phi = UIDDefaultsEx.GetPhi(uid);
                        }
                        // HeadRCorrected is the projection radius, so these electrodes line up
                        // with the grid drawn through the same projection.
                        float r_ = HeadRCorrected;
                        // Items of this subtype sit on a wider ring than the head electrodes (1.17
                        // times the radius). The listed ids are pushed further out so their labels
                        // do not overlap.
                        if ((subtype & USTID.ATDUMMY) > 0)
                        {
                            r_ = HeadRCorrected * 1.17f;
                            if ((subtype & USTID.ATDUMMY_LOGIC_N) > 0)
                            {
                                // Example with HeadRCorrected 114: 1.17 gives about 133.4, 1.27
                                // about 144.8, and 1.19 about 135.7 px.
                                if (uid == (UID)149 || uid == (UID)150)
                                {
                                    r_ = HeadRCorrected * 1.27f;
                                }
                                else if (uid == (UID)151)
                                {
                                    r_ = HeadRCorrected * 1.19f;
                                }
                            }
                        }
                        // The projection writes x and y as offsets from the origin, for the given
                        // radius and angles.
                        CoordinateTransformation.SphereToLambertProjection(r_, phi, theta, ref x, ref y);

                        // The projection gives offsets around the origin. They are moved to the
                        // head centre plus the same Y shift used by the grid.
                        x += HeadCenterX;
                        y += HeadCenterY + HeadYShift;
                        CoordinatesSet = true;
                    }

                    // Used only when no projection ran. Both coordinates still 0 means nothing was
                    // set.
                    if (x == 0 && y == 0)
                    {
                        x = UIDDefaultsEx.GetX(uid);
                        y = UIDDefaultsEx.GetY(uid);

                        // Fallback positions are percentages of the head diameter. Example: x 50
                        // with d 300 gives 150 px from iHeadX.
                        int d = CommonProc.FloorDown(HeadR * 2);
                        x = (int)(x * d / 100) + iHeadX;
                        y = (int)(y * d / 100) + iHeadY;
                    }
                    // Coordinates are stored even on the fallback path, but CoordinatesSet stays
                    // false there, so such an item is still reported not placed.
                    item.Coords.X = (float)x;
                    item.Coords.Y = (float)y;

                }
                else
                {
                    // Complex external items in the pure EEG section go into two fixed columns of
                    // the main rect. Those in other sections follow their section's arrangement.
                    if (section.SectionType == ElectrodeArrangeSectionType.PUREEEG)
                    {
                        HeadElectrodeLayoutRect rect = ElectrodeLayout.MainLayoutRect;

                        const float complX = 0.30f;
                        const float set_complY = AV_TOP;
                        float complY = set_complY;

                        float rectWidth = ElectrodeLayout.MainLayoutRect.pWidth;
                        na = NameAlignMode.SideAuto_LeftOrRight;
                        // Integrated complex items fill a first column up to the split count, then
                        // a second column on the far side. The name side flips with the column.
                        if (ElectrodeLayout.Arrange.ComplexIntegratedIndex >= ElectrodeLayout.Arrange.ComplexIntegratedSplitCount)
                        {
                            // Example: rectWidth 1 puts the second column at 0.97 of the scale,
                            // while the first column stays at 0.03.
                            complY = (1 - set_complY) * rectWidth;
                            na = NameAlignMode.SideAuto_RightOrLeft;
                        }

                        float calcY = 0;
                        if (ElectrodeLayout.Arrange.ComplexIntegratedIndex >= ElectrodeLayout.Arrange.ComplexIntegratedSplitCount)
                        {
                            na = NameAlignMode.SideAuto_RightOrLeft;
                            // Each further item in a column moves up by DEF_INTEGRATED_Y_DIST from
                            // the 0.30 start.
                            calcY = complX - ElectrodeLayout.Arrange.DEF_INTEGRATED_Y_DIST * (ElectrodeLayout.Arrange.ComplexIntegratedIndex - ElectrodeLayout.Arrange.ComplexIntegratedSplitCount);
                        }
                        else
                        {
                            na = NameAlignMode.SideAuto_LeftOrRight;
                            // Example: DEF_INTEGRATED_Y_DIST 0.05 with index 2 gives 0.30 - 0.10 =
                            // 0.20.
                            calcY = complX - ElectrodeLayout.Arrange.DEF_INTEGRATED_Y_DIST * ElectrodeLayout.Arrange.ComplexIntegratedIndex;
                        }
                        // The index advances for every integrated item, so the order of the input
                        // decides column and row.
                        ElectrodeLayout.Arrange.ComplexIntegratedIndex++;

                        // The column value goes in as the horizontal fraction and the stepped
                        // value as the vertical one.
                        if (SetCoordinates(rect, item, complY, calcY))
                        {
                            CoordinatesSet = true;
                        }
                    }
                    else
                    {
                        // Mirrored sections flip the label side. Otherwise Default keeps the
                        // section's own name side for the final step.
                        na = section.HorizontallyMirrored ? NameAlignMode.HorizontalMirror : NameAlignMode.Default;

                        if (CalculateCoordinatesEx(section, item, na))
                        {
                            CoordinatesSet = true;
                        }
                    }
                }
            }


            if (type == UTID.DEVICE_MANUAL)
            {
                // A BION item is placed under its twin rather than by its own location indices.
                if (UIDExtentions.IsBION(uid))
                {
                    UID twinuid = UIDDefaultsEx.GetTwinUID(uid);


                    // A BION item is placed relative to its twin. The twin must already be placed,
                    // so input order matters here.
                    UIDItem twin = ElectrodeLayout.Arrange.GetAcceptedUIDItem(twinuid);
                    if (twin != null)
                    {
                        // The BION item takes over the twin's section, so DrawText and DrawText_
                        // later look up the twin's layout rect and settings for it.
                        item.Section = twin.Section;
                        float px_ = 0 + 0;
                        float py_ = 0;

                        // The vertical offset under the twin depends on the name side, in units of
                        // the section's YDist.
                        if (section.NameMode == NameAlignMode.Right)
                        {
                            py_ = 0.41f;
                        }
                        else
                        {
                            py_ = 0.4312f;
                        }
                        if (CalculateCoordinatesEx(section, item, twin, px_, py_))
                        {
                            CoordinatesSet = true;
                        }
                    }
                }
                else
                    if (ElectrodeLayout.Arrange.BIOBelongsToEEG_(item, refkit))
                {
                    // A manual item that the referent kit assigns to EEG goes either into the main
                    // rect or into its own section rect.
                    HeadElectrodeLayoutRect rect = null;
                    if (ElectrodeLayout.Arrange.PureEEGDetected)
                    {
                        rect = ElectrodeLayout.MainLayoutRect;
                    }
                    else
                    {
                        rect = ElectrodeLayout.GetLayoutRect(section.SectionType);
                    }
                    if (rect == null)
                    {
                        return false;
                    }

                    float rectWidth = rect.pWidth;
                    const float y_ = AV_TOP;

                    float px = 0;
                    float py = 0;
                    // With pure EEG present, the item goes into the main rect at the left edge
                    // near the bottom. Otherwise it is centred in its own section rect.
                    if (ElectrodeLayout.Arrange.PureEEGDetected)
                    {
                        // Example: rectWidth 1 gives px 0.03 and py 0.75, a point near the lower
                        // left of the main rect.
                        px = y_ * rectWidth;
                        py = 0.75f;
                    }
                    else
                    {
                        // Centred horizontally in its own rect, at 0.7 of its height.
                        px = rectWidth / 2;
                        py = 0.6f;
                        py += 0.1f;
                    }

                    na = NameAlignMode.Lower;
                    if (SetCoordinates(rect, item, px, py))
                    {
                        CoordinatesSet = true;
                    }
                }
                else
                {
                    // Any other manual item follows its section's own arrangement and name side.
                    if (CalculateCoordinatesEx(section, item, section.NameMode))
                    {
                        CoordinatesSet = true;
                    }
                }
            }

            if (type == UTID.DUMMY)
            {
                // The side offset is AV_TOP, 0.03, used as a fraction of the rect width.
                float sideOffset = AV_TOP;
                float px_ = 0;
                float py_2 = 0;
                HeadElectrodeLayoutRect rect = null;

                // With pure EEG present, every DUMMY item is placed in the main rect. Otherwise
                // each goes into its own section rect.
                if (ElectrodeLayout.Arrange.PureEEGDetected)
                {
                    float rectWidth = ElectrodeLayout.MainLayoutRect.pWidth;
                    rect = ElectrodeLayout.MainLayoutRect;
                    na = NameAlignMode.Lower;

                    // Fixed positions per reference id, as fractions of the main rect. Unlisted
                    // ids go to the rect centre.
                    switch (item.uid)
                    {
                        case (UID)0:
                            px_ = sideOffset * rectWidth;
                            py_2 = AARF_TOP;
                            na = NameAlignMode.Lower;
                            break;
                        case (UID)1:
                            px_ = 0.27f * rectWidth;
                            py_2 = AV_TOP;
                            na = NameAlignMode.Left;
                            break;
                        case (UID)2:
                            px_ = 0.2f * rectWidth;
                            py_2 = AVX_TOP;
                            na = NameAlignMode.Left;
                            break;
                        case (UID)3:
                            px_ = 0.8f * rectWidth;
                            py_2 = AVX_TOP;
                            na = NameAlignMode.Right;
                            break;
                        case (UID)4:
                            px_ = AARF_TOP * rectWidth;
                            py_2 = AV_TOP;
                            na = NameAlignMode.Right;
                            break;
                        case (UID)7:
                            px_ = (rectWidth - 0.1f) * rectWidth;
                            py_2 = GND_TOP;
                            break;
                        case (UID)10:
                        case (UID)83:
                            // Example: these ids get px_ 0.03 and py_2 0.465, roughly mid height
                            // at the left, with the name above.
                            px_ = sideOffset;
                            py_2 = 0.465f;
                            na = NameAlignMode.Upper;
                            break;
                        case (UID)11:
                        case (UID)84:
                            // The right-hand counterpart: px_ is rectWidth less 0.03, so with
                            // rectWidth 1 it is 0.97.
                            px_ = rectWidth - sideOffset;
                            py_2 = 0.465f;
                            na = NameAlignMode.Upper;
                            break;
                        case (UID)12:
                            px_ = (1 - sideOffset) * rectWidth;
                            py_2 = AARF_TOP;
                            break;
                        default:
                            px_ = rectWidth / 2;
                            py_2 = 0.5f;
                            break;
                    }

                    if (SetCoordinates(rect, item, px_, py_2))
                    {
                        CoordinatesSet = true;
                    }
                }
                else
                {
                    // Without pure EEG, every id is centred horizontally in its own section rect
                    // and differs only in height and name side.
                    rect = ElectrodeLayout.GetLayoutRect(section.SectionType);
                    if (rect == null)
                    {
                        return false;
                    }
                    float rectWidth = rect.pWidth;

                    switch (item.uid)
                    {
                        case (UID)1:
                            px_ = rectWidth / 2;
                            py_2 = AV_TOP;
                            na = NameAlignMode.SideAuto_LeftOrLower;
                            break;
                        case (UID)4:
                            px_ = rectWidth / 2;
                            py_2 = AV_TOP;
                            na = NameAlignMode.SideAuto_RightOrLower;
                            break;
                        case (UID)2:
                            px_ = rectWidth / 2;
                            py_2 = 0.12f;
                            na = NameAlignMode.SideAuto_LeftOrLower;
                            break;
                        case (UID)3:
                            px_ = rectWidth / 2;
                            py_2 = 0.12f;
                            na = NameAlignMode.SideAuto_RightOrLower;
                            break;
                        case (UID)10:
                        case (UID)83:
                            px_ = rectWidth / 2;
                            py_2 = 0.465f;
                            na = NameAlignMode.Upper;
                            break;
                        case (UID)11:
                        case (UID)84:
                            px_ = rectWidth / 2;
                            py_2 = 0.465f;
                            na = NameAlignMode.Upper;
                            break;
                        case (UID)0:
                            px_ = rectWidth / 2;
                            py_2 = AARF_TOP;
                            na = NameAlignMode.Lower;
                            break;
                        case (UID)12:
                            px_ = rectWidth / 2;
                            py_2 = AARF_TOP;
                            na = NameAlignMode.SideAuto_RightOrLower;
                            break;
                        case (UID)7:
                            px_ = rectWidth / 2;
                            py_2 = GND_TOP;
                            break;
                        default:
                            px_ = rectWidth / 2;
                            py_2 = 0.5f;
                            break;
                    }
                    // Section rects can be extended, so fractions are divided by the extent
                    // factors to stay inside the original part.
                    px_ /= rect.pWidthExtentFactor_;
                    py_2 /= rect.pHeightExtentFactor_;
                    if (SetCoordinates(rect, item, px_, py_2))
                    {
                        CoordinatesSet = true;
                    }
                }
            }

            // Spare dummies and top device items share one placement scheme, chosen by section and
            // by whether pure EEG is present.
            if (type == UTID.DUMMY_SPARE || type == UTID.DEVICE_TOP)
            {
                // Items in the unsettled top section follow the section's arrangement rather than
                // the fixed positions below.
                if (section.SectionType == ElectrodeArrangeSectionType.UnsettledTop)
                {
                    if (CalculateCoordinatesEx(section, item, section.NameMode))
                    {
                        CoordinatesSet = true;
                    }
                }
                else
                    if (ElectrodeLayout.Arrange.PureEEGDetected)
                {
                    HeadElectrodeLayoutRect rect = ElectrodeLayout.GetLayoutRect(section.SectionType);
                    if (rect == null)
                    {
                        return false;
                    }

                    float rectWidth = rect.pWidth;
                    // Fractions shared by the fixed positions: 0.02 of the rect for the left pair,
                    // 0.98 of rectWidth for the right pair, 0.22 for the upper row and 0.92 for
                    // the lower row.
                    float xPos_EKG2i = 0.02f;
                    float xPos_ECGi = rectWidth * 0.98f;
                    float xPos = 0;
                    const float yPos_nAVS = 0.22f;
                    const float yPos_nEXTRA = 0.92f;
                    float yPos_n = 0;

                    const float EASIS_Error_Correct = 0.05f;
                    // Only the four listed ids get a position. Any other id keeps xPos and yPos at
                    // 0 and lands at the rect's top-left.
                    switch (item.uid)
                    {
                        case (UID)640:
                            //EKG2, ECG
                            if (ElectrodeLayout.Arrange.PureEEGDetected)
                            {
                                xPos = xPos_EKG2i;
                            }
                            else
                            {
                                xPos = 0;
                            }
                            // PulseOnTop moves this pair from 0.92 near the bottom to 0.22 near
                            // the top. Example: 641 then lands at 0.27 instead of 0.97.
                            if (ElectrodeLayout.Arrange.PulseOnTop)
                            {
                                yPos_n = yPos_nAVS;
                            }
                            else
                            {
                                yPos_n = yPos_nEXTRA;
                            }
                            na = NameAlignMode.SideAuto_LeftOrRight;
                            break;
                        case (UID)641:
                            //EKG1, MCG
                            if (ElectrodeLayout.Arrange.PureEEGDetected)
                            {
                                xPos = xPos_EKG2i;
                            }
                            else
                            {
                                xPos = rectWidth;
                            }
                            if (ElectrodeLayout.Arrange.PulseOnTop)
                            {
                                // The second item of each pair sits 0.05 below the first so the
                                // two do not overlap.
                                yPos_n = yPos_nAVS + EASIS_Error_Correct;
                            }
                            else
                            {
                                yPos_n = yPos_nEXTRA + EASIS_Error_Correct;
                            }
                            na = NameAlignMode.SideAuto_LeftOrRight;
                            break;
                        case (UID)61:
                            //LOC, E1
                            if (ElectrodeLayout.Arrange.PureEEGDetected)
                            {
                                xPos = xPos_ECGi;
                            }
                            else
                            {
                                xPos = 0;
                            }
                            // ExtraOnTop decides the row of the second pair in the same way
                            // PulseOnTop decides it for the first pair.
                            if (ElectrodeLayout.Arrange.ExtraOnTop)
                            {
                                yPos_n = yPos_nAVS;
                            }
                            else
                            {
                                yPos_n = yPos_nEXTRA;
                            }
                            na = NameAlignMode.SideAuto_RightOrLeft;
                            break;
                        case (UID)62:
                            //ROC, E2
                            if (ElectrodeLayout.Arrange.PureEEGDetected)
                            {
                                xPos = xPos_ECGi;
                            }
                            else
                            {
                                xPos = 0;
                            }
                            if (ElectrodeLayout.Arrange.ExtraOnTop)
                            {
                                yPos_n = yPos_nAVS + EASIS_Error_Correct;
                            }
                            else
                            {
                                yPos_n = yPos_nEXTRA + EASIS_Error_Correct;
                            }
                            na = NameAlignMode.SideAuto_RightOrLeft;
                            break;
                    }

                    if (SetCoordinates(rect, item, xPos, yPos_n))
                    {
                        CoordinatesSet = true;
                    }
                }
                else
                {
                    // Without pure EEG, the horizontal position depends on whether the item's own
                    // section is the pure EEG section: 0.02 or 0.98 in it, or the rect's centre
                    // otherwise.
                    HeadElectrodeLayoutRect rect = ElectrodeLayout.GetLayoutRect(section.SectionType);
                    if (rect == null)
                    {
                        return false;
                    }
                    float rectWidth = rect.pWidth;
                    float xPos_EKG2i = 0.02f;
                    float xPos_ECGi = rectWidth * 0.98f;
                    float xPos = 0;
                    const float yPos_nAVS = 0.22f;
                    const float yPos_nEXTRA = 0.92f;
                    float yPos_n = 0;

                    const float EASIS_Error_Correct = 0.05f;
                    switch (item.uid)
                    {
                        case (UID)640:
                            //EKG2, ECG
                            if (item.Section.SectionType == ElectrodeArrangeSectionType.PUREEEG)
                            {
                                xPos = xPos_EKG2i;
                            }
                            else
                            {
                                xPos = rectWidth / 2;
                            }

                            if (ElectrodeLayout.Arrange.PulseOnTop)
                            {
                                yPos_n = yPos_nAVS;
                            }
                            else
                            {
                                yPos_n = yPos_nEXTRA;
                            }
                            na = NameAlignMode.SideAuto_LeftOrRight;
                            break;
                        case (UID)641:
                            //EKG1, MCG
                            if (item.Section.SectionType == ElectrodeArrangeSectionType.PUREEEG)
                            {
                                xPos = xPos_EKG2i;
                            }
                            else
                            {
                                xPos = rectWidth / 2;
                            }

                            if (ElectrodeLayout.Arrange.PulseOnTop)
                            {
                                yPos_n = yPos_nAVS + EASIS_Error_Correct;
                            }
                            else
                            {
                                yPos_n = yPos_nEXTRA + EASIS_Error_Correct;
                            }
                            na = NameAlignMode.SideAuto_LeftOrRight;
                            break;
                        case (UID)61:
                            //LOC, E1
                            if (item.Section.SectionType == ElectrodeArrangeSectionType.PUREEEG)
                            {
                                xPos = xPos_ECGi;
                            }
                            else
                            {
                                xPos = rectWidth / 2;
                            }

                            if (ElectrodeLayout.Arrange.ExtraOnTop)
                            {
                                yPos_n = yPos_nAVS;
                            }
                            else
                            {
                                yPos_n = yPos_nEXTRA;
                            }
                            na = NameAlignMode.SideAuto_RightOrLeft;
                            break;
                        case (UID)62:
                            //ROC, E2
                            if (item.Section.SectionType == ElectrodeArrangeSectionType.PUREEEG)
                            {
                                xPos = xPos_ECGi;
                            }
                            else
                            {
                                xPos = rectWidth / 2;
                            }

                            if (ElectrodeLayout.Arrange.ExtraOnTop)
                            {
                                yPos_n = yPos_nAVS + EASIS_Error_Correct;
                            }
                            else
                            {
                                yPos_n = yPos_nEXTRA + EASIS_Error_Correct;
                            }
                            na = NameAlignMode.SideAuto_RightOrLeft;
                            break;
                    }

                    if (SetCoordinates(rect, item, xPos, yPos_n))
                    {
                        CoordinatesSet = true;
                    }
                }
            }

            // Internal device items are placed at fixed fractions. Only logic N items get a
            // computed height.
            if (type == UTID.DEVICE_INTERNAL)
            {
                float rectWidth = 0;
                const float xOffset = AV_TOP;
                float xPos = 0;
                float yPos = 0;
                const float LogicNYStart = 0.75f;

                HeadElectrodeLayoutRect rect = null;


                float lnYInterval = 0.078f;
                if (ElectrodeLayout.Arrange.PureEEGDetected)
                {
                    rectWidth = ElectrodeLayout.MainLayoutRect.pWidth;
                    rect = ElectrodeLayout.MainLayoutRect;

                    // Internal items that are not logic N keep xPos and yPos at 0 and land at the
                    // main rect's top-left.
                    if (UIDExtentions.IsLogicN(uid))
                    {
                        xPos = (1 - xOffset) * rectWidth;
                        // Logic N items stack downward from 0.75, e.g. index 2 gives 0.75 + 0.156
                        // = 0.906.
                        int nInd = UIDDefaultsEx.GetIndexForN(uid);
                        yPos = LogicNYStart + nInd * lnYInterval;
                    }

                    // In dual mode the names go to the right, otherwise below.
                    if (ElectrodeLayout.Arrange.DualMode)
                    {
                        na = NameAlignMode.Right;
                    }
                    else
                    {
                        na = NameAlignMode.Lower;
                    }

                    if (SetCoordinates(rect, item, xPos, yPos))
                    {
                        CoordinatesSet = true;
                    }
                }
                else
                {
                    rect = ElectrodeLayout.GetLayoutRect(section.SectionType);
                    if (rect == null)
                    {
                        return false;
                    }
                    rectWidth = rect.pWidth;

                    bool rectPositionSet = false;
                    if (UIDExtentions.IsLogicN(uid))
                    {
                        // In impedance mode the position depends on the section: the side strip
                        // uses the section arrangement, the bottom strip a horizontal row, and any
                        // other section a vertical stack.
                        if (ElectrodeLayout.Arrange.ImpMode)
                        {
                            int nInd = UIDDefaultsEx.GetIndexForN(uid);

                            if (section.SectionType == ElectrodeArrangeSectionType.UnsettledSide)
                            {
                                xPos = rectWidth / 2;
                                // This vertical value is never used, because rectPositionSet sends
                                // the item to CalculateCoordinatesEx.
                                yPos = 1f;

                                rectPositionSet = true;
                                na = NameAlignMode.Lower;
                            }
                            else if (section.SectionType == ElectrodeArrangeSectionType.UnsettledBottom_)
                            {
                                xPos = rectWidth / 2;
                                // In the bottom strip, logic N items spread sideways in steps of
                                // 0.26.
                                xPos += nInd * 0.26f;

                                // Example: nInd 2 gives x of half the rect width plus 0.52, at a
                                // height of 0.015.
                                yPos = 0.015f;

                                rectPositionSet = false;
                                na = NameAlignMode.Lower;
                            }
                            else
                            {
                                xPos = rectWidth / 2;
                                yPos = LogicNYStart + nInd * lnYInterval;

                                na = NameAlignMode.SideAuto_RightOrLeft;
                            }
                        }
                        else
                        {
                            int nInd = UIDDefaultsEx.GetIndexForN(uid);
                            xPos = rectWidth / 2;
                            // Outside impedance mode, logic N items stack from 0.83 in steps of
                            // 0.06. Example: nInd 1 gives 0.89.
                            yPos = 0.83f + nInd * 0.06f;
                            na = NameAlignMode.SideAuto_RightOrLeft;
                        }
                    }

                    // Example: an extent factor of 2 halves a fraction of 0.8 to 0.4.
                    xPos /= rect.pWidthExtentFactor_;
                    yPos /= rect.pHeightExtentFactor_;

                    // For the side strip the section's own arrangement is used instead of the
                    // fixed fraction.
                    if (rectPositionSet)
                    {
                        if (CalculateCoordinatesEx(section, item, section.NameMode))
                        {
                            CoordinatesSet = true;
                        }
                    }
                    else
                    {
                        if (SetCoordinates(rect, item, xPos, yPos + EXTRA_TOP))
                        {
                            CoordinatesSet = true;
                        }
                    }
                }
            }

            // Upper is the name side when Default is left and no section is present.
            NameAlignMode naPure = NameAlignMode.Upper;
            // Default means the item takes the name side from its section.
            if (na == NameAlignMode.Default)
            {
                if (section != null)
                {
                    naPure = section.NameMode;
                }
            }
            else
            {
                naPure = na;
            }

            // SideAuto modes stay unresolved here. DrawText resolves them at draw time from the
            // label width and the rect's safe margins.
            item.NameAlign = naPure;

            
            return CoordinatesSet;
        }

        /// <summary>
        /// Items are drawn in list order, so where outlets overlap, later items cover earlier ones.
        /// </summary>
        private void DrawElectrodes(HeadControlLayer layer, IEnumerable<UIDItem> uiditems)
        {
            HeadControlLayerType layerType = layer.LayerType;
            Bitmap b = layer.Bmp;
            if (b != null)
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    g.CompositingMode = CompositingMode.SourceOver;
                    using (StringFormat sf = ElectrodeLayout.Arrange.GetElectodeNameStringFormat())
                    {
                    // Trimming is switched off for drawing. The text was already shortened by
                    // FitText during placement.
                    sf.Trimming = StringTrimming.None;
                    foreach (UIDItem item in uiditems)
                    {
                        DrawElectrodeLair(g, sf, item);
                    }
                    }
                }
            }
        }

        /// <summary>
        /// Layering order: optional glow, panel-colour disc, state background, translucent frame,
        /// optional device indicator, and then the name. Items with shape None draw nothing, not
        /// even their name.
        /// </summary>
        private void DrawElectrodeLair(Graphics g, StringFormat sf, UIDItem item)
        {
            if (item.Shape == ElectrodeShape.None)
            {
                return;
            }
            ElectrodeOutLetMode outletMode = item.OutletMode;
            // Outside impedance mode the interaction level overrides the item's own state.
            // Excluded items always keep their own look.
            if(!ImpedanceMode && outletMode != ElectrodeOutLetMode.Excluded)
            {
                if (InteractionLevel == HeadInteractionLevel.Service)
                {
                    outletMode = ElectrodeOutLetMode.Service;
                }
                else if (InteractionLevel == HeadInteractionLevel.None)
                {
                    outletMode = ElectrodeOutLetMode.Disabled;
                }
            }

            // Glows appear only for normal and service outlets, so disabled, invalid, unregistered
            // and excluded items never glow.
            if (outletMode == ElectrodeOutLetMode.None || outletMode == ElectrodeOutLetMode.Service)
            {
                // The glow is drawn first so the outlet fill covers its centre, leaving only a
                // ring.
                if (item.GlowMode == ElectrodeGlowMode.Referent)
                {
                    // Both glows use alpha 96. A referent glow extends to factor 2.63 of the
                    // electrode, against 2.23 for a group glow.
                    Color glowcolor = Color.FromArgb(96, item.GlowColor);
                    float glowfactor = 2.6334f;
                    DrawUIDItem_(g, item, glowcolor, glowfactor, ElectrodeDrawStyle.Glow);
                }
                else if (item.GlowMode == ElectrodeGlowMode.Group)
                {
                    Color glowcolor = Color.FromArgb(96, item.GlowColor);
                    float glowfactor = 2.233f;
                    DrawUIDItem_(g, item, glowcolor, glowfactor, ElectrodeDrawStyle.Glow);
                }
            }

            // The panel colour is painted first so translucent state colours do not blend with
            // earlier layer content underneath.
            Color outletBackGroundColor = Skin.GetPanelBackColor();
            float backgroundFactor = 1.54f;
            DrawUIDItem_(g, item, outletBackGroundColor, backgroundFactor, ElectrodeDrawStyle.Clear);

            // None skips the state background, so the outlet shows only the panel colour under its
            // frame.
            if (outletMode != ElectrodeOutLetMode.None)
            {
                outletBackGroundColor = GetOutletBackgroundColor(outletMode);
                DrawUIDItem_(g, item, outletBackGroundColor, backgroundFactor, ElectrodeDrawStyle.Clear);
            }

            Color outletColor = GetOutletFrameColor(outletMode);
            // The frame alpha is forced to 148 whatever the state colour carries.
            outletColor = Color.FromArgb(148, outletColor);
            float outletFactor = 1.54f;
            DrawUIDItem_(g, item, outletColor, outletFactor, ElectrodeDrawStyle.Outline);
            if (Program.TestModeEnabled)
            {
                if (DebugDeviceIndexIndicator)
                {
                    DrawElectrodeDeviceIndicator(g, item);
                }
            }

            
            // The font size is asked for again here because placement did not store it on the
            // item.
            float FontSize = ElectrodeLayout.Arrange.GetFontSize(item);
            using (Font f = new Font(ElectrodeLayout.Arrange.ElectrodeFontName, (float)FontSize))
            {
                g.CompositingMode = CompositingMode.SourceOver;

                g.SmoothingMode = SmoothingMode.HighQuality;
                g.TextRenderingHint = TextRenderingHint.AntiAlias;

                DrawElectrodeName(g, f, sf, item, outletMode);
            }
        }

        /// <summary>
        /// Only the background layer is rendered this way. The electrode outlets are therefore
        /// painted into the background bitmap and change only after a rebuild, unlike the caps
        /// drawn by DrawConnections.
        /// </summary>
        private void RenderLayer(HeadControlLayerType layerType)
        {
            if (ActiveMode == HeadActiveMode.None)
            {
                return;
            }
            HeadControlLayer layer = GetLayer_(layerType);
            if (layer == null)
            {
                return;
            }

            HeadControlLayerType LayerType = layer.LayerType;
            DrawBackGroundLayer(layer);

            if (ActiveMode.RequiresUIDItems())
            {
                List<UIDItem> uiditems = VisibleUIDItems;
                DrawElectrodes(layer, uiditems);
            }
        }

        /// <summary>
        /// Fills for highlighted layout rects at alpha 128. The complex and bio variants differ
        /// only in the blue channel.
        /// </summary>
        private Color LayoutRectComplexBackColor = Color.FromArgb(128, 172, 185, 217);
        private Color LayoutRectBIOBackColor = Color.FromArgb(128, 172, 185, 227);
        /// <summary>
        /// Nearly opaque black used for the dynamic editing lines.
        /// </summary>
        private Color LineEditingColor = Color.FromArgb(224, 0, 0, 0);
        /// <summary>
        /// Edit highlight fills at alpha 96. The invalid destination colour uses alpha 212 because
        /// it is drawn as a thin cross rather than a fill.
        /// </summary>
        private Color EditHighlightSourceValidColor = Color.FromArgb(96, 0, 128, 0);
        private Color EditHighlightSourceInvalidColor = Color.FromArgb(96, 128, 0, 0);
        private Color EditHighlightDestinationValidColor = Color.FromArgb(96, 0, 212, 128);
        private Color EditHighlightDestinationInvalidColor = Color.FromArgb(212, 255, 0, 0);

        private Color ExcludedVeryLightColor = Color.FromArgb(222, 222, 222, 222);

        /// <summary>
        /// Cap colours by connection state. The service colour has alpha 224 (128 + 96), and all
        /// the others are opaque.
        /// </summary>
        private Color Cap_GeneralElectrode = Color.FromArgb(255, 80, 96, 164);
        private Color Cap_NotSupportedElectrode = Color.FromArgb(255, 208, 64, 64);
        private Color Cap_UnregisteredElectrode = Color.FromArgb(255, 164, 96, 164);
        private Color Cap_ServiceModeElectrode = Color.FromArgb(128 + 96, 102, 102, 102);

        /// <summary>
        /// Line colours at alpha 192, built from opaque RGB colours.
        /// </summary>
        private Color LineGeneralColor = Color.FromArgb((int)((192)), Color.FromArgb(16, 16, 16));
        private Color LineNonValidColor = Color.FromArgb((int)((192)), Color.FromArgb(224, 128, 128));

        /// <summary>
        /// None maps to Transparent, which draws an invisible cap, and any state not listed draws
        /// black.
        /// </summary>
        public Color GetCapColor(ConnectionCapMode capmode)
        {
            if (DebugRandomElectrodeColors)
            {
                return CommonProc.GetRandomColor();
            }
            switch (capmode)
            {
                case ConnectionCapMode.None:
                    return Color.Transparent;
                case ConnectionCapMode.Valid:
                    return Cap_GeneralElectrode;
                case ConnectionCapMode.Invalid:
                    return Cap_NotSupportedElectrode;
                case ConnectionCapMode.Unregistered:
                    return Cap_UnregisteredElectrode;
                case ConnectionCapMode.Disabled:
                    return Color.LightGray;
                case ConnectionCapMode.Excluded:
                    return ExcludedVeryLightColor;
                case ConnectionCapMode.Service:
                    return Cap_ServiceModeElectrode;
                default:
                    return Color.Black;
            }
        }

        /// <summary>
        /// None and any state not listed fall through to red.
        /// </summary>
        private Color GetConnectionColor(ConnectionCapMode lineMode)
        {
            if (DebugRandomElectrodeColors)
            {
                return CommonProc.GetRandomColor();
            }
            switch (lineMode)
            {
                case ConnectionCapMode.Valid:
                case ConnectionCapMode.Service:
                    return LineGeneralColor;
                case ConnectionCapMode.Invalid:
                    return LineNonValidColor;
                case ConnectionCapMode.Disabled:
                    return Color.LightGray;
                case ConnectionCapMode.Excluded:
                    return Color.Cyan;
            }
            return Color.Red;
        }

        #region Colors
        #region Electrode

        private Color ElectrodeFrameEnabledColor = Color.FromArgb(96, 48, 48, 48);        //ARGB [96, 48, 48, 48].
        /// <summary>
        /// These packed ARGB values are stored as uint and cast to int before Color.FromArgb. In
        /// the default unchecked context the cast keeps the bit pattern, so the alpha byte
        /// survives.
        /// </summary>
        private uint ElectrodeFrameDisabledColor = 1720223880;    //ARGB [102, 136, 136, 136].
        private uint ElectrodeFrameInvalidColor = 1726912921;     //ARGB [102, 238, 153, 153].
        private uint ElectrodeFrameUnregisteredColor = 1726913006;     //ARGB [102, 238, 153, 238].
        private uint ElectrodeFrameServiceColor = 1711276287; //ARGB [102, 0, 0, 255].

        private uint ElectrodeFrameBackDisabledColor = 579373192;     //ARGB [34, 136, 136, 136].
        private uint ElectrodeFrameBackInvalidColor = 1441700249;     //ARGB [85, 238, 153, 153].
        private uint ElectrodeFrameBackUnregisteredColor = 1441700334;     //ARGB [85, 238, 153, 238].

        private Color ElectrodeTextEnabledColor = Color.FromArgb(96 * 2, Color.FromArgb(16, 16, 16));       //ARGB [192, 16, 16, 16].

        private uint ElectrodeTextDisabledColor = 3146287240;      //ARGB [187, 136, 136, 136].
        private uint ElectrodeTextExcludedColor = 1720223880; //ARGB [102, 136, 136, 136].
        private uint ElectrodeTextInvalidColor = 2867763609;        //ARGB [170, 238, 153, 153].
        private uint ElectrodeTextUnregisteredColor = 4293827054; //ARGB [255, 238, 153, 238].
        
        #endregion

        #region Connection lines
        /// <summary>
        /// None and any state not listed fall through to red. DrawElectrodeLair still replaces the
        /// alpha with 148.
        /// </summary>
        protected Color GetOutletFrameColor(ElectrodeOutLetMode outletMode)
        {
            if (DebugRandomElectrodeColors)
            {
                return CommonProc.GetRandomColor();
            }
            switch (outletMode)
            {
                case ElectrodeOutLetMode.Valid:
                case ElectrodeOutLetMode.Service:
                    return ElectrodeFrameEnabledColor;
                case ElectrodeOutLetMode.Unregistered:
                    return Color.FromArgb((int)ElectrodeFrameUnregisteredColor);
                case ElectrodeOutLetMode.Invalid:
                    return Color.FromArgb((int)ElectrodeFrameInvalidColor);
                case ElectrodeOutLetMode.Disabled:
                    return Color.FromArgb((int)ElectrodeFrameDisabledColor);
                case ElectrodeOutLetMode.Excluded:
                    return Color.LightGray;
            }
            return Color.Red;
        }


        /// <summary>
        /// Valid, Service and Excluded reuse the control's BackColor, so their second background
        /// pass repaints the panel colour over the first.
        /// </summary>
        protected Color GetOutletBackgroundColor(ElectrodeOutLetMode outletMode)
        {
            if (DebugRandomElectrodeColors)
            {
                return CommonProc.GetRandomColor();
            }
            switch (outletMode)
            {
                case ElectrodeOutLetMode.Valid:
                case ElectrodeOutLetMode.Service:
                    return BackColor;
                case ElectrodeOutLetMode.Disabled:
                    return Color.FromArgb((int)ElectrodeFrameBackDisabledColor);
                case ElectrodeOutLetMode.Invalid:
                    return Color.FromArgb((int)ElectrodeFrameBackInvalidColor);
                case ElectrodeOutLetMode.Unregistered:
                    return Color.FromArgb((int)ElectrodeFrameBackUnregisteredColor);
                case ElectrodeOutLetMode.Excluded:
                    return BackColor;
            }
            return Color.Red;
        }

        #endregion
        /// <summary>
        /// Each outlet state has its own text colour. None and any state not listed draw red text.
        /// </summary>
        protected Color GetOutletTextColor(ElectrodeOutLetMode outletMode)
        {
            if (DebugRandomElectrodeColors)
            {
                return CommonProc.GetRandomColor();
            }
            switch (outletMode)
            { 
                case ElectrodeOutLetMode.Valid:
                    return ElectrodeTextEnabledColor;
                case ElectrodeOutLetMode.Unregistered:
                    return Color.FromArgb((int)ElectrodeTextUnregisteredColor);
                case ElectrodeOutLetMode.Invalid:
                    return Color.FromArgb((int)ElectrodeTextInvalidColor);
                case ElectrodeOutLetMode.Disabled:
                    return Color.FromArgb((int)ElectrodeTextDisabledColor);
                case ElectrodeOutLetMode.Excluded:
                    return Color.FromArgb((int)ElectrodeTextExcludedColor);
                case ElectrodeOutLetMode.Service:
                    return ElectrodeTextServiceColor;
            }
            return Color.Red;
        }

        private Color ElectrodeTextServiceColor = Color.FromArgb(180, 32, 32, 32);

        #endregion

        #region Electrode and connection drawing


        /// <summary>
        /// Bounds scale with the electrode around the item's own coordinates. The factor is a
        /// multiple of ElectrodeSize.
        /// </summary>
        protected void DrawUIDItem_(Graphics g, UIDItem item, Color color, float SizeFactor, ElectrodeDrawStyle drawStyle)
        {
            Rectangle rect = item.GetElectrodeBounds(SizeFactor);
            DrawUIDItem_(g, item, rect, color, drawStyle);
        }

        /// <summary>
        /// The compositing and smoothing modes set here remain on the Graphics after return, and
        /// later drawing on the same Graphics inherits them.
        /// </summary>
        protected void DrawUIDItem_(Graphics g, UIDItem item, Rectangle rect, Color color, ElectrodeDrawStyle drawStyle)
        {
            switch (drawStyle)
            {
                case ElectrodeDrawStyle.Purge:
                    {
                        // SourceCopy with a transparent colour erases the shape's pixels instead
                        // of blending over them.
                        g.CompositingMode = CompositingMode.SourceCopy;
                        Color bg = Color.Transparent;
                        DrawElectrodeShape(g, item, rect, bg, true);
                        break;
                    }
                case ElectrodeDrawStyle.Clear:
                    {
                        g.CompositingMode = CompositingMode.SourceOver;
                        DrawElectrodeShape(g, item, rect, color, true);
                        break;
                    }
                case ElectrodeDrawStyle.Outline:
                    {
                        g.CompositingMode = CompositingMode.SourceOver;
                        DrawElectrodeShape(g, item, rect, color, false);
                        break;
                    }
                case ElectrodeDrawStyle.Glow:
                    {
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        g.CompositingMode = CompositingMode.SourceOver;
                        if (item.Shape == ElectrodeShape.Square)
                        {
                            using (SolidBrush sb = new SolidBrush(color))
                            {
                                g.FillRectangle(sb, rect);
                            }
                        }
                        else
                        {
                            using (SolidBrush sb = new SolidBrush(color))
                            {
                                g.FillEllipse(sb, rect);
                            }
                        }
                        break;
                    }
                case ElectrodeDrawStyle.Cap:
                    {
                        // The base shape uses whatever compositing mode the Graphics currently
                        // has, and only the highlights below are forced to SourceOver.
                        DrawElectrodeShape(g, item, rect, color, true);
                        g.CompositingMode = CompositingMode.SourceOver;
                        switch (item.Shape)
                        {
                            case ElectrodeShape.Circle:
                                {
                                    float bevel = 1.1f;
                                    // Before the highlights are drawn, the cap colour is blended
                                    // toward white by GetDissolveColor with strength 15.
                                    color = Color.FromArgb((int)GraphicUtility.GetDissolveColor((uint)color.ToArgb(), (uint)Color.White.ToArgb(), 15, false));
                                    Color fillcolor = Color.FromArgb(80, color);

                                    using (SolidBrush sb = new SolidBrush(fillcolor))
                                    {
                                        float dB = 3.7f;
                                        // Upper highlight: inset 3.7 px at each side and 1.1 px
                                        // from the top, 38 % of the height, at alpha 80.
                                        RectangleF rr = new RectangleF(rect.Left + dB, rect.Top + bevel, rect.Width - dB * 2, rect.Height * 0.38f);
                                        g.FillEllipse(sb, rr);
                                    }
                                    Color fillcolor2 = Color.FromArgb(96, color);
                                    using (SolidBrush sb2 = new SolidBrush(fillcolor2))
                                    {
                                        float p_x = 6;
                                        // A narrower second highlight: inset 6 px at each side, 20
                                        // % of the height, at alpha 96.
                                        RectangleF rr = new RectangleF(rect.Left + p_x, rect.Top + bevel * 1.56f, rect.Width - p_x * 2, rect.Height * 0.2f);
                                        g.FillEllipse(sb2, rr);
                                    }
                                    Color fillcolor3 = Color.FromArgb(24, Color.White);
                                    using (SolidBrush sb3 = new SolidBrush(fillcolor3))
                                    {
                                        float p_x = 3;
                                        // A faint white reflection across the lower part, from 70
                                        // % of the height, at alpha 24.
                                        RectangleF rr2 = new RectangleF(rect.Left + p_x, rect.Top + rect.Height * 0.7f, rect.Width - p_x * 2, rect.Height * 0.2f);
                                        g.FillEllipse(sb3, rr2);
                                    }
                                    break;
                                }
                            default:
                                {
                                    float bevel = 1.1f;
                                    color = Color.FromArgb((int)GraphicUtility.GetDissolveColor((uint)color.ToArgb(), (uint)Color.White.ToArgb(), 15, false));
                                    Color fillcolor = Color.FromArgb(64, color);
                                    using (SolidBrush sb = new SolidBrush(fillcolor))
                                    {
                                        float dB = 3.7f;
                                        RectangleF rr = new RectangleF(rect.Left + dB - 1, rect.Top + bevel, rect.Width - dB * 2 + 2, rect.Height * 0.42f);
                                        g.FillRectangle(sb, rr);
                                    }
                                    // The colour is blended toward white a second time, so the
                                    // thin top band of a square cap is lighter than the band under
                                    // it.
                                    color = Color.FromArgb((int)GraphicUtility.GetDissolveColor((uint)color.ToArgb(), (uint)Color.White.ToArgb(), 15, false));
                                    Color fillcolor2 = Color.FromArgb(96, color);
                                    using (SolidBrush sb2 = new SolidBrush(fillcolor2))
                                    {
                                        float dB = 3.7f;
                                        RectangleF rr = new RectangleF(rect.Left + dB - 1, rect.Top + bevel, rect.Width - dB * 2 + 2, rect.Height * 0.1f);
                                        g.FillRectangle(sb2, rr);
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                case ElectrodeDrawStyle.Pimp:
                    {
                        // Pimp style shrinks the shape by width/25 per side, or width/8 outside
                        // full interaction. Example: width 48 shrinks by 1 px, or by 6 px.
                        int odd = rect.Width / 25;
                        if (InteractionLevel != HeadInteractionLevel.Full)
                        {
                            odd = rect.Width / 8;
                        }
                        rect.Inflate(-odd, -odd);
                        DrawElectrodeShape(g, item, rect, color, true);
                        break;
                    }
                case ElectrodeDrawStyle.SelectionHalo:
                    {
                        // The inner ring is a 4 px yellow line on the given rect at alpha 128. The
                        // outer ring below is a 2 px orange line.
                        Color inletcolor = Color.FromArgb(128, Color.Yellow);
                        g.CompositingMode = CompositingMode.SourceOver;
                        if (item.Shape == ElectrodeShape.Square)
                        {
                            using (Pen p = new Pen(inletcolor, 4))
                            {
                                g.DrawRectangle(p, rect);
                            }
                        }
                        else
                        {
                            using (Pen p = new Pen(inletcolor, 4))
                            {
                                g.DrawEllipse(p, rect);
                            }
                        }

                        inletcolor = Color.FromArgb(128, Color.Orange);
                        g.CompositingMode = CompositingMode.SourceOver;
                        // The outer halo ring uses fixed bounds factor 1.5708, whatever the passed
                        // rect.
                        rect = item.GetElectrodeBounds(1.5708f);
                        if (item.Shape == ElectrodeShape.Square)
                        {
                            using (Pen p = new Pen(inletcolor, 2))
                            {
                                g.DrawRectangle(p, rect);
                            }
                        }
                        else
                        {
                            using (Pen p = new Pen(inletcolor, 2))
                            {
                                g.DrawEllipse(p, rect);
                            }
                        }
                        break;
                    }
                case ElectrodeDrawStyle.EditHighlight:
                    {
                        g.CompositingMode = CompositingMode.SourceOver;
                        // Filled with the highlight colour in SourceOver, so translucent highlight
                        // colours let the electrode show through.
                        DrawElectrodeShape(g, item, rect, color, true);
                        break;
                    }
                case ElectrodeDrawStyle.Cross:
                    {
                        g.CompositingMode = CompositingMode.SourceOver;
                        // Two 5 px diagonals across the rect, corner to corner.
                        using (Pen p = new Pen(color, 5))
                        {
                            g.DrawLine(p, rect.Left, rect.Top, rect.Right, rect.Bottom);
                            g.DrawLine(p, rect.Left, rect.Bottom, rect.Right, rect.Top);
                        }
                        break;
                    }
                case ElectrodeDrawStyle.Special:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Draws on the connections layer. Ends are looked up among the visible items, so a
        /// connection whose end was not placed loses its line, while its other end can still get a
        /// cap.
        /// </summary>
        private void DrawConnections(IEnumerable<ConnectionDescription> connections, ElectrodeDrawStyle style)
        {
            // Groups are sorted false before true, so selected connections are drawn last and end
            // up on top.
            var grp = connections.OrderBy(x => x.Selected).GroupBy(x => x.Selected);
            HeadControlLayer layer = GetLayer_(HeadControlLayerType.ConnectionsAndElectrodes);
            if (layer != null)
            {
                Bitmap b = layer.Bmp;
                if (b != null)
                {
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        // Ends that receive caps, in first-seen order, with no duplicates. The
                        // second list collects selected ends for halos.
                        List<UIDItem> selConnFirstList = new List<UIDItem>();
                        List<UIDItem> selConnAllList = new List<UIDItem>();

                        foreach (var grouping in grp)
                        {
                            // Within a group, lower ranks are drawn first, so invalid connections
                            // end up over valid ones.
                            var items = grouping.OrderBy(x => ValidToOrder(x));
                            foreach (ConnectionDescription pcconn in items)
                            {

                                // An end missing from the visible list yields null, and the checks
                                // below then skip it.
                                UIDItem item0 = GetVisibleUIDItem(pcconn.ActiveUID);
                                UIDItem item1 = GetVisibleUIDItem(pcconn.PassiveUID);

                                Color linecolor = Color.Blue;
                                Color linecolor2 = Color.DarkCyan;

                                g.SmoothingMode = SmoothingMode.HighQuality;


                                float x0 = 0, y0 = 0;
                                bool connPoint0Set = false;
                                if (item0 != null && item0.Coords != null)
                                {
                                    x0 = item0.Coords.X;
                                    y0 = item0.Coords.Y;
                                    connPoint0Set = true;
                                    // ConnectionDrawMode is used as bit flags. Bit 1 draws active
                                    // caps, bit 2 passive caps, bit 16 lines.
                                    if (((byte)ConnectionDrawMode & 1) > 0)
                                    {
                                        if (!selConnFirstList.Contains(item0))
                                        {
                                            selConnFirstList.Add(item0);
                                        }
                                    }
                                    if (ActiveMode == HeadActiveMode.Connections)
                                    {
                                        if (pcconn.Selected)
                                        {
                                            if (!selConnAllList.Contains(item0))
                                            {
                                                selConnAllList.Add(item0);
                                            }
                                        }
                                    }

                                }
                                float x1 = 0, y1 = 0;
                                bool connPoint1Set = false;
                                if (item1 != null && item1.Coords != null)
                                {
                                    x1 = item1.Coords.X;
                                    y1 = item1.Coords.Y;
                                    connPoint1Set = true;

                                    if (((byte)ConnectionDrawMode & 2) > 0)
                                    {
                                        if (!selConnFirstList.Contains(item1))
                                        {
                                            selConnFirstList.Add(item1);
                                        }
                                        // Passive ends join the selection only when passive caps
                                        // are drawn. Active ends join only in Connections mode.
                                        if (pcconn.Selected)
                                        {
                                            if (!selConnAllList.Contains(item1))
                                            {
                                                selConnAllList.Add(item1);
                                            }
                                        }
                                    }
                                }
                                if (ActiveMode == HeadActiveMode.Electrodes)
                                {
                                    if (item0 != null)
                                    {
                                        // Tag is overwritten for each connection of an item. An
                                        // item on several connections keeps the cap mode of the
                                        // last one drawn: a selected one if any, otherwise the one
                                        // with the highest rank.
                                        item0.Tag = (int)pcconn.ActiveCapMode;
                                    }
                                    if (item1 != null)
                                    {
                                        // Tag carries the cap mode into the cap loop below. Every
                                        // item in selConnFirstList got a Tag in the current mode
                                        // before it is cast back.
                                        item1.Tag = (int)pcconn.PassiveCapMode;
                                    }
                                }
                                else if (ActiveMode == HeadActiveMode.Connections)
                                {
                                    if (item0 != null)
                                    {
                                        item0.Tag = (int)pcconn.ActiveCapMode;
                                    }
                                    if (item1 != null)
                                    {
                                        item1.Tag = (int)pcconn.PassiveCapMode;
                                    }
                                }

                                // A line needs both ends placed. A connection with one placed end
                                // contributes at most a cap.
                                if (connPoint0Set && connPoint1Set)
                                {
                                    // Lines are skipped when either end is switchable.
                                    if (!item0.Switchable && !item1.Switchable)
                                    {
                                        if (((byte)ConnectionDrawMode & 16) > 0)
                                        {
                                            bool selected = pcconn.Selected;
                                            ConnectionCapMode lineMode = ConnectionCapMode.Invalid;
                                            // Line colour follows validity first, and the
                                            // interaction level then overrides it.
                                            if (pcconn.LineValid)
                                            {
                                                lineMode = ConnectionCapMode.Valid;
                                            }
                                            if (InteractionLevel == HeadInteractionLevel.Service)
                                            {
                                                lineMode = ConnectionCapMode.Service;
                                            }
                                            else if (InteractionLevel == HeadInteractionLevel.None)
                                            {
                                                lineMode = ConnectionCapMode.Disabled;
                                            }
                                            // A disabled connection is always grey, even after the
                                            // level and validity checks.
                                            if (!pcconn.Enabled)
                                            {
                                                lineMode = ConnectionCapMode.Disabled;
                                            }
                                            if (selected)
                                            {
                                                // A selected line is drawn as a yellow 4 px line
                                                // with a 2 px orange core.
                                                int thick = 4;
                                                using (Pen p = new Pen(Color.Yellow, thick))
                                                {
                                                    g.DrawLine(p, new PointF(x0, y0), new PointF(x1, y1));
                                                }
                                                using (Pen p = new Pen(Color.Orange, 2))
                                                {
                                                    g.DrawLine(p, new PointF(x0, y0), new PointF(x1, y1));
                                                }
                                            }
                                            else
                                            {
                                                // An unselected line is a 1 px line whose colour
                                                // comes from its final state.
                                                Color linecol = GetConnectionColor(lineMode);
                                                using (Pen p = new Pen(linecol, 1f))
                                                {
                                                    g.DrawLine(p, new PointF(x0, y0), new PointF(x1, y1));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Caps are drawn after all lines so they cover the line ends.
                        foreach (UIDItem item in selConnFirstList)
                        {
                            // The cap state starts as the connection state stored in Tag and is
                            // then adjusted by mode and level.
                            ConnectionCapMode lineMode = (ConnectionCapMode)item.Tag;
                            if (ActiveMode == HeadActiveMode.Electrodes)
                            {
                                if (InteractionLevel == HeadInteractionLevel.Service)
                                {
                                    lineMode = ConnectionCapMode.Service;
                                }
                                else if (InteractionLevel == HeadInteractionLevel.None)
                                {
                                    lineMode = ConnectionCapMode.Disabled;
                                }

                                // In Electrodes mode an excluded outlet overrides even the Service
                                // and None levels.
                                if (item.OutletMode == ElectrodeOutLetMode.Excluded)
                                {
                                    lineMode = ConnectionCapMode.Excluded;
                                }
                            }
                            else if (ActiveMode == HeadActiveMode.Connections)
                            {
                                // In Connections mode, unregistered is applied first, and Service
                                // or None then override it.
                                if (item.OutletMode == ElectrodeOutLetMode.Unregistered)
                                {
                                    lineMode = ConnectionCapMode.Unregistered;
                                }

                                if (InteractionLevel == HeadInteractionLevel.Service)
                                {
                                    lineMode = ConnectionCapMode.Service;
                                }
                                else if (InteractionLevel == HeadInteractionLevel.None)
                                {
                                    lineMode = ConnectionCapMode.Disabled;
                                }
                            }

                            Color linecolor = GetCapColor(lineMode);
                            // Caps are drawn at 1.232 times the electrode bounds in the style
                            // chosen by Render.
                            DrawUIDItem_(g, item, linecolor, 1.232f, style); 
                        }
                        // Halos are drawn last so they stay visible over the caps.
                        if(SelectEnabled)
                        {
                            foreach (UIDItem item in selConnAllList)
                            {
                                Color linecolor = Color.Red;
                                DrawUIDItem_(g, item, linecolor, 1.5708f, ElectrodeDrawStyle.SelectionHalo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The default fill reaches 2.618 times the electrode. A mode not listed keeps the
        /// transparent colour and draws nothing visible.
        /// </summary>
        private void DrawHighlight_(Graphics g, UIDItem item, ElectrodeEditHighlightMode mode)
        {
            float fChancing = 2.618f;
            Color color = Color.Transparent;
            ElectrodeDrawStyle eds = ElectrodeDrawStyle.EditHighlight;
            switch (mode)
            {
                case ElectrodeEditHighlightMode.SourceValid:
                    color = EditHighlightSourceValidColor;
                    break;
                case ElectrodeEditHighlightMode.SourceInvalid:
                    color = EditHighlightSourceInvalidColor;
                    break;
                case ElectrodeEditHighlightMode.DestinationValid:
                    color = EditHighlightDestinationValidColor;
                    break;
                case ElectrodeEditHighlightMode.DestinationInvalid:
                    color = EditHighlightDestinationInvalidColor;
                    // An invalid destination is shown as a smaller red cross instead of a fill.
                    fChancing = 2.233f;
                    eds = ElectrodeDrawStyle.Cross;
                    break;
            }

            DrawUIDItem_(g, item, color, fChancing, eds);
        }

        /// <summary>
        /// Draws into the named layer without clearing it and without recomposing, so the caller
        /// must call Redraw. The default layer lists contain no ElectrodeHighlight layer, so that
        /// type draws only with a custom list.
        /// </summary>
        public void DrawEditElectrodeHighlight(HeadControlLayerType layerType, UID uid, ElectrodeEditHighlightMode mode)
        {
            // UID.NONE means no target, so nothing is drawn.
            if(uid == UID.NONE)
            {
                return;
            }

            Bitmap b = GetLayerBitmap_(layerType);
            if (b != null)
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    UIDItem item = GetVisibleUIDItem(uid);
                    if (item != null)
                    {
                        DrawHighlight_(g, item, mode);
                    }
                }
            }
        }

        /// <summary>
        /// The highlight is centred on pt1 instead of the item's own position, which lets it follow
        /// the pointer. Its colour is always the valid destination colour.
        /// </summary>
        public void DrawEditElectrodeHighlight(UID uid, Point pt1, ElectrodeEditHighlightMode mode)
        {
            HeadControlLayer layer = GetLayer_(HeadControlLayerType.DynamicLines);
            if (layer != null)
            {
                Bitmap b = layer.Bmp;
                if (b != null)
                {
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        // The whole dynamic layer is wiped each call, so only the latest highlight
                        // shows.
                        g.Clear(Color.Transparent);
                        UIDItem item = GetVisibleUIDItem(uid);
                        if (item != null)
                        {
                            const float fChanging = 2.618f;
                            Rectangle r = item.GetElectrodeBounds(pt1.X, pt1.Y, fChanging);
                            Color color = EditHighlightDestinationValidColor;

                            DrawUIDItem_(g, item, r, color, ElectrodeDrawStyle.EditHighlight);
                        }
                    }
                    // The dynamic layer is shown as the picture box Image, above the combined
                    // BackgroundImage, so no recombine is needed.
                    SetActiveBitmap(b, false);
                }
            }

        }

        /// <summary>
        /// Just draw line from pt1 to pt2.
        /// </summary>
        public void DrawDynamicEditingLine(Point pt1, Point pt2, ElectrodeEditHighlightMode mode)
        {
            HeadControlLayer layer = GetLayer_(HeadControlLayerType.DynamicLines);
            if (layer != null)
            {
                Bitmap b = layer.Bmp;
                if (b != null)
                {
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        // SourceCopy makes the clear write transparent pixels instead of blending.
                        g.CompositingMode = CompositingMode.SourceCopy;
                        // ClearLayer opens its own Graphics on the same bitmap and wipes it before
                        // this Graphics draws.
                        ClearLayer(layer, true);
                        using (Pen p = new Pen(LineEditingColor))
                        {
                            g.DrawLine(p, pt1, pt2);
                        }
                        UID uid = ActiveUID;
                        UIDItem item = GetVisibleUIDItem(uid);
                        if (item != null)
                        {
                            // The highlight is drawn after the line, so it covers the line end at
                            // the active item.
                            DrawHighlight_(g, item, mode);
                        }
                    }
                    SetActiveBitmap(b, false);
                }
            }
        }

        /// <summary>
        /// Just draw line from point and then to each point of points.
        /// </summary>
        public void DrawDynamicEditingLines(Point point, IEnumerable<Point> points, ElectrodeEditHighlightMode mode)
        {
            // A null point list leaves the layer unchanged. An empty list clears it and draws only
            // the highlight.
            if (points == null)
            {
                return;
            }
            HeadControlLayer layer = GetLayer_(HeadControlLayerType.DynamicLines);
            if (layer != null)
            {
                Bitmap b = layer.Bmp;
                if (b != null)
                {
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        g.CompositingMode = CompositingMode.SourceCopy;
                        ClearLayer(layer, true);
                        using (Pen p = new Pen(LineEditingColor))
                        {
                            foreach (Point pt in points)
                            {
                                // Every line starts at the same origin, fanning out to each target
                                // point.
                                g.DrawLine(p, point, pt);
                            }
                        }
                        UID uid = ActiveUID;
                        UIDItem item = GetVisibleUIDItem(uid);
                        if (item != null)
                        {
                            DrawHighlight_(g, item, mode);
                        }

                    }
                    SetActiveBitmap(b, false);

                }
            }
        }

        /// <summary>
        /// The cleared layer is assigned as the Image again, so the picture box shows the empty
        /// overlay instead of the last lines.
        /// </summary>
        public void ClearDynamicEditingLinesLayer_()
        {
            HeadControlLayer layer = GetLayer_(HeadControlLayerType.DynamicLines);
            if (layer != null)
            {
                Bitmap b = layer.Bmp;
                if (b != null)
                {
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        ClearLayer(layer, true);
                    }
                    // No synchronous refresh is requested, so the cleared overlay appears on the
                    // picture box's next paint.
                    SetActiveBitmap(b, false);
                }
            }
        }

        /// <summary>
        /// Only clears the bitmap. Nothing is recomposed until the next Redraw.
        /// </summary>
        public void ClearEditHighlightLayer_()
        {
            HeadControlLayer layer = GetLayer_(HeadControlLayerType.ElectrodeHighlight);
            ClearLayer(layer, true);
        }

        #endregion

        #region Other drawing

        /// <summary>
        /// Handlers attach to the picture box, so event coordinates are in picture box space, as
        /// the hit tests expect.
        /// </summary>
        public event MouseEventHandler ExtMouseDown
        {
            // Subscribing here attaches the handler straight to the picture box's MouseDown event.
            add
            {
                pictureBoxHead.MouseDown += value;
            }

            remove
            {
                pictureBoxHead.MouseDown -= value;
            }
        }

        public event MouseEventHandler ExtMouseMove
        {
            add
            {
                pictureBoxHead.MouseMove += value;
            }

            remove
            {
                pictureBoxHead.MouseMove -= value;
            }
        }

        public event MouseEventHandler ExtMouseUp
        {
            add
            {
                pictureBoxHead.MouseUp += value;
            }

            remove
            {
                pictureBoxHead.MouseUp -= value;
            }
        }

        /// <summary>
        /// Draws a translucent yellow box from the item's centre down and to the right. The box is
        /// 10 % larger than the text measured with a 200 px wrap width, and the item must have
        /// coordinates.
        /// </summary>
        protected void DrawOverlayTooltip(Graphics g, UIDItem item, string Text)
        {
            g.CompositingMode = CompositingMode.SourceOver;
            g.SmoothingMode = SmoothingMode.HighSpeed;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            string status = Text;

            using (StringFormat sf = new StringFormat())
            {
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            // NoFontFallback keeps the tooltip in the electrode font even for glyphs the font
            // lacks.
            sf.FormatFlags = StringFormatFlags.NoFontFallback;

            using (Font f = new Font(ElectrodeLayout.Arrange.ElectrodeFontName, 10f))
            {
                SizeF size = g.MeasureString(status, f, 200);
                using (SolidBrush br = new SolidBrush(Color.FromArgb(128, Color.Yellow)))
                {
                    float x = item.Coords.X;
                    float y = item.Coords.Y;
                    Rectangle rr = new Rectangle((int)x, (int)y, (int)(size.Width * 1.1), (int)(size.Height * 1.1));
                    g.FillRectangle(br, rr);
                    using (SolidBrush br2 = new SolidBrush(Color.FromArgb(128, Color.Black)))
                    {
                        g.DrawString(status, f, br2, rr, sf);
                    }
                    using (Pen p2 = new Pen(Color.FromArgb(192, Color.Black)))
                    {
                        g.DrawRectangle(p2, rr);
                    }
                }
            }
            }
        }

        /// <summary>
        /// Squares draw fast without anti-aliasing, and circles draw with high-quality smoothing.
        /// Any other shape gets a red outline as a visible marker.
        /// </summary>
        protected void DrawElectrodeShape(Graphics g, UIDItem item, Rectangle rect, Color color, bool Filled)
        {
            if (item.Shape == ElectrodeShape.Square)
            {
                g.SmoothingMode = SmoothingMode.HighSpeed;
                if (Filled)
                {
                    using (SolidBrush br = new SolidBrush(color))
                    {
                        // The filled square starts one pixel in from the left and top edges.
                        g.FillRectangle(br, new Rectangle(rect.Left + 1, rect.Top + 1, rect.Width - 1, rect.Height - 1));
                    }
                }
                else
                {
                    using (Pen pen = new Pen(color))
                    {
                        g.DrawRectangle(pen, rect);
                    }
                }
            }
            else if (item.Shape == ElectrodeShape.Circle)
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                if (Filled)
                {
                    using (SolidBrush br = new SolidBrush(color))
                    {
                        g.FillEllipse(br, rect);
                    }
                }
                else
                {
                    using (Pen pen = new Pen(color))
                    {
                        g.DrawEllipse(pen, rect);
                    }
                }
            }
            else
            {
                using (Pen p = new Pen(Color.Red))
                {
                    g.DrawRectangle(p, rect);
                }
            }
        }

        protected void DrawElectrodeDeviceIndicator(Graphics g, UIDItem item)
        {
            // Indicator squares sit just outside the outlet ring, left for device 0 and right for
            // device 1.
            int d = (int)(item.ElectrodeSize * 1.54f);
            using (SolidBrush br = new SolidBrush(Color.Blue))
            {
                if (item.MasterDeviceIndex == 0)
                {
                    Rectangle r = new Rectangle((int)item.Coords.X - d - 2, (int)item.Coords.Y - 2, 3, 3);
                    g.FillRectangle(br, r);
                }
                else if (item.MasterDeviceIndex == 1)
                {
                    Rectangle r = new Rectangle((int)item.Coords.X + d, (int)item.Coords.Y - 2, 3, 3);
                    g.FillRectangle(br, r);
                }
            }
        }

        /// <summary>
        /// The name is always drawn through DrawText. The polarity signs are added only in
        /// impedance mode, on vertically doubled bio sections.
        /// </summary>
        private void DrawElectrodeName(Graphics g, Font font, StringFormat sf, UIDItem item, ElectrodeOutLetMode outletMode)
        {
            if(item.Section == null)
            {
                return;
            }

            float X = (float)item.Coords.X;
            float Y = (float)item.Coords.Y;
            Color textcolor = GetOutletTextColor(outletMode);
            DrawText(g, font, item, sf, X, Y, textcolor);
            if (ImpedanceMode)
            {
                if (item.Section.VerticallyDoubled)
                {
                    if (item.Section.SectionType == ElectrodeArrangeSectionType.BioBottomValid
                        || item.Section.SectionType == ElectrodeArrangeSectionType.BioCentralValid)
                    {
                        // A BION item is matched by its twin's id, so both members of a pair share
                        // one end position, and it draws the minus sign.
                        bool Polarity = true;
                        UID uid = item.uid;
                        if (UIDExtentions.IsBION(uid))
                        {
                            uid = UIDDefaultsEx.GetTwinUID(item.uid);
                            Polarity = false;
                        }

                        NameAlignMode align = NameAlignMode.None;
                        UID firstuid = item.Section.GetFirstUIDInList();
                        // Signs go only at the first and last item of a section. When both match,
                        // the right side wins.
                        if (firstuid == uid)
                        {
                            align = NameAlignMode.Left;
                        }
                        UID lastuid = item.Section.GetLastUIDInList();
                        if(lastuid == uid)
                        {
                            align = NameAlignMode.Right;
                        }

                        if(align != NameAlignMode.None)
                        {
                            // Width of "0" gives a one-character cell for the polarity sign.
                            SizeF size = g.MeasureString("0", font, 50, sf);
                            if(Polarity)
                            {
                                DrawText_(g, font, item, "+", sf, X, Y, size, textcolor, align);
                            }
                            else
                            {
                                DrawText_(g, font, item, "-", sf, X, Y, size, textcolor, align);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The label is positioned from the size measured during placement, not from the compact
        /// text it actually prints.
        /// </summary>
        private void DrawText(Graphics g, Font font, UIDItem item, StringFormat sf,
            float X, float Y, Color color)
        {
            string t = item.CompactText;
            if (String.IsNullOrWhiteSpace(t))
            {
                return;
            }
            SizeF size = item.TextSize;
            NameAlignMode na = item.NameAlign;
            HeadElectrodeLayoutRect hrect = ElectrodeLayout.GetLayoutRect(item.Section.SectionType);
            // A side-auto mode first tries its preferred side and switches to the fallback when
            // the text is wider than the rect's safe margin on that side.
            if (na == NameAlignMode.SideAuto_RightOrLeft)
            {
                na = NameAlignMode.Right;
                // A side-auto label flips when it would not fit in the safe margin of its rect.
                if (hrect.SafeRight < size.Width)
                {
                    na = NameAlignMode.Left;
                }
            }
            else if (na == NameAlignMode.SideAuto_LeftOrRight)
            {
                na = NameAlignMode.Left;
                if (hrect.SafeLeft < size.Width)
                {
                    na = NameAlignMode.Right;
                }
            }

            // This chain is separate from the one above, so a mode already resolved to Right or
            // Left passes through unchanged.
            if (na == NameAlignMode.SideAuto_RightOrLower)
            {
                na = NameAlignMode.Right;
                if (hrect.SafeRight < size.Width)
                {
                    na = NameAlignMode.Lower;
                }
            }
            else if (na == NameAlignMode.SideAuto_LeftOrLower)
            {
                na = NameAlignMode.Left;
                if (hrect.SafeLeft < size.Width)
                {
                    na = NameAlignMode.Lower;
                }
            }
            else if (na == NameAlignMode.SideAutoChecker1)
            {
                // The checker modes alternate sides by id parity to avoid clashes between
                // neighbours.
                if (((int)item.uid % 2) == 1)
                {
                    na = NameAlignMode.Left;
                }
                else
                {
                    na = NameAlignMode.Right;
                }
            }
            else if (na == NameAlignMode.SideAutoChecker2)
            {
                if (((int)item.uid % 2) == 1)
                {
                    na = NameAlignMode.Right;
                }
                else
                {
                    na = NameAlignMode.Left;
                }
            }
            DrawText_(g, font, item, t, sf, X, Y, size, color, na);
        }

        private void DrawText_(Graphics g, Font font, UIDItem item, string Text, StringFormat sf,
            float X, float Y, 
            SizeF textsize, 
            Color color,
            NameAlignMode align)
        {
            // Distances are multiples of the electrode size, so labels keep their spacing at any
            // scale.
            float ElectrodeSize = item.ElectrodeSize;
            // Example: ElectrodeSize 10 gives a gap of about 14.2 px above or below, and 18.8
            // (simple) or 21.6 (complex) px to the side.
            float gnd_space = ElectrodeSize * 1.54f * 0.92f;
            float naspace = 0;
            if (item.Section.SectionType.IsComplex())
            {
                naspace = ElectrodeSize * 1.54f * 1.4f;
            }
            else
            {
                naspace = ElectrodeSize * 1.54f * 1.22f;
            }

            // By default the text is centred on X. Example: X 200 with a 40 px wide text starts at
            // 180.
            float tL = X - textsize.Width / 2;
            float tT = 0;

            switch (align)
            {
                case NameAlignMode.Lower:
                    {
                        if (item.Section.VerticallyDoubled)
                        {
                            // The line distance is the section's YDist scaled to pixels.
                            float lineY = ElectrodeLayout.YScale * (item.Section.YDist);
                            // The label is centred between the electrode and the twin row below
                            // it. 0.4312 is the same offset used when placing twins.
                            float smallLowerY = Y  + 0.4312f * lineY;
                            // Example: Y 100 with lineY 50 gives a lower row at 121.56 and a
                            // midpoint of 110.78. A 12 px text then starts at 104.78.
                            float mB = (Y + smallLowerY) / 2;
                            tT = mB - textsize.Height / 2;
                        }
                        else
                        {
                            tT = Y + gnd_space;
                        }
                        break;
                    }
                case NameAlignMode.Left:
                      {
                          // The text's right edge ends naspace pixels left of the centre, and its
                          // vertical centre is level with the electrode.
                          tL = X - textsize.Width - naspace;
                          tT = Y - textsize.Height / 2;
                          // The StringFormat is shared, and its alignment is changed here for
                          // later calls too.
                          sf.Alignment = StringAlignment.Far;
                          break;
                      }
                case NameAlignMode.Right:
                    {
                        tT = Y - textsize.Height / 2;
                        // The text starts one pixel beyond naspace to the right of the centre.
                        tL = X + naspace + 1;
                        sf.Alignment = StringAlignment.Near;
                        break;
                    }
                case NameAlignMode.Upper:
                default:
                    {
                        // The text's bottom edge sits gnd_space above the centre.
                        tT = Y - gnd_space - textsize.Height;
                        break;
                    }
            }

            // Rounding the edges down and the sizes up makes the rectangle fully cover the
            // measured text.
            int intLeft = CommonProc.FloorDown(tL);
            int intTop = CommonProc.FloorDown(tT);
            Rectangle rect = new Rectangle(intLeft, intTop, CommonProc.CeilUp(textsize.Width), CommonProc.CeilUp(textsize.Height));
            // Labels are clamped into the control width. The left clamp runs last and wins when
            // text is wider than the control.
            if (rect.Right > Width)
            {
                // Example: Width 300 with a 50 px text ending at 320 moves it to start at 250.
                rect.X = (int)(Width - textsize.Width);
            }
            if (rect.Left < 0)
            {
                rect.X = 0;
            }
            using (Brush br = new SolidBrush(color))
            {
                g.DrawString(Text, font, br, rect, sf);
                if (DrawNameFrames)
                {
                    g.DrawRectangle(Pens.Red, rect);
                    if (DebugDrawRectCrosses)
                    {
                        g.DrawLine(Pens.Red, rect.Left, rect.Top, rect.Right, rect.Bottom);
                        g.DrawLine(Pens.Red, rect.Left, rect.Bottom, rect.Right, rect.Top);
                    }
                }
            }
        }

        #region Sizes and Coordinates
        /// <summary>
        /// Turns rect fractions into pixels from the rect's top-left using the layout scales.
        /// Example: Left 20, XScale 300 and pLeft 0.5 give X 170. The item's Coords must already
        /// exist.
        /// </summary>
        private bool SetCoordinates(HeadElectrodeLayoutRect rect, UIDItem item, float pLeft, float pTop)
        {

            if (rect == null)
            {
                return false;
            }
            float rL = rect.Left;
            float rT = rect.Top;

            item.Coords.X = rL + ElectrodeLayout.XScale * pLeft;
            item.Coords.Y = rT + ElectrodeLayout.YScale * pTop;

            return true;
        }

        /// <summary>
        /// Example: YScale 300 and YDist 0.1 give a unit of 30 px. A pyOff of 0.41 then puts the
        /// item 12.3 px below its twin.
        /// </summary>
        private bool CalculateCoordinatesEx(ElectrodeArrangeSection section, UIDItem item, UIDItem item2, float pxOff, float pyOff)
        {
            float unit_Y = ElectrodeLayout.YScale * section.YDist;
            // YDist of flexible sections is already in pixels and is not scaled.
            if (section.SectionType.IsFlexible())
            {
                unit_Y = section.YDist;
            }

            item.Coords.X = 0 + item2.Coords.X;
            // The twin sits at the same X, pyOff units of YDist below.
            item.Coords.Y = item2.Coords.Y + pyOff * unit_Y;

            return true;
        }

        /// <summary>
        /// Sets X by horizontal alignment and count mode, then Y by vertical alignment. It returns
        /// false only for a missing rect or empty location indices. A flexible section in another
        /// arrange mode, or an unlisted vertical mode, leaves that coordinate unchanged.
        /// </summary>
        private bool CalculateCoordinatesEx(ElectrodeArrangeSection section, UIDItem item, NameAlignMode nameMode)
        {
            HeadElectrodeLayoutRect rect = ElectrodeLayout.GetLayoutRect(section.SectionType);
            if (rect == null)
            {
                return false;
            }

            ArrangeLocationIndices LocInd = section.GetLocationIndices(item.uid);
            if (LocInd.IsEmpty)
            {
                return false;
            }

            float centerX = HeadCenterX;
            float centerY = HeadCenterY;

            // The outlet bounds at factor 1.54 provide the offsets used below for label room.
            Rectangle size = item.GetElectrodeBounds(1.54f);

            // The head centre is the horizontal default. Only CenterOwnRect and Near switch to the
            // section's own rect.
            if (section.HorizontalAlign == ArrangeAlignMode.CenterOwnRect)
            {
                centerX = rect.Left + rect.Width / 2;
            }
            else if (section.HorizontalAlign == ArrangeAlignMode.Near)
            {
                centerX = rect.Left;
            }
            
            if (section.SectionType.IsFlexible())
            {
                if (section.ArrangeMode == ElectrodeArrangeMode.InListFlexibleColCount_)
                {
                    float addWidth = 0;
                    if(section.NameMode == NameAlignMode.Right)
                    {
                        ElectrodeArrangeSection.ArrangeLine line = section.GetLine(item.uid);
                        if (line != null)
                        {
                            // Flexible lines grow item by item. IncreasingWidth holds the running
                            // width, so items must arrive in line order.
                            item.Coords.X = centerX + line.IncreasingWidth +
                                size.Width;

                            addWidth = section.GetXDistForFlexible(item, section.NameMode);
                            line.IncreasingWidth += addWidth;
                        }

                    }
                    else if(section.NameMode == NameAlignMode.Lower)
                    {
                        ElectrodeArrangeSection.ArrangeLine line = section.GetLine(item.uid);
                        if (line != null)
                        {
                            addWidth = section.GetXDistForFlexible(item, section.NameMode);

                            // Example: a running width of 60 and an addWidth of 40 centre the item
                            // at centerX + 80, and the next item starts from 100.
                            item.Coords.X = centerX + line.IncreasingWidth + 
                                 addWidth/2;
                            line.IncreasingWidth += addWidth;
                        }

                    }
                }
            }
            else
            {
                // The section's XDist is scaled to pixels for the fixed-grid arrangement.
                float unit_X = ElectrodeLayout.XScale * (section.XDist);
                if (section.CountAlign == ElectrodeCountAlignMode.GridCount)
                {
                    if (!section.HorizontallyMirrored)
                    {
                        // Grid positions are centred on centerX. Example: count 5, index 0 gives
                        // -2 units, index 4 gives +2.
                        item.Coords.X = centerX + unit_X * (LocInd.X - (section.CommonGridCount - 1) / 2f);
                    }
                    else
                    {
                        // The mirrored grid counts from the other side. Example: count 5 with
                        // index 0 gives +2 units.
                        item.Coords.X = centerX + unit_X * ((section.CommonGridCount - 1) / 2f - LocInd.X);
                    }
                }
                else
                {
                    int temp_count = section.TotalCount;
                    // Centring uses the real count capped at the grid size, so short rows are
                    // centred on their own length.
                    if (temp_count > section.CommonGridCount)
                    {
                        temp_count = section.CommonGridCount;
                    }

                    // Example: 3 items on a grid of 5 give a count of 3, so index 0 sits one unit
                    // left of the centre.
                    item.Coords.X = centerX + unit_X * (LocInd.X - (temp_count - 1) / 2f);
                }
            }

            float unit_Y = ElectrodeLayout.YScale * section.YDist;
            if (section.SectionType.IsFlexible())
            {
                unit_Y = section.YDist;
            }
            // The head centre stays the vertical default when no alignment branch below matches.
            if (section.VerticalAlign == ArrangeAlignMode.CenterOwnRect)
            {
                centerY = rect.Top + rect.Height / 2;
            }
            else if (section.VerticalAlign == ArrangeAlignMode.Far)
            {
                centerY = rect.Top + rect.Height;
            }
            else if (section.VerticalAlign == ArrangeAlignMode.Near)
            {
                centerY = rect.Top;
            }

            if (section.VerticalAlign == ArrangeAlignMode.Near )
            {
                    // Near stacks rows down from the rect top. Lower names push the row down by
                    // half the box height to leave room.
                    item.Coords.Y = centerY + unit_Y * LocInd.Y;
                if(section.NameMode == NameAlignMode.Lower)
                {
                    item.Coords.Y = item.Coords.Y + size.Height / 2;
                }
            }
            else if (section.VerticalAlign == ArrangeAlignMode.CenterOwnRect)
            {
                if (section.VerticallyDoubled)
                {
                    if (nameMode == NameAlignMode.Right)
                    {
                        // Doubled sections lift the row by a quarter unit to leave room for the
                        // second row below.
                        item.Coords.Y = centerY + unit_Y * (LocInd.Y - (section.OccupiedLinesCount - 1) / 2f) - unit_Y / 4;
                    }
                    else if (nameMode == NameAlignMode.Lower)
                    {
                        float sizeOdd = unit_Y * 0.1f;
                        // The lower-name variant of a doubled section lifts the row by only a
                        // tenth of a unit.
                        item.Coords.Y = centerY + unit_Y * (LocInd.Y - (section.OccupiedLinesCount - 1) / 2f) - sizeOdd;
                    }
                }
                else if (section.VerticallyMirrored)
                {
                    // Mirrored sections count rows from the bottom. Example: 3 lines with index 0
                    // gives +1 unit.
                    item.Coords.Y = centerY + unit_Y * ((section.OccupiedLinesCount - 1) / 2f - LocInd.Y);
                }
                else
                {

                    // Example: 3 occupied lines with index 0 gives one unit above the centre, and
                    // index 2 one unit below.
                    item.Coords.Y = centerY + unit_Y * (LocInd.Y - (section.OccupiedLinesCount - 1) / 2f);
                }

                if (section.VerticallyDoubled)
                {
                    if (section.NameMode == NameAlignMode.Lower)
                    {
                        // Lower names lift the row by 0.66 of the outlet box in doubled sections,
                        // and by 0.2 otherwise, so the label fits under it.
                        item.Coords.Y = item.Coords.Y - size.Height * 0.66f;
                    }
                }
                else
                {
                    if(section.NameMode == NameAlignMode.Lower)
                    {
                        item.Coords.Y = item.Coords.Y - size.Height * 0.2f;
                    }
                }
            }
            else if (section.VerticalAlign == ArrangeAlignMode.Far)
            {
                // Far stacks upward from the rect bottom with a half-unit margin. Example: unit 30
                // with index 1 gives the bottom minus 45.
                item.Coords.Y = centerY - unit_Y * LocInd.Y - unit_Y/2;
            }

            if (section.SectionType == ElectrodeArrangeSectionType.BioBottomValid
                || section.SectionType == ElectrodeArrangeSectionType.BioCentralValid)
            {
                // -1 marks an unset line position. Only the first bio item sets it.
                if(rect.AlingTop == -1)
                {
                    rect.AlingTop = item.Coords.Y;
                }
            }
            
            if (section.HorizontallyMirrored)
            {
                // Mirrored sections stagger items by a quarter unit: odd ids down, even ids up.
                int odd = (int)(item.uid);
                if ((odd % 2) == 1)
                {
                    item.Coords.Y += unit_Y / 4;
                }
                else
                {
                    item.Coords.Y -= unit_Y / 4;
                }
            }

            return true;
        }



        /// <summary>
        /// Virtual hook called on every resize. The base does nothing, and the new size takes
        /// effect on the next Render because TryRebuild then sees a different picture box size.
        /// </summary>
        protected virtual void Resize_()
        {

        }
        #endregion

        /// <summary>
        /// Centres the measured text in the rect. Example: a 600x400 rect with 300x60 text draws at
        /// 150, 170.
        /// </summary>
        private void DrawBannerText(Graphics g, string Text, float Size, Color color, Rectangle rect)
        {
            using (Font f = new Font(ElectrodeLayout.Arrange.BannerFontName, Size))
            {
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
 
                SizeF size = g.MeasureString(Text, f);

                float l = (rect.Width - size.Width) / 2;
                float t = (rect.Height - size.Height) / 2;

                using (SolidBrush br = new SolidBrush(color))
                {
                    g.DrawString(Text, f, br, l, t);
                }
            }
        }

        /// <summary>
        /// A disabled control draws no grid. TryRebuild watches Enabled so the grid appears or
        /// disappears after a rebuild.
        /// </summary>
        private void DrawGrid(Graphics g, Rectangle rect)
        {
            if (!this.Enabled)
            {
                return;
            }

            const int cGridCount = 10;
            const int pGridCount = cGridCount + 1;

            // A 10-step grid, 18 degrees per step by default, giving 11 points per line. 10-10
            // mode takes theta from the default table.
            float stepSize = 180f / cGridCount;
            PointF[][] pts = new PointF[pGridCount][];
            for (int i_theta = 0; i_theta < pGridCount; i_theta++)
            {
                float theta = i_theta*stepSize;
                if (GridDrawMode == HeadGridDrawMode.SphereProjection10_10)
                {
                    theta = UIDDefaultsEx.GetDefaultThetaGrid(i_theta);
                }
                pts[i_theta] = new PointF[pGridCount];
                for (int i_phi = 0; i_phi < pGridCount; i_phi++)
                {
                    float phi = i_phi * stepSize;
                    // The even phi step computed above is replaced by the default table. A table
                    // value of -1 marks a missing point.
                    phi = UIDDefaultsEx.GetDefaultPhi(i_phi);

                    if (phi == (float)-1)
                    {
                        // A missing point is stored at -1, -1 in place of a projected position.
                        pts[i_theta][i_phi] = new PointF(-1, -1);
                    }
                    else
                    {
                        double x = 0;
                        double y = 0;
                        // Same projection radius and Y shift as the electrodes, so the grid
                        // matches their positions.
                        CoordinateTransformation.SphereToLambertProjection((double)HeadRCorrected, phi, theta, ref x, ref y);
                        x += HeadCenterX;
                        y += HeadCenterY + HeadYShift;

                        pts[i_theta][i_phi] = new PointF((float)x, (float)y);
                    }
                }
            }
            using (GraphicsPath drawPath = new GraphicsPath())
            using (Pen p = new Pen(Color.LightGray))
            {

                // The first and last theta rows are left out and only the inner rows are drawn.
                for (int i = 1; i < pGridCount - 1; i++)
                {
                    drawPath.Reset();
                    PointF ptPrev = pts[i][0];
                    for (int k = 1; k < pGridCount; k++)
                    {
                        drawPath.AddLine(ptPrev, pts[i][k]);
                        ptPrev = pts[i][k];
                    }
                    g.DrawPath(p, drawPath);
                }

                // Every phi column is drawn across all theta rows, unlike the rows loop above,
                // which leaves out the outer rows.
                for (int k = 0; k < pGridCount; k++)
                {
                    drawPath.Reset();
                    PointF ptPrev = pts[0][k];
                    for (int i = 1; i < pGridCount; i++)
                    {
                        drawPath.AddLine(ptPrev, pts[i][k]);
                        ptPrev = pts[i][k];
                    }
                    g.DrawPath(p, drawPath);
                }
            }
        }

        #endregion

        /// <summary>
        /// Lower ranks are drawn earlier in DrawConnections, so connections with invalid ends land
        /// on top.
        /// </summary>
        private int ValidToOrder(ConnectionDescription cd)
        {
            // Rank for draw order. 0 means both ends valid, 1 means only the passive end valid, 2
            // means only the active end valid, 3 means neither. For EMS passives, 0 if the active
            // end is valid, else 4.
            if (cd.PassiveUID != UID.EMS)
            {
                if (cd.ActiveCapMode == ConnectionCapMode.Valid && cd.PassiveCapMode == ConnectionCapMode.Valid)
                {
                    return 0;
                }
                else if (cd.ActiveCapMode != ConnectionCapMode.Valid && cd.PassiveCapMode == ConnectionCapMode.Valid)
                {
                    return 1;
                }
                else if (cd.ActiveCapMode == ConnectionCapMode.Valid && cd.PassiveCapMode != ConnectionCapMode.Valid)
                {
                    return 2;
                }
                else
                {
                    return 3;
                }
            }
            else
            {
                if (cd.ActiveCapMode == ConnectionCapMode.Valid)
                {
                    return 0;
                }

                return 4;
            }
        }

        #region Painting and Bitmaps
        /// <summary>
        /// Setting RefreshEnabled to false leaves repainting to the picture box itself instead of
        /// forcing a synchronous Refresh.
        /// </summary>
        private void SetActiveBitmap(Bitmap bmp, bool RefreshEnabled)
        {
            // Image is drawn over BackgroundImage (the shadow), which makes it the overlay slot.
            pictureBoxHead.Image = bmp;
            if (RefreshEnabled)
            {
                pictureBoxHead.Refresh();
            }
            
        }

        /// <summary>
        /// Called before bitmaps are resized in Rebuild, so the overlay slot never shows a bitmap
        /// of the old size.
        /// </summary>
        private void ResetActiveBitmap()
        {
            SetActiveBitmap(null, false);
        }
        #endregion

        /// <summary>
        /// Resizing only calls the hook. No rebuild or redraw starts here.
        /// </summary>
        private void HeadControl_Resize(object sender, EventArgs e)
        {
            Resize_();
        }

    }
}
