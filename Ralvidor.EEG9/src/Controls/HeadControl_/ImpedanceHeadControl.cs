/*
 * Shows electrode impedances on a head diagram and can add a restart button that runs an action
 * passed in by the caller. DeployImpedanceElectrodeSpace sets the electrode masks and engages the
 * impedance input through ResMan. It then rebuilds each UIDItem's names, validity and glow from
 * the engaged commutation and each module's impedance array. PrepareLayer paints the electrode
 * highlight bitmap with one palette colour per electrode, and RedrawColorLayer, under BitmapLock,
 * renders or redraws. A worker thread from StartUpdateTask posts RedrawColorLayer to a
 * synchronization context every UpdateMilliseconds until StopUpdateTask clears the context and
 * sets terminate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel; using Ralvidor;
using System.Drawing;
using System.Threading;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Hardware;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Cursors = System.Windows.Forms.Cursors;
using Ralvidor.EEG9.Managers;
using Ralvidor.CommonData;
using Elegant.Ui;

namespace Ralvidor.EEG9.Controls.HeadControl_
{
	/// <summary>
	/// объект реализует изоборажение импеданса электродов на голове
    /// 
    /// Основной метод:
    /// 
    /// RedrawColorLayer() - перерисовка
	/// </summary>
	internal class ImpedanceHeadControl : HeadControl
	{
        /// <summary>
        /// индикация предельного состояния по потенциалу
        /// </summary>
        protected ImpedanceCriticalStates CriticalStates { get; set; } = ImpedanceCriticalStates.OutOfRange;

        /// <summary>
        /// Runs when the restart button is clicked; it stays null when the constructor got null,
        /// and then no button exists either.
        /// </summary>
        private Action RestartButtonAction;

        private Elegant.Ui.Button buttonRestart;

        /// <summary>
        /// Makes calls to RedrawColorLayer run one at a time, since they can be queued from the
        /// update loop and made directly.
        /// </summary>
        private object BitmapLock = new object();

        /// <summary>
        /// конструктор
        /// </summary>
        public ImpedanceHeadControl(Action RestartButtonAction)
            : base(HeadActiveMode.Impedances, null, true)  // disableMouseDrag
        {
             // The button is only created when there is an action for it, so every other use of
             // buttonRestart must check it for null.
             if(RestartButtonAction != null) 
            {
                CreateRestartButton();
                this.RestartButtonAction = RestartButtonAction;
            }

        }//constructor

        /// <summary>
        /// получить флаг предела
        /// </summary>
        public void SetCriticalStates(ImpedanceCriticalStates CriticalStates)
        {
            this.CriticalStates = CriticalStates;
        }

        private void UpdateElectrodeSpace()
        {
            // Builds the filters passed to ResMan.UpdateElectrodeSpace: electrode type, plus the
            // extra states that also let current ground, reference notations, BION and logic N
            // items into the electrode space.
            UTID uidTypeMask = UTID.Electrode;

            //Дополнительные состояния
            USTID uidStateMask = USTID.exIsElectrode;
            uidStateMask |= USTID.exIsExActive; //для токовой земли
            uidStateMask |= USTID.exIsOldTwoChannelRefNotation;
            uidStateMask |= USTID.exIsRefNotation;
            uidStateMask |= USTID.exIsBION;
            uidStateMask |= USTID.exIsLogicN;

            ResMan.UpdateElectrodeSpace(uidTypeMask, uidStateMask);
        }

        /// <summary>
        /// подготовка набора электродов и его отображения
        /// </summary>
        private void PrepareElectrodeSpace(EngageInputMode _EngageMode, ref CommutationProfile ResultingCommutation)
        {
            // ResultingCommutation is set to null first so that the caller gets only what
            // EngageInput writes back through the ref parameter. The item attributes are then
            // rebuilt from the input that was just engaged.
            CommutationProfile parameterProfile = null;
            ResultingCommutation = null;

            Ralvidor.ObsaNor.InputComposite input = ResMan.EngageInput(InputDataType.Impedance, _EngageMode, false, ref parameterProfile, ref ResultingCommutation);
            UpdateUIDItemsAttributes();
        }

        /// <summary>
        /// развертывание радиального массива UIDItem
        /// </summary>
        public void DeployImpedanceElectrodeSpace(EngageInputMode EngageMode, ref CommutationProfile ResultingCommutation)
        {
            // Without ResMan nothing is engaged and ResultingCommutation keeps the value the
            // caller passed. The masks must be set before the input is engaged, because the
            // attribute pass walks ResMan.electrodeSpace.
            if (ResMan == null) return;

            UpdateElectrodeSpace();
            PrepareElectrodeSpace(EngageMode, ref ResultingCommutation);
        }

        /// <summary>
        /// Resets every item to its defaults and then fills in what the engaged input has for it.
        /// Items whose electrode is missing, whose module is not found, or that are captions keep
        /// their defaults. Along the way it tracks the lowest and highest valid BION UIDs that have
        /// an impedance element, and labels those two at the end.
        /// </summary>
        private void UpdateUIDItemsAttributes()
        {
            InputComposite input = ResMan.EngagedInput;
            if (input == null) return;

            //Find non-default items
            UID minTwinUID = UID.ROC_B; //Устанавливается в минимальный UID открытого модуля.
            // The min starts high and the max low, so the first BION item found replaces both. If
            // none is found, SetBioNSubName gets the start values and its range check decides
            // whether anything is labelled.
            UID maxTwinUID = UID.Non;

            foreach (UIDItem item in ResMan.electrodeSpace)
            {
                item.SetDefaultAttributes();

                UID uid = item.uid;
                // Manubrium items are looked up under their GND UIDs. PreDrawElectrodeHiglights
                // maps them the same way, and the two mappings must stay the same.
                if (uid == UID.BIO_dMANUBRIUM) uid = UID.BIO_dMANUBRIUM_GND;
                else if (uid == UID.BIO_oMANUBRIUM) uid = UID.BIO_oMANUBRIUM_GND;

                UTID typeMask = UIDDefaultsEx.GetType(uid);

                if (typeMask != UTID.Caption)
                {
                    bool  IsBION = uid.IsBION();
                    bool istwin = uid.IsComplex();
                    bool isBio = uid.IsBIO();

                    UID logicUID = uid;
                    // A BION item takes its electrode and channel from its twin UID. The impedance
                    // element is still searched by the item's own mapped UID.
                    if(IsBION) logicUID = uid.GetTwinUID();

                    Electrode refElectrode = input.Commutation.GetElectrodeInstance(logicUID, true);

                    if (refElectrode != null && refElectrode.State != ElectrodeState.Missing)
                    {
                        //получаем соответствующие физические каналы
                        InputCompositeChannel channel = input.GetChannel(logicUID);

                        //ищем модуль
                        int deviceIndex = refElectrode.DeviceIndex;

                        // Logic N items get their module from GetIndexForN, and -1 skips the item
                        // with only its defaults set. Other items use the channel's device index
                        // when there is a channel, and the electrode's otherwise.
                        if (uid.IsLogicN())
                        {
                            deviceIndex = uid.GetIndexForN();
                            if (deviceIndex == -1) continue;
                        }
                        else if(channel != null)
                        {
                            deviceIndex = channel.DeviceIndex;
                        }

                        Resource_MultiChannel mod = ResMan.GetAllEngagedResource(deviceIndex);
                        if (mod != null)
                        {
                            // Stores the master module index for this device, which can differ
                            // from deviceIndex when the module is not a master.
                            item.MasterDeviceIndex = ResMan.GetMasterEngagedResourceIndex(deviceIndex);

                            //Детализация модуля
                            AppearanceResource? appearance = mod.GetAppearance();

                            //имя
                            if (channel != null)
                            {
                                // Complex (twin) UIDs are only shown on the head when they have a
                                // channel. Other items keep whatever SetDefaultAttributes gave
                                // them.
                                if (istwin)
                                {
                                    item.DisplayedOnHead = true;
                                }

                                item.CommutationLogicalName = channel.Name;
                                item.Align = channel.Align;
                            }
                            else
                            {
                                // Without a channel, the name comes from the electrode itself for
                                // this module, and the default alignment is used.
                                item.CommutationLogicalName = refElectrode.DiscoverName(mod);
                                item.Align = GenericAlign.Default;
                            }

                            item.PhysicalName = refElectrode.PhysicalUID.DiscoverName(mod);

                            if (appearance != null)
                            {
                                AppearanceResource app = (AppearanceResource)appearance;
                                // The numeric name is only filled when the module's numeric mode
                                // can be on. Otherwise it keeps its default.
                                if (app.NumericMode.CanBeON())
                                {
                                    item.NumericName = refElectrode.PhysicalUID.DiscoverName(mod, UIDNameType.Numeric);
                                }
                            }

                            //физический канал
                            ImpedanceElement elem = null;
                            UID logicalUID = uid;

                            //DFXS-797 - Хардварный BION для этого нужно дополнить.
                            //провреяем хардварный BION
                            if ((mod.ImpedanceArray != null) && (logicalUID != UID.UNKNOWN))
                            {
                                // Linear search for the first element whose LogicalUID matches. If
                                // none matches, elem stays null and the item is drawn as valid but
                                // gets no impedance state.
                                foreach (ImpedanceElement e in mod.ImpedanceArray)
                                {
                                    if (e.LogicalUID == logicalUID)
                                    {
                                        elem = e;
                                        break;
                                    }
                                }
                            }

                            item.Shape = ElectrodeShape.Circle;
                            item.OutletMode = ElectrodeOutLetMode.Valid;
                            item.UpdateCoordinates(refElectrode.Coords);

                            // An impedance element marks the item valid both as primary and as
                            // secondary. Only such items can widen the BION min/max range.
                            if (elem != null)
                            {
                                //Действительны и основной и дополнитеьные каналы
                                item.ValidAsPrimary = true;
                                item.ValidAsSecondary = true;

                                if (IsBION && item.Valid)
                                {
                                    //Наборы номеров BION сэмплов
                                    //Определение минимального номера в общем для всех открытых источников BION пространстве номеров

                                    if (uid < minTwinUID)
                                    {
                                        minTwinUID = uid;
                                    }

                                    if (uid > maxTwinUID)
                                    {
                                        maxTwinUID = uid;
                                    }
                                }

                                //устанавливаем состояние по AD каналу
                                UpdateElementCustomState(item, elem);
                            }

                            // Group colour is only applied when no glow was set earlier, so a
                            // referent glow from UpdateElementCustomState wins over the group
                            // colour. Group ID 0 means no group.
                            if (item.GlowMode == ElectrodeGlowMode.None)
                            {
                                // Highlight groups
                                if ((refElectrode.GroupID != 0) && (input.Commutation.GroupManager != null))
                                {
                                    var group = input.Commutation.GroupManager.GetExistingGroup(refElectrode.GroupID);
                                    if (group != null) item.SetGlow(ElectrodeGlowMode.Group, group.GlyphColor.ToColor());
                                }
                            }

                        }//if (mod != null)

                    }//if (refElectrode != null)

                }//по типам
            }//foreach (UIDItem item in ResMan.electrodeSpace)

            //Передача информации активации отображенных под головой элоектродов под установленный на обоих задействованных в сэмполах модулях
            SetBioNSubName(minTwinUID, true);
            // The lowest BION gets left-aligned sub-names and the highest gets right-aligned ones.
            SetBioNSubName(maxTwinUID, false);

        }//private void UpdateUIDItemsAttributes()

        private void SetBioNSubName(UID uid, bool IsMin)
        {
            // Only UIDs from Sdipole_1x2 to Sdipole_24x21 are labelled, because the twin lookup
            // below is only relied on inside that range.
            if (uid < UID.Sdipole_1x2 || uid > UID.Sdipole_24x21)
            {
                return;
            }

            //Для применения получим адрес крайнего BION сэмпла с минимальным номером
            //Следующий код обеспечит будет работать только если BION находится в диапазоне UID.Sdipole_1х2 - UID.Sdipole_24х21

            NameAlignMode align = NameAlignMode.Left;

            if (!IsMin) align = NameAlignMode.Right;

            UIDItem item = ResMan.electrodeSpace.GetItem(uid);
            if (item != null)
            {
                item.SubNameMode = align;
                // The item is marked " - " and its twin "+". The twin is only looked at when the
                // item itself is in the electrode space.
                item.SubName = " - ";

                UIDItem item1 = ResMan.electrodeSpace.GetItem(uid.GetTwinUID());
                if (item1 != null)
                {
                    item1.SubNameMode = align;
                    item1.SubName = "+";
                }
            }
        }

        /// <summary>
        /// обработка состояния электрода по AD каналу
        /// </summary>
        private bool UpdateElementCustomState(UIDItem item, ImpedanceElement elem)
        {
            // Sets the outlet and glow from the element's hardware state. It returns true only
            // when a hardware-referent electrode's gold referent glow is switched on or off. For
            // example, an item that glowed Referent before and whose element is no longer
            // HardwareReferent returns true.
            if (elem == null) return false;
            if (item == null) return false;

            bool canResolve = false;

            // An element left out of the montage disables the outlet and clears the glow, and
            // never asks for a re-resolve.
            if(!elem.PresentInMontage)
            {
                item.OutletMode = ElectrodeOutLetMode.Disabled;
                item.ResetGlow();
                canResolve = false; //DFXS-466
            }
            else if(elem.LogicalUID.IsLogicN())
            {
                // Logic N elements always show a dark green referent glow and return false, even
                // when their glow mode changes.
                item.SetGlow(ElectrodeGlowMode.Referent, Color.FromArgb(192, Color.DarkGreen));
            }
            else
            {
                // The glow mode has to be read before SetGlow or ResetGlow runs, so the change
                // between the two states can be seen.
                bool prevGMode =  item.GlowMode == ElectrodeGlowMode.Referent;

                if (elem.HardwareReferent)
                {
                    if(!prevGMode) canResolve = true; //DFXS-466

                    item.SetGlow(ElectrodeGlowMode.Referent, Color.FromArgb(192, Color.Gold));
                }
                else
                {
                    // A group glow survives when the element is not a referent. Any other glow,
                    // such as an earlier referent glow, is cleared.
                    if (item.GlowMode  != ElectrodeGlowMode.Group)
                    {
                        item.ResetGlow();
                    }

                    if (prevGMode)
                    {
                        canResolve = true; //DFXS-466
                    }
                }

            }

            return canResolve;
        }//private void UpdateElementCustomState(UIDItem item, ImpedanceElement elem)

        #region ---BUTTON HANDLING

        private void CreateRestartButton()
        {
            this.buttonRestart = new Elegant.Ui.Button();

            // The button is anchored to the bottom, left and right, but its minimum and maximum
            // size are both 110x22, so its width cannot stretch. Its position is set again on each
            // resize.
            this.buttonRestart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRestart.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonRestart.Id = "2e487eb0-4594-4936-814b-9d7d98e725c0";
            this.buttonRestart.ImageToTextSpace = 3;
            this.buttonRestart.Location = new System.Drawing.Point(127, 166);
            this.buttonRestart.MaximumSize = new System.Drawing.Size(110, 22);
            this.buttonRestart.MinimumSize = new System.Drawing.Size(110, 22);
            this.buttonRestart.Name = "buttonRestart";
            this.buttonRestart.Size = new System.Drawing.Size(110, 22);
            this.buttonRestart.TabIndex = 54;
            this.buttonRestart.Tag = "40";
            this.buttonRestart.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.buttonRestart.Text = Strings.WizardDlg_ButtonRestartImpedance_Text;
            this.buttonRestart.ScreenTip.Text = Strings.WizardDlg_ButtonRestartImpedance_Tip;


            // The handler is attached before the button is added to Controls, and the button is
            // brought to the front so the head layers do not cover it.
            this.buttonRestart.Click += ButtonRestart_Click;
            this.buttonRestart.Visible = true;
            this.buttonRestart.Enabled = true;

            this.Controls.Add(this.buttonRestart);
            this.buttonRestart.BringToFront();
        }

        /// <summary>
        /// Restart
        /// </summary>
        private void ButtonRestart_Click(object sender, EventArgs e)
        {
            // The action runs on the thread that raised the click.
            if(RestartButtonAction != null)
            {
                RestartButtonAction.Invoke();
            }
        }

        /// <summary>
        /// Обновление положения
        /// </summary>
        private void UpdateRestartButtonLocation()
        {
            if (this.buttonRestart != null)
            {
                // Centred across the width and placed at three quarters of the height. For
                // example, a 400x300 control and a 110-wide button give Left 145 and Top 225.
                this.buttonRestart.Left = (this.Width - this.buttonRestart.Width) / 2;
                this.buttonRestart.Top =  this.Height * 3 / 4;
            }
        }

        #endregion

        //===============================================================================================================
        protected override void Resize_()
        {
            // Resizing only moves the restart button.
            UpdateRestartButtonLocation();
        }
        //===============================================================================================================

        /// <summary>
        /// Redraw
        /// </summary>
        public void RedrawColorLayer()
        {
            // Modes that do not use UID items draw nothing here, and the lock is not taken.
            if (!ActiveMode.RequiresUIDItems()) return;

            lock (BitmapLock)
            {
                // Until the electrode arrangement is Accepted, a full Render is done instead of
                // Redraw. RejectElectrodes in the highlight pass moves it out of that state.
                if (ElectrodeLayout.Arrange.State != ElectrodeArrangeState.Accepted)
                {
                    this.Render();
                    return;
                }

                Redraw();
            }
        }

        /// <summary>
        /// Left empty so that base painting does not draw over the layered output.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            //прорисовка производится в соответствующих слоях
        }

        /// <summary>
        /// Imitate the "background" layer, to protect the layer from cleaning
        /// </summary>
        protected override bool PrepareLayer(HeadControlLayer layer)
        {
            // Only the electrode highlight layer is handled here, and every other layer reports
            // true. The return value tells the caller whether electrodes need refreshing.
            if (layer.LayerType != HeadControlLayerType.ElectrodeHighlight) return true;

            bool clearLayer = false;

            // In a mode without UID items the highlight layer is cleared and no refresh is asked
            // for.
            if (!ActiveMode.RequiresUIDItems())
                clearLayer = true;

            if (clearLayer)
            {
                ClearLayer(layer, true); //DRAGBMPDX-180 - костыль для отображения выбранного шаблона с электродами при просмотре данных импеданса
                return false;
            }

            bool refreshElectrodes = false;

            // With no bitmap for the layer nothing is drawn and false is returned.
            Bitmap layerBmp = layer.Bmp;
            if (layerBmp != null)
            {
                using (Graphics g = Graphics.FromImage(layerBmp))
                {
                    refreshElectrodes = PreDrawElectrodeHiglights(g);
                }
            }
            return refreshElectrodes;
        }

        /// <summary>
        /// Wipes the highlight bitmap, then draws one highlight per shown, valid electrode for each
        /// master module that has an impedance array. It returns true when any item's glow mode
        /// changed during the pass.
        /// </summary>
        private bool PreDrawElectrodeHiglights(Graphics g)
        {
            if (ResMan == null) return false;

            g.SmoothingMode = SmoothingMode.AntiAlias;

            //очистка слоя
            bool ClearElectrodeHighLights = true;
            if (ClearElectrodeHighLights)
            {
                // Clears the layer to transparent, then goes back to SourceOver so the highlights
                // drawn later blend using their alpha.
                g.CompositingMode = CompositingMode.SourceCopy;
                g.Clear(Color.Transparent);
                g.CompositingMode = CompositingMode.SourceOver;
            }

            // Outside impedance mode the layer is left cleared and empty.
            if (ActiveMode != HeadActiveMode.Impedances) return false;
            // The impedance palette is deployed on demand before any colour is looked up in it.
            if (ResMan.InputDefPar.ActiveImpedanceScale != null && !ResMan.InputDefPar.ActiveImpedanceScale.IsDeployed(GradientDeployMode.ReschedulePalette)) ResMan.InputDefPar.ActiveImpedanceScale.DeployPalette(GradientDeployMode.ReschedulePalette);

            List<Resource_MultiChannel> MasterResources = ResMan.GetMasterEngagedResources();

            bool canResolve = false;

            if (MasterResources != null)
            {
                foreach (Resource_MultiChannel ResourceEntry in MasterResources)
                {
                    if (ResourceEntry.ImpedanceArray != null)
                    {
                        foreach (UIDItem curItem in VisibleUIDItems)
                        {
                            // Only allowed, valid items with a valid outlet that are shown on the
                            // head are drawn. An item can be handled once per master module.
                            if (curItem.Allowed && curItem.OutletMode == ElectrodeOutLetMode.Valid && curItem.Valid && curItem.DisplayedOnHead)
                            {
                                UID logicalUID = curItem.uid;
                                if (logicalUID == UID.BIO_dMANUBRIUM) logicalUID = UID.BIO_dMANUBRIUM_GND;
                                else if (logicalUID == UID.BIO_oMANUBRIUM) logicalUID = UID.BIO_oMANUBRIUM_GND;

                                // curElem can be null when this module has no element for the UID.
                                // UpdateElementCustomState then returns false and
                                // DrawImpedanceHighlight does the rest.
                                ImpedanceElement curElem = ResourceEntry.ImpedanceArray.GetElement(logicalUID);

                                var prevGMode = curItem.GlowMode;
                                
                                // A referent switch rejects the electrode arrangement instead of
                                // drawing, so the next RedrawColorLayer does a full Render.
                                if (UpdateElementCustomState(curItem, curElem))
                                {
                                    ElectrodeLayout.Arrange.RejectElectrodes();
                                }
                                else
                                {
                                    DrawImpedanceHighlight(g, curItem, curElem);
                                }

                                // A glow change counts even when it does not trigger a reject, for
                                // example a logic N item that gets its dark green glow.
                                if (prevGMode != curItem.GlowMode) canResolve = true;
                            }
                        }
                    }
                }
            }

            // Counter for the red pulse, moved once per pass. Starting at 0 it goes 1..6, turns at
            // 6, goes down to 0, turns again, and repeats.
            _drawCounter += _drawCounterInc;
            if (_drawCounter > _drawCounterMax) _drawCounterInc = -1;
            if (_drawCounter < 1) _drawCounterInc = 1;

            return canResolve; 
        }

        private void DrawImpedanceHighlight(Graphics g, UIDItem item, ImpedanceElement elem)
        {
            // If any ChangesAll bit is set in CriticalStates, every item is drawn in plain grey
            // and nothing else is drawn. This check comes before the null check on elem.
            if(((int)CriticalStates & (int) ImpedanceCriticalStates.ChangesAll) > 0)
            {
                       
                Color color = Color.FromArgb(200, 200, 200);
                DrawUIDItem_(g, item, color, 1.463f, ElectrodeDrawStyle.Clear);
                return;
            }
            if (elem == null) return;
            if (ResMan.InputDefPar.ActiveImpedanceScale == null) return;
            
            // An over-critical referent gets a pulsing red halo under its colour cap. Missing
            // Over_Critical counts as not over.
            if (item.GlowMode == ElectrodeGlowMode.Referent)
            {
                bool isOver = false;
                if (elem.Over_Critical.HasValue)
                {
                    isOver = elem.Over_Critical.Value;
                }

                if (isOver)
                {
                    // Alpha follows the counter: 0 gives 0, 5 gives 128, 6 gives 153.
                    int Alpha = (int)(128f * _drawCounter / 5f);
                    Color color = Color.FromArgb(Alpha, Color.Red);
                    // Scale grows with the counter: 0 gives 1.2, 5 gives about 3.2, 6 gives about
                    // 3.6.
                    float scaling = ((float)_drawCounter * 0.79999995f / 4f + 1.1f) * 2f - 1f;
                    float newElectrodeSize = scaling * item.ElectrodeSize * 3f;
                    DrawUIDItem_(g, item, color, scaling, ElectrodeDrawStyle.Clear);
                }

            }

            Color outColor = BackColor;
            if (ResMan.InputDefPar.ActiveImpedanceScale.Palette != null)
            {
                // The colour index runs from 0 to PaletteMax - 1 and is taken from ResultValue on
                // the scale's log base. Without a palette, no colour cap is drawn.
                int PaletteMax = ResMan.InputDefPar.ActiveImpedanceScale.Palette.Length;
                outColor = ResMan.InputDefPar.ActiveImpedanceScale.Palette[PaletteMax - 1];

                int index = ImpedanceCommon.ImpedanceValueToScaleIndex_(elem.ResultValue, ResMan.InputDefPar.ActiveImpedanceScale.LogBase, PaletteMax - 1);

                outColor = ResMan.InputDefPar.ActiveImpedanceScale.Palette[index];
                DrawUIDItem_(g, item, outColor, 1.4168f, ElectrodeDrawStyle.Cap);
            }

            #region тестовые значения сопротивлений

            // Raw values are only drawn in test mode with ShowImpValues on. If either value equals
            // 9999 the text is "-". Otherwise three significant digits are shown, so 12.345
            // becomes "12.3".
            if (Program.TestModeEnabled && Config.Data.SysPar.ShowImpValues)
            {
                string strOutValue = "-";
                if (elem.PreliminaryValue != 9999 && elem.ResultValue != 9999)
                {
                    strOutValue = elem.ResultValue.ToString("G3");
                }
                DrawOverlayTooltip(g, item, strOutValue);
            }
            #endregion
        }

        /// <summary>
        /// Does nothing when the control was built without a restart action.
        /// </summary>
        public void UpdateButtons(bool RestartVisible, bool RestartEnabled)
        {
            if(this.buttonRestart != null)
            {
                this.buttonRestart.Visible = RestartVisible;
                this.buttonRestart.Enabled = RestartEnabled;
            }
        }

        #region DFXS-637 - Асинхронное обновление (USB Wrapper в текущей реализации Win32 COM не поточно-безопасен)
        // Поток периодиреского обновления положения похождения реального сигнала по голове

        // Поток
        private System.Threading.Tasks.Task task;
        System.Threading.Thread thread;
        /// <summary>
        /// Both flags are volatile because the worker thread and the thread calling StopUpdateTask
        /// read them.
        /// </summary>
        volatile bool terminated = false; // флаг, сигнализирующий что длинный метод завершился.
        volatile bool terminate = false; // флаг, сигнализирующий, что надо остановить длинный метод. Тут же можно дополнительные флаги придумать.

        /// <summary>
        /// Сихронизирующий контекст
        /// </summary>
        SynchronizationContext context = null;


        /// <summary>
        /// Старт периодического формирования Highlight
        /// </summary>
        public void StartUpdateTask(SynchronizationContext context, int UpdateMilliseconds = 100 )
        {
            // The simulator flag is read again on each start.
            SimulatorActive = Program.DeviceController.SimulatorActive; //Проверка режима перерисовки слоёв для дальнейшего ускорения
                         
            this.context = context;
            this.UpdateMilliseconds = UpdateMilliseconds;
            terminated = false;
            terminate = false;

            // The flags are reset before the thread starts, so a loop from an earlier start does
            // not see an old terminate. The thread is not a background thread, so StopUpdateTask
            // is the way to end it.
            thread = new System.Threading.Thread(this.UpdateValuesFunc);
            thread.Start();
        }

        /// <summary>
        /// Остановка периодического формирования Highlight
        /// </summary>
        public void StopUpdateTask()
        {
            // Clearing the context first means RenderAsync returns false, so a loop that has just
            // woken up leaves instead of posting again.
            context = null;
            this.terminate = true;

            if (thread != null)
            {
                // Busy-waits in 10 ms steps until the loop sets terminated. Post does not wait for
                // the redraw to run, so the wait does not depend on queued UI work.
                while (!terminated)
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Редеринг Highlight
        /// </summary>
        public bool RenderAsync()
        {
            // The field is copied once, so the null check and Post use the same context even if
            // StopUpdateTask clears it in between.
            SynchronizationContext ctx = this.context;
            if (ctx != null)
            {
                ctx.Post(x => this.RedrawColorLayer(), null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Основной цикл обработки
        /// </summary>
        private void UpdateValuesFunc()
        {
            // Runs on the worker thread. The return value of UpdateValues is not used.
            this.UpdateValues();
        }

        #region ----Таймер опросов
        /// <summary>
        /// Delay between two queued redraws. StartUpdateTask replaces it, with 100 as its default.
        /// </summary>
        private int UpdateMilliseconds = 100;

        private int _drawCounterInc = 1;
        private int _drawCounter;
        private int _drawCounterMax = 5;
        #endregion

        /// <summary>
        /// Таймер опросов
        /// </summary>
        bool UpdateValues()
        {
            // Each pass sleeps, checks terminate again, and then queues one redraw. It leaves when
            // terminate is set or there is no context.
            while (!terminate)
            {
                System.Threading.Thread.Sleep(UpdateMilliseconds);
                if (terminate) break;

                if (!RenderAsync()) break; //Используется во время перерисовки
            }

            // This is the only place that sets terminated, which StopUpdateTask waits for.
            terminated = true;  // метод длинной операции покидает, выставлением соответствующего флага
            return false;
        }

        #endregion
    }
}
