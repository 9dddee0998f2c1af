/*
 * Edits one ImpulseParameters object through a panel of galleries and up-down boxes for shape,
 * frequency, length, plateau, noise, gain, and rise and fall times. A caller fills the item lists
 * with PopulateGalleries, attaches and range-corrects the object with SetImpulseParameters, then
 * calls UpdateButtons to push its values into the controls. All update methods and handlers share
 * the UpdatingControls flag. While it is set, handlers return at once, so values written by code
 * never flow back into the object. A user edit is written straight into the held object, and
 * SettingsChanged is raised unless SuppressNotification is set. The rise and fall boxes convert
 * the two slope nodes' 0..1000 positions to units of Length and back.
 */
namespace Ralvidor.EEG9 {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using Elegant.Ui;
    using Ralvidor.CommonData.GallerySupport;
    using Ralvidor.Essentials.Audio;

    /// <summary>
    /// The control edits the object it was given rather than a copy, so a change made here is
    /// visible at once to every other holder of that object.
    /// </summary>
    public class SoundParamControl : UserControl {

        /// <summary>
        /// Listeners get no arguments. They read the edited values through GetImpulseParams, which
        /// returns the same object that was just changed.
        /// </summary>
        public delegate void OnSettingsChanged();
        /// <summary>
        /// Raised only from the control event handlers, after the new value has already been stored
        /// in the parameters.
        /// </summary>
        public event OnSettingsChanged SettingsChanged;

        /// <summary>
        /// Read only by UpdateVisibility. Changing it has no effect until UpdateVisibility is
        /// called again.
        /// </summary>
        public bool WholeGeneratorVisible = true;
        /// <summary>
        /// Read by UpdateButtons to enable the noise, rise, fall and gain controls. It takes effect
        /// on the next UpdateButtons call.
        /// </summary>
        public bool WholeEnvelopeEnabled = true;
        /// <summary>
        /// Applied in UpdateButtons only when the shape is not Test_Step. For that shape the
        /// gallery's enabled state is left as it was.
        /// </summary>
        public bool ShapeChangeEnabled = true;
        /// <summary>
        /// Combined with WholeEnvelopeEnabled, so noise can be edited only when both flags are
        /// true.
        /// </summary>
        public bool NoiseChangeEnabled = true;

        /// <summary>
        /// Length choices, in the order shown in the gallery. UpdateButtons replaces any stored
        /// Length that is not in this list with the first entry, 10.
        /// </summary>
        private int[] len = new int[] { 10, 20, 50, 100, 200, 250, 300, 400, 500, 750 };
        /// <summary>
        /// Frequency choices in Hz, per the label text. The highest, 10000, gives a plateau limit
        /// of 1000 / 10000 - 0.01 = 0.09.
        /// </summary>
        private int[] freq = new int[] { 125, 250, 500, 1000, 2000, 2500, 3000, 4000, 5000, 8000, 10000 };

        /// <summary>
        /// Index, 0 or 1, of the slope node that ends the rise. Only SetImpulseParameters sets it,
        /// so it and DecreaseIndex both stay 0 until a non-null object is given.
        /// </summary>
        private int IncreaseIndex;
        /// <summary>
        /// Index of the node that starts the fall. After a non-null SetImpulseParameters it always
        /// differs from IncreaseIndex.
        /// </summary>
        private int DecreaseIndex;

        // Для Combobox'а значений частоты тона
        private BindingList<GalleryValue<int>> FreqSelectorSource = new BindingList<GalleryValue<int>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };

        // Для Combobox'а значений формы тона
        private BindingList<GalleryValue<ImpulseType>> ShapeSelectorSource = new BindingList<GalleryValue<ImpulseType>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };

        // Для Combobox'а длительностей тона
        private BindingList<GalleryValue<int>> LenSelectorSource = new BindingList<GalleryValue<int>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };

        //=============================================================================================================

        private bool UpdatingControls = false;
        /// <summary>
        /// Handlers write into this object directly, so it must be non-null by the time the user
        /// can change a control.
        /// </summary>
        private ImpulseParameters impulse_params;
        /// <summary>
        /// When true, user edits still update the parameters, but SettingsChanged is not raised.
        /// </summary>
        private bool SuppressNotification = false;

        //=============================================================================================================

        public SoundParamControl() {
            // Must run first, because it creates every control that the lines below refer to.
            InitializeComponent();

            // The two slope boxes share one handler that tells them apart by sender. The gain,
            // plateau and gallery handlers are wired inside InitializeComponent instead.
            numeric_increase.ValueChanged += numeric_increase_decrease_ValueChanged;
            numeric_decrease.ValueChanged += numeric_increase_decrease_ValueChanged;
            numeric_noiseLevel.ValueChanged += numeric_noiseLevel_ValueChanged;

            // Because the galleries are bound to these lists, items added later in
            // PopulateGalleries appear in them. Each item's tooltip is read from its UserValue
            // property.
            galleryShape.DataSource = ShapeSelectorSource;
            galleryShape.ItemTooltipTextPropertyName = "UserValue";
            galleryFreq.DataSource = FreqSelectorSource;
            galleryFreq.ItemTooltipTextPropertyName = "UserValue";
            galleryLen.DataSource = LenSelectorSource;
            galleryLen.ItemTooltipTextPropertyName = "UserValue";
        }

        //=============================================================================================================

        public void CleanUp() {
            ShapeSelectorSource.CleanUp();
            FreqSelectorSource.CleanUp();
            LenSelectorSource.CleanUp();
        }

        /// <summary>
        /// Must run before UpdateButtons. Otherwise the lists are empty, and the cast of
        /// galleryFreq.SelectedItem there has no item to work on.
        /// </summary>
        public void PopulateGalleries() {
            try {
                // Adding items can raise SelectedItemChanged. The flag makes the handlers return
                // early, so the parameters are not written while the lists are being filled.
                UpdatingControls = true;

                // Items appear in the gallery in this order, and ImpulseType.None is offered as
                // silence. Test_Step is not among them, and UpdateButtons leaves the shape
                // controls alone for that shape.
                ShapeSelectorSource.Populate(() => {
                    ShapeSelectorSource.Add(new GalleryValue<ImpulseType>(ImpulseType.Metandr_Sine, Strings.SoundOptionsPage_Shapes_Value_Sine));
                    ShapeSelectorSource.Add(new GalleryValue<ImpulseType>(ImpulseType.Metandr_Rectangle, Strings.SoundOptionsPage_Shapes_Value_Rectangle));
                    ShapeSelectorSource.Add(new GalleryValue<ImpulseType>(ImpulseType.Metandr_Saw, Strings.SoundOptionsPage_Shapes_Value_Saw));
                    ShapeSelectorSource.Add(new GalleryValue<ImpulseType>(ImpulseType.Metandr_Triangle, Strings.SoundOptionsPage_Shapes_Value_Triangle));
                    ShapeSelectorSource.Add(new GalleryValue<ImpulseType>(ImpulseType.Metandr_Impulse, Strings.SoundOptionsPage_Shapes_Value_Impulse));
                    ShapeSelectorSource.Add(new GalleryValue<ImpulseType>(ImpulseType.None, Strings.SoundOptionsPage_Shapes_Value_Silence));
                });

                // Each frequency is shown as its plain number text, and the same applies to
                // lengths below.
                FreqSelectorSource.Populate(() => {
                    foreach (var i in freq) {
                        FreqSelectorSource.Add(new GalleryValue<int>(i, i.ToString()));
                    }
                });

                LenSelectorSource.Populate(() => {
                    foreach (var i in len) {
                        LenSelectorSource.Add(new GalleryValue<int>(i, i.ToString()));
                    }
                });
            }
            finally {
                // The finally block clears the flag even if filling throws, so the handlers are
                // not left muted.
                UpdatingControls = false;
            }
        }

        /// <summary>
        /// Sets the translated texts and tips, then calls ResizeControls.
        /// </summary>
        public void TuneView() {
            Localize();
            ResizeControls();
        }

        /// <summary>
        /// Each chained assignment gives a label and its input control the same screen tip text.
        /// </summary>
        private void Localize() {
            labelShape.Text = Strings.SoundOptionsPage_labelShape_Text;
            galleryShape.ScreenTip.Text = labelShape.ScreenTip.Text = Strings.SoundOptionsPage_labelShape_Tip;
            
            labelFreq.Text = Strings.SoundOptionsPage_labelFreq_Text;
            galleryFreq.ScreenTip.Text = labelFreq.ScreenTip.Text = Strings.SoundOptionsPage_labelFreq_Tip;
            
            labelTime.Text = Strings.SoundOptionsPage_labelTime_Text;
            galleryLen.ScreenTip.Text = labelTime.ScreenTip.Text = Strings.SoundOptionsPage_labelTime_Tip;
            
            labelNoiseLevel.Text = Strings.SoundOptionsPage_labelNoiseLevel_Text;
            numeric_noiseLevel.ScreenTip.Text = labelNoiseLevel.ScreenTip.Text = Strings.SoundOptionsPage_labelNoiseLevel_Tip;
            
            labelDecTime.Text = Strings.SoundOptionsPage_labelDecreaseTime_Text;
            numeric_decrease.ScreenTip.Text = labelDecTime.ScreenTip.Text = Strings.SoundOptionsPage_labelDecreaseTime_Tip;
            
            labelIncTime.Text = Strings.SoundOptionsPage_labelIncreaseTime_Text;
            numeric_increase.ScreenTip.Text = labelIncTime.ScreenTip.Text = Strings.SoundOptionsPage_labelIncreaseTime_Tip;
           
            labelGain.Text = Strings.SoundOptionsPage_labelGain_Text;
            numericGain.ScreenTip.Text = labelGain.ScreenTip.Text = Strings.SoundOptionsPage_labelGain_Tip;
            
            labelPlato.Text = Strings.SoundOptionsPage_labelPlato_Text;
            numeric_plato.ScreenTip.Text = labelPlato.ScreenTip.Text = Strings.SoundOptionsPage_labelPlato_Tip;
        }

        private void ResizeControls() {
        }

        /// <summary>
        /// The given object is kept by reference, and out-of-range values are corrected inside it.
        /// Plato is clamped against the current plateau range, before UpdateButtons narrows that
        /// range by frequency. Passing null clears the parameters, and later handler events would
        /// then have nothing to write to.
        /// </summary>
        public void SetImpulseParameters(ImpulseParameters impulse_params = null) {
            this.impulse_params = impulse_params;
            if (impulse_params != null) {
                // Clamping to each box's current range keeps the later Value assignments in
                // UpdateButtons within the range. Plato is checked against whatever Maximum the
                // last UpdateButtons call left.
                if ((decimal)impulse_params.Plato > numeric_plato.Maximum) {
                    impulse_params.Plato = (double)numeric_plato.Maximum;
                }
                else if ((decimal)impulse_params.Plato < numeric_plato.Minimum) {
                    impulse_params.Plato = (double)numeric_plato.Minimum;
                }

                // Gain and noise are clamped the same way. Both are stored as bytes, so the box
                // limits are cast down.
                if ((decimal)impulse_params.AmplitudeLevel > numericGain.Maximum) {
                    impulse_params.AmplitudeLevel = (byte)numericGain.Maximum;
                }
                else if ((decimal)impulse_params.AmplitudeLevel < numericGain.Minimum) {
                    impulse_params.AmplitudeLevel = (byte)numericGain.Minimum;
                }

                if ((decimal)impulse_params.NoiseLevel > numeric_noiseLevel.Maximum) {
                    impulse_params.NoiseLevel = (byte)numeric_noiseLevel.Maximum;
                }
                else if ((decimal)impulse_params.NoiseLevel < numeric_noiseLevel.Minimum) {
                    impulse_params.NoiseLevel = (byte)numeric_noiseLevel.Minimum;
                }

                // With fewer than two nodes the indexing below would fail, so a default pair
                // spanning 0..1000 is put in.
                if (impulse_params.SlopeNodes.Count < 2) {
                    impulse_params.SlopeNodes.Clear();
                    impulse_params.SlopeNodes.Add(new SlopeNode(0, 0));
                    impulse_params.SlopeNodes.Add(new SlopeNode(1000, 0));
                }

                // The node with the lower position opens the tone and the other one closes it. If
                // both nodes have the same position, the increase node is taken to be index 1.
                IncreaseIndex = (impulse_params.SlopeNodes[1].Pos > impulse_params.SlopeNodes[0].Pos) ? 0 : 1;
                // This is always the other of the two nodes, 0 or 1.
                DecreaseIndex = (IncreaseIndex + 1) % 2;
            }
        }

        /// <summary>
        /// Returns the same object SetImpulseParameters received, including any corrections made to
        /// it, or null if none was set.
        /// </summary>
        public ImpulseParameters GetImpulseParams() {
            return impulse_params;
        }

        /// <summary>
        /// Only the generator controls are switched, and the envelope controls always stay visible.
        /// A later UpdateButtons call sets the plateau label and box visibility from the shape
        /// alone, whatever WholeGeneratorVisible says.
        /// </summary>
        public void UpdateVisibility() {
            labelShape.Visible = labelPlato.Visible = labelTime.Visible = labelFreq.Visible = galleryShape.Visible = numeric_plato.Visible =
                galleryFreq.Visible = galleryLen.Visible = WholeGeneratorVisible;
            // Hiding the generator controls changes the preferred size, so the panel is resized to
            // match.
            this.Size = this.GetPreferredSize(this.ClientSize);
        }

        /// <summary>
        /// Pushes the held parameters into the controls and corrects shape, frequency and length to
        /// offered items. It then recomputes the plateau range and the slope boxes. The shape and
        /// frequency handlers call it again after a user change.
        /// </summary>
        public void UpdateButtons() {
            try {
                UpdatingControls = true;

                if (impulse_params != null) {
                    // For the Test_Step shape the shape, frequency, length and plateau controls
                    // are not touched at all. Only the envelope controls below are updated.
                    if (impulse_params.Shape != ImpulseType.Test_Step) {
                        galleryShape.Enabled = ShapeChangeEnabled;
                        // If the shape is not in the list, SelectedItem becomes null and the
                        // stored Shape is kept unchanged.
                        galleryShape.SelectedItem = ShapeSelectorSource.FirstOrDefault(x => x.Value == impulse_params.Shape);
                        if (galleryShape.SelectedItem != null) {
                            impulse_params.Shape = ((GalleryValue<ImpulseType>)galleryShape.SelectedItem).Value;
                        }

                        // If the stored frequency is not in the list, the first item is selected
                        // and written back. The stored value is then always one of the offered
                        // frequencies.
                        galleryFreq.SelectedItem = FreqSelectorSource.FirstOrDefaultOrFirst(x => x.Value == impulse_params.Frequency);
                        // The cast assumes the frequency list is not empty, which
                        // PopulateGalleries ensures.
                        impulse_params.Frequency = ((GalleryValue<int>)galleryFreq.SelectedItem).Value;

                        // The length is made to match the list in the same way as the frequency.
                        galleryLen.SelectedItem = LenSelectorSource.FirstOrDefaultOrFirst(x => x.Value == impulse_params.Length);
                        impulse_params.Length = ((GalleryValue<int>)galleryLen.SelectedItem).Value;

                        // The plateau is shown and enabled only for Metandr_Impulse. This also
                        // hides it when the shape is not in the list.
                        labelPlato.Visible = numeric_plato.Visible = numeric_plato.Enabled = impulse_params.Shape == ImpulseType.Metandr_Impulse;

                        // A frequency of zero or less would divide by zero, so in that case the
                        // plateau limit and value are left as they were.
                        if (impulse_params.Frequency > 0) {
                            // The plateau may not be longer than one period of the tone, in
                            // milliseconds. At 250 Hz the limit is 1000 / 250 = 4. With two
                            // decimal places, 0.01 is taken off, which gives 3.99, so the plateau
                            // stays shorter than a full period.
                            numeric_plato.Maximum = 1000 / (decimal)impulse_params.Frequency;
                            if (numeric_plato.DecimalPlaces > 0) {
                                numeric_plato.Maximum -= (decimal)Math.Pow(0.1, numeric_plato.DecimalPlaces);
                            }

                            // After Maximum is narrowed, Plato is clamped on both sides before
                            // Value is set. Minimum keeps its designer value.
                            if ((decimal)impulse_params.Plato > numeric_plato.Maximum) {
                                impulse_params.Plato = (double)numeric_plato.Maximum;
                            }
                            if ((decimal)impulse_params.Plato < numeric_plato.Minimum) {
                                impulse_params.Plato = (double)numeric_plato.Minimum;
                            }

                            // This runs while UpdatingControls is set, so
                            // numeric_plato_ValueChanged returns without writing the value back.
                            numeric_plato.Value = (decimal)impulse_params.Plato;
                        }
                    }

                    labelNoiseLevel.Enabled =
                    numeric_noiseLevel.Enabled =
                    labelIncTime.Enabled = numeric_increase.Enabled =
                    labelDecTime.Enabled = numeric_decrease.Enabled =
                    labelGain.Enabled = numericGain.Enabled =
                        WholeEnvelopeEnabled;

                    // Gain and noise are set while the flag is on, so their handlers neither store
                    // the values again nor notify listeners.
                    numericGain.Value = (decimal)impulse_params.AmplitudeLevel;

                    // This overrides the shared assignment above, so noise is editable only when
                    // both flags are set. The label keeps WholeEnvelopeEnabled alone.
                    numeric_noiseLevel.Enabled = NoiseChangeEnabled && WholeEnvelopeEnabled;
                    numeric_noiseLevel.Value = impulse_params.NoiseLevel;
                }
            }
            finally {
                UpdatingControls = false;
            }

            // This runs after the finally block has cleared UpdatingControls. UpdateSlopes sets
            // the flag again on its own.
            UpdateSlopes();
        }

        /// <summary>
        /// Shows the two slope nodes as rise and fall times. With no parameters it only resets both
        /// ranges to 0..1000. The return inside try still reaches the finally block, which clears
        /// the flag.
        /// </summary>
        private void UpdateSlopes() {
            try {
                UpdatingControls = true;

                // Both ranges are widened to 0..1000 before the values are written, so that a new
                // value is not rejected by a Maximum left over from a shorter Length. They are
                // narrowed to Length again below.
                numeric_increase.Minimum = 0;
                numeric_increase.Maximum = 1000;
                numeric_decrease.Minimum = 0;
                numeric_decrease.Maximum = 1000;

                if (impulse_params == null) {
                    return;
                }

                // This default differs from the one in SetImpulseParameters, which uses 0 for the
                // second value of each node. UpdateSlopes also replaces a null list, while
                // SetImpulseParameters does not.
                if (impulse_params.SlopeNodes == null || impulse_params.SlopeNodes.Count < 2) {
                    // Replacing the list leaves IncreaseIndex and DecreaseIndex as they were, so
                    // they still point at 0 or 1.
                    impulse_params.SlopeNodes = new List<SlopeNode>();
                    impulse_params.SlopeNodes.Add(new SlopeNode(0, 100));
                    impulse_params.SlopeNodes.Add(new SlopeNode(1000, 100));
                }

                // Slope node positions are stored on a 0..1000 scale of the whole tone, and the
                // box shows the same point in units of Length. With Pos 100 and Length 200, the
                // increase box shows 20. The value is capped at Length, because Maximum is
                // narrowed to Length only at the end of this method.
                decimal inc_pos = (decimal)(impulse_params.SlopeNodes[IncreaseIndex].Pos / 1000 * impulse_params.Length);
                if (inc_pos > impulse_params.Length) {
                    inc_pos = impulse_params.Length;
                }

                // Setting an equal Value raises no change and leaves the text as it was, so
                // UpdateText is called to redraw the box when the number has not moved.
                if (numeric_increase.Value != inc_pos) {
                    numeric_increase.Value = inc_pos;
                }
                else {
                    numeric_increase.UpdateText();
                }

                // The decrease time counts back from the end of the tone, so the fraction is
                // inverted. With Pos 900 and Length 200, the fall lasts (1 - 0.9) * 200 = 20.
                decimal dec_pos = (decimal)(impulse_params.SlopeNodes[DecreaseIndex].Pos / 1000);
                dec_pos = (1 - dec_pos) * impulse_params.Length;
                if (dec_pos > impulse_params.Length) {
                    dec_pos = impulse_params.Length;
                }

                // The fall box is redrawn in the same way as the rise box when its number has not
                // changed.
                if (numeric_decrease.Value != dec_pos) {
                    numeric_decrease.Value = dec_pos;
                }
                else {
                    numeric_decrease.UpdateText();
                }

                // The maxima are narrowed only after both values are set, since Value must already
                // lie within the new range.
                numeric_decrease.Maximum = impulse_params.Length;
                numeric_increase.Maximum = impulse_params.Length;
            }
            finally {
                UpdatingControls = false;
            }
        }

        //=============================================================================================================
        #region controls events

        private void galleryShape_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e) {
            // Changes made by this code itself return here, so only edits by the user change the
            // parameters and notify the listeners.
            if (UpdatingControls) {
                return;
            }

            if (galleryShape.SelectedItem != null) {
                // The new shape is stored before UpdateButtons runs, so the plateau visibility
                // follows the new shape.
                impulse_params.Shape = ((GalleryValue<ImpulseType>)galleryShape.SelectedItem).Value;
                // A shape change shows or hides the plateau and brings the other controls back in
                // line before the listeners are told.
                UpdateButtons();

                if (!SuppressNotification) {
                    // SettingsChanged is raised without a null check. It fails if no handler is
                    // attached.
                    SettingsChanged();
                }
            }
        }

        /// <summary>
        /// The node positions on the 0..1000 scale stay the same. Only the shown times change: Pos
        /// 100 shows 20 at Length 200 and 40 at Length 400. Unlike the shape and frequency
        /// handlers, this one does not call UpdateButtons.
        /// </summary>
        private void galleryLen_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e) {
            if (UpdatingControls) {
                return;
            }

            if (galleryLen.SelectedItem != null) {
                // Length is stored before UpdateSlopes reads it. Listeners are told before the
                // slope boxes are refreshed.
                impulse_params.Length = ((GalleryValue<int>)galleryLen.SelectedItem).Value;
                if (!SuppressNotification) {
                    SettingsChanged();
                }

                // The slope boxes show time in units of Length, so they are recalculated after the
                // length changes.
                UpdateSlopes();
            }
        }

        private void galleryFreq_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e) {
            if (UpdatingControls) {
                return;
            }

            if (galleryFreq.SelectedItem != null) {
                // Frequency must be stored before UpdateButtons, which derives the plateau limit
                // from it. At 500 Hz the limit becomes 1.99.
                impulse_params.Frequency = ((GalleryValue<int>)galleryFreq.SelectedItem).Value;
                // The plateau limit depends on the frequency, so the controls are brought back in
                // line before the listeners are told.
                UpdateButtons();
                if (!SuppressNotification) {
                    SettingsChanged();
                }
            }
        }

        /// <summary>
        /// The box's range, set in UpdateButtons, already keeps the value below one period, so it
        /// is stored without further checks.
        /// </summary>
        private void numeric_plato_ValueChanged(object sender, EventArgs e) {
            if (UpdatingControls) {
                return;
            }

            impulse_params.Plato = (double)numeric_plato.Value;
            if (!SuppressNotification) {
                SettingsChanged();
            }
        }

        private void numeric_noiseLevel_ValueChanged(object sender, EventArgs e) {
            if (UpdatingControls) {
                return;
            }

            // The box value is cast to a byte, the same type SetImpulseParameters clamps against.
            impulse_params.NoiseLevel = (byte)numeric_noiseLevel.Value;
            if (!SuppressNotification) {
                SettingsChanged();
            }
        }

        /// <summary>
        /// Converts a rise or fall time entered by the user back into a node position, lets the
        /// parameters validate the pair, and then notifies listeners.
        /// </summary>
        private void numeric_increase_decrease_ValueChanged(object sender, EventArgs e) {
            if (UpdatingControls) {
                return;
            }

            // A sender that is neither slope box changes nothing and raises no notification.
            if ((sender == numeric_increase) || (sender == numeric_decrease)) {
                if (sender == numeric_increase) {
                    // The number from the box is turned back into a 0..1000 position. An increase
                    // of 20 with Length 200 gives 100. Length is a divisor here, so it must not be
                    // zero.
                    impulse_params.SlopeNodes[IncreaseIndex].Pos = (double)(1000 * numeric_increase.Value / impulse_params.Length);
                    // UpdateSlopes is called only when the validation returns true, so the boxes
                    // are refreshed from the nodes that the validation may have changed. The
                    // listeners are told in both cases.
                    if (impulse_params.ValidateSlopes(ValidateSlopeNodesMode.Increase)) {
                        UpdateSlopes();
                    }
                }
                else if (sender == numeric_decrease) {
                    // This is the inverse of the mapping in UpdateSlopes. A decrease of 20 with
                    // Length 200 gives 1000 * (1 - 0.1) = 900.
                    impulse_params.SlopeNodes[DecreaseIndex].Pos = (double)(1000 * (1 - numeric_decrease.Value / impulse_params.Length));
                    if (impulse_params.ValidateSlopes(ValidateSlopeNodesMode.Decrease)) {
                        UpdateSlopes();
                    }
                }

                // Listeners are told after either box changes, whether or not validation asked for
                // a refresh.
                if (!SuppressNotification) {
                    SettingsChanged();
                }
            }
        }

        /// <summary>
        /// Stores the gain as a byte, read from a box whose range SetImpulseParameters also clamps
        /// against.
        /// </summary>
        private void numericGain_ValueChanged(object sender, EventArgs e) {
            if (UpdatingControls) {
                return;
            }

            impulse_params.AmplitudeLevel = (byte)numericGain.Value;
            if (!SuppressNotification) {
                SettingsChanged();
            }
        }

        #endregion
        //=============================================================================================================
        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the 16 labels and inputs and places them in a 4-column table. Generator labels
        /// and inputs go in columns 0 and 1, and envelope ones in columns 2 and 3. It wires the
        /// gallery and gain and plateau handlers. The plateau box starts disabled, the slope boxes
        /// use one decimal place, and the plateau box uses two, which UpdateButtons relies on when
        /// trimming its maximum.
        /// </summary>
        private void InitializeComponent() {
            this.labelNoiseLevel = new Elegant.Ui.Label();
            this.labelGain = new Elegant.Ui.Label();
            this.labelIncTime = new Elegant.Ui.Label();
            this.labelDecTime = new Elegant.Ui.Label();
            this.labelTime = new Elegant.Ui.Label();
            this.labelShape = new Elegant.Ui.Label();
            this.labelFreq = new Elegant.Ui.Label();
            this.labelPlato = new Elegant.Ui.Label();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.numericGain = new NumericUpDownExt();
            this.numeric_decrease = new NumericUpDownExt();
            this.numeric_increase = new NumericUpDownExt();
            this.numeric_noiseLevel = new NumericUpDownExt();
            this.galleryFreq = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.galleryLen = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.numeric_plato = new NumericUpDownExt();
            this.galleryShape = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.tableLayoutPanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_decrease)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_increase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_noiseLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryFreq)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryFreq.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLen.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_plato)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryShape)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryShape.Popup)).BeginInit();
            this.SuspendLayout();
            // 
            // labelNoiseLevel
            // 
            this.labelNoiseLevel.AutoSize = false;
            this.labelNoiseLevel.Location = new System.Drawing.Point(248, 0);
            this.labelNoiseLevel.Name = "labelNoiseLevel";
            this.labelNoiseLevel.Size = new System.Drawing.Size(160, 23);
            this.labelNoiseLevel.TabIndex = 20;
            this.labelNoiseLevel.Text = "Уровень шума, %";
            this.labelNoiseLevel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelGain
            // 
            this.labelGain.AutoSize = false;
            this.labelGain.Location = new System.Drawing.Point(248, 93);
            this.labelGain.Name = "labelGain";
            this.labelGain.Size = new System.Drawing.Size(160, 23);
            this.labelGain.TabIndex = 25;
            this.labelGain.Text = "Усиление, Дб";
            this.labelGain.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelIncTime
            // 
            this.labelIncTime.AutoSize = false;
            this.labelIncTime.Location = new System.Drawing.Point(248, 31);
            this.labelIncTime.Name = "labelIncTime";
            this.labelIncTime.Size = new System.Drawing.Size(160, 23);
            this.labelIncTime.TabIndex = 22;
            this.labelIncTime.Text = "Время нарастания, %";
            this.labelIncTime.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelDecTime
            // 
            this.labelDecTime.AutoSize = false;
            this.labelDecTime.Location = new System.Drawing.Point(248, 62);
            this.labelDecTime.Name = "labelDecTime";
            this.labelDecTime.Size = new System.Drawing.Size(160, 23);
            this.labelDecTime.TabIndex = 23;
            this.labelDecTime.Text = "Время спада, %";
            this.labelDecTime.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelTime
            // 
            this.labelTime.AutoSize = false;
            this.labelTime.Location = new System.Drawing.Point(0, 62);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(159, 23);
            this.labelTime.TabIndex = 3;
            this.labelTime.Text = "Общая длительность, мс";
            this.labelTime.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelShape
            // 
            this.labelShape.AutoSize = false;
            this.labelShape.Location = new System.Drawing.Point(0, 0);
            this.labelShape.Name = "labelShape";
            this.labelShape.Size = new System.Drawing.Size(159, 23);
            this.labelShape.TabIndex = 0;
            this.labelShape.Text = "Форма";
            this.labelShape.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelFreq
            // 
            this.labelFreq.AutoSize = false;
            this.labelFreq.Location = new System.Drawing.Point(0, 31);
            this.labelFreq.Name = "labelFreq";
            this.labelFreq.Size = new System.Drawing.Size(159, 23);
            this.labelFreq.TabIndex = 4;
            this.labelFreq.Text = "Частота, Гц";
            this.labelFreq.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelPlato
            // 
            this.labelPlato.AutoSize = false;
            this.labelPlato.Location = new System.Drawing.Point(0, 93);
            this.labelPlato.Name = "labelPlato";
            this.labelPlato.Size = new System.Drawing.Size(159, 23);
            this.labelPlato.TabIndex = 5;
            this.labelPlato.Text = "Длительность плато, мс";
            this.labelPlato.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.ColumnCount = 4;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.Controls.Add(this.numericGain, 3, 3);
            this.tableLayoutPanelMain.Controls.Add(this.labelGain, 2, 3);
            this.tableLayoutPanelMain.Controls.Add(this.numeric_decrease, 3, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelDecTime, 2, 2);
            this.tableLayoutPanelMain.Controls.Add(this.numeric_increase, 3, 1);
            this.tableLayoutPanelMain.Controls.Add(this.labelIncTime, 2, 1);
            this.tableLayoutPanelMain.Controls.Add(this.numeric_noiseLevel, 3, 0);
            this.tableLayoutPanelMain.Controls.Add(this.labelNoiseLevel, 2, 0);
            this.tableLayoutPanelMain.Controls.Add(this.galleryFreq, 1, 1);
            this.tableLayoutPanelMain.Controls.Add(this.labelFreq, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.galleryLen, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelTime, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.numeric_plato, 1, 3);
            this.tableLayoutPanelMain.Controls.Add(this.labelPlato, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.galleryShape, 1, 0);
            this.tableLayoutPanelMain.Controls.Add(this.labelShape, 0, 0);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.MinimumSize = new System.Drawing.Size(40, 40);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 5;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(496, 144);
            this.tableLayoutPanelMain.TabIndex = 2;
            // 
            // numericGain
            // 
            this.numericGain.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numericGain.Id = "59d1881a-bc0e-45dc-83ab-9fb7591f9867";
            this.numericGain.Location = new System.Drawing.Point(408, 93);
            this.numericGain.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.numericGain.Name = "numericGain";
            this.numericGain.ProcessTabAsKey = false;
            this.numericGain.Size = new System.Drawing.Size(75, 23);
            this.numericGain.TabIndex = 7;
            this.numericGain.TextEditorWidth = 52;
            this.numericGain.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericGain.ValueChanged += new System.EventHandler(this.numericGain_ValueChanged);
            // 
            // numeric_decrease
            // 
            this.numeric_decrease.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numeric_decrease.DecimalPlaces = 1;
            this.numeric_decrease.Id = "37578906-7502-4ac1-8e27-75d73de8b9f4";
            this.numeric_decrease.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numeric_decrease.Location = new System.Drawing.Point(408, 62);
            this.numeric_decrease.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.numeric_decrease.Name = "numeric_decrease";
            this.numeric_decrease.ProcessTabAsKey = false;
            this.numeric_decrease.Size = new System.Drawing.Size(75, 23);
            this.numeric_decrease.TabIndex = 6;
            this.numeric_decrease.TextEditorWidth = 52;
            // 
            // numeric_increase
            // 
            this.numeric_increase.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numeric_increase.DecimalPlaces = 1;
            this.numeric_increase.Id = "8440c231-5a7e-4425-ba5c-60a9c38af243";
            this.numeric_increase.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numeric_increase.Location = new System.Drawing.Point(408, 31);
            this.numeric_increase.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.numeric_increase.Name = "numeric_increase";
            this.numeric_increase.ProcessTabAsKey = false;
            this.numeric_increase.Size = new System.Drawing.Size(75, 23);
            this.numeric_increase.TabIndex = 5;
            this.numeric_increase.TextEditorWidth = 52;
            // 
            // numeric_noiseLevel
            // 
            this.numeric_noiseLevel.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numeric_noiseLevel.Id = "7d6c6c08-b786-4243-bfa7-eb39c7871b89";
            this.numeric_noiseLevel.Location = new System.Drawing.Point(408, 0);
            this.numeric_noiseLevel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.numeric_noiseLevel.Name = "numeric_noiseLevel";
            this.numeric_noiseLevel.ProcessTabAsKey = false;
            this.numeric_noiseLevel.Size = new System.Drawing.Size(75, 23);
            this.numeric_noiseLevel.TabIndex = 4;
            this.numeric_noiseLevel.TextEditorWidth = 52;
            // 
            // galleryFreq
            // 
            this.galleryFreq.AutoEllipsis = true;
            this.galleryFreq.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryFreq.CustomOwnerDraw = true;
            this.galleryFreq.DefaultPreferedSizeMode = true;
            this.galleryFreq.DrawHeaderFromSelected = true;
            this.galleryFreq.ExpandButtonVisible = false;
            this.galleryFreq.ExpandedLayout = false;
            this.galleryFreq.HeaderText = null;
            this.galleryFreq.Id = "a9bd6d0e-2b97-4ea1-982a-0e8e5ef6a31b";
            this.galleryFreq.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryFreq.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryFreq.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryFreq.ItemCategoryFilterDropDownVisible = false;
            this.galleryFreq.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryFreq.ItemHeight = 24;
            this.galleryFreq.ItemWidth = 110;
            this.galleryFreq.Location = new System.Drawing.Point(159, 31);
            this.galleryFreq.Margin = new System.Windows.Forms.Padding(0, 0, 14, 7);
            this.galleryFreq.Name = "galleryFreq";
            this.galleryFreq.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryFreq.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryFreq.Popup.RedirectKeyboardInputToChild = false;
            this.galleryFreq.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryFreq.PopupMaximumItemsInRowCount = 1;
            this.galleryFreq.PopupMinimumItemsInRowCount = 1;
            this.galleryFreq.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryFreq.ScaleBounds = false;
            this.galleryFreq.ScaleItemsBounds = true;
            this.galleryFreq.Size = new System.Drawing.Size(75, 24);
            this.galleryFreq.TabIndex = 1;
            this.galleryFreq.Text = "galleryFreq";
            this.galleryFreq.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryFreq.UseMnemonic = false;
            this.galleryFreq.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryFreq_SelectedItemChanged);
            // 
            // galleryLen
            // 
            this.galleryLen.AutoEllipsis = true;
            this.galleryLen.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryLen.CustomOwnerDraw = true;
            this.galleryLen.DefaultPreferedSizeMode = true;
            this.galleryLen.DrawHeaderFromSelected = true;
            this.galleryLen.ExpandButtonVisible = false;
            this.galleryLen.ExpandedLayout = false;
            this.galleryLen.HeaderText = null;
            this.galleryLen.Id = "7b0b7b86-91b4-4ecf-a0bf-c71093d013c2";
            this.galleryLen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryLen.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryLen.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryLen.ItemCategoryFilterDropDownVisible = false;
            this.galleryLen.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryLen.ItemHeight = 24;
            this.galleryLen.ItemWidth = 110;
            this.galleryLen.Location = new System.Drawing.Point(159, 62);
            this.galleryLen.Margin = new System.Windows.Forms.Padding(0, 0, 14, 7);
            this.galleryLen.Name = "galleryLen";
            this.galleryLen.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryLen.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryLen.Popup.RedirectKeyboardInputToChild = false;
            this.galleryLen.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryLen.PopupMaximumItemsInRowCount = 1;
            this.galleryLen.PopupMinimumItemsInRowCount = 1;
            this.galleryLen.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryLen.ScaleBounds = false;
            this.galleryLen.ScaleItemsBounds = true;
            this.galleryLen.Size = new System.Drawing.Size(75, 24);
            this.galleryLen.TabIndex = 2;
            this.galleryLen.Text = "galleryLen";
            this.galleryLen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryLen.UseMnemonic = false;
            this.galleryLen.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryLen_SelectedItemChanged);
            // 
            // numeric_plato
            // 
            this.numeric_plato.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numeric_plato.DecimalPlaces = 2;
            this.numeric_plato.Enabled = false;
            this.numeric_plato.Id = "673d7f6c-fac6-41a9-9ab1-0f5c0114dd85";
            this.numeric_plato.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numeric_plato.Location = new System.Drawing.Point(159, 93);
            this.numeric_plato.Margin = new System.Windows.Forms.Padding(0, 0, 14, 7);
            this.numeric_plato.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numeric_plato.Name = "numeric_plato";
            this.numeric_plato.ProcessTabAsKey = false;
            this.numeric_plato.Size = new System.Drawing.Size(75, 23);
            this.numeric_plato.TabIndex = 3;
            this.numeric_plato.TextEditorWidth = 52;
            this.numeric_plato.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numeric_plato.ValueChanged += new System.EventHandler(this.numeric_plato_ValueChanged);
            // 
            // galleryShape
            // 
            this.galleryShape.AutoEllipsis = true;
            this.galleryShape.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryShape.CustomOwnerDraw = true;
            this.galleryShape.DefaultPreferedSizeMode = true;
            this.galleryShape.DrawHeaderFromSelected = true;
            this.galleryShape.ExpandButtonVisible = false;
            this.galleryShape.ExpandedLayout = false;
            this.galleryShape.HeaderText = null;
            this.galleryShape.Id = "2ca4161d-1555-4294-bbd2-bc1f3dce5621";
            this.galleryShape.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryShape.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryShape.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryShape.ItemCategoryFilterDropDownVisible = false;
            this.galleryShape.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryShape.ItemHeight = 24;
            this.galleryShape.ItemWidth = 125;
            this.galleryShape.Location = new System.Drawing.Point(159, 0);
            this.galleryShape.Margin = new System.Windows.Forms.Padding(0, 0, 14, 7);
            this.galleryShape.Name = "galleryShape";
            this.galleryShape.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryShape.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryShape.Popup.RedirectKeyboardInputToChild = false;
            this.galleryShape.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryShape.PopupMaximumItemsInRowCount = 1;
            this.galleryShape.PopupMinimumItemsInRowCount = 1;
            this.galleryShape.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryShape.ScaleBounds = false;
            this.galleryShape.ScaleItemsBounds = true;
            this.galleryShape.Size = new System.Drawing.Size(75, 24);
            this.galleryShape.TabIndex = 0;
            this.galleryShape.Text = "galleryShape";
            this.galleryShape.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryShape.UseMnemonic = false;
            this.galleryShape.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryShape_SelectedItemChanged);
            // 
            // SoundParamControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(50, 50);
            this.Name = "SoundParamControl";
            this.Size = new System.Drawing.Size(496, 144);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_decrease)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_increase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_noiseLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryFreq.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryFreq)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLen.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_plato)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryShape.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryShape)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Elegant.Ui.Label labelNoiseLevel;
        private Elegant.Ui.Label labelGain;
        private NumericUpDownExt numeric_noiseLevel;
        private NumericUpDownExt numeric_decrease;
        private Elegant.Ui.Label labelIncTime;
        private Elegant.Ui.Label labelDecTime;
        private NumericUpDownExt numeric_increase;
        private Elegant.Ui.Label labelTime;
        private Elegant.Ui.Label labelShape;
        private NumericUpDownExt numeric_plato;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryFreq;
        private Elegant.Ui.Label labelFreq;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryLen;
        private Elegant.Ui.Label labelPlato;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryShape;
        private NumericUpDownExt numericGain;
        /// <summary>
        /// Unlike the other designer fields, the layout table is public, so code outside the
        /// control can reach it.
        /// </summary>
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;

        #endregion
    }
}
