/*
 * Turns a device description into the rows of a device information panel, one row per requested
 * property, and hands them to the base list control. Show is the entry point: it checks that the
 * link is a DeviceDescription, calls GetProperties with the caller's flag mask and passes the
 * result to SetList. GetProperties reads the description, its Resource and its ParamStatus, and
 * fills the list block by block in a fixed order. Some of those blocks write State or Address back
 * into the description. TuneView applies skin colours, and the constructor sets the colour used
 * for the status row.
 */
using Ralvidor.CommonData;
using CommonProc = Ralvidor.CommonData.CommonProc;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.Media;
using Ralvidor.Parameters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Ralvidor.EEG9;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Builds the list of device features for the panel and passes it to the base list control.
    /// </summary>
    public class DeviceCharacteristics : FeatureListControl
    {
        /// <summary>
        /// Read only while the Name row is built, so a change takes effect on the next
        /// GetProperties or Show call.
        /// </summary>
        public bool ShowHierachyProperty=false;
        #region RecordingBusyMode enum

        /// <summary>
        /// Recording state that GetProperties keeps in one local variable; no other member in this
        /// class uses it.
        /// </summary>
        enum RecordingBusyMode
        {
            Unknown = 0,
            Off = 1,
            AmbulatoryOn = 2,
            ParallelOn = 3,
            UndeterminedOn = 4
        }

        #endregion

        /// <summary>
        /// Applied only to the Status row's BackColor, so a new value shows after the next Show
        /// call.
        /// </summary>
        public Color HighlightBackColor = Color.LightGray;
        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        IContainer components;
        /// <summary>
        /// Created in InitializeComponent as a two-column table docked to fill the control.
        /// </summary>
        TableLayoutPanel tableLayoutPanelContent;

        /// <summary>
        /// Returns null when the link is not a DeviceDescription. The property flags choose which
        /// rows appear; separator rows are always added, so the list is never empty for a valid
        /// device.
        /// </summary>
        public List<FeatureListElementBase> GetProperties(IDeviceDescriptionLink deviceDescriptionAccess, DevicePropertyType property)
        {
            // The as cast gives null both for a null argument and for any other
            // IDeviceDescriptionLink implementation, and both cases return null below.
            DeviceDescription deviceDescription = deviceDescriptionAccess as DeviceDescription;
            if (deviceDescription == null)
                return null;

            // Rows are appended in a fixed order: name, interface block, separator, serial,
            // version, firmware, band and rates, separator, status, battery, card, standby, then
            // the closing separators.
            List<FeatureListElementBase> propertyList = new List<FeatureListElementBase>();

            // Emulator devices and protocol class 768 get no serial or version rows, because those
            // flags are cleared here before any row is built.
            if ((deviceDescription.ProtocolClass == ProtocolClassID.EMULATOR) || ((int)deviceDescription.ProtocolClass == 768))
            {
                // property is a by-value parameter, so clearing these bits changes only this
                // call's mask, not the caller's value.
                property &= ~DevicePropertyType.Serial;
                property &= ~DevicePropertyType.Version;
            }

            // A null name description drops the row entirely instead of showing an empty value.
            if ((property & DevicePropertyType.Name) > 0)
            {
                String nameDescription = deviceDescription.GetNameDescription();
                if (nameDescription != null)
                {
                    // With ShowHierachyProperty on, a non-empty hierarchy is appended in brackets,
                    // for example "Name (Hierarchy)".
                    if (ShowHierachyProperty)
                    {
                        string h = deviceDescription.GetHierachyDescription();
                        if (!string.IsNullOrEmpty(h))
                        {
                            nameDescription = string.Format("{0} ({1})", nameDescription, h);
                        }
                    }
                    // Decoding and Trim run on the combined text, so the bracketed hierarchy
                    // suffix is decoded as well.
                    propertyList.Add(new DeviceProperty(DevicePropertyType.Name, Strings.HardwareOptionsPage_labelDevice_Text, ConfigExtentions.DecodeLocalizedString(nameDescription).Trim()));
                }
            }

            // Stays false when the Interface flag is clear, when the protocol is VOID, or when the
            // protocol description is null or empty.
            bool adapterSerialNumberIsVisible = false;
            if (((property & DevicePropertyType.Interface) > 0) &&
                (deviceDescription.ProtocolClass != ProtocolClassID.VOID))
            {
                // A null or empty description skips the interface row, the adapter row and the
                // address block that depends on them.
                String protocolDescription = DeviceDetectorCommon.GetProtocolDescription(deviceDescription);
                if (!string.IsNullOrEmpty(protocolDescription))
                {
                    Image protocolImage = DeviceDetectorCommon.GetProtocolImage(deviceDescription.ProtocolClass);
                    DeviceProperty deviceProperty = new DeviceProperty(DevicePropertyType.Interface, Strings.HardwareOptionsPage_labelInterface_Text, protocolDescription, false, protocolImage);
                    propertyList.Add(deviceProperty);

                    // Set only by the two checks below; any protocol that is neither a dongle nor
                    // the USB emulator keeps it false.
                    bool isdongle = false;
                    // Only dongle protocols, or the USB emulator in test mode, get an adapter
                    // serial row.
                    if (deviceDescription.ProtocolClass.IsDongle())
                        isdongle = true;
                    else if (deviceDescription.ProtocolClass == ProtocolClassID.USB_EMULATOR)
                    {
                        // Outside test mode the USB emulator is treated as a non-dongle and gets
                        // no adapter serial row.
                        isdongle = Program.TestModeEnabled;
                    }

                    if (isdongle && !string.IsNullOrEmpty(deviceDescription.AdapterSerialNumber))
                    {
                        // In test mode this stays empty for a dongle protocol other than the three
                        // listed below, and the row is still added with empty text.
                        string descriptionVal = "";
                        // In test mode the serial also shows the data rate, "[1M]" or "[2M]" for
                        // the embedded dongle and "[??]" for any other rate.
                        if (Program.TestModeEnabled)
                        {
                            if (deviceDescription.ProtocolClass == ProtocolClassID.EMBEDDED_USB_DONGLE)
                            {
                                string info = "[??]";
                                if (deviceDescription.DataRate == LowLevelConnectionDataRate.DATARATE_1024)
                                    info = "[1M]";
                                else if (deviceDescription.DataRate == LowLevelConnectionDataRate.DATARATE_2048)
                                    info = "[2M]";
                                // For example, serial "A1" with DATARATE_2048 gives ": A1 [2M]",
                                // and any other rate gives ": A1 [??]".
                                descriptionVal = string.Format(": {0} {1}", deviceDescription.AdapterSerialNumber, info);
                            }
                            else if (deviceDescription.ProtocolClass == ProtocolClassID.EMBEDDED_USB_MEGA_DONGLE)
                            {
                                descriptionVal = string.Format(": {0}", deviceDescription.AdapterSerialNumber);
                            }
                            else if (deviceDescription.ProtocolClass == ProtocolClassID.USB_EMULATOR)
                            {
                                // The emulator's data rate is formatted with its default string
                                // form inside the brackets.
                                descriptionVal = string.Format(": {0} [{1}]", deviceDescription.AdapterSerialNumber, deviceDescription.DataRate);
                            } 
                        }
                        else
                        {
                            descriptionVal = String.Format(": {0}", deviceDescription.AdapterSerialNumber);
                        }
                        // The label is empty because the value text already begins with ": ".
                        propertyList.Add(new DeviceProperty(DevicePropertyType.AdapterSerial, "", descriptionVal, true));
                    }
                    // Set whenever an interface description was shown, even if no adapter serial
                    // row was added.
                    adapterSerialNumberIsVisible = true;
                }
            }

            // The address row depends on the interface block above, so it only appears when an
            // interface row was added.
            if (adapterSerialNumberIsVisible && deviceDescription.ProtocolClass == ProtocolClassID.DONGLE_VIRTUAL && ((property & DevicePropertyType.Address) > 0))
            {
                // This overwrites the device's stored Address, not just the displayed text.
                if (deviceDescription.ProtocolClass == ProtocolClassID.USB_EMULATOR)
                {
                    deviceDescription.Address = "VOID000000000";
                }
                // A null or empty Address adds no row, even after the overwrite above.
                if (!string.IsNullOrEmpty(deviceDescription.Address))
                {
                    propertyList.Add(new DeviceProperty(DevicePropertyType.Address, "", deviceDescription.Address, true));
                }
            }

            // Added whatever the flags are, so it separates the identity rows from the details in
            // every list.
            propertyList.Add(new DeviceProperty(DevicePropertyType.Separator, "", "",false));
            // One further protocol class, given here only by its number, never shows a serial row.
            if ((property & DevicePropertyType.Serial) > 0 && deviceDescription.ProtocolClass != (ProtocolClassID)268435713)
            {
                // Only null skips the row; an empty string still produces a Serial row with empty
                // text.
                string serialNumberDescription = deviceDescription.GetSerialNumberDescription();
                if (serialNumberDescription != null)
                    propertyList.Add(new DeviceProperty(DevicePropertyType.Serial, Strings.HardwareOptionsPage_labelSerialNumber_Text, serialNumberDescription));
            }

            if ((property & DevicePropertyType.Version) > 0)
            {
                // As with the serial, only a null description drops the row.
                String versionDescription = deviceDescription.GetVersionDescription();
                if (versionDescription != null)
                    propertyList.Add(new DeviceProperty(DevicePropertyType.Version, Strings.HardwareOptionsPage_labelVersion_Text, versionDescription));
            }

            if ((property & DevicePropertyType.FirmwareVersion) > 0)
            {
                // Resource is dereferenced here and again unconditionally at the Version check
                // below, so the description must carry a non-null Resource.
                string firmwareVersionDesc = deviceDescription.Resource.GetFirmwareVersionDescription();
                string firmwareBaseVersionDesc = deviceDescription.Resource.GetFirmwareVersionBaseDescription();

                if (!string.IsNullOrEmpty(firmwareVersionDesc))
                {
                    string versionString = String.Empty;
                    // An asterisk marks a firmware version that matches the base version;
                    // otherwise the base version follows in brackets, for example "1.2.12
                    // (1.2.17)".
                    if (!String.IsNullOrEmpty(firmwareBaseVersionDesc))
                    {
                        // 1.2.17*(1.2.17) - если совпадают, 1.2.12(1.2.17) - если нет

                        versionString = firmwareVersionDesc.Trim() == firmwareBaseVersionDesc.Trim() ? String.Format("{0}*", firmwareVersionDesc) : String.Format("{0} ({1})", firmwareVersionDesc, firmwareBaseVersionDesc);
                    }
                    else
                    {
                        // The comparison above trims both strings, but the starred form keeps
                        // firmwareVersionDesc untrimmed, while this branch trims it.
                        versionString = firmwareVersionDesc.Trim();
                    }

                    // The whole text is wrapped in parentheses with the label first, for example
                    // "(<label> 1.2.17*)".
                    string direviceFW = String.Format("({0} {1})", Strings.HardwareOptionsPage_labelFirmwareVersion_Text, versionString);
                    propertyList.Add(new DeviceProperty(DevicePropertyType.FirmwareVersion, "", direviceFW, true));
                }
            }

            // ParamStatus is tested for null first so that UpdateMode is not read from a null
            // status; only the value 1 adds the row.
            if (((deviceDescription.ParamStatus != null) && deviceDescription.ParamStatus.UpdateMode == 1) && (property & DevicePropertyType.FirmwareUpdateMode) > 0)
            {
                propertyList.Add(new DeviceProperty(DevicePropertyType.FirmwareUpdateMode, "", "UPDATE MODE",true));
            }

            // A Resource version of zero means the resource data is not available, so the band and
            // sampling-rate rows are skipped.
            if (deviceDescription.Resource.Version != 0) //если доступна
            {
                // Only these three hardware classes get band and rate rows, and only when their
                // Resource is a Resource_MultiChannel.
                if (((deviceDescription.HardwareClass == HardwareClassID.MultiChannel) ||
                    (deviceDescription.HardwareClass == HardwareClassID.SingleChannel)) ||
                    (deviceDescription.HardwareClass == HardwareClassID.StimInterface))
                {
                    Resource_MultiChannel workResource = deviceDescription.Resource as Resource_MultiChannel;
                    if (workResource != null)
                    {
                        // Filters are read for the single channel with UID 0x0080, taken as
                        // representative for the whole device.
                        UID chUID = (UID)0x0080;

                        // One list feeds both the filter rate and the Frequency row; the protocol
                        // class and the test-mode flag are passed through to it.
                        List<double> frequencyList = workResource.GetSamplingFrequencyList(
                            deviceDescription.ProtocolClass, true, Program.TestModeEnabled);

                        // реальная максимально возможная
                        double f = frequencyList.Count > 0 ? frequencyList[frequencyList.Count - 1] : 0;

                        // The high-pass filter comes back as a time constant in seconds and is
                        // converted to Hz; the low-pass value is used as returned.
                        double hiFilter = FilterCoefficientManager.SecToHz(
                            workResource.Interface_GetHighHardwareFilter(chUID, f));

                        // The filters are queried and formatted even when the Band flag is clear,
                        // because they sit outside that flag test.
                        string hfstr = CommonProc.ShowHighPass(hiFilter, 0, false);

                        // Queried with the same channel and rate f as the high-pass value, so both
                        // ends of the band refer to one rate.
                        double loFilter = workResource.Interface_GetLowHardwareFilter(chUID, f);
                        string lfstr = CommonProc.ShowLowPass(loFilter, true);

                        // The band text is the high-pass string, a hyphen, then the low-pass
                        // string, for example "<high>-<low>".
                        if ((property & DevicePropertyType.Band) > 0)
                            propertyList.Add(new DeviceProperty(DevicePropertyType.Band, Strings.HardwareOptionsPage_labelBand_Text, (hfstr + "-" + lfstr)));

                        // The rates are joined with ", ", for example "250 Hz, 500 Hz, 1000 Hz"
                        // for three entries, with no trailing comma.
                        StringBuilder builder = new StringBuilder();
                        // Built whatever the Frequency flag is; an empty list yields an empty
                        // string, and the row is still added if the flag is set.
                        for (int i = 0; i < frequencyList.Count; i++)
                        {
                            builder.Append(CommonProc.ShowSamplingFrequency(frequencyList[i], true));
                            if (i < frequencyList.Count - 1)
                                builder.Append(", ");
                        }

                        if ((property & DevicePropertyType.Frequency) > 0)
                            propertyList.Add(new DeviceProperty(DevicePropertyType.Frequency, Strings.HardwareOptionsPage_labelDeviceFrequency_Text, builder.ToString()));
                    }
                }
            }

            // проверка на идущие исследования            
            RecordingBusyMode recordingBusyMode = RecordingBusyMode.Unknown;

			// Second unconditional separator, between the measured data and the status rows.
			propertyList.Add(new DeviceProperty(DevicePropertyType.Separator, "", "",false));

            // Ambulatory or undetermined recording forces the shown state to Recording, and this
            // writes into the DeviceDescription itself.
            if ((recordingBusyMode == RecordingBusyMode.AmbulatoryOn) || (recordingBusyMode == RecordingBusyMode.UndeterminedOn))
                deviceDescription.State = DeviceState.Recording;

            // The status row reflects State after the possible overwrite above.
            if ((property & DevicePropertyType.Status) > 0)
            {
                // Setting 96 dpi makes the bitmap's physical size match its pixel size at standard
                // screen scaling; a null image is passed through as is.
                Bitmap stateImage = DeviceDetectorCommon.GetStateImage(deviceDescription.State);
                if (stateImage != null)
                    stateImage.SetResolution(96.0f, 96.0f);
                
                DeviceProperty statusProp = new DeviceProperty(DevicePropertyType.Status, "", DeviceDetectorCommon.GetDeviceStateString(deviceDescription.State), false, stateImage);
                // This is the only row given an explicit BackColor in this method.
                statusProp.BackColor = this.HighlightBackColor;

                propertyList.Add(statusProp);
            }

            // Reset before the storage checks below; the value set there is not read again in this
            // method.
            recordingBusyMode = RecordingBusyMode.Unknown;

            // A null ParamStatus skips the battery, card and standby rows together.
            if (deviceDescription.ParamStatus != null)
            {
                if (deviceDescription.ParamStatus.BatteryAvailable)
                {
                    Int32 batteryValue = deviceDescription.ParamStatus.BatteryPercent;
                    // The configured tuning parameters map the percent to a state, which is then
                    // cast to DevicePropertyState.
                    DevicePropertyState batteryState = (DevicePropertyState)Config.Data.TunePar.GetBatteryState(batteryValue);

                    if ((property & DevicePropertyType.InternalBatteryState) > 0)
                    {
                        // The percent picks a power supply mode, whose resource name selects the
                        // icon.
                        Ralvidor.Essentials.PowerSupplyMode powerMode = Ralvidor.Essentials.ExtendedPowerSupplyModeExtentions.BatteryPercentToPowerSupplyMode(batteryValue);
                        string n = Program.ThumbMan.GetPowerSupplyModeResourceName(powerMode);
                        // ResourceManager.GetObject returns null for an unknown name, and the as
                        // cast also gives null for a non-bitmap, so the row can carry no image.
                        System.Drawing.Bitmap batteryImage = Properties.Resources.ResourceManager.GetObject(n) as System.Drawing.Bitmap;
                        // For example, 57 shows as "57 %".
                        propertyList.Add(new DeviceProperty(DevicePropertyType.InternalBatteryState, "", string.Format("{0} %", batteryValue), true, batteryImage, batteryState));
                    }
                }

                // Only devices that report storage get card rows.
                if (deviceDescription.ParamStatus.StorageAvailable)
                {
                    if (deviceDescription.ParamStatus.StorageState == InternalStorageState.NotFound)
                        recordingBusyMode = RecordingBusyMode.Off;

                    if (deviceDescription.ParamStatus.StorageState == InternalStorageState.NotFound ||
                        deviceDescription.ParamStatus.StorageState == InternalStorageState.MemoryCardExists)
                    {
                        Image cardImage = null;
                        // NotFound gets the base card icon and MemoryCardExists gets the recording
                        // card icon, so cardImage is never null inside this block.
                        if (deviceDescription.ParamStatus.StorageState == InternalStorageState.NotFound)
                            cardImage = Properties.Resources.SDCardBase_16;
                        else if (deviceDescription.ParamStatus.StorageState == InternalStorageState.MemoryCardExists)
                            cardImage = Properties.Resources.SDCardRecording_16;

                        // Without valid memory info the card row just reads "OK" with the OK
                        // state.
                        if (deviceDescription.ParamStatus.MemoryInfoValid)
                        {
                            Int32 cardPower = deviceDescription.ParamStatus.CardLoadPercent;
                            // CardLoadPercent is read as free space, so the fill shown is 100
                            // minus it, clamped to 0 to 100; for example a load of 98 shows 2 %,
                            // and 3 % or less is marked Critical.
                            int cardFilling = 100 - cardPower;

                            // The clamps keep the shown value within 0 to 100: a load of -5 gives
                            // 105, shown as 100, and a load of 120 gives -20, shown as 0.
                            if (cardFilling < 0) cardFilling = 0;
                            if (cardFilling > 100) cardFilling = 100;

                            DevicePropertyState state = DevicePropertyState.OK;
                            // The threshold is inclusive: 3 % is Critical and 4 % is OK.
                            if (cardFilling <= 3)
                                state = DevicePropertyState.Critical;

                            if ((property & DevicePropertyType.InternalStatusCardState) > 0)
                                propertyList.Add(new DeviceProperty(DevicePropertyType.InternalStatusCardState, "", string.Format("{0} %", cardFilling), true, cardImage, state));
                        }
                        else
                        {
                            if ((property & DevicePropertyType.InternalStatusCardState) > 0)
                                propertyList.Add(new DeviceProperty(DevicePropertyType.InternalStatusCardState, "", "OK", true, cardImage, DevicePropertyState.OK));
                        }
                    }
                    else if (deviceDescription.ParamStatus.StorageState == InternalStorageState.BadFormat)
                    {
                        // A badly formatted card shows the error text with the unknown-card icon
                        // and the Error state.
                        if ((property & DevicePropertyType.InternalStatusCardState) > 0)
                            propertyList.Add(new DeviceProperty(DevicePropertyType.InternalStatusCardState, "", Strings.HardwareOptionsPage_MemoryCardState_Error, true, Properties.Resources.SDCardUnknown_16, DevicePropertyState.Error));
                    }
                    else
                    {
                        // Any other storage state is shown as unknown, also with the Error state.
                        if ((property & DevicePropertyType.InternalStatusCardState) > 0)
                            propertyList.Add(new DeviceProperty(DevicePropertyType.InternalStatusCardState, "", Strings.HardwareOptionsPage_MemoryCardState_Unknown, true, Properties.Resources.SDCardUnknown_16, DevicePropertyState.Error));
                    }

                    // Never changed from false, so both recording rows below receive false in that
                    // argument.
                    bool doSeparator = false;
                    // When a card is present, a second InternalStatusCardState row follows the
                    // fill row, so the list can hold two rows of that type.
                    if (deviceDescription.ParamStatus.StorageState == InternalStorageState.MemoryCardExists)
                    {
                        // A card present with no record length is shown as "recording on" without
                        // a duration.
                        if (deviceDescription.ParamStatus.RecordLength > 0)
                        {
                            // The recorded length is described relative to RecordLengthLimit.
                            var lengthInfo = deviceDescription.ParamStatus.RecordLength.GetRecordingLengthDescription(deviceDescription.ParamStatus.RecordLengthLimit, false);
                            if ((property & DevicePropertyType.InternalStatusCardState) > 0)
                                propertyList.Add(new DeviceProperty(DevicePropertyType.InternalStatusCardState, "", lengthInfo, doSeparator, Properties.Resources.SignRecord_12, DevicePropertyState.Recording));
                        }
                        else
                        {
                            recordingBusyMode = RecordingBusyMode.UndeterminedOn;
                            if ((property & DevicePropertyType.InternalStatusCardState) > 0)
                                propertyList.Add(new DeviceProperty(DevicePropertyType.InternalStatusCardState, "", Strings.HardwareOptionsPage_MemoryCardState_RecOn, doSeparator, Properties.Resources.SignRecord_12, DevicePropertyState.Recording));
                        }
                    }
                }
                // The standby timeout row appears only in test mode, and only for values above
                // zero, shown in minutes.
                if (Program.TestModeEnabled && ((property & DevicePropertyType.StandByTimeOut) > 0))
                {
                    // ParamStatus is known to be non-null inside this block, so no further check
                    // is needed.
                    int standByTimeOut = deviceDescription.ParamStatus.StandByTimeOut;
                    if (standByTimeOut > 0)
                        propertyList.Add(new DeviceProperty(DevicePropertyType.StandByTimeOut, "StandBy", string.Format("{0} m", standByTimeOut), true));
                }
            }
            // Two separators always close the list.
            propertyList.Add(new DeviceProperty(DevicePropertyType.Separator, "", "",false));
            // The list is created fresh on every call, so the caller owns it and later calls do
            // not change it.
            propertyList.Add(new DeviceProperty(DevicePropertyType.Separator, "", "",false));

            return propertyList;
        }

        /// <summary>
        /// Clears the list when the link is not a DeviceDescription; otherwise shows the rows built
        /// by GetProperties.
        /// </summary>
        public virtual void Show(IDeviceDescriptionLink deviceDescriptionAccess, DevicePropertyType property)
        {
            DeviceDescription deviceDescription = deviceDescriptionAccess as DeviceDescription;
            if (deviceDescription == null)
            {
                // A non-DeviceDescription link clears the displayed list instead of keeping the
                // previous device's rows.
                SetList(null, true);
                return;
            }
            // GetProperties may also write State and Address into the description as side effects
            // of building the rows.
            List<FeatureListElementBase> list = GetProperties(deviceDescriptionAccess, property);
            SetList(list, true);
        }

        /// <summary>
        /// Reads the skin colours at call time, so calling it again after a skin change refreshes
        /// this control's colours.
        /// </summary>
        public void TuneView()
        {
            this.BackColor = Ralvidor.EEG9.Skin.GetPanelBackColor();
            this.ForeColor = Ralvidor.EEG9.Skin.GetLabelFontColor();
        }

        #region .NET Designer support

        /// <summary>
        /// The base constructor runs first, then the highlight colour is replaced before any list
        /// can be shown.
        /// </summary>
        public DeviceCharacteristics()
            : base()
        {
			// Replaces the LightGray field default; this colour is the background of the status
			// row.
			HighlightBackColor = Color.FromArgb(223, 233, 245);
        }

        /// <summary>
        /// Disposes the designer components container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on explicit disposal, not from a finalizer path;
            // base.Dispose runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds an auto-sized two-by-two table docked over the whole control and adds it to
        /// Controls. Layout is suspended while properties are set and resumed with a single
        /// PerformLayout.
        /// </summary>
        void InitializeComponent()
        {
            this.tableLayoutPanelContent = new System.Windows.Forms.TableLayoutPanel();
            this.SuspendLayout();
            // 
            // tableLayoutPanelContent
            // 
            this.tableLayoutPanelContent.AutoSize = true;
            this.tableLayoutPanelContent.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelContent.ColumnCount = 2;
            this.tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelContent.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tableLayoutPanelContent.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelContent.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelContent.MinimumSize = new System.Drawing.Size(0, 50);
            this.tableLayoutPanelContent.Name = "tableLayoutPanelContent";
            this.tableLayoutPanelContent.RowCount = 2;
            this.tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelContent.Size = new System.Drawing.Size(150, 160);
            this.tableLayoutPanelContent.TabIndex = 1;
            // 
            // DeviceCharacteristics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanelContent);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(10, 10);
            this.Name = "DeviceCharacteristics";
            this.Size = new System.Drawing.Size(150, 160);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
