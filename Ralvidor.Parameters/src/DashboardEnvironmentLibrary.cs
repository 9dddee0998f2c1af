/*
 * Builds the predefined dashboard configurations that this library offers, one per layout code.
 * The constructor sets the library's version, its default thumbnail and the command ID used for
 * layout updates. GenerateServiceItem maps a layout code to a new DashboardConfigParametersBase,
 * setting its name, thumbnail and wideness. The standard, extended and pulse-oximetry layouts also
 * get a new list of trend slots. Each call builds new objects, so callers can change a result
 * without affecting later calls.
 */
namespace Ralvidor.Parameters
{
    using System;
    using System.Collections.Generic;

    using Ralvidor.CommonData;

    using Ralvidor.Essentials;

    /// <summary>
    /// Параметры для рабочего стола.
    /// </summary>
    public class DashboardEnvironmentLibrary : LibraryBase<DashboardConfigParametersBase>
    {
        /// <summary>
        /// Уникальный код для настройки "пустой экран"
        /// </summary>
        public const string DashboardLayoutEmpty = "empty";

        /// <summary>
        /// Уникальный код для настройки.
        /// </summary>
        public const string DashboardLayoutStandard = "standard";

        /// <summary>
        /// Уникальный код для настройки.
        /// </summary>
        public const string DashboardLayoutExtended = "extended";

        /// <summary>
        /// Уникальный код для настройки PulseOxy.
        /// </summary>
        public const string DashboardLayoutPulseOxy = "pulseoxy";

        /// <summary>
        /// Конструктор.
        /// </summary>
        public DashboardEnvironmentLibrary()
        {
            this.Version = 100;
            // The default thumbnail is the same one that the "empty" layout below assigns.
            this.DefaultThumbnailName = "Dash_00_32";
            this.CommandID = LibraryCommandID.DashboardConfigUpdateLayout;
        }

        /// <summary>
        /// ServiceID is compared case-sensitively with the layout constants. A code that matches
        /// none of them, null included, skips every case, so the item is returned with only the
        /// fresh layout set here and no name or thumbnail assigned by this method.
        /// </summary>
        public override DashboardConfigParametersBase GenerateServiceItem(string ServiceID)
        {
            DashboardConfigParametersBase res = new DashboardConfigParametersBase();
            // The layout is created before the switch, so even a result for an unknown code
            // carries a non-null Layout.
            res.Layout = new DashboardLayout();
            switch (ServiceID)
            {
                case DashboardLayoutEmpty:
                {
                    // The name is set to the code that was passed in.
                    res.Parameters.Name = ServiceID;
                    res.Parameters.Thumbnail = "Dash_00_32";
                    // No trend slot list is assigned for the empty layout, so whatever
                    // DashboardLayout starts with is kept.
                    res.Layout.UserAdvancedModeWideness = 123;
                    break;
                }
                case DashboardLayoutStandard:
                {
                    res.Parameters.Name = ServiceID;
                    res.Parameters.Thumbnail = "Dash_01_32";
                    res.Layout.UserAdvancedModeWideness = 230;
                    // A new list is assigned here, which replaces any list that DashboardLayout
                    // starts with.
                    res.Layout.TrendSlotList = new List<TrendSlotLayout>();
                    ///
                    /// В первый слот тренда - Power, FCS.
                    ///
                    TrendSlotLayout slot = new TrendSlotLayout(
                        new TrendKind(
                            TrendBaseDataType.AMPLITUDE,
                            0));

                    // This slot holds both series in one amplitude trend of kind index 0: Power as
                    // primary and FCS as secondary.
                    slot.UserPrimaryUID = UidsAmplitudeDiagram.Power;			// Power;
                    slot.UserSecondaryUID = UidsAmplitudeDiagram.FCS;				// FCS

                    res.Layout.TrendSlotList.Add(slot);

                    break;
                }
                case DashboardLayoutExtended:
                {
                    res.Parameters.Name = ServiceID;
                    res.Parameters.Thumbnail = "Dash_02_32";
                    res.Layout.UserAdvancedModeWideness = 330;

                    // The extended layout gets two amplitude slots, each with its own TrendKind
                    // instance, and both use FFT_CH1 as the secondary series.
                    res.Layout.TrendSlotList = new List<TrendSlotLayout>();

                    ///
                    /// В первый слот тренда - Power, FFT ch1 .
                    ///
                    TrendSlotLayout slot1_1 = new TrendSlotLayout(
                                                  new TrendKind(
                                                      TrendBaseDataType.AMPLITUDE,
                                                      0));

                    slot1_1.UserPrimaryUID = UidsAmplitudeDiagram.Power;			// Power;
                    slot1_1.UserSecondaryUID = UidsAmplitudeDiagram.FFT_CH1;				// FFT ch1

                    // Add order fixes slot order: the Power slot is first and the FCS slot is
                    // second.
                    res.Layout.TrendSlotList.Add(slot1_1);

                    ///
                    /// Во второй слот тренда - FCS, FFT ch1 .
                    ///
                    TrendSlotLayout slot1_2 = new TrendSlotLayout(
                                                  new TrendKind(
                                                      TrendBaseDataType.AMPLITUDE,
                                                      0));

                    slot1_2.UserPrimaryUID = UidsAmplitudeDiagram.FCS;			// FCS;
                    slot1_2.UserSecondaryUID = UidsAmplitudeDiagram.FFT_CH1;				// FFT ch1

                    res.Layout.TrendSlotList.Add(slot1_2);

                    break;
                }
                
                case DashboardLayoutPulseOxy:
                {
                    res.Parameters.Name = ServiceID;
                    res.Parameters.Thumbnail = "Dash_03_32";
                    res.Layout.UserAdvancedModeWideness = 278;
                    // Both pulse-oximetry slots are defined only by their trend kind, and no user
                    // UIDs are set on them.
                    res.Layout.TrendSlotList = new List<TrendSlotLayout>();

                    TrendSlotLayout slot2_1 = new TrendSlotLayout(
                                                  new TrendKind(
                                                      TrendBaseDataType.PULSE_OXYMETRY, // PULSE
                                                      0));

                    res.Layout.TrendSlotList.Add(slot2_1);

                    TrendSlotLayout slot2_2 = new TrendSlotLayout(
                                                  new TrendKind(
                                                      TrendBaseDataType.OXYMETRY, //	SAT
                                                      0));

                    // The saturation slot follows the pulse slot, in the order the two were added.
                    res.Layout.TrendSlotList.Add(slot2_2);

                    break;
                }
            };
            return res;
        }
    }
}
