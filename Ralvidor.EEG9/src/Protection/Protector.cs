/*
 * Decides which restricted features of the application are unlocked, by connected hardware keys or
 * by an activation code, and reports progress and results through events. A single lazily created
 * instance holds a static table with an entry for every RestrictedFeatures value. It also holds
 * two lookup tables of initiators that try to load a feature's assembly from a resource Uri: one
 * table for key checks, one for code checks. The update methods build the feature list from
 * configuration, take the Sync lock and compare the new keys or code with the stored ones. On a
 * difference or a forced recheck they run SingleThreadUpdateFeatures to refresh the table, and the
 * query methods later read it under the same lock to build descriptions for display.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace Ralvidor.EEG9.Protection
{
    // Класс контроллер просмотрщик защищаемых функциональностей
    internal sealed class Protector : IEnumerable<RestrictedFeatures>
    {
        /// <summary>
        /// Default vendor prefix for CheckVendorId, and the prefix that follows "USB\" in the
        /// hardware id match of CheckPresentedKeys.
        /// </summary>
        public const string AktivVID = "VID_0A89";

        /// <summary>
        /// Returns true only when deviceInfo, split on '#', has at least three parts and its second
        /// part starts with vendorId. For example "X#VID_0A89&amp;Y#Z" gives "X", "VID_0A89&amp;Y",
        /// "Z" and passes with the default prefix, while "X#VID_0A89" has only two parts and fails.
        /// A null deviceInfo throws on Split.
        /// </summary>
        public static bool CheckVendorId(string deviceInfo, string vendorId = AktivVID)
        {
            bool checkSuccess = false;

            string[] splittedName = deviceInfo.Split('#');
            if (splittedName.Length > 2)
            {
                string id2 = splittedName[1];
                if (!string.IsNullOrEmpty(id2))
                    if (id2.StartsWith(vendorId))
                        checkSuccess = true;
            }
            return checkSuccess;
        }

        /// <summary>
        /// Проверка наличия кода активации или подключенного аппаратного ключа,
        /// если включено обнаружение защищаемых функциональностей.
        /// Возвращает <c>True</c> если проверка пройдена
        /// </summary>
        /// <returns>Результат проверки</returns>
        public static bool CheckPresentedKeys()
        {
            // Stays false whenever feature detection is switched off in configuration, so callers
            // then see no keys at all.
            bool presentedKeysCheck = false;

            if (Config.Data.SysPar.IsAnyFeaturesDetectEnabled())
            {
                // Сперва ищутся коды активации
                presentedKeysCheck = !string.IsNullOrEmpty(Config.Data.LicensePar.Key);

                // если кода активации нет, ищутся подключенные USB-ключи Guardant
                if (!presentedKeysCheck)
                {
                    // Only the presence of a non-empty license key string counts above, its
                    // content is not examined; hardware ids are queried only when that string is
                    // empty.
                    var usbDevices = Managers.UsbDeviceManager.GetPresentedUsbHardwareIds();
                    if(null != usbDevices)
                    {
                        // Matches ids beginning with "USB\" followed by AktivVID, such as
                        // "USB\VID_0A89&..."; the comparison is case-sensitive.
                        var guardantKeys = usbDevices.Where(id => id.StartsWith(@"USB\" + AktivVID));
                        if(null != guardantKeys)
                        {
                            presentedKeysCheck = guardantKeys.Any();
                        }
                    }
                }
            }

            return presentedKeysCheck;
        }
        /// <summary>
        /// Shared by all instances; records the outcome of each feature activation during an update
        /// pass.
        /// </summary>
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Guards only the lazy creation in Instance; feature state is guarded separately by Sync.
        /// </summary>
        private static System.Object CSync = new System.Object();
        private bool DebugMessages = false;
        /// <summary>
        /// Volatile because State is written outside Sync by the update methods and read without
        /// any lock by other threads.
        /// </summary>
        private volatile ProtectorState _state;

        public ProtectorState State
        {
            get
            {
                return _state;
            }
            private set
            {
                _state = value;
            }
        }


        /// <summary>
        /// Единственный экземпляр Protector
        /// </summary>
        public static Protector Instance
        {
            get
            {
                // Locking on every access makes the constructor run at most once, which the static
                // table depends on: the constructor fills it with Add, and a second run would
                // throw on duplicate keys.
                lock (CSync)
                    if (m_Instance == null)
                        m_Instance = new Protector();
                return m_Instance;
            }
        }
        /// <summary>
        /// Менеджер аппаратных ключей
        /// </summary>
        private HardwareKeysManager HardwareKeysManager = HardwareKeysManager.Instance;

        /// <summary>
        /// Static but filled by the instance constructor; it gets an entry for every defined enum
        /// value, so the indexer and the update loop always find one.
        /// </summary>
        static Dictionary<RestrictedFeatures, RestrictedFeature> table = new Dictionary<RestrictedFeatures, RestrictedFeature>();
        /// <summary>
        /// Key initiators per feature; only features present here can be unlocked by a hardware
        /// key.
        /// </summary>
        Dictionary<RestrictedFeatures, KeyFeatureInitiator> tblH = new Dictionary<RestrictedFeatures, KeyFeatureInitiator>();
        /// <summary>
        /// Code initiators per feature; consulted only when no hardware key unlocked the feature.
        /// </summary>
        Dictionary<RestrictedFeatures, TextFeatureInitiator> tblT = new Dictionary<RestrictedFeatures, TextFeatureInitiator>();

        static Protector m_Instance = null;

        /// <summary>
        /// Last activation code applied to the table, compared with new codes to skip redundant
        /// passes. Guarded by Sync, as is hkeys_list.
        /// </summary>
        private String ActivationCode = "";
        /// <summary>
        /// Key list the table was last evaluated against. The update methods replace it with a new
        /// list, and DisableAllFeatures clears it.
        /// </summary>
        private List<HardwareKey> hkeys_list = new List<HardwareKey>();
        /// <summary>
        /// One accessor shared by every feature update in a pass; it is reset at the start of each
        /// pass.
        /// </summary>
        private TimeServiceAccessor service_accessor = new TimeServiceAccessor();
        private object Sync = new object();
        /// <summary>
        /// Written only by GetKeyFeatureKeyList; the update methods use their own local lists of
        /// the same name.
        /// </summary>
        private List<RestrictedFeatures> CheckList;

        /// <summary>
        /// Private constructor.
        /// </summary>
        private Protector()
        {
            // State then changes only through UpdateProtectedFeatures and
            // UpdateProtectedFeaturesSkip.
            State = ProtectorState.Initilizing;
            // Seeds an entry built with null for every enum value first; the lines after it
            // replace the entries of features that carry a code string, and every other value
            // keeps its null-built entry.
            foreach (var v in Enum.GetValues(typeof(RestrictedFeatures)))
            {
                table.Add((RestrictedFeatures)v, new RestrictedFeature(null));
            }

            //Restricted codes added
            table[RestrictedFeatures.ADVANCED_IMPORT] = new RestrictedFeature("ADVANCED_IMPORTCode.ADVANCED_IMPORTCode");
            table[RestrictedFeatures.BRAIN_MASTER_USING] = new RestrictedFeature("BRAIN_MASTER_USINGCode.BRAIN_MASTER_USINGCode");
            table[RestrictedFeatures.MATLAB_EXPORT] = new RestrictedFeature("MATLAB_EXPORTCode.MATLAB_EXPORTCode");
            table[RestrictedFeatures.ERP] = new RestrictedFeature("ERPCode.ERPCode");
            table[RestrictedFeatures.WINEEG_EXPORT] = new RestrictedFeature("WINEEG_EXPORTCode.WINEEG_EXPORTCode");
            table[RestrictedFeatures.MKS_USING] = new RestrictedFeature("MKSCode.MKSCode");
            table[RestrictedFeatures.VIDEO] = new RestrictedFeature("VIDEOCode.VIDEOCode");
            table[RestrictedFeatures.TRENDS] = new RestrictedFeature("TRENDSCode.TRENDSCode");
            table[RestrictedFeatures.BFB] = new RestrictedFeature("BFBCode.BFBCode");
            table[RestrictedFeatures.CFM] = new RestrictedFeature("CFMCode.CFMCode");
            table[RestrictedFeatures.FARMED] = new RestrictedFeature("FARMEDCode.FARMEDCode");

            //by Key
            tblH.Add(RestrictedFeatures.ADVANCED_IMPORT, new KeyFeatureInitiator(new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/EncADVANCED_IMPORT.bin", UriKind.Relative), 19, DecryptionSupport.IV_ADVANCED_IMPORT, DecryptionSupport.TANS_ADVANCED_IMPORT, DecryptionSupport.hash_ADVANCED_IMPORT));
            // To make a feature unlockable by key it needs an entry here with its own resource
            // Uri, number and DecryptionSupport values; features without an entry are skipped by
            // the key loop.
            tblH.Add(RestrictedFeatures.BRAIN_MASTER_USING, new KeyFeatureInitiator(new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/EncBRAIN_MASTER_USING.bin", UriKind.Relative), 20, DecryptionSupport.IV_BRAINMASTER_USING, DecryptionSupport.TANS_BRAINMASTER_USING, DecryptionSupport.hash_BRAINMASTER_USING));
            tblH.Add(RestrictedFeatures.MATLAB_EXPORT, new KeyFeatureInitiator(new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/EncMATLAB_EXPORT.bin", UriKind.Relative), 21, DecryptionSupport.IV_MATLAB_EXPORT, DecryptionSupport.TANS_MATLAB_EXPORT, DecryptionSupport.hash_MATLAB_EXPORT));
            tblH.Add(RestrictedFeatures.ERP, new KeyFeatureInitiator(new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/EncERP.bin", UriKind.Relative), 22, DecryptionSupport.IV_ERP, DecryptionSupport.TANS_ERP, DecryptionSupport.hash_ERP));
            tblH.Add(RestrictedFeatures.WINEEG_EXPORT, new KeyFeatureInitiator(new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/EncWINEEG_EXPORT.bin", UriKind.Relative), 23, DecryptionSupport.IV_WINEEG_EXPORT, DecryptionSupport.TANS_WINEEG_EXPORT, DecryptionSupport.hash_WINEEG_EXPORT));
            tblH.Add(RestrictedFeatures.MKS_USING, new KeyFeatureInitiator(new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/EncMKS.bin", UriKind.Relative), 24, DecryptionSupport.IV_MKS, DecryptionSupport.TANS_MKS, DecryptionSupport.hash_MKS));
            tblH.Add(RestrictedFeatures.VIDEO, new KeyFeatureInitiator(new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/EncVIDEO.bin", UriKind.Relative), 25, DecryptionSupport.IV_VIDEO, DecryptionSupport.TANS_VIDEO, DecryptionSupport.hash_VIDEO));
            tblH.Add(RestrictedFeatures.TRENDS, new KeyFeatureInitiator(new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/EncTRENDS.bin", UriKind.Relative), 26, DecryptionSupport.IV_TRENDS, DecryptionSupport.TANS_TRENDS, DecryptionSupport.hash_TRENDS));
            tblH.Add(RestrictedFeatures.BFB, new KeyFeatureInitiator(new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/EncBFB.bin", UriKind.Relative), 27, DecryptionSupport.IV_BFB, DecryptionSupport.TANS_BFB, DecryptionSupport.hash_BFB));
            tblH.Add(RestrictedFeatures.CFM, new KeyFeatureInitiator(new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/EncCFM.bin", UriKind.Relative), 28, DecryptionSupport.IV_CFM, DecryptionSupport.TANS_CFM, DecryptionSupport.hash_CFM));
            tblH.Add(RestrictedFeatures.FARMED, new KeyFeatureInitiator(new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/EncFARMED.bin", UriKind.Relative), 29, DecryptionSupport.IV_FARMED, DecryptionSupport.TANS_FARMED, DecryptionSupport.hash_FARMED));

            // by Text
            tblT.Add(RestrictedFeatures.ADVANCED_IMPORT, new TextFeatureInitiator(RestrictedFeatures.ADVANCED_IMPORT, new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/TextEncADVANCED_IMPORT.bin", UriKind.Relative), TextDecryptionSupport.MessageKey, TextDecryptionSupport.hash_ADVANCED_IMPORT));
            // All code initiators share TextDecryptionSupport.MessageKey and differ by resource
            // and hash value.
            tblT.Add(RestrictedFeatures.WINEEG_EXPORT, new TextFeatureInitiator(RestrictedFeatures.WINEEG_EXPORT, new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/TextEncWINEEG_EXPORT.bin", UriKind.Relative), TextDecryptionSupport.MessageKey, TextDecryptionSupport.hash_WINEEG_EXPORT));
            tblT.Add(RestrictedFeatures.MATLAB_EXPORT, new TextFeatureInitiator(RestrictedFeatures.MATLAB_EXPORT, new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/TextEncMATLAB_EXPORT.bin", UriKind.Relative), TextDecryptionSupport.MessageKey, TextDecryptionSupport.hash_MATLAB_EXPORT));

            // by Text
            tblT.Add(RestrictedFeatures.BRAIN_MASTER_USING, new TextFeatureInitiator(RestrictedFeatures.BRAIN_MASTER_USING, new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/TextEncBM_USING.bin", UriKind.Relative), TextDecryptionSupport.MessageKey, TextDecryptionSupport.hash_BM_USING));
            tblT.Add(RestrictedFeatures.ERP, new TextFeatureInitiator(RestrictedFeatures.ERP, new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/TextEncERP.bin", UriKind.Relative), TextDecryptionSupport.MessageKey, TextDecryptionSupport.hash_ERP));
            tblT.Add(RestrictedFeatures.MKS_USING, new TextFeatureInitiator(RestrictedFeatures.MKS_USING, new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/TextEncMKS.bin", UriKind.Relative), TextDecryptionSupport.MessageKey, TextDecryptionSupport.hash_MKS)); ;
            tblT.Add(RestrictedFeatures.VIDEO, new TextFeatureInitiator(RestrictedFeatures.VIDEO, new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/TextEncVIDEO.bin", UriKind.Relative), TextDecryptionSupport.MessageKey, TextDecryptionSupport.hash_VIDEO));
            tblT.Add(RestrictedFeatures.TRENDS, new TextFeatureInitiator(RestrictedFeatures.TRENDS, new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/TextEncTRENDS.bin", UriKind.Relative), TextDecryptionSupport.MessageKey, TextDecryptionSupport.hash_TRENDS));
            tblT.Add(RestrictedFeatures.BFB, new TextFeatureInitiator(RestrictedFeatures.BFB, new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/TextEncBFB.bin", UriKind.Relative), TextDecryptionSupport.MessageKey, TextDecryptionSupport.hash_BFB));
            tblT.Add(RestrictedFeatures.CFM, new TextFeatureInitiator(RestrictedFeatures.CFM, new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/TextEncCFM.bin", UriKind.Relative), TextDecryptionSupport.MessageKey, TextDecryptionSupport.hash_CFM));
            tblT.Add(RestrictedFeatures.FARMED, new TextFeatureInitiator(RestrictedFeatures.FARMED, new Uri(@"/EEGStudio;component/Protection/RestrictedCode/Encrypted/TextEncFARMED.bin", UriKind.Relative), TextDecryptionSupport.MessageKey, TextDecryptionSupport.hash_FARMED));
        }
        /// <summary>
        /// Enabled or disabled feature.
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public RestrictedFeature this[RestrictedFeatures f]
        {
            get
            {
                // Throws KeyNotFoundException only for a value outside the enum's defined members,
                // since the constructor adds each defined one.
                return table[f];
            }
            private set
            {
                // Null assignments are ignored, so table entries stay non-null.
                if (value != null)
                    table[f] = value;
            }
        }
        #region IEnumerable<RestrictedFeatures> Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Enumerates all table keys, every defined enum value, not only the features currently
            // being checked.
            return table.Keys.GetEnumerator();
        }
        IEnumerator<RestrictedFeatures> IEnumerable<RestrictedFeatures>.GetEnumerator()
        {
            return table.Keys.GetEnumerator();
        }
        #endregion
        // Protected all featues enagled.
        public bool IsAllEnable
        {
            get
            {
                bool result = false;
                return result;
            }
        }
        //** disable all features
        public void DisableAllFeatures()
        {
            lock (Sync)
            {
                // Resets every entry, including features outside the configured check list.
                foreach (RestrictedFeatures n in table.Keys)
                    table[n].Update(null);
                // After clearing, a later non-empty code or non-empty key list compares as
                // different and triggers a full pass, while an empty key list still compares equal
                // to the cleared one.
                ActivationCode = "";
                hkeys_list.Clear();
                // Raised while Sync is held, so handlers run inside the lock on this thread.
                FireEnabledChanged();
            }
        }
        // Get available keys
        public Boolean IsHardwareChanges(ref List<HardwareKey> KeyList)
        {
            lock (Sync)
            {
                // The fresh list is handed back but not stored; passing it to ScanHardwareKeys
                // reuses it instead of querying again. The comparison is by key ID only and
                // ignores order.
                List<HardwareKey> klist = HardwareKeysManager.GetAvailableKeys();
                KeyList = klist;
                return !IsHardwareKeyListEqual(klist, hkeys_list);
            }
        }
        public Boolean IsActivationCodeEqualTo(string key)
        {
            lock (Sync)
            {
                // Plain ordinal string equality against the stored code, read under the lock for a
                // consistent value.
                return key == ActivationCode;
            }
        }


        /// <summary>
        /// Проверка защищаемых функциональностей по аппаратным ключам
        /// </summary>
        /// <param name="NewKeyList">если null, список доступных ключей запрашивается заново</param>
        public void ScanHardwareKeys(List<HardwareKey> NewKeyList)
        {
            // An empty list means detection is off in configuration; listeners still get
            // EnabledChanged, and no lock is taken.
            List<RestrictedFeatures> CheckList = GetRestrictedFeaturesList();

            if (CheckList.Count == 0)
            {
                FireEnabledChanged();
                return;
            }

            // Announced before the lock, so listeners can show that the call is waiting behind
            // another update.
            FireFeaturesScanStep(FeaturesScanSteps.WAIT_FOR_ACCESS);

            lock (Sync)
            {
                FireFeaturesScanStep(FeaturesScanSteps.SEARCH_KEYS);

                if (NewKeyList == null)
                    NewKeyList = HardwareKeysManager.GetAvailableKeys();
                // Features are re-evaluated only when the set of key IDs changed, and the stored
                // activation code is reused so that code-unlocked features are checked again in
                // the same pass.
                if (!IsHardwareKeyListEqual(NewKeyList, hkeys_list))
                {
                    hkeys_list = NewKeyList;
                    // Single thread variant
                    SingleThreadUpdateFeatures(hkeys_list, CheckList, ActivationCode);
                }

                // Raised on every path through the lock, whether or not anything changed.
                FireEnabledChanged();
            }
        }

        /// <summary>
        /// Обновление защищаемых функциональностей по коду активации
        /// </summary>
        /// <param name="activationCode">Код активации</param>
        /// <param name="forseRechecking">Принудительная перепроверка</param>
        public void UpdateActivationCode(string activationCode, bool forseRechecking = false)
        {
            List<RestrictedFeatures> CheckList = GetRestrictedFeaturesList();

            if (CheckList.Count == 0)
            {
                FireEnabledChanged();
                return;
            }

            FireFeaturesScanStep(FeaturesScanSteps.WAIT_FOR_ACCESS);

            lock (Sync)
            {
                // Both operands are plain values, so the non-short-circuit | acts like ||. The
                // stored key list is reused: keys are not searched again here, and no SEARCH_KEYS
                // step is announced.
                if ((ActivationCode != activationCode) | forseRechecking)
                {
                    ActivationCode = activationCode;
                    // Single thread variant
                    SingleThreadUpdateFeatures(hkeys_list, CheckList, ActivationCode);
                }

                FireEnabledChanged();
            }
        }

        /// <summary>
        /// Обновление защищаемых функциональностей по коду активации и аппаратным ключам
        /// </summary>
        /// <param name="activationCode">Код активации</param>
        /// <param name="forseRechecking">Принудительная перепроверка</param>
        public void UpdateProtectedFeatures(string activationCode, bool forseRechecking = false)
        {
            // The finally block sets State to Success and raises EnabledChanged on every exit,
            // including the early return and exceptions; on the early-return path EnabledChanged
            // is therefore raised twice.
            try
            {
                State = ProtectorState.Updating;

                List<RestrictedFeatures> CheckList = GetRestrictedFeaturesList();

                if (CheckList.Count == 0)
                {
                    FireEnabledChanged();
                    return;
                }

                FireFeaturesScanStep(FeaturesScanSteps.WAIT_FOR_ACCESS);

                lock (Sync)
                {
                    FireFeaturesScanStep(FeaturesScanSteps.SEARCH_KEYS);

                    // Unlike UpdateActivationCode, this path queries the keys again under the lock
                    // on each call.
                    List<HardwareKey> newKeyList = HardwareKeysManager.GetAvailableKeys();
                    bool isSameCode = (ActivationCode == activationCode);
                    bool isSameHardwareKeyList = IsHardwareKeyListEqual(newKeyList, hkeys_list);

                    // A change in code or key IDs, or a forced recheck, stores both new values
                    // together before the pass, so the stored pair always matches what the table
                    // was built from.
                    if (!isSameCode | !isSameHardwareKeyList | forseRechecking)
                    {
                        hkeys_list = newKeyList;
                        ActivationCode = activationCode;
                        // Single thread variant
                        SingleThreadUpdateFeatures(hkeys_list, CheckList, ActivationCode);
                    }
                }
            }
            finally
            {
                State = ProtectorState.Success;
                FireEnabledChanged();
            }
        }
        public void UpdateProtectedFeaturesSkip()
        {
            // Sets State without touching the table or raising any event.
            State = ProtectorState.Success;
        }

        /// <summary>
        /// Есть ли функциональности для обнаружения
        /// </summary>
        public static Boolean DetectableFeaturesPresent
        {
            get
            {
                List<RestrictedFeatures> CheckList = GetRestrictedFeaturesList();
                // GetRestrictedFeaturesList never returns null and adds four features whenever
                // detection is on, so this is true exactly when detection is enabled in
                // configuration.
                return !(CheckList == null || CheckList.Count == 0);
            }
        }

        private static List<RestrictedFeatures> GetRestrictedFeaturesList()
        {
            // With the master switch off the list is empty. With it on, the last four features are
            // always included and three more depend on flags: all flags off gives 4 entries, all
            // on gives 7. ADVANCED_IMPORT, ERP and the two export features never appear, so the
            // update passes leave their entries untouched.
            List<RestrictedFeatures> CheckList = new List<RestrictedFeatures>();
            if (Config.Data.SysPar.IsAnyFeaturesDetectEnabled())
            {
                if (Config.Data.SysPar.ProtectorFeatureDetectMCSEnabled)
                    CheckList.Add(RestrictedFeatures.MKS_USING);
                if (Config.Data.SysPar.ProtectorFeatureDetectVideoEnabled)
                    CheckList.Add(RestrictedFeatures.VIDEO);
                if (Config.Data.SysPar.ProtectorFeatureDetectBrainMasterEnabled)
                    CheckList.Add(RestrictedFeatures.BRAIN_MASTER_USING);
                CheckList.Add(RestrictedFeatures.TRENDS);
                CheckList.Add(RestrictedFeatures.BFB);
                CheckList.Add(RestrictedFeatures.CFM);
                CheckList.Add(RestrictedFeatures.FARMED);
            }

            return CheckList;
        }
        /// <summary>
        /// Update features for single thread mode
        /// </summary>
        /// <param name="l"></param>
        /// <param name="CheckList"></param>
        /// <param name="activationCode"></param>
        private void SingleThreadUpdateFeatures(List<HardwareKey> l, List<RestrictedFeatures> CheckList, string activationCode)
        {
            // Every caller already holds Sync, so the table, hkeys_list and service_accessor are
            // not touched concurrently here.
            FireFeaturesScanStep(FeaturesScanSteps.UPDATE_STARTED);
            // Reset once before the loop and then shared by every Update call in this pass.
            service_accessor.Reset();

            logger.Info("PROTECTOR: Updating features");

            // Features outside CheckList keep whatever state they had before this pass.
            foreach (RestrictedFeatures n in CheckList)
            {

                Object o = null;
                Assembly restr_assembly = null;
                bool try_once = true;
                if (try_once)
                {
                    if (tblH.ContainsKey(n))
                    {
                        // Tries the keys in order and stops at the first whose initiator returns
                        // an assembly; an empty key list goes straight to the code check.
                        foreach (HardwareKey k in l)
                        {
                            FireFeaturesScanStep(FeaturesScanSteps.CHECK_BY_KEY, n);
                            restr_assembly = tblH[n].CheckAndLoad(k);
                            if (restr_assembly != null)
                            {
                                break;
                            }
                        }
                    }

                    // The code is tried only if no key unlocked the feature, the feature has a
                    // code initiator, and the code is non-empty, so a hardware key always takes
                    // precedence.
                    if ((restr_assembly == null) && tblT.ContainsKey(n) && !String.IsNullOrEmpty(activationCode))
                    {
                        FireFeaturesScanStep(FeaturesScanSteps.CHECK_BY_ACTIVATION_CODE, n);
                        // The Date string produced by the code check is passed on through o; it
                        // stays null when the feature was unlocked by a key.
                        restr_assembly = tblT[n].CheckAndLoad(activationCode, out string Date);
                        o = Date;
                    }

                    // When neither source yields an assembly, the entry is updated with null.
                    if (restr_assembly == null)
                    {
                        table[n].Update(null);
                    }
                    else
                    {
                        // A loaded assembly alone is not success: Update sets LastCheckResult,
                        // which can still report an expired deadline or another error, and the log
                        // line follows that result.
                        table[n].Update(restr_assembly, o, service_accessor);
                        if (table[n].LastCheckResult == CheckResult.SUCCESS)
                        {
                            logger.Info("PROTECTOR: Activated feature <" + n.ToString() + ">"); // Активированы защищаемые функциональности: ‹функциональность›
                        }
                        else if (table[n].LastCheckResult == CheckResult.DEADLINE_OVERRUN)
                        {
                            logger.Info("PROTECTOR: Activated feature <" + n.ToString() + "> expired " + table[n].Deadline.ToString());
                        }
                        else
                        {
                            logger.Info("PROTECTOR: Activated feature <" + n.ToString() + "> error");
                        }
                    }
                }
            }

            FireFeaturesScanStep(FeaturesScanSteps.UPDATE_COMPLETED);
        }

        /// <summary>
        /// Сравнение списков аппаратных ключей по их ID
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <returns></returns>
        private static Boolean IsHardwareKeyListEqual(List<HardwareKey> A, List<HardwareKey> B)
        {
            // Compares the two lists as sets of IDs, so {5, 7} equals {7, 5}. Only A's IDs are
            // looked up in B, so duplicates can pass: {1, 1} against {1, 2} has equal counts and
            // every ID of A is found, giving true.
            if (A == null && B == null) return true;
            if ((A == null && B != null) || (A != null && B == null)) return false;
            if (A.Count != B.Count) return false;
            foreach (HardwareKey k in A)
            {
                if (B.Find(x => x.ID == k.ID) == null) return false;
            }
            return true;
        }
        #region lic_file_channel_duct
        public static bool IsValidLicenseCode(string licenseCode)
        {
            // Checks only that the code is non-empty and exactly 20 characters long; a 19- or
            // 21-character code fails, and the characters themselves are not examined.
            return !String.IsNullOrEmpty(licenseCode) && licenseCode.Length == 20;
        }
        #endregion
        #region События и описания функциональностей
        /// <summary>
        /// Both events are raised synchronously on the calling thread, mostly while Sync is held; a
        /// handler that waits on another thread which needs Sync would block.
        /// </summary>
        public event EventHandler<EnabledFeaturesChangedEventArgs> EnabledChanged;
        public event EventHandler<FeaturesScanStepEventArgs> FeaturesScanStep;

        //** Отсылка сообщения о текущем шаге проверки функциональностей
        private void FireFeaturesScanStep(FeaturesScanSteps step, RestrictedFeatures? feature = null)
        {
            // Copying the delegate to a local keeps the null check and the call on the same value
            // if a handler unsubscribes concurrently.
            EventHandler<FeaturesScanStepEventArgs> h = FeaturesScanStep;
            if (h != null)
            {
                h(this, new FeaturesScanStepEventArgs(step, feature));
            }
        }

        private void FireEnabledChanged()
        {
            EventHandler<EnabledFeaturesChangedEventArgs> h = EnabledChanged;
            if (h != null)
            {
                h(this, new EnabledFeaturesChangedEventArgs());
            }
        }
        /// <summary>
        /// Список ID подключенных аппаратных ключей
        /// </summary>
        /// <returns></returns>
        public List<UInt32> GetKeyIDList()
        {
            // Builds a new list so the caller can keep using it after the lock is released.
            lock (Sync)
            {
                var keyslist = new List<UInt32>();
                foreach (HardwareKey k in hkeys_list)
                {
                    keyslist.Add(k.ID);
                }

                return keyslist;
            }
        }
        public List<LicenseKeyDescription> GetHardwareKeyList()
        {
            var kLicList = new List<LicenseKeyDescription>();
            lock (Sync)
            {
                foreach (var key in hkeys_list)
                {
                    // One Hardware description per stored key, with a fixed label string and an
                    // empty last argument.
                    kLicList.Add(new LicenseKeyDescription(LicenseType.Hardware, "Guardant Sign", key.ID, ""));
                }
            }
            return kLicList;
        }
        public List<KeyFeatureDescription> GetKeyFeatureKeyList()
        {
            // Stores into the CheckList field rather than into a local.
            CheckList = GetRestrictedFeaturesList();
            if (CheckList.Count == 0)
            {
                // With detection off, listeners still get EnabledChanged and the caller gets an
                // empty list.
                FireEnabledChanged();
                return new List<KeyFeatureDescription>();
            }

            List<KeyFeatureDescription> kFeatureList = new List<KeyFeatureDescription>();

            lock (Sync)
            {
                foreach (RestrictedFeatures n in CheckList)
                {
                    RestrictedFeature f = this[n];
                    if (f != null)
                    {
                        KeyFeatureState cState = KeyFeatureState.Disabled;

                        string subtitle = "";
                        // SUCCESS with IsEnabled gives Enabled, with a subtitle chosen by source:
                        // hardware key first, then a time-limited code with its deadline text,
                        // else an unlimited code. SUCCESS without IsEnabled is shown as an Error
                        // with INVALID_RESULT.
                        if (f.LastCheckResult == CheckResult.SUCCESS)
                        {
                            if (f.IsEnabled)
                            {
                                if (f.IsInitiatedByHKey)
                                {
                                    subtitle = Strings.Licence_FeatureStatus_OpenedByUSB_Forever;
                                }
                                else if (f.IsTimeRestricted)
                                {
                                    subtitle = string.Format(Strings.Licence_FeatureStatus_OpenedByCode_Until, f.DeadLineDescription());
                                }
                                else
                                {
                                    subtitle = Strings.Licence_FeatureStatus_OpenedByCode_Forever;
                                }
                                cState = KeyFeatureState.Enabled;
                            }
                            else
                            {
                                subtitle = string.Format(Strings.Licence_FeatureStatus_Error, "INVALID_RESULT");
                                cState = KeyFeatureState.Error;
                            }
                        }
                        else if (f.LastCheckResult == CheckResult.IMPOSSIBLE || f.LastCheckResult == CheckResult.NONE)
                        {
                            // IMPOSSIBLE and NONE both show the feature as closed rather than as
                            // an error.
                            subtitle = Strings.Licence_FeatureStatus_Closed;
                            cState = KeyFeatureState.Disabled;
                        }
                        else if (f.LastCheckResult == CheckResult.DEADLINE_OVERRUN)
                        {
                            // An expired code is shown as an error that includes its deadline
                            // text.
                            subtitle = string.Format(Strings.Licence_FeatureStatus_OpenedByCode_Expired, f.DeadLineDescription());
                            cState = KeyFeatureState.Error;
                        }
                        else if (f.LastCheckResult == CheckResult.SERVICE_ACCESS_ERROR)
                        {
                            subtitle = Strings.Licence_FeatureStatus_ConnectionError;
                            cState = KeyFeatureState.Error;
                        }
                        else
                        {
                            // Any other result is shown as an error labelled with the result's
                            // enum name.
                            subtitle = string.Format(Strings.Licence_FeatureStatus_Error, f.LastCheckResult.ToString());
                            cState = KeyFeatureState.Error;
                        }

                        // DeadLineTime is DateTime.MinValue for features without a time limit.
                        KeyFeatureDescription kFtr = new KeyFeatureDescription
                        {
                            Name = GetFeatureName(n),
                            State = cState,
                            DeadLineTime = f.IsTimeRestricted ? f.Deadline : DateTime.MinValue,
                            SubTitle = subtitle,
                        };
                        kFeatureList.Add(kFtr);
                    }
                }
            }

            return kFeatureList;
        }

        public KeyFeatureDescription GetDefaultFeature()
        {
            // The base feature is always reported as Enabled, with the current time as its last
            // argument.
            KeyFeatureDescription dfltF = new KeyFeatureDescription(GetFeatureName(RestrictedFeatures.RALVIDOR_USING), Strings.Licence_FeatureStatus_OpenedDefault_Forever, KeyFeatureState.Enabled, DateTime.Now);
            return dfltF;
        }

        private static String GetFeatureName(RestrictedFeatures feature)
        {
            // Falls back to the enum name for values not covered by the switch; two cases use
            // fixed strings instead of localized resources.
            String featureName = feature.ToString();

            switch (feature)
            {
                case RestrictedFeatures.RALVIDOR_USING:
                    featureName = Strings.Licence_feature_Ralvidor;
                    break;
                case RestrictedFeatures.BRAIN_MASTER_USING:
                    featureName = "_BrainMaster";
                    break;
                case RestrictedFeatures.VIDEO:
                    featureName = Strings.Licence_feature_Video;
                    break;
                case RestrictedFeatures.ADVANCED_IMPORT:
                    featureName = Strings.Licence_feature_AdvancedImport;
                    break;
                case RestrictedFeatures.ERP:
                    featureName = Strings.Licence_feature_ERP;
                    break;
                case RestrictedFeatures.MATLAB_EXPORT:
                    featureName = Strings.Licence_feature_LSL;
                    break;
                case RestrictedFeatures.WINEEG_EXPORT:
                    featureName = "WINEeg Export";
                    break;
                case RestrictedFeatures.MKS_USING:
                    featureName = Strings.Licence_feature_MCS;
                    break;
                case RestrictedFeatures.TRENDS:
                    featureName = Strings.Licence_feature_TrendsOnline;
                    break;
                case RestrictedFeatures.BFB:
                    featureName = Strings.Licence_feature_Biofeedback;
                    break;
                case RestrictedFeatures.CFM:
                    featureName = Strings.Licence_feature_CFM;
                    break;
                case RestrictedFeatures.FARMED:
                    featureName = DeviceDetectorCommon.String_VendorFarmed;
                    break;
            }

            return featureName;
        }

        public static string Convert(FeaturesScanSteps step, RestrictedFeatures? feature)
        {
            string res;
            switch (step)
            {
                case FeaturesScanSteps.SEARCH_KEYS:
                    res = Strings.Licence_Progress_SEARCH_KEYS; break;
                case FeaturesScanSteps.CHECK_BY_KEY:
                    res = Strings.Licence_Progress_CHECK_BY_KEY; break;
                case FeaturesScanSteps.CHECK_BY_ACTIVATION_CODE:
                    res = Strings.Licence_Progress_CHECK_BY_ACTIVATION_CODE; break;
                case FeaturesScanSteps.UPDATE_COMPLETED:
                    res = Strings.Licence_Progress_UPDATE_COMPLETED; break;
                case FeaturesScanSteps.UPDATE_STARTED:
                    res = Strings.Licence_Progress_UPDATE_STARTED; break;
                case FeaturesScanSteps.WAIT_FOR_ACCESS:
                    res = Strings.Licence_Progress_WAIT_FOR_ACCESS; break;
                // Steps without a localized string fall back to their enum name.
                default: res = step.ToString(); break;
            }
            // For example, CHECK_BY_KEY with VIDEO yields the localized video name, " - ", the
            // localized check text and "..."; without a feature, only the step text and "..."
            // remain.
            if (feature != null)
                return GetFeatureName((RestrictedFeatures)feature) + " - " + res + "...";

            return res + "...";
        }
        #endregion
    }


}
