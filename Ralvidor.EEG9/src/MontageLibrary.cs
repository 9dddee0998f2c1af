/*
 * Builds, selects, filters and compares montages (ViewComposite items) held in a montage library.
 * Service montages are produced on demand from fixed string IDs. GenerateDeviceDefaultMontage
 * assembles a montage from the channels the input registers, falling back through several channel
 * families until one of them yields a channel. The six-argument GetAppropriateMontage chains the
 * lookups in order: a file name stored in the input profile, then a rating-based scan of library
 * items, then the generated device default, then an empty montage. Compare returns the first
 * difference it finds as a MontageCompareResult; CompareItems and UpdateMontageStatus reduce that
 * to equality and to a New or None status, and AvailableForUser decides which montages each mode
 * may offer.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using System;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Библиотека схем коммутации
    /// </summary>
    public class MontageLibrary : LibraryBase<ViewComposite>
    {
        /// <summary>
        /// Перечень допустимых схем коммутации для конкретного пользователя
        /// </summary>
        public enum AvailableForUserMode : int
        {
            /// <summary>
            /// Редактор
            /// </summary>
            MontageEditor = 0,
            /// <summary>
            /// Конфигурация входа
            /// </summary>
            InputConfig = 1,
            /// <summary>
            /// Заключение
            /// </summary>
            DocumentForm = 2,
        };

        /// <summary>
        /// Результат сравнения схем коммутации
        /// </summary>
        public enum MontageCompareResult : uint
        {
            /// <summary>
            /// Без отличий
            /// </summary>
            TheSame = 0x00000000,
            /// <summary>
            /// Разное число каналов
            /// </summary>
            CountDiffer = 0x01000001,
            /// <summary>
            /// Идентификаторы каналов отличаются
            /// </summary>
            UIDDiffer = 0x01000002,
            /// <summary>
            /// Идентификаторы выходов каналов отличаются
            /// </summary>
            REF_UIDDiffer = 0x01000003,
            /// <summary>
            /// Returned by Compare when at least one of two channels at the same position has a
            /// name and the names are not equal; two null names count as equal.
            /// </summary>
            ChannelNameDiffer = 0x00100001,
            /// <summary>
            /// Returned by Compare when the Display values of channels at the same position differ.
            /// </summary>
            DisplayDiffer = 0x00100002,
            /// <summary>
            /// Returned by Compare when channels at the same position carry different GroupID
            /// values; mismatches between the lead groups themselves use the Group* values below.
            /// </summary>
            GroupDiffer = 0x00100003,
            /// <summary>
            /// Returned by Compare when the Color values of channels at the same position differ.
            /// </summary>
            ColorDiffer = 0x00100004,
            /// <summary>
            /// The Group* values come from the lead group loop in Compare, which checks ID, Gain,
            /// HighCut, LowCut, Notch, Inverted and SensitivityLocked in that order and stops at
            /// the first mismatch.
            /// </summary>
            GroupIDDiffer = 0x00001001,
            GroupGainDiffer = 0x00001002,
            GroupLowCutDiffer = 0x00001003,
            GroupHighCutDiffer = 0x00001004,
            GroupNotchDiffer = 0x00001005,
            GroupInvertDiffer = 0x00001006,
            GroupSensLockDiffer = 0x00001007,
            /// <summary>
            /// Returned by Compare when exactly one of the two views has a commutation profile, or
            /// when exactly one of the two profiles has an electrode list.
            /// </summary>
            ElectrodeStructureDiffer = 0x00000200,
            /// <summary>
            /// Returned when both electrode lists exist but hold different numbers of electrodes.
            /// </summary>
            ElectrodeCountDiffer = 0x00000201,
            ElectrodeLogicalUIDDiffer = 0x00000202,
            ElectrodePhysicalUIDDiffer = 0x00000203,
            /// <summary>
            /// Electrode checks in Compare run in the order name, logical UID, physical UID, state.
            /// An electrode that differs in both name and state therefore reports
            /// ElectrodeNameDiffer.
            /// </summary>
            ElectrodeNameDiffer = 0x00000204,
            ElectrodeStateDiffer = 0x00000205,
            ElectrodeDeviceIndexDiffer = 0x00000206,
            ElectrodeDescDiffer = 0x00000207,
            /// <summary>
            /// Returned when one electrode has coordinates and its counterpart has none. When both
            /// have coordinates, Phi, Theta and R are compared in that order and report the three
            /// values below.
            /// </summary>
            ElectrodeCoordinateDiffer = 0x00000208,
            ElectrodeCoordinatePhiDiffer = 0x00000209,
            ElectrodeCoordinateThetaDiffer = 0x00000210,
            ElectrodeCoordinateRDiffer = 0x00000211,
            /// <summary>
            /// Returned when any parameter-related rule flag is set and CompareItemParameters
            /// reports a difference. It is checked only after every channel, group and electrode
            /// check has passed.
            /// </summary>
            ParametersDiffer = 0x00000101,
            Void = 0xffffffff,
        };

        /// <summary>
        /// Проверка списка электродов на возможность пополнения
        /// </summary>
        private delegate bool TryAddChannel(UID uid, UTID UIDType);

        #region "Служебные идентификаторы"

        /// <summary>
        /// Идентификатор схемы ТЕСТОВЫЙ СИГНАЛ. Схема для устройства, которые
        /// поддерживает генератор паттерна "тестовый сигнал"
        /// </summary>
        public const string MontageTestSignalID = "TESTSIGNAL";

        /// <summary>
        /// Идентификатор схемы ПУСТАЯ. Отсутствует набор каналов.
        /// </summary>
        public const string MontageEmptyID = "empty";

        /// <summary>
        /// Идентификатор схемы ВХОД. Набор каналов назначается при 
        /// конфигурации входа. Соответствуют идентификатору "null".
        /// </summary>
        public const string MontageDummyID = "dummy";

        /// <summary>
        /// Идентификатор схемы ТЕКУЩАЯ.
        /// </summary>
        public const string MontageCurrent = "current";

        /// <summary>
        /// Идентификатор схемы ВХОД.
        /// </summary>
        public const string MontageInputParameters = "inputdefault";

        /// <summary>
        /// Идентификатор схемы УСТРОЙСТВО
        /// </summary>
        public const string MontageDeviceDefault = "devicedefault";

        /// <summary>
        /// Идентификатор схемы КОМПОНЕНТЫ
        /// </summary>
        public const string MontageComponentsID = "icacomponents";

        /// <summary>
        /// Идентификатор схемы EVOX
        /// </summary>
        public const string MontageEvox = "evox";

        /// <summary>
        /// Идентификатор схемы BFB
        /// </summary>
        public const string MontageBFB = "bfb";

        /// <summary>
        /// Идентификатор схемы BFB2
        /// </summary>
        public const string MontageBFB2Default = "bfb2default";
        
        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public MontageLibrary() : base()
        {
            // Номер версии библиотеки
            Version = 0xC8;
            DefaultThumbnailName = "Montage01_32";
            CommandID = LibraryCommandID.Montages;
            OrderFileEnabled = true;
        }

        /// <summary>
        /// Формирование служебной схемы коммутации по идентификатору схемы
        /// </summary>
        /// <param name="ServiceID">Идентификатор схемы</param>
        /// <returns>Служебная ревуха</returns>
        public override ViewComposite GenerateServiceItem(string ServiceID)
        {
            // Инициализация результатов - пустая схема коммутации
            ViewComposite view = new ViewComposite();
            // Name starts as the ID itself. An ID the switch does not match, such as the test
            // signal or current ID, therefore yields a channelless montage named after its ID,
            // with these priority and rating values.
            view.Parameters.Name = ServiceID;
            view.Parameters.Priority = 9;
            view.Parameters.Rating = -1;

            // Only the empty, dummy, components, EVOX, BFB and BFB2 default IDs get dedicated
            // content; every other ID falls through with the defaults set above.
            switch (ServiceID)
            {
                case MontageEmptyID:
                    view.Parameters.Name = "Empty";
                    view.Parameters.Thumbnail = "MontageDefault_32";
                    break;

                case MontageDummyID:
                    view.Parameters.Name = Strings.MontagesOptionsPage_ServiceDummyMontage;
                    view.Parameters.Thumbnail = "MontageDefault_32";
                    break;

                case MontageComponentsID:
                    view.Parameters.Name = "Components";
                    view.Parameters.Thumbnail = null;
                    // Adds one channel per UID from ICA00 through ICA100 inclusive, relying on ++
                    // to step through consecutive UID values. Each channel has no reference
                    // (REF_NONE) and a null group argument.
                    UID componentUID = (UID)UIDLocalD700.ICA00;
                    while (componentUID <= (UID)UIDLocalD700.ICA100)
                    {
                        ViewCompositeChannel result = new ViewCompositeChannel(componentUID, (UID)UIDTableD99.REF_NONE, null);
                        view.Channels.Add(result);
                        ++componentUID;
                    }
                    break;

                case MontageEvox:
                    view.Parameters.Name = "EVOX DEFAULT";
                    view.Parameters.Thumbnail = "MontageDefault_32";
                    // A fresh LeadGroupManager is assigned before the master group is fetched, so
                    // the EVOX gain and filter settings land on this montage's own groups.
                    view.GroupManager = new LeadGroupManager();
                    var masterGroup = view.GroupManager.GetMasterGroup();
                    // The gain and filter settings are applied only when the new manager supplies
                    // a master group; the channels below are added either way.
                    if (masterGroup != null)
                    {
                        masterGroup.Gain = GainCode.IA2X;
                        masterGroup.HighCut = new SoftFilter(70.0);
                        masterGroup.LowCut = new SoftFilter(1.6);
                        masterGroup.Notch = new SoftFilter(60.0, 5.0, FilterFlags.Adjustable);
                        masterGroup.Inverted = false;
                        masterGroup.SensitivityLocked = false;
                    }

                    // Every UID from F3_D through TP9_A inclusive becomes a channel, all paired
                    // with the same reference UIDTableD0.F3_D. The ECG channel is appended after
                    // them without a reference.
                    for (UID uid = (UID)UIDLocalD128.F3_D; uid <= (UID)UIDLocalD128.TP9_A; ++uid)
                    {
                        ViewCompositeChannel eegChannel = new ViewCompositeChannel(uid, (UID)UIDTableD0.F3_D, null);
                        view.Channels.Add(eegChannel);
                    }
                    ViewCompositeChannel ecgChannel = new ViewCompositeChannel((UID)UIDLocalD500.Electrode_ECG, (UID)UIDTableD99.REF_NONE, null);
                    view.Channels.Add(ecgChannel);
                    break;

                case MontageBFB:
                    view.Parameters.Name = "_biofeedback";
                    view.Parameters.Thumbnail = "MontageBFB_32";
                    break;

                case MontageBFB2Default:
                    view.Parameters.Name = "BFB Default";
                    view.Parameters.Thumbnail = "MontageDefault_32";
                    // The BFB2 default switches the electrode configuration to B2Generators and
                    // holds just two unreferenced channels: Electrode_ECG, then Electrode_ECG2.
                    view.ElectrodeConfig = ElectrodeConfiguration.B2Generators;
                    ViewCompositeChannel leadOff = new ViewCompositeChannel((UID)UIDLocalD500.Electrode_ECG, (UID)UIDTableD99.REF_NONE, null);
                    view.Channels.Add(leadOff);
                    ViewCompositeChannel ch2 = new ViewCompositeChannel((UID)UIDLocalD500.Electrode_ECG2, (UID)UIDTableD99.REF_NONE, null);
                    view.Channels.Add(ch2);
                    break;
            }
            return view;
        }

        /// <summary>
        /// Создание схемы коммутации, соответствующей возможностям входа
        /// </summary>
        /// <param name="Input"></param>
        /// <returns></returns>
        public ViewComposite GenerateDeviceDefaultMontage(InputComposite Input)
        {
            // The generated montage is tagged with the device-default service ID, which
            // UpdateMontageStatus and AvailableForUser treat specially.
            ViewComposite montage = new ViewComposite();
            montage.Parameters.Name = Strings.MontagesOptionsPage_ServiceDefaultMontage;
            montage.Parameters.Thumbnail = "MontageDefault_32";
            montage.Parameters.ServiceID = MontageDeviceDefault;

            // Set by any successful TryAddEEG call. Each fallback stage below runs only while this
            // is still false, so channels from two stages are never mixed in one montage.
            bool EEG_Added = false;

            // Попытка добавление обязательного ЭЭГ канала на вход
            TryAddChannel TryAddEEG = (UID uid, UTID UIDType) =>
            {
                // EEG Ref
                if (uid == (UID)UIDTableD99.EEG_Ref)
                {
                    // The EEG reference channel is never turned into a montage channel.
                    return false;
                }

                // A missing input channel leaves refMode at Unknown and later fails the
                // registration test, so the lambda returns false for UIDs the input does not know.
                InputCompositeChannel channel = Input.GetChannel(uid);

                // Режим входа
                ReferentOperationMode refMode = ReferentOperationMode.Unknown;
                if (channel != null)
                {
                    refMode = channel.RefMode;
                }

                // The ECG electrode is rejected while its input channel runs in the OD16ch
                // reference mode.
                if (uid == (UID)UIDLocalD500.Electrode_ECG &&
                    refMode == ReferentOperationMode.OD16ch)
                {
                    return false;
                }

                // номер группы коммутации в соответствии с которым отключать генераторы
                int groupID = 0;
                // The group number comes from the electrode that the input's commutation profile
                // holds for this UID. Without a profile, a group manager or a matching electrode,
                // it stays 0.
                if (Input.Commutation != null && Input.Commutation.GroupManager != null)
                {
                    Electrode electrode = Input.Commutation.GetElectrode(uid);
                    if (electrode != null)
                    {
                        groupID = electrode.GroupID; // получить номер
                    }
                }


                if (!Input.IsSecured())
                {
                    // Only channels whose Registered flag equals 1 are added. EEG-type UIDs take
                    // the default secondary (reference) UID for their mode and alignment, and are
                    // dropped when that UID is NONE. Every other type is added with REF_NONE. Each
                    // accepted UID is appended to the captured montage.
                    if (channel != null && channel.Registered == 1)
                    {
                        if (UIDType == UTID.EEG_UID)
                        {
                            UID ref_uid = ReferentForge.GetDefaultSecondaryUID(uid, refMode, channel.Align);
                            if (ref_uid != (UID)UIDTableD99.NONE)
                            {
                                ViewCompositeChannel eegChannel = new ViewCompositeChannel(uid, ref_uid, groupID);
                                montage.Channels.Add(eegChannel);
                                return true;
                            }
                        }
                        else
                        {
                            ViewCompositeChannel eegChannel = new ViewCompositeChannel(uid, (UID)UIDTableD99.REF_NONE, groupID);
                            montage.Channels.Add(eegChannel);
                            return true;
                        }
                    }
                    return false;
                }

                // Secured inputs pass through the same registration and reference rule as
                // unsecured ones.
                if (channel != null && channel.Registered == 1)
                {
                    if (UIDType == UTID.EEG_UID)
                    {
                        UID ref_uid = ReferentForge.GetDefaultSecondaryUID(uid, refMode, channel.Align);
                        if (ref_uid != (UID)UIDTableD99.NONE)
                        {
                            ViewCompositeChannel eegChannel = new ViewCompositeChannel(uid, ref_uid, groupID);
                            montage.Channels.Add(eegChannel);
                            return true;
                        }
                    }
                    else
                    {
                        ViewCompositeChannel eegChannel = new ViewCompositeChannel(uid, (UID)UIDTableD99.REF_NONE, groupID);
                        montage.Channels.Add(eegChannel);
                        return true;
                    }
                }
                return false;
            };


            // The first two stages read the input's own channel list and run only when Input and
            // its Channels are not null. Later stages probe fixed UID ranges, which still go
            // through Input.GetChannel inside TryAddEEG.
            if (Input != null  && Input.Channels != null)
            {
                foreach (InputCompositeChannel channel in Input.Channels)
                {
                    // тестовый сигнал не учитывается
                    if (channel.UID == (UID)UIDTableD99.Test_Ref || channel.UID == (UID)UIDTableD99.Text_Sort)
                        continue;

                    // Stage one adds every registered EEG or ECG channel of the input, so an input
                    // with only ECG channels already ends the fallback here. Test-signal UIDs are
                    // skipped in both list stages.
                    UTID uidType = UIDDefaultsEx.GetType(channel.UID);
                    if (uidType == UTID.EEG_UID || uidType == UTID.ECG_UID)
                    {
                        if (TryAddEEG(channel.UID, uidType)) EEG_Added = true;
                    }
                }


                // если ЭЭГ выбрать не удалось - берем ПДС
                if (!EEG_Added)
                {
                    // Stage two repeats the scan for PDS-type channels, which TryAddEEG adds
                    // without a reference.
                    foreach (InputCompositeChannel channel in Input.Channels)
                    {
                        // тестовый сигнал не учитывается
                        if (channel.UID == (UID)UIDTableD99.Test_Ref || channel.UID == (UID)UIDTableD99.Text_Sort)
                            continue;

                        UTID uidType = UIDDefaultsEx.GetType(channel.UID);
                        if (uidType == UTID.PDS_UID)
                        {
                            if (TryAddEEG(channel.UID, uidType)) EEG_Added = true;
                        }
                    }
                }
            }

            // если ЭЭГ и ПДС выбрать не удалось - берем основные ЭЭГ каналы
            if (!EEG_Added)
            {
                // Stage three probes the fixed F3_D..TP9_A range. A UID counts only if the input
                // reports it registered and a non-NONE default reference exists for it.
                for (UID uid = (UID)UIDLocalD128.F3_D; uid <= (UID)UIDLocalD128.TP9_A; ++uid)
                {
                    if (TryAddEEG(uid, UTID.EEG_UID)) EEG_Added = true;
                }
            }

            // если не удалось - берем MIC
            if (!EEG_Added)
            {
                // Stage four probes MIC01..MIC63. They are passed as EEG type, so they too need a
                // non-NONE default reference.
                for (UID uid = (UID)UIDLocalD700.MIC01; uid <= (UID)UIDLocalD700.MIC63; ++uid)
                {
                    if (TryAddEEG(uid, UTID.EEG_UID)) EEG_Added = true;
                }
            }

            // если EEG и MIC и ПДС выбрать не удалось - берем ЭКГ
            if (!EEG_Added)
            {
                // Stage five probes Electrode_ECG..Electrode_ECG32 as ECG type; any registered one
                // is added without a reference.
                for (UID uid = (UID)UIDLocalD500.Electrode_ECG; uid <= (UID)UIDLocalD500.Electrode_ECG32; ++uid)
                {
                    if (TryAddEEG(uid, UTID.ECG_UID)) EEG_Added = true;
                }
            }

            // если EEG и MIC и ПДС и ЭКГ выбрать не удалось - берем EMG
            if (!EEG_Added)
            {
                // The last stage probes EMG_Left..EMG_Right as EMG type. If every stage fails, the
                // montage has no channels but is still returned.
                for (UID uid = (UID)UIDLocalD640.EMG_Left; uid <= (UID)UIDLocalD640.EMG_Right; ++uid)
                {
                    if (TryAddEEG(uid, UTID.EMG_UID)) EEG_Added = true;
                }
            }

            // Lead groups are validated once, after the channel set is final. Input must not be
            // null here, since its Commutation is read.
            montage.ValidateLeadGroups(Input.Commutation, true);
            return montage;
        }

        /// <summary>
        /// Получение схемы, соответствующей входам пользователя
        /// </summary>
        /// <param name="mainResource"></param>
        /// <param name="Input"></param>
        /// <returns></returns>
        public ViewComposite GetAppropriateMontage(Resource_MultiChannel mainResource, InputComposite Input)
        {
            // Lower Rating wins. The comparison is strict, so among equally rated montages the
            // first one in itemlist is kept. For example, with qualifying ratings 5, 2, 2 in that
            // order, the second montage is returned.
            Int32 bestScore = Int32.MaxValue;
            ViewComposite bestItem = null;
            ViewComposite defaultItem = null;

            foreach (ViewComposite montage in itemlist)
            {
                // Service montages are never candidates. A montage qualifies only if it is
                // compatible with the input and resource and has at least one EEG channel whose
                // reference equals the default secondary UID. That UID is computed for the
                // matching input channel's mode with OlderBrother alignment.
                if (!montage.IsService)
                {
                    if (montage.CompatibleWith(Input, mainResource))
                    {
                        if (defaultItem == null)
                        {
                            defaultItem = montage;
                        }
                        if (montage.Channels.Count > 0)
                        {
                            // Проверка EEG-каналов
                            foreach (ViewCompositeChannel curChannel in montage.Channels)
                            {
                                if (curChannel.UID.IsEEG())
                                {
                                    InputCompositeChannel curEEGChannel = Input.GetChannel(curChannel.UID);
                                    if (curEEGChannel != null)
                                    {
                                        ReferentOperationMode RefMode = curEEGChannel.RefMode;
                                        UID refUID = ReferentForge.GetDefaultSecondaryUID(
                                            curChannel.UID, RefMode, GenericAlign.OlderBrother);

                                        if (curChannel.REF_UID == refUID &&
                                            montage.Parameters.Rating < bestScore)
                                        {
                                            bestItem = montage;
                                            bestScore = montage.Parameters.Rating;
                                            // A rating of zero stops the scan of this montage's
                                            // remaining channels.
                                            if (bestScore == 0) break; // наилучший вариант найден
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Null when no library montage qualifies; the six-argument overload then falls back to
            // the generated default.
            return bestItem;
        }

        /// <summary>
        /// Подбор подходящей схемы из библиотеки
        /// </summary>
        /// <param name="input"></param>
        /// <param name="Commutation"></param>
        /// <param name="mainResource"></param>
        /// <returns></returns>
        public ViewComposite GetAppropriateMontage(InputComposite input, CommutationProfile Commutation, Resource_MultiChannel mainResource, InputDefaultParameters InputDefPar, Boolean SelectFromExistingEnabled = false, Boolean UpdateInputMontageEnabled = false)
        {
            // Each step below runs only while no montage has been found yet.
            ViewComposite montage = null;

            // Подбор схемы с таким же именем, что прописана в профиле входа
            if (SelectFromExistingEnabled && !String.IsNullOrEmpty(InputDefPar.MontageFileName))
            {
                montage = Program.MontageList.GetLibraryItem_ByFileName(InputDefPar.MontageFileName, false);
            }

            // Подбор схемы по "попаданию" в диапазон возможностям входа
            if (SelectFromExistingEnabled && montage == null)
            {
                montage = Program.MontageList.GetAppropriateMontage(mainResource, input);
                // The chosen montage's compact file name is written back to the input profile only
                // when all of these hold: it came from the rating scan, updating is enabled, and
                // the name is non-empty. A later call then finds it in the file-name step.
                if (montage != null && UpdateInputMontageEnabled &&
                    !String.IsNullOrEmpty(montage.Parameters.CompactFileName))
                {
                    InputDefPar.MontageFileName = montage.Parameters.CompactFileName; // прописать в профиль, если схема из библиотеки
                }
            }

            // Создание схемы по умолчанию
            if (montage == null)
            {
                // The generated default is used when both library lookups are disabled or find
                // nothing.
                montage = Program.MontageList.GenerateDeviceDefaultMontage(input);
            }

            // Если по какой-то причине не удалось задать схему по умолчанию, то схему пустую.
            if (montage == null)
            {
                montage = new ViewComposite();
            }
            return montage;
        }

        /// <summary>
        /// Создание схемы с каналами пригодными для тестового сигнала
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="Input"></param>
        /// <returns></returns>
        public ViewComposite GetTestSignalMontage(Resource_MultiChannel resource, InputComposite Input)
        {
            // The test signal montage is rebuilt from the input on every call. It is tagged with
            // the test signal service ID, which UpdateMontageStatus keeps at status None.
            ViewComposite view = new ViewComposite();
            view.Parameters.Name = "Test";
            view.Parameters.ServiceID = MontageTestSignalID;
            view.Parameters.Thumbnail = "MontageTest_32";

            foreach (InputCompositeChannel channel in Input.Channels)
            {
                UTID uidType = UIDDefaultsEx.GetType(channel.UID);
                // Channels of type Unknown1, CNT and EMG are left out; every other input channel
                // becomes one test channel.
                if (uidType != UTID.Unknown1 && uidType != UTID.CNT_UID && uidType != UTID.EMG_UID)
                {
                    UID baseUID = channel.UID;
                    if (Input.Commutation != null)
                    {
                        // With a commutation profile, the logical UID is mapped to its physical
                        // electrode UID, and channels whose electrode has physical UID NONE are
                        // skipped. Without a profile, the logical UID is used as is.
                        Electrode electrode = Electrode.GetElectrodeInstanceForLogical(Input.Commutation.Electrodes, channel.UID, true);
                        baseUID = electrode.PhysicalUID;
                        if (baseUID == (UID)UIDTableD0.NONE)
                            continue; // отсутствующий
                    }


                    // The display name is the resource's thin name in brackets, so Fp1 becomes
                    // [Fp1], and a name already starting with [ is kept as is. In test mode the
                    // name is always wrapped and followed by the logical UID in parentheses.
                    string baseName = resource.GetDefaultUIDName(baseUID, UIDNameType.Thin);
                    if (Program.TestModeEnabled)
                    {
                        baseName = String.Format("[{0}] ({1})", baseName, channel.UID);
                    }
                    else if (!baseName.StartsWith("["))
                    {
                        baseName = String.Format("[{0}]", baseName);
                    }

                    // baseUID is passed in the position that carries the reference UID in the
                    // other constructor calls. The sort below, which compares REF_UID, therefore
                    // orders test channels by physical UID.
                    ViewCompositeChannel testChannel = new ViewCompositeChannel(channel.UID, baseUID, baseName);
                    if (testChannel != null)
                    {
                        view.Channels.Add(testChannel);
                    }
                }
            }
            view.Channels.Sort(CompareSecondaryUIDs);

            // нуль на неподходящих каналах
            foreach (ViewCompositeChannel channel in view.Channels)
            {
                // After sorting, every reference is cleared to REF_NONE, so no test channel
                // carries a reference.
                channel.REF_UID = (UID)UIDTableD99.REF_NONE;
            }
            return view;
        }

        /// <summary>
        /// Сравнение идентификаторов пакетов входа
        /// </summary>
        /// <param name="channel1"></param>
        /// <param name="channel2"></param>
        /// <returns></returns>
        private Int32 CompareSecondaryUIDs(CompositeChannel channel1, CompositeChannel channel2)
        {
            // Orders two channels by their REF_UID in UID order; the casts expect both arguments
            // to be ViewCompositeChannel.
            return UIDDefaultsEx.Compare(
                (channel1 as ViewCompositeChannel).REF_UID,
                (channel2 as ViewCompositeChannel).REF_UID,
                UIDDefaultsEx.UIDOrderType.UID);
        }

        /// <summary>
        /// Обновление статуса схемы
        /// </summary>
        /// <param name="view"></param>
        public bool UpdateMontageStatus(ViewComposite view)
        {
            // A null montage reports no change.
            if (view == null)
                return false;

            // статус системных схем не обновляется
            if (view.Parameters.ServiceID == MontageTestSignalID || view.Parameters.ServiceID == MontageDeviceDefault)
            {
                // Test signal and device default montages are forced to status None and report no
                // change, even if their previous status was different.
                view.Parameters.Status = LibraryItemStatus.None;
                return false;
            }


            LibraryItemStatus oldstatus = view.Parameters.Status;
            // A montage starts as New. It becomes None only when a library item with the same
            // compact file name exists and matches it on channel set, name, service flag and
            // status. A montage without a stored file therefore stays New.
            LibraryItemStatus newstatus = LibraryItemStatus.New; // начальное состояние

            ViewComposite fileItem = GetLibraryItem_ByFileName(view.Parameters.CompactFileName, false); // без восстановления!
            if (fileItem != null)
            {
                ItemCompareRules compareRules = ItemCompareRules.ChannelSet | ItemCompareRules.Name | ItemCompareRules.ServiceItem | ItemCompareRules.Status;
                if (CompareItems(view, fileItem, compareRules))
                {
                    newstatus = LibraryItemStatus.None; // эквивалентен файлу в библиотеке - обычная версия (None)
                }
            }
            // The result is true only when the status actually changed. For example, a None
            // montage whose channels were edited becomes New and returns true; a second update
            // without further edits returns false.
            view.Parameters.Status = newstatus; // новое значение
            // нужно ли слать уведомление?
            return newstatus != oldstatus;
        }

        /// <summary>
        /// Метод для определения необходимости удаления экземпляра класса при 
        /// выборке из файлов, без учета категории (пользовательской или системной)
        /// </summary>
        /// <param name="item">Экземпляр</param>
        /// <returns>Флаг удаления</returns>
        public override bool ItemMustBeRemoved(ViewComposite item)
        {
            // Only service items whose ServiceID is EVOX or BFB are kept. Every other service
            // item, every non-service item and any item with null Parameters returns true.
            if (item.Parameters != null && item.IsService)
            {
                // нужно ли удалить
                if (item.Parameters.ServiceID == MontageEvox)
                {
                    return false;
                }
                if (item.Parameters.ServiceID == MontageBFB)
                {
                    return false;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Сравнение моделей
        /// </summary>
        /// <param name="item1">Экземпляр 1</param>
        /// <param name="item2">Экземпляр 2</param>
        /// <param name="rules">Правила сравнения</param>
        /// <returns>Признак эквивалентности</returns>
        public override bool CompareItems(LibraryItem item1, LibraryItem item2, ItemCompareRules rules)
        {
            // Both items are cast to ViewComposite, so both must be montages. Any result other
            // than TheSame counts as not equivalent, whichever field differs.
            MontageCompareResult result = Compare((ViewComposite)item1,
                (ViewComposite)item2, rules);

            if (result != MontageCompareResult.TheSame)
                return false;

            return true;
        }

        /// <summary>
        ///  доступна для пользователя?
        /// </summary>
        /// <param name="session"></param>
        /// <param name="Input"></param>
        /// <param name="view"></param>
        /// <param name="mainResource"></param>
        /// <param name="ExtAppMode"></param>
        /// <param name="Mode"></param>
        /// <returns></returns>
        public Boolean AvailableForUser(Session session, InputComposite Input, ViewComposite view, Resource_MultiChannel mainResource, ExternalApplicationMode ExtAppMode, AvailableForUserMode Mode)
        {
            // In EVOX operator mode only the EVOX montage is offered, plus the current montage in
            // the editor; no other check runs.
            if (ExtAppMode == ExternalApplicationMode.EVOX_Operator)
            {
                // только EVOX, а также текущая схема в редакторе
                if (view.Parameters.ServiceID == MontageEvox)
                {
                    return true;
                }
                if (view.Parameters.ServiceID == MontageCurrent && Mode == AvailableForUserMode.MontageEditor)
                {
                    return true;
                }
                return false;
            }

            // Service montages are filtered by ID. Components, dummy and empty are hidden; the
            // test signal needs a session with an active test signal; BFB needs a biofeedback exam
            // mode; current is editor-only; device default is hidden only in input configuration.
            // Other service IDs, such as EVOX, fall through to the compatibility test.
            if (view.IsService)
            {
                // отбрасываем служебные
                if (view.Parameters.ServiceID == MontageComponentsID ||
                    view.Parameters.ServiceID == MontageDummyID ||
                    view.Parameters.ServiceID == MontageEmptyID)
                {
                    return false;
                }
                if (view.Parameters.ServiceID == MontageTestSignalID)
                {
                    // A null session hides the test signal and BFB montages.
                    if (session != null && session.TestSignalActive)
                    {
                        return true;
                    }
                    return false;
                }
                if (view.Parameters.ServiceID == MontageBFB)
                {
                    if (session != null && session.Parameters.ExamMode.IsBiofeedback())
                    {
                        return true;
                    }
                    return false;
                }
                if (view.Parameters.ServiceID == MontageCurrent)
                {
                    return (Mode == AvailableForUserMode.MontageEditor);
                }
                if (view.Parameters.ServiceID == MontageDeviceDefault)
                {
                    return (Mode != AvailableForUserMode.InputConfig);
                }
            }

            // Every remaining montage is offered exactly when it is compatible with the input and
            // resource.
            if (view.CompatibleWith(Input, mainResource))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Сравнение схем коммутации
        /// </summary>
        /// <param name="view1"></param>
        /// <param name="view2"></param>
        /// <param name="rules"></param>
        /// <returns></returns>
        public MontageCompareResult Compare(ViewComposite view1, ViewComposite view2, ItemCompareRules rules)
        {
            // служебные с одинаковым ID - совпадают
            if (view1.IsService && view2.IsService && view1.Parameters.ServiceID == view2.Parameters.ServiceID)
            {
                // Two service montages with the same ServiceID are equal regardless of rules, so
                // their channels and parameters are never checked.
                return MontageCompareResult.TheSame;
            }

            // Channel, group and electrode checks run only under the ChannelSet rule. The first
            // mismatch found is returned, so the order of the checks decides which code a caller
            // sees.
            if ((rules & ItemCompareRules.ChannelSet) > 0)
            {
                if (view1.Channels.Count != view2.Channels.Count)
                    return MontageCompareResult.CountDiffer;

                // Channels are compared by position, so the same channels in a different order
                // count as different. For example, A,B against B,A returns ChannelNameDiffer when
                // the channels are named, and UIDDiffer otherwise.
                for (int i = 0; i < view1.Channels.Count; i++)
                {
                    ViewCompositeChannel channel1 = (ViewCompositeChannel)view1.Channels[i];
                    ViewCompositeChannel channel2 = (ViewCompositeChannel)view2.Channels[i];

                    // Имена могут различаться - это ошибка только для пользовательской схемы (не эквивалентна файлу),
                    // но не для служебной.
                    if (channel1.Name != null || channel2.Name != null)
                    {
                        if (channel1.Name != channel2.Name)
                            return MontageCompareResult.ChannelNameDiffer;
                    }

                    if (channel1.UID != channel2.UID)
                        return MontageCompareResult.UIDDiffer;

                    if (channel1.REF_UID != channel2.REF_UID)
                        return MontageCompareResult.REF_UIDDiffer;

                    if (channel1.GroupID != channel2.GroupID)
                        return MontageCompareResult.GroupDiffer;

                    if (channel1.Color != channel2.Color)
                        return MontageCompareResult.ColorDiffer;

                    if (channel1.Display != channel2.Display)
                        return MontageCompareResult.DisplayDiffer;
                }

                // сравнение групп
                int numGroups = view1.GroupManager.Groups.Count;
                // Both views need a GroupManager under this rule. numGroups is the smaller of the
                // two group counts, so managers with 4 and 6 groups compare only indices 1 to 3.
                if (view2.GroupManager.Groups.Count < numGroups)
                {
                    numGroups = view2.GroupManager.Groups.Count;
                }
                // первую (ведущую группу) сравнивать смысла нет
                for (int i = 1; i < numGroups; i++)
                {
                    LeadGroup group1 = view1.GroupManager.Groups[i];
                    LeadGroup group2 = view2.GroupManager.Groups[i];
                    if (group1.ID != group2.ID)
                    {
                        return MontageCompareResult.GroupIDDiffer;
                    }
                    if (group1.Gain != group2.Gain)
                    {
                        return MontageCompareResult.GroupGainDiffer;
                    }
                    if (group1.HighCut != group2.HighCut)
                    {
                        return MontageCompareResult.GroupHighCutDiffer;
                    }
                    if (group1.LowCut != group2.LowCut)
                    {
                        return MontageCompareResult.GroupLowCutDiffer;
                    }
                    if (group1.Notch != group2.Notch)
                    {
                        return MontageCompareResult.GroupNotchDiffer;
                    }
                    if (group1.Inverted != group2.Inverted)
                    {
                        return MontageCompareResult.GroupInvertDiffer;
                    }
                    if (group1.SensitivityLocked != group2.SensitivityLocked)
                    {
                        return MontageCompareResult.GroupSensLockDiffer;
                    }
                }



                // сравнение схем коммутации
                if (view1.Commutation != null && view2.Commutation != null)
                {
                    // Two null profiles, or two null electrode lists, count as equal; one null
                    // against one present returns ElectrodeStructureDiffer.
                    if (view1.Commutation.Electrodes != null && view2.Commutation.Electrodes != null)
                    {
                        if (view1.Commutation.Electrodes.Count != view2.Commutation.Electrodes.Count)
                        {
                            return MontageCompareResult.ElectrodeCountDiffer;
                        }

                        // Electrodes are compared by position, like channels.
                        for (int i = 0; i < view1.Commutation.Electrodes.Count; i++)
                        {
                            Electrode electrode1 = view1.Commutation.Electrodes[i];
                            Electrode electrode2 = view2.Commutation.Electrodes[i];

                            if (electrode1.Name != electrode2.Name)
                            {
                                return MontageCompareResult.ElectrodeNameDiffer;
                            }

                            if (electrode1.LogicalUID != electrode2.LogicalUID)
                            {
                                return MontageCompareResult.ElectrodeLogicalUIDDiffer;
                            }

                            if (electrode1.PhysicalUID != electrode2.PhysicalUID)
                            {
                                return MontageCompareResult.ElectrodePhysicalUIDDiffer;
                            }

                            if (electrode1.State != electrode2.State)
                            {
                                return MontageCompareResult.ElectrodeStateDiffer;
                            }

                            // Coordinates are compared only when both electrodes have them; two
                            // electrodes without coordinates are equal on this point.
                            if (electrode1.Coords != null && electrode2.Coords != null)
                            {
                                if (electrode1.Coords.Phi != electrode2.Coords.Phi)
                                {
                                    return MontageCompareResult.ElectrodeCoordinatePhiDiffer;
                                }

                                if (electrode1.Coords.Theta != electrode2.Coords.Theta)
                                {
                                    return MontageCompareResult.ElectrodeCoordinateThetaDiffer;
                                }

                                if (electrode1.Coords.R != electrode2.Coords.R)
                                {
                                    return MontageCompareResult.ElectrodeCoordinateRDiffer;
                                }
                            }
                            else if ((electrode1.Coords != null && electrode2.Coords == null) ||
                                (electrode1.Coords == null && electrode2.Coords != null))
                            {
                                return MontageCompareResult.ElectrodeCoordinateDiffer;
                            }
                        }
                    }
                    else
                    {
                        if (!ReferenceEquals(view1.Commutation.Electrodes, view2.Commutation.Electrodes))
                        {
                            return MontageCompareResult.ElectrodeStructureDiffer;
                        }
                    }
                }
                else
                {
                    if (!ReferenceEquals(view1.Commutation, view2.Commutation))
                    {
                        return MontageCompareResult.ElectrodeStructureDiffer;
                    }
                }
            }


            // Parameter comparison runs only if the rules include at least one of these parameter
            // flags. With ChannelSet alone, the method returns TheSame once the structural checks
            // pass.
            if ((rules & (ItemCompareRules.Name | ItemCompareRules.Thumbnail |
                ItemCompareRules.ServiceItem | ItemCompareRules.Status |
                ItemCompareRules.SortPriority |
                ItemCompareRules.Favorite | ItemCompareRules.Rating
                )) > 0)
            {
                if (!CompareItemParameters(view1, view2, rules))
                {
                    return MontageCompareResult.ParametersDiffer;
                }
            }

            return MontageCompareResult.TheSame;
        }



    } // end class montagelibrary
}
