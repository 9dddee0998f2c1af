/*
 * Keeps a library of electrode commutation profiles: it builds built-in service profiles from a
 * service ID, picks a profile that suits the connected boxes, and stamps code lists onto profiles.
 * GetValidProfile is the main entry. It tries the profile file stored in the input parameters,
 * then GetDefaultProfile, then any compatible library item, and finally the dummy profile.
 * GetDefaultProfile maps box versions to a service ID and code, then finds or creates that item
 * through GetServiceItem, which in turn relies on GenerateServiceItem. DefaultCodes is the shared
 * state. SetDefaultProfileCodeList and generating the "default" service item write it, AddItem
 * copies it into every non-service item, and Clone duplicates it. So the default codes should be
 * set before non-service items are added.
 */
namespace Ralvidor.EEG9
{
    using System;
    using System.Collections.Generic;

    using Ralvidor.CommonData;
    using Ralvidor.Essentials;
    using Ralvidor.Hardware;
    using Ralvidor.ObsaNor;
    using Ralvidor.Parameters;

    /// <summary>
    /// Класс библиотеки схем коммутации активных электродов
    /// </summary>
    public class CommutationProfileLibrary : LibraryBase<CommutationProfile>
    {
        #region Constructors, destructor

        /// <summary>
        /// Инициализирует новый экземпляр класса CommutationProfileLibrary.
        /// </summary>
        public CommutationProfileLibrary()
            : base()
        {
            // Sets the library format version to 100, "Comm_00" as the fallback thumbnail (the
            // same one the default and dummy service profiles use), and turns on the order file;
            // how these are used belongs to LibraryBase.
            this.Version = 100;
            this.DefaultThumbnailName = "Comm_00";
            this.OrderFileEnabled = true;
        }

        #endregion Constructors, destructor

        #region Public Constants

        /// <summary>
        /// Схема коммутации по-умолчанию (1 коробка)
        /// </summary>
        public const string CommProfile_Default = "default";

        /// <summary>
        /// Схема коммутации "Dummy" - дамми. Часто используется в экспериментах для коммутации одноканального ящика.
        /// </summary>
        public const string CommProfileDummy = "dummy";

        /// <summary>
        /// Схема коммутации MCSCAP
        /// </summary>
        public const string CommProfileSmartMCSCAP = "smartbci_mcscap";

        /// <summary>
        /// Схема коммутации ElectroCap
        /// </summary>
        public const string CommProfileSmartElectroCap = "smartbci_electrocap";

        /// <summary>
        /// Схема коммутации SmartTOUCH 16
        /// </summary>
        public const string CommProfileSmartTouch16 = "smarttouch16";

        /// <summary>
        /// Схема коммутации SmartTOUCH 24
        /// </summary>
        public const string CommProfileSmartTouch24 = "smarttouch24";

        /// <summary>
        /// Схема коммутации SmartTOUCH 32
        /// </summary>
        public const string CommProfileSmartTouch32 = "smarttouch32";

        /// <summary>
        /// Схема коммутации SmartTOUCH 64
        /// </summary>
        public const string CommProfileSmartTouch64 = "smarttouch64";

        /// <summary>
        /// Схема коммутации BFB 2
        /// </summary>
        public const string CommProfileBFB2 = "smartbfb2";

        /// <summary>
        /// Схема коммутации BFB 6
        /// </summary>
        public const string CommProfileBFB6 = "smartbfb6";

        /// <summary>
        /// Схема коммутации BFB8
        /// </summary>
        public const string CommProfileBFB8 = "smartbfb8";

        /// <summary>
        /// Схема коммутации для двух BFB2
        /// </summary>
        public const string CommProfileBFB_Dual = "bfb_d";

        /// <summary>
        /// Схема коммутации для двух SmartTOUCH 6
        /// </summary>
        public const string CommProfileSmart6_Dual = "smart6_d";

        /// <summary>
        /// Схема коммутации для двух SmartTOUCH 24
        /// </summary>
        public const string CommProfileSmart24_Dual = "smart24_d";

        /// <summary>
        /// Схема коммутации для двух SmartTOUCH 32
        /// </summary>
        public const string CommProfileSmart32_Dual = "smart32_d";

        /// <summary>
        /// Схема коммутации для двух SmartTOUCH 64
        /// </summary>
        public const string CommProfileSmart64_Dual = "smart64_d";

        /// <summary>
        /// Схема коммутации с расширенным набором проводов для двух SmartTOUCH 6
        /// </summary>
        public const string CommProfileSmart6_X_Dual = "smart6_x_d";

        /// <summary>
        /// Схема коммутации с расширенным набором проводов для двух SmartTOUCH 24
        /// </summary>
        public const string CommProfileSmart24_X_Dual = "smart24_x_d";

        /// <summary>
        /// Схема коммутации с расширенным набором проводов для двух SmartTOUCH 32
        /// </summary>
        public const string CommProfileSmart32_X_Dual = "smart32_x_d";

        /// <summary>
        /// Схема коммутации с расширенным набором проводов для двух SmartTOUCH 64
        /// </summary>
        public const string CommProfileSmart64_X_Dual = "smart64_x_d";

        /// <summary>
        /// Схема коммутации для MCSEMG
        /// </summary>
        public const string CommProfileMCSEMG_Dual = "mcsemg_d";

        /// <summary>
        /// Схема коммутации FullComplex 6
        /// </summary>
        public const string CommProfileSmartFullComplex6 = "fullcomplex6";

        /// <summary>
        /// Схема коммутации FullComplex 8
        /// </summary>
        public const string CommProfileSmartFullComplex8 = "fullcomplex8";

        /// <summary>
        /// Схема коммутации FullComplex 16
        /// </summary>
        public const string CommProfileSmartFullComplex16 = "fullcomplex16";

        /// <summary>
        /// Схема коммутации FullComplex 24
        /// </summary>
        public const string CommProfileSmartFullComplex24 = "fullcomplex24";

        /// <summary>
        /// Схема коммутации FullComplex 32
        /// </summary>
        public const string CommProfileSmartFullComplex32 = "fullcomplex32";

        /// <summary>
        /// Схема коммутации FullComplex 64
        /// </summary>
        public const string CommProfileSmartFullComplex64 = "fullcomplex64";

        #endregion /Public Constants

        #region Private Constants

        /// <summary>
        /// Value put into SortColumn of most generated service profiles; the default, dummy and
        /// MCSCAP profiles leave SortColumn as constructed.
        /// </summary>
        private const string PrimarySortName = "PrimaryUIDName";

        #endregion /Private Constants

        #region Public Fields

        /// <summary>
        /// XmlIgnore keeps DefaultCodes out of XML serialization of the library, so it has to be
        /// rebuilt at run time by SetDefaultProfileCodeList or by generating the default service
        /// item.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]

        /// <summary>
        /// Коды по умолчанию для коробки
        /// </summary>
        public CommutationProfileCodesEx DefaultCodes = new CommutationProfileCodesEx();

        #endregion /Public Fields

        #region Private Fields

        /// <summary>
        /// Second-argument lookup table for the FullComplex24/32 and Smart32 X dual profiles; loop
        /// index i picks entry i, so a loop over 24 uses only the first 24 entries and a loop over
        /// 32 uses all 32.
        /// </summary>
        private UID[] XlayoutOrder32 = new UID[] {UID.EOG_HORZ_R, UID.EOG_HORZ_L, UID.EOG_VERT_U, UID.EOG_VERT_D, UID.EMG_R, UID.EMG_L, UID.EMG_P, UID.LEG_D1, UID.PLT_U1, UID.PLT_D1, UID.ECG_U1, UID.EMG_R1, UID.EMG_L1, UID.EMG_P1, UID.LEG_D2, UID.PLT_U2, UID.PLT_D2, UID.ECG_U2, UID.RESBOXSYNC_PRERES, UID.SYNC_IN_C, UID.MEGSYNC_SAMPLING, UID.MEGSYNC_STARTMEAS, UID.MEGQEsignal1, UID.MEGQEsignal2, UID.MEGQEsignal3, UID.MEGQEsignal4, UID.MEGQEsignal5, UID.MEGQEsignal6, UID.MEGQEsignal7, UID.MEGQEsignal8, UID.MEGQEsignal9, UID.MEGQEsignal10 };
        /// <summary>
        /// Sixteen-entry lookup table used only by the FullComplex16 profile, where electrode i
        /// gets entry i; its order differs from XlayoutOrder32.
        /// </summary>
        private UID[] XlayoutOrder16 = new UID[] { UID.EOG_HORZ_R, UID.EMG_P, UID.PLT_U1, UID.LEG_D2, UID.EOG_HORZ_L, UID.LEG_D1, UID.PLT_D1, UID.PLT_U2, UID.PLT_D2, UID.ECG_U2, UID.RESBOXSYNC_PRERES, UID.SYNC_IN_C, UID.SYNC_IN_R, UID.SYNC_IN_L, UID.SYNC_IN_P, UID.SYNC_IN_K };

        #endregion /Private Fields

        #region Public Methods

        /// <summary>
        /// Пересканирует библиотеку, если нужно
        /// </summary>
        /// <param name="SortMode">Режим сортировки</param>
        /// <returns>true, если библиотека была пересканирована и загружена </returns>
        public override bool PostRescan(LibrarySortMode SortMode)
        {
            // With no base path there is nothing to scan, so the method reports false and neither
            // touches nor sorts the items.
            if (string.IsNullOrEmpty(this.BaseLibraryPath))
            {
                return false;
            }

            // A disabled library is also left as is and reports false, the same result as a
            // missing path.
            if (!this.Enabled)
            {
                return false;
            }

            // Fetches the "default" service profile so that it exists before sorting; the flags
            // are AddItemFlags.None, unlike the Synchronize/AddIfNotFound/Service set used in
            // GetDefaultProfile.
            var profile = this.GetServiceItem(CommProfile_Default, true, false, true, AddItemFlags.None);            
            if (profile != null)
            {
                // Gives the service profile a compact file name built from its service ID, e.g.
                // ServiceID "default" gives "_default"; GetDefaultProfile applies the same "_"
                // prefix rule to the items it creates.
                profile.Parameters.CompactFileName = $"_{profile.Parameters.ServiceID}";
            }

            // Sorting runs after the default profile is fetched, so it is placed together with the
            // other items; GetValidProfile later scans itemlist in this sorted order when it looks
            // for any compatible profile.
            this.SortItems(true, SortMode);

            // True only when both the path and the enabled checks passed.
            return true;
        }


        /// <summary>
        /// Устанавливает список кодов схемы коммутации по умолчанию
        /// </summary>
        /// <param name="resList"></param>
        public void SetDefaultProfileCodeList(List<Resource_MultiChannel> resList)
        {
            // Starts from an empty list, so a null resList, or one with no EEG resources, still
            // replaces DefaultCodes with a code set built from an empty list.
            List<CommutationProfileCode> pList = new List<CommutationProfileCode>();
            if (resList != null)
            {
                foreach (var res in resList)
                {
                    // Only resources that are Resource_EEG contribute a code; other multichannel
                    // resources are skipped, so the list can be shorter than resList. Example:
                    // [EEG box, other box, EEG box] gives two codes, in resource order.
                    var resEEG = res as Resource_EEG;
                    if (resEEG != null)
                    {
                        var code = resEEG.GetCommutationProfileCode();                        
                        pList.Add(code);
                    }
                }
            }
            // Replaces the shared DefaultCodes object instead of editing it, so code sets earlier
            // copied into items by AddItem are not changed here.
            this.DefaultCodes = new CommutationProfileCodesEx(pList);
            // The code list check runs with CommutationProfileCode.NONE as its argument, after the
            // new object is stored.
            this.DefaultCodes.CheckCodeList(CommutationProfileCode.NONE);
        }

        /// <summary>
        /// Добавляет элемент в библиотеку
        /// </summary>
        /// <param name="item">Добавляемый элемент</param>
        /// <param name="Flags">Флаги добавления</param>
        public override void AddItem(CommutationProfile item, AddItemFlags Flags)
        {
            // Service profiles keep the codes GenerateServiceItem gave them; every other profile
            // gets the library's current DefaultCodes list before it is stored, so the value of
            // DefaultCodes at add time decides its codes.
            if (item != null && !item.IsService)
            {
                item.Codes.SetList(this.DefaultCodes);
            }
                // The base class does the actual insertion with the given flags, whether or not
                // the codes were replaced.
                base.AddItem(item, Flags);
        }


        /// <summary>
        /// Устанавливает уникальное имя элемента библиотеки
        /// </summary>
        /// <param name="targetItem">Имя элемента библиотеки</param>
        /// <returns>Имя элемента после установки</returns>
        public override string SetUniqueName(LibraryItem targetItem)
        {
            // A null item yields null and changes nothing.
            if (targetItem == null) return null;

            // The item is expected to be a CommutationProfile; its master code decides which other
            // names count as taken.
            CommutationProfile p = targetItem as CommutationProfile;
            CommutationProfileCode profileCode = p.Codes.GetMasterCode();

            List<string> used = new List<string>();
            // Collects names only from other items whose master code shares at least one bit with
            // the target's. Example: with target code A|B, an item coded B adds its name but an
            // item coded C does not, so profiles for unrelated box codes may share a name.
            foreach (CommutationProfile BaseItem in this.itemlist)
            {                
                var code = BaseItem.Codes.GetMasterCode();
                // The reference check excludes the target itself, so renaming an item that is
                // already in itemlist does not count its own name as used.
                if ((code & profileCode) > 0 && targetItem != BaseItem)
                {                    
                    used.Add(BaseItem.Parameters.Name);
                }
            }
            // The helper receives only the names of code-overlapping items and the current name,
            // and its result is stored back on the item, which is why the method returns the field
            // and not a local.
            targetItem.Parameters.Name = LibraryBase<CommutationProfile>.NameCreationHelper.CreateUniqueValue(used, targetItem.Parameters.Name);

            return targetItem.Parameters.Name;
        }

        /// <summary>
        /// Генерирует элемент сервиса по заданному идентификатору
        /// </summary>
        /// <param name="ServiceID">Идентификатор сервиса</param>
        /// <returns>Служебный элемент библиотеки</returns>
        public override CommutationProfile GenerateServiceItem(string ServiceID)
        {
            // Common setup for every service ID, known or not. The name starts as the ID itself,
            // rating is -1, priority is 9, and the numeric mode is per file profile. An ID that
            // matches no case keeps these values, and its ServiceID is left as constructed.
            CommutationProfile p = new CommutationProfile();
            p.Parameters.Name = ServiceID;
            p.Parameters.Rating = -1;
            p.Parameters.Priority = 9;
            p.ValidateParameters();
            p.Settings.NumericMode = NumericShowMode.SingleApp_FileProfile;

            switch (ServiceID)
            {
                // Besides the profile, this case replaces the library's DefaultCodes with a copy
                // of the ALL_DEFAULT codes, so generating the default profile also changes what
                // AddItem later stamps onto non-service items.
                case CommProfile_Default:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "Default";
                    p.Parameters.Thumbnail = "Comm_00";
                    p.Codes.SetCode(CommutationProfileCode.ALL_DEFAULT);
                    this.DefaultCodes = new CommutationProfileCodesEx(p.Codes);
                    break;
                case CommProfileDummy:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "None";
                    p.Parameters.Thumbnail = "Comm_00";
                    // The dummy profile carries ALL_NONE. GetDefaultProfile and GetValidProfile
                    // fall back to it when nothing else is available.
                    p.Codes.SetCode(CommutationProfileCode.ALL_NONE);
                    break;
                case CommProfileSmartMCSCAP:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "MCSCap-IDC21";
                    p.Parameters.Thumbnail = "Comm_05";
                    // MCSCAP uses the same SMART24 code as the SmartTOUCH 24 profile but keeps the
                    // constructed SortColumn.
                    p.Codes.SetCode(CommutationProfileCode.SMART24);
                    break;
                case CommProfileBFB2:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "DefaultBFB2";
                    p.Parameters.Thumbnail = "Comm_28";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetCode(CommutationProfileCode.BFB2);
                    break;
                case CommProfileBFB6:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "DefaultBFB6";
                    p.Parameters.Thumbnail = "Comm_28";
                    // BFB6 is the only BFB profile whose rating is raised to 1; the others keep
                    // the -1 set above.
                    p.Parameters.Rating = 1;
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetCode(CommutationProfileCode.BFB6);
                    break;
                case CommProfileBFB8:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "DefaultBFB8";
                    p.Parameters.Thumbnail = "Comm_28";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetCode(CommutationProfileCode.BFB8);
                    break;
                case CommProfileSmartTouch24:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "SmartTOUCH 24";
                    p.Parameters.Thumbnail = "Comm_22";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetCode(CommutationProfileCode.SMART24);
                    break;
                case CommProfileBFB_Dual:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "_BFB DUAL";
                    p.Parameters.Thumbnail = "Comm_22";
                    p.SortColumn = PrimarySortName;
                    // SetDualCode is used here, unlike the SetCode calls of the single-box cases;
                    // the same split holds for every "_d" profile below except MCSEMG.
                    p.Codes.SetDualCode(CommutationProfileCode.BFB2);

                    // Two fixed electrode pairs, both with 1 as the third constructor argument;
                    // this list is identical to the MCSEMG dual profile's.
                    p.Electrodes = new List<Electrode>();
                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_L, UID.SYNC_IN_C, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_P, UID.SYNC_IN_R, 1, null, ElectrodeState.NotForbidden, null));

                    break;
                case CommProfileSmartTouch16:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "SmartTOUCH 16";
                    p.Parameters.Thumbnail = "Comm_22";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetCode(CommutationProfileCode.SMART16);
                    break;
                case CommProfileSmartFullComplex6:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "Default X6";
                    p.Parameters.Thumbnail = "Comm_22";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetCode(CommutationProfileCode.BFB6);
                    break;
                case CommProfileSmartFullComplex8:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "Default X8";
                    p.Parameters.Thumbnail = "Comm_22";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetCode(CommutationProfileCode.BFB8);
                    break;
                case CommProfileSmartFullComplex16:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "Default X16";
                    p.Parameters.Thumbnail = "Comm_22";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetCode(CommutationProfileCode.SMART16);

                    p.Electrodes = new List<Electrode>();
                    // Builds 16 electrodes: MEGQEsignal1+i paired with XlayoutOrder16[i] and third
                    // argument 0. Example: i = 0 pairs MEGQEsignal1 with EOG_HORZ_R, and i = 15
                    // pairs MEGQEsignal16 with SYNC_IN_K.
                    for (int i = 0; i < 16; i++)
                    {
                        p.Electrodes.Add(new Electrode((UID)(UID.MEGQEsignal1 + i), XlayoutOrder16[i], 0, null, ElectrodeState.NotForbidden, null));
                    }

                    break;
                case CommProfileSmartFullComplex24:
                    p.Parameters.ServiceID = ServiceID;
                    // This FullComplex profile reuses the "SmartTOUCH 24" display name, so
                    // GetProfileName cannot tell it from the SmartTOUCH 24 service profile.
                    p.Parameters.Name = "SmartTOUCH 24";
                    p.Parameters.Thumbnail = "Comm_22";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetCode(CommutationProfileCode.SMART24);

                    p.Electrodes = new List<Electrode>();
                    // Uses only the first 24 entries of the 32-entry table, ending at i = 23 with
                    // MEGQEsignal24 paired to MEGQEsignal2.
                    for (int i = 0; i < 24; i++)
                    {
                        p.Electrodes.Add(new Electrode((UID)(UID.MEGQEsignal1 + i), XlayoutOrder32[i], 0, null, ElectrodeState.NotForbidden, null));
                    }

                    break;
                case CommProfileSmartFullComplex32:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "SmartTOUCH 32";
                    p.Parameters.Thumbnail = "Comm_22";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetCode(CommutationProfileCode.SMART32);

                    p.Electrodes = new List<Electrode>();
                    // Walks all 32 table entries. This means the last ten electrodes pair
                    // MEGQEsignal23..32 with MEGQEsignal1..10, both from the signal range.
                    for (int i = 0; i < 32; i++)
                    {
                        p.Electrodes.Add(new Electrode((UID)(UID.MEGQEsignal1 + i), XlayoutOrder32[i], 0, null, ElectrodeState.NotForbidden, null));
                    }

                    break;
                case CommProfileSmartTouch32:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "SmartTOUCH 32";
                    p.Parameters.Thumbnail = "Comm_22";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetCode(CommutationProfileCode.SMART32);
                    break;
                case CommProfileSmartTouch64:
                // Both service IDs fall through to one body, so the two profiles differ only in
                // ServiceID and get the same name, thumbnail and SMART64 code.
                case CommProfileSmartFullComplex64:                                                            
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "SmartTOUCH 2x32";
                    p.Parameters.Thumbnail = "Comm_27";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetCode(CommutationProfileCode.SMART64);
                    break;
                case CommProfileSmart24_Dual:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "Smart24 Dual";
                    p.Parameters.Thumbnail = "Comm_26";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetDualCode(CommutationProfileCode.SMART24);

                    p.Electrodes = new List<Electrode>();
                    // Ten consecutive UIDs from EOG_HORZ_R1 upward are paired with ten consecutive
                    // UIDs from EOG_HORZ_R upward; this depends on the enum values of both runs
                    // being contiguous.
                    for (int i = 0; i < 10; i++)
                    {
                        var ucs1 = (UID)(UID.EOG_HORZ_R + i);
                        var ucs2 = (UID)(UID.EOG_HORZ_R1 + i);                        
                        p.Electrodes.Add(new Electrode(ucs2, ucs1, 1, null, ElectrodeState.NotForbidden, null));
                    }
                    
                    // Named pairs follow the loop: four ASA2 entries, three EMG_EOG_MODE entries
                    // and three ASA3 entries, all with third argument 1.
                    p.Electrodes.Add(new Electrode(UID.ASA2_EOG_VERT_U, UID.PLT_D1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASA2_EOG_VERT_D, UID.LEG_D1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASA2_EOG_HORZ_R, UID.ECG_U1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASA2_EOG_HORZ_L, UID.EMG_L1, 1, null, ElectrodeState.NotForbidden, null));

                    p.Electrodes.Add(new Electrode(UID.EMG_EOG_MODE_R1, UID.RESBOXSYNC_PRERES, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.EMG_EOG_MODE_L1, UID.EMG_P1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.EMG_EOG_MODE_P1, UID.EMG_R1, 1, null, ElectrodeState.NotForbidden, null));

                    p.Electrodes.Add(new Electrode(UID.ASA3_EOG_VERT_U, UID.LEG_D2, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASA3_EOG_VERT_D, UID.PLT_U2, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASA3_EOG_HORZ_R, UID.SYNC_IN_C, 1, null, ElectrodeState.NotForbidden, null));

                    // These four pairs are the only ones in this profile with a signal UID as the
                    // second argument. MEGQEsignal1 and MEGQEsignal2 each appear twice, once with
                    // third argument 0 and once with 1.
                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_R, UID.MEGQEsignal1, 0, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_L, UID.MEGQEsignal2, 0, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_P, UID.MEGQEsignal1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_K, UID.MEGQEsignal2, 1, null, ElectrodeState.NotForbidden, null));

                    // Closes the list at 26 electrodes: 10 from the loop plus 16 listed
                    // individually.
                    p.Electrodes.Add(new Electrode(UID.ASM3_EOG_HORZ_L, UID.MEGSYNC_SAMPLING, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASM3_EOG_HORZ_R, UID.MEGSYNC_STARTMEAS, 1, null, ElectrodeState.NotForbidden, null));

                    break;
                case CommProfileSmart24_X_Dual:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "Smart24 Dual";
                    p.Parameters.Thumbnail = "Comm_26";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetDualCode(CommutationProfileCode.SMART24);

                    p.Electrodes = new List<Electrode>();
                    // 21 consecutive UIDs from EOG_HORZ_R map onto MEGQEsignal1 through
                    // MEGQEsignal21, and the five lines below then continue the numbering with
                    // signals 22 to 26.
                    for (int i = 0; i < 21; i++)
                    {
                        var ecgs = (UID)(UID.EOG_HORZ_R + i);
                        // Relies on EOG_HORZ_R..+20 and MEGQEsignal1..21 each being contiguous in
                        // the UID enum; i = 20 pairs MEGQEsignal21 with EOG_HORZ_R + 20.
                        var dle = (UID)(UID.MEGQEsignal1 + i);                        
                        p.Electrodes.Add(new Electrode(dle, ecgs, 1, null, ElectrodeState.NotForbidden, null));
                    }

                    // The five extra electrodes carry on the signal numbering. Their second
                    // arguments mix sync UIDs with MEGQEsignal1 and MEGQEsignal2, which also
                    // appear as first arguments in the loop above.
                    p.Electrodes.Add(new Electrode(UID.MEGQEsignal22, UID.MEGSYNC_SAMPLING, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.MEGQEsignal23, UID.MEGSYNC_STARTMEAS, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.MEGQEsignal24, UID.MEGQEsignal1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.MEGQEsignal25, UID.MEGQEsignal2, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.MEGQEsignal26, UID.SYNC_IN_C, 1, null, ElectrodeState.NotForbidden, null));

                    break;
                case CommProfileSmart32_Dual:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "Smart32 Dual";
                    p.Parameters.Thumbnail = "Comm_26";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetDualCode(CommutationProfileCode.SMART32);

                    p.Electrodes = new List<Electrode>();
                    // Same ten-pair loop as the Smart24 dual profile, followed by the same twelve
                    // named pairs, so the two profiles share their first 22 electrodes.
                    for (int i = 0; i < 10; i++)
                    {
                        var ucs1 = (UID)(UID.EOG_HORZ_R + i);
                        var ucs2 = (UID)(UID.EOG_HORZ_R1 + i);                        
                        p.Electrodes.Add(new Electrode(ucs2, ucs1, 1, null, ElectrodeState.NotForbidden, null));
                    }

                    p.Electrodes.Add(new Electrode(UID.ASA2_EOG_VERT_U, UID.PLT_D1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASA2_EOG_VERT_D, UID.LEG_D1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASA2_EOG_HORZ_R, UID.ECG_U1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASA2_EOG_HORZ_L, UID.EMG_L1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.EMG_EOG_MODE_R1, UID.RESBOXSYNC_PRERES, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.EMG_EOG_MODE_L1, UID.EMG_P1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.EMG_EOG_MODE_P1, UID.EMG_R1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASA3_EOG_VERT_U, UID.LEG_D2, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASA3_EOG_VERT_D, UID.PLT_U2, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASA3_EOG_HORZ_R, UID.SYNC_IN_C, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASM3_EOG_HORZ_L, UID.MEGSYNC_SAMPLING, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASM3_EOG_HORZ_R, UID.MEGSYNC_STARTMEAS, 1, null, ElectrodeState.NotForbidden, null));

                    // Ten more pairs, MEGQEsignal11+i from MEGQEsignal1+i, bring the total to 32.
                    // Example: i = 9 pairs MEGQEsignal20 with MEGQEsignal10.
                    for (int i = 0; i < 10; i++)
                    {
                        var ucs1 = (UID)(UID.MEGQEsignal1 + i);
                        var ucs2 = (UID)(UID.MEGQEsignal11 + i);
                        p.Electrodes.Add(new Electrode(ucs2, ucs1, 1, null, ElectrodeState.NotForbidden, null));
                    }

                    break;
                case CommProfileSmart32_X_Dual:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "Smart32 Dual X";
                    p.Parameters.Thumbnail = "Comm_26";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetDualCode(CommutationProfileCode.SMART32);

                    p.Electrodes = new List<Electrode>();
                    // DLE is the first argument's base UID. The first loop covers MEGQEsignal1..32
                    // with third argument 0.
                    var DLE = UID.MEGQEsignal1;
                    for (int i = 0; i < 32; i++)
                    {                        
                        p.Electrodes.Add(new Electrode(DLE +i, XlayoutOrder32[i], 0, null, ElectrodeState.NotForbidden, null));
                    }
                    // Moves the base forward by 32, so the second loop covers MEGQEsignal33..64
                    // with third argument 1 and the same XlayoutOrder32 order. That makes 64
                    // electrodes in total.
                    DLE = DLE + 32;
                    for (int i = 0; i < 32; i++)
                    {                        
                        p.Electrodes.Add(new Electrode(DLE + i, XlayoutOrder32[i], 1, null, ElectrodeState.NotForbidden, null));
                    }

                    break;
                case CommProfileSmart64_X_Dual:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "Smart64 Dual X";
                    p.Parameters.Thumbnail = "Comm_26";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetDualCode(CommutationProfileCode.SMART64);

                    p.Electrodes = new List<Electrode>();
                    var cs = UID.MEGQEsignal1;
                    // The first argument starts 64 values past MEGQEsignal1, so the 64 electrodes
                    // pair MEGQEsignal65+i with MEGQEsignal1+i, all with third argument 1; UID
                    // arithmetic this far relies on the enum defining those values.
                    cs = cs + 64;
                    for (int i = 0; i < 64; i++)
                    {
                        var b = (UID)(UID.MEGQEsignal1 + i);                        
                        p.Electrodes.Add(new Electrode(cs + i, b, 1, null, ElectrodeState.NotForbidden, null));
                    }

                    break;
                case CommProfileSmart64_Dual:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "Dual x64";                    
                    p.Parameters.Thumbnail = "Comm_27";
                    p.SortColumn = PrimarySortName;
                    p.SetCommSystem(CommutationElectrodeSystem.UCS100_4_4); // признак - двойная ЭЭГ-крышка
                    p.Codes.SetDualCode(CommutationProfileCode.SMART64);

                    p.Electrodes = new List<Electrode>();
                    // The first loop runs over 64 consecutive UIDs from EOG_HORZ_R, pairs each
                    // with MEGQEsignal1+i and uses third argument 0.
                    var DLE2 = UID.EOG_HORZ_R;                    
                    for (int i = 0; i < 64; i++)
                    {                        
                        var uuu = (UID)(UID.MEGQEsignal1 + i);
                        var d = (UID)(DLE2 + i);
                        // Each of the three ASA2 mode UIDs that falls inside that 64-value range
                        // is skipped without adding an electrode. The signal index still advances,
                        // so the matching MEGQEsignal values get no pair in this loop.
                        if (d == UID.ASA2_EMG_EOG_MODE_R || d == UID.ASA2_EMG_EOG_MODE_L || d == UID.ASA2_EMG_EOG_MODE_P)
                        {
                            continue;
                        }
                        p.Electrodes.Add(new Electrode(d, uuu, 0, null, ElectrodeState.NotForbidden, null));
                        
                    }
                    // Three named pairs with third argument 0 follow. They use MEGQEsignal22..24
                    // as second arguments, which the loop above may already have paired.
                    p.Electrodes.Add(new Electrode(UID.MEGSYNC_SAMPLING, UID.MEGQEsignal22, 0, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_K, UID.MEGQEsignal23, 0, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_C, UID.MEGQEsignal24, 0, null, ElectrodeState.NotForbidden, null));

                    // The second block starts from LEG_D and covers 60 consecutive UIDs with third
                    // argument 1, paired with MEGQEsignal1..60. The four lines after it complete
                    // signals 61..64.
                    DLE2 = UID.LEG_D;
                    for (int i = 0; i < 60; i++)
                    {
                        var uuu = (UID)(UID.MEGQEsignal1 + i);
                        p.Electrodes.Add(new Electrode(DLE2 + i, uuu, 1, null, ElectrodeState.NotForbidden, null));
                    }

                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_R, UID.MEGQEsignal61, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_L, UID.MEGQEsignal62, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_P, UID.MEGQEsignal63, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.MEGSYNC_STARTMEAS, UID.MEGQEsignal64, 1, null, ElectrodeState.NotForbidden, null));

                    break;
                case CommProfileSmart6_X_Dual:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "Smart6 Dual";
                    p.Parameters.Thumbnail = "Comm_26";
                    p.SortColumn = PrimarySortName;
                    p.Codes.SetDualCode(CommutationProfileCode.BFB6);

                    p.Electrodes = new List<Electrode>();
                    // Six fixed pairs with third argument 1; unlike the Smart6 X dual constant's
                    // "two SmartTOUCH 6" label, the code used is the BFB6 dual code.
                    p.Electrodes.Add(new Electrode(UID.EMG_P, UID.PLT_U1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.LEG_D1, UID.PLT_D1, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.EMG_R, UID.PLT_D2, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.ASM3_EOG_HORZ_L, UID.ECG_U2, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.EMG_L, UID.RESBOXSYNC_PRERES, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_R, UID.SYNC_IN_C, 1, null, ElectrodeState.NotForbidden, null));

                    break;
                case CommProfileMCSEMG_Dual:
                    p.Parameters.ServiceID = ServiceID;
                    p.Parameters.Name = "EMG Dual";
                    p.Parameters.Thumbnail = "Comm_23";
                    // No SetCode or SetDualCode call here, so this profile keeps the codes of a
                    // new CommutationProfile until GetDefaultProfile calls Codes.Set.
                    p.SortColumn = PrimarySortName;

                    p.Electrodes = new List<Electrode>();

                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_L, UID.SYNC_IN_C, 1, null, ElectrodeState.NotForbidden, null));
                    p.Electrodes.Add(new Electrode(UID.SYNC_IN_P, UID.SYNC_IN_R, 1, null, ElectrodeState.NotForbidden, null));

                    break;
                default:
                    break;
            }

            if (p != null)
            {
                // ValidateParameters runs a second time, after the case has set the name, service
                // ID and electrodes, so values changed by the switch are checked too.
                p.ValidateParameters();
            }


            return p;
        }

        /// <summary>
        /// Получает профиль схемы коммутации по-умолчанию для текущего соединения
        /// </summary>
        /// <param name="masterresources">Список ресурсов</param>
        /// <param name="CreateIfAbsent">Если true - создать профиль (если такого еще не существует)</param>
        /// <param name="AutoSyncEnabled">Если true - включить автоматическую синхронинизацию профилей</param>
        /// <returns>Схема коммутации</returns>
        public CommutationProfile GetDefaultProfile(List<Resource_MultiChannel> masterresources, bool CreateIfAbsent, bool AutoSyncEnabled)
        {
            // A disabled library returns null before any lookup; GetValidProfile then goes on to
            // its own fallbacks.
            if (!this.Enabled)
            {
                return null;
            }

            // Starting values used when masterresources is null, empty, or holds more than two
            // boxes: the "default" service profile with ALL_DEFAULT.
            string ServiceID = CommProfile_Default;
            var code = CommutationProfileCode.ALL_DEFAULT;

            if (masterresources != null)
            {
                if (masterresources.Count == 1)
                {
                    // For one box, the hardware version picks both the service ID and the master
                    // code. Example: SMART32_V2 gives "smarttouch32" with SMART32. An unlisted
                    // version keeps the "default" ID but takes its code from the resource itself.
                    switch (masterresources[0].Version)
                    {
                        case Hardware_BoxVersion.Version34: // SMART24
                        case Hardware_BoxVersion.SMART24_V3: // SMART24-03
                        case Hardware_BoxVersion.Version100:
                            ServiceID = CommProfileSmartTouch24;
                            code = CommutationProfileCode.SMART24;
                            break;
                        case Hardware_BoxVersion.SMART32_V2: // SMART32-02
                            ServiceID = CommProfileSmartTouch32;
                            code = CommutationProfileCode.SMART32;
                            break;
                        case Hardware_BoxVersion.SMART64_V2: // SMART64-02 и SMART64-03
                            // A single SMART64 box maps to "smarttouch64", which
                            // GenerateServiceItem names "SmartTOUCH 2x32".
                            ServiceID = CommProfileSmartTouch64;
                            code = CommutationProfileCode.SMART64;
                            break;
                        case Hardware_BoxVersion.BFB2_SMART24BF_V2: // BFB2
                            ServiceID = CommProfileBFB2;
                            code = CommutationProfileCode.BFB2;
                            break;
                        case Hardware_BoxVersion.BFB6_V1: // BFB6
                            ServiceID = CommProfileBFB6;
                            code = CommutationProfileCode.BFB6;
                            break;

                        case Hardware_BoxVersion.BFB8_V1: // BFB8
                            ServiceID = CommProfileBFB8;
                            code = CommutationProfileCode.BFB8;
                            break;
                        case Hardware_BoxVersion.SMART16_V4: // SMART16_V4
                            ServiceID = CommProfileSmartTouch16;
                            code = CommutationProfileCode.SMART16;
                            break;
                        default:
                            code = masterresources[0].GetCommutationProfileCode();
                            break;
                    }
                }
                else if (masterresources.Count == 2)
                {
                    // создаем набор из двух правильных профайлов
                    int mode = 0;
                    ServiceID = CommProfile_Default;
                    // The dual profile is chosen only when both boxes report the same version.
                    // Otherwise mode becomes 0 and the pair is handled as version value 0.
                    mode = masterresources[0].Version;
                    if (masterresources[1].Version != mode)
                    {
                        mode = 0;
                    }

                    switch (mode)
                    {
                        case Hardware_BoxVersion.Version34: // SMART24
                        case Hardware_BoxVersion.SMART24_V3: // SMART24-03
                        case 100:
                            ServiceID = CommProfileSmart24_Dual;
                            code = CommutationProfileCode.SMART24;
                            break;
                        case Hardware_BoxVersion.SMART32_V2: // SMART32-02
                            ServiceID = CommProfileSmart32_Dual;
                            code = CommutationProfileCode.SMART32;
                            break;
                        case Hardware_BoxVersion.SMART64_V2: //  SMART64-02 и SMART64-03
                            // Two SMART64 boxes map to the X dual profile, not to "smart64_d"; the
                            // latter is not chosen anywhere in this method.
                            ServiceID = CommProfileSmart64_X_Dual;
                            code = CommutationProfileCode.SMART64;
                            break;
                        case Hardware_BoxVersion.BFB2_SMART24BF_V2: // BFB2
                            ServiceID = CommProfileBFB_Dual;
                            code = CommutationProfileCode.BFB2;
                            break;
                        case Hardware_BoxVersion.BFB6_V1: // BFB6
                            ServiceID = CommProfileSmart6_X_Dual;
                            code = CommutationProfileCode.BFB6;
                            break;
                        case 1910: // MCSEMG-02_2
                            ServiceID = CommProfileMCSEMG_Dual;
                            // For this version the code comes from the first box's resource, as in
                            // the default branch, but the MCSEMG dual service ID is chosen.
                            code = masterresources[0].GetCommutationProfileCode();
                            break;
                        default:
                            // Unmatched pairs keep the "default" ID and take the first box's code;
                            // the second box's code is not consulted.
                            code = masterresources[0].GetCommutationProfileCode();
                            break;
                    }
                }
            }

            CommutationProfile p = null;

            // Takes the first item whose ServiceID matches, so a duplicate ID later in the sorted
            // list is never returned.
            if (this.itemlist != null)
            {
                foreach (CommutationProfile P in this.itemlist)
                {
                    if (P.Parameters.ServiceID == ServiceID)
                    {
                        p = P;
                        break;
                    }
                }
            }

            if (p == null)
            {
                // Получаем с диска требуемый профиль
                if (CreateIfAbsent)
                {
                    // Only reached when CreateIfAbsent is true; otherwise p stays null and null is
                    // returned.
                    var X = this.GetServiceItem(ServiceID, true, false, true, AddItemFlags.Synchronize | AddItemFlags.AddIfNotFound | AddItemFlags.Service);

                    if (X == null)
                    {
                        // пробуем создать любой профиль.
                        X = this.GetServiceItem(CommProfileDummy, true, false, true, AddItemFlags.Synchronize | AddItemFlags.AddIfNotFound | AddItemFlags.Service);
                    }

                    // correct CompactFileName
                    if (!string.IsNullOrEmpty(X.Parameters.ServiceID))
                    {
                        // Uses the same "_"+ServiceID rule as PostRescan, e.g. "_smart32_d", which
                        // GetValidProfile later writes into the input parameters as the profile
                        // file name.
                        X.Parameters.CompactFileName = $"_{X.Parameters.ServiceID}";
                    }

                    p = X;
                }
            }

            // Задаем master-код для формирования списка коробки
            if (p != null && masterresources != null)
            {
                // Sets the master code together with the box count on the library's own item
                // object. Example: two SMART32_V2 boxes give Codes.Set(SMART32, 2). The stored
                // item itself changes, so each call overwrites the codes left by the previous one.
                p.Codes.Set(code, masterresources.Count);
            }

            // Null when no item matched and creation was not requested.
            return p;

        }


        /// <summary>
        /// Возвращает профиль для текущей схемы подключения
        /// </summary>
        /// <param name="masterresources">Список ресурсов активных электродов корневой коробки</param>        
        /// <param name="InputDefPars">Параметры входа фона</param>        
        /// <param name="AutoSyncEnabled">Если true - разрешена автоматическая синхронизация библиотеки с включенными коробками</param>
        /// <returns></returns>
        public CommutationProfile GetValidProfile(List<Resource_MultiChannel> masterresources, InputDefaultParameters InputDefPars, bool AutoSyncEnabled)
        {                           
            // InputDefPars is read first, so it must be non-null even when masterresources is
            // null.
            string ProfileFileName = InputDefPars.CommutationProfileFileName;

            if (masterresources == null)
            {
                // Without resources no compatibility check is possible. The default profile is
                // returned (created if needed), and the stored file name is neither used nor
                // updated.
                var pr = this.GetDefaultProfile(masterresources, true, false);
                return pr;
            }                       

            if (!string.IsNullOrEmpty(ProfileFileName))
            {
                // A stored profile is reused only if it exists in the library and is compatible
                // with the current boxes; in that case InputDefPars stays unchanged.
                var CurProfile = this.GetLibraryItem_ByFileName(ProfileFileName, false);
                if (CurProfile != null)
                {
                    if (CurProfile.CompatibleWith(masterresources))
                    {
                        return CurProfile;
                    }
                }
            }

            // Если текущий файл не совместим, пробуем найти более подходящий файл
            var p1 = this.GetDefaultProfile(masterresources, true, true);
            // GetDefaultProfile can return null when the library is disabled; the search then
            // goes on below.
            if (p1 != null && p1.CompatibleWith(masterresources))
            {
                // Records the chosen profile's compact file name so the next call can find it
                // directly through the stored-name step.
                InputDefPars.CommutationProfileFileName = p1.Parameters.CompactFileName;
                return p1;
            }

            // Falls back to the first compatible item in itemlist order, which is the order left
            // by SortItems.
            foreach (CommutationProfile p in this.itemlist)
            {
                if (p.CompatibleWith(masterresources))
                {
                    InputDefPars.CommutationProfileFileName = p.Parameters.CompactFileName;
                    return p;
                }
            }

            // Last resort: the dummy profile is returned without writing its file name into
            // InputDefPars, so the next call repeats the whole search.
            var p2 = this.GetServiceItem(CommProfileDummy, true, false, true, AddItemFlags.Synchronize | AddItemFlags.AddIfNotFound | AddItemFlags.Service);            
            return p2;
        }

        public override bool CompareItems(LibraryItem item1, LibraryItem item2, ItemCompareRules rules)
        {            
            // The as-casts turn any item that is not a CommutationProfile into null before the
            // typed comparison.
            return this.Compare(item1 as CommutationProfile, item2 as CommutationProfile, rules);
        }

        public bool Compare(CommutationProfile item1, CommutationProfile item2, ItemCompareRules rules)
        {                        
            // Sub-items are compared only when the rules ask for it. A failed sub-item comparison
            // makes the result false at once.
            var r1 = (rules & ItemCompareRules.CompareSubItems) > 0 && !item1.Compare(item2, rules);
            if (r1)
            {
                return false;
            }
            // Parameters are checked only under AllParameters. With neither flag set the method
            // returns true, and it returns false only when a requested comparison fails.
            var rp = (rules & ItemCompareRules.AllParameters) > 0 && !base.CompareItemParameters(item1, item2, rules);
            return !rp; 
        }

        /// <summary>
        /// Возвращает человеческое имя профиля коммутации
        /// </summary>
        /// <param name="profile">Профиль коммутации</param>
        /// <returns>Человечевское имя профиля</returns>
        public string GetProfileName(CommutationProfile profile)
        {           
            if (profile != null)
            {
                // Some service profiles get a fixed display name whatever Parameters.Name holds.
                // The dummy profile shows as an empty string, and the three BFB profiles and the
                // default one show the localized default-name string.
                if (profile.IsService)
                {
                    switch (profile.Parameters.ServiceID)
                    {
                        case CommProfileDummy:
                            return string.Empty;
                        case CommProfileBFB2:
                        case CommProfileBFB6:
                        case CommProfileBFB8:
                        case CommProfile_Default:
                            return Strings.CommutationsOptionsPage_CommDefault;
                        default:
                            break;
                    }
                }                

                // Other profiles show their own name. Example: the "smart32_d" service profile
                // shows "Smart32 Dual".
                if (!string.IsNullOrEmpty(profile.Parameters.Name))
                {
                    return profile.Parameters.Name;
                }
                
                // A service profile with an empty name still gets the localized default string; a
                // non-service profile with an empty name, or a null profile, gives an empty
                // string.
                if (profile.IsService)
                {
                    return Strings.CommutationsOptionsPage_CommDefault;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Создает копию библиотеки
        /// </summary>
        /// <returns>Клон</returns>
        public override object Clone()
        {
            // The base class copies the library, and DefaultCodes is then replaced with its own
            // clone, so changing the copy's codes does not touch this instance.
            var x = base.Clone() as CommutationProfileLibrary;
            if (this.DefaultCodes == null)
            {
                // If this instance has no code set, it first receives an empty one, so both the
                // source and the clone end up with a non-null DefaultCodes.
                this.DefaultCodes = new CommutationProfileCodesEx();
            }            
            x.DefaultCodes = this.DefaultCodes.Clone() as CommutationProfileCodesEx;

            return x;
        }
        #endregion /Public Methods
    }
}
