/*
 * Builds display names for UIDs, electrodes and channels by trying sources in turn: the device
 * resource, the input composite's channel names, the electrode's own name, the default UID table,
 * and the UID's text. For a channel with a referent, it finds a second name and either joins the
 * two with a dash or merges them with `CombineOverlapped`. Referent names come from the
 * commutation electrodes, with `BioMode` adding polarity signs. When no electrode is found, they
 * fall back to default names. An optional "(logical) [physical]" suffix can be appended.
 */
using System;
using Ralvidor.Essentials;
using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor {
    public static class UIDNameExtentions {
        /// <summary>
        /// Signature of the polarity-suffix lambda built inside `DiscoverReferentName`.
        /// </summary>
        private delegate string CheckBIOPolarized(UID uid, string name);

        /// <summary>
        /// Converts the data type to a name type, then runs the UID fallback chain below.
        /// </summary>
        public static string DiscoverName(this UID uid, IHardwareResource resource, InputDataType DataType) {
            return DiscoverName(uid, resource, DataType.toUIDNameType());
        }

        /// <summary>
        /// A null or empty result at any step moves on to the next source. The device name is asked
        /// for only when a resource is given. The `ToString` step means a name is still returned
        /// when the device and the default table know nothing.
        /// </summary>
        public static string DiscoverName(this UID uid, IHardwareResource resource = null, UIDNameType NameType = UIDNameType.Default) {
            string RetVal = null;
            // 1. device respond.
            if (resource != null) {
                RetVal = resource.GetDeviceUIDName(uid, NameType);
            }
            // 2. system pretended.
            if (String.IsNullOrEmpty(RetVal)) {
                RetVal = UIDDefaultsEx.GetDefaultUIDName(uid, 0);
            }
            // 3. uid as string.
            if (String.IsNullOrEmpty(RetVal)) {
                RetVal = uid.ToString();
            }
            return RetVal;
        }

        public static string DiscoverName(this Electrode electrode, IHardwareResource resource, InputDataType DataType) {
            return DiscoverName(electrode, resource, DataType.toUIDNameType());
        }

        /// <summary>
        /// For the `Description` name type, the electrode's own name is skipped, so the resource,
        /// default and UID-text chain decides instead.
        /// </summary>
        public static string DiscoverName(this Electrode electrode, IHardwareResource resource, UIDNameType NameType = UIDNameType.Default) {
            string RetVal = null;
            if (NameType != UIDNameType.Description) {
                if (!String.IsNullOrEmpty(electrode.Name)) {
                    RetVal = electrode.Name;
                }
            }
            if (String.IsNullOrEmpty(RetVal)) {
                RetVal = DiscoverName(electrode.LogicalUID, resource, NameType);
            }
            return RetVal;
        }

        /// <summary>
        /// Unlike the overload above, the electrode's name wins whatever the name type. The order
        /// is: electrode name, then the input channel for the logical UID, then for a BION UID the
        /// twin's channel, then the UID chain.
        /// </summary>
        public static string DiscoverName(this Electrode electrode, InputComposite Input, IHardwareResource resource, UIDNameType NameType) {
            string RetVal = null;
            if (!String.IsNullOrEmpty(electrode.Name)) {
                RetVal = electrode.Name;
            }
            if (String.IsNullOrEmpty(RetVal) && Input != null) {
                InputCompositeChannel inpChannel = Input.GetChannel(electrode.LogicalUID);
                if (inpChannel != null) {
                    RetVal = inpChannel.Name;
                } else { // BION REF;
                    // A BION electrode with no channel of its own borrows the name of its twin
                    // UID's channel.
                    if (electrode.LogicalUID.IsBION()) {
                        UID ref_uid = electrode.LogicalUID.GetTwinUID();
                        if (ref_uid != UID.UNDEFINED) {
                            inpChannel = Input.GetChannel(ref_uid);
                            if (inpChannel != null) {
                                RetVal = inpChannel.Name;
                            }
                        }
                    }
                }

            }
            if (String.IsNullOrEmpty(RetVal)) {
                RetVal = DiscoverName(electrode.LogicalUID, resource, NameType);
            }
            return RetVal;
        }

        /// <summary>
        /// Joins two names, merging their common case-insensitive prefix. For example, "Fp1" and
        /// "Fp2" match on "Fp", which gives "Fp1-2". If one side is null or empty, the other is
        /// returned, or null when both are null. Strings of length one give a plain "s1-s2".
        /// </summary>
        public static string CombineOverlapped(string s1, string s2) {
            if (s1 == null && s2 == null) {
                return null;
            }
            if (String.IsNullOrEmpty(s1)) {
                return s2;
            } else if (String.IsNullOrEmpty(s2)) {
                return s1;
            } else if (Math.Min(s1.Length, s2.Length) > 1) {
                int matched = 0;
                bool isLetter = false;
                // Compares only up to the shorter length. `isLetter` records whether the shared
                // prefix holds any letter.
                for (int i = 0; i < s1.Length && i < s2.Length; i++) {
                    if (Char.ToLower(s1[i]) != Char.ToLower(s2[i])) {
                        break;
                    }
                    if (Char.IsLetter(s1[i])) {
                        isLetter = true;
                    }
                    matched++;
                }
                // A prefix of digits or symbols only is not merged. For example, "12" and "13"
                // give "12-13".
                if (!isLetter) {
                    matched = -1; // SUGGESTING MATCH FROM LEFT. IF NOT RETURN "-" SEPARATED STRING.
                }
                if (matched != -1) { // MATCHED FROM LEFT.
                    string pref = s1.Substring(0, matched);
                    // Trailing digits are moved out of the prefix so numbers stay whole. For
                    // example, "A12" and "A13" first match "A1". Backing off to "A" gives "A12-13"
                    // rather than "A12-3".
                    if (pref.Length > 1 && Char.IsDigit(pref[pref.Length - 1])) { //01-12 =>  01-1 should by 01-12
                        int pos = pref.Length - 1;
                        while (Char.IsDigit(pref[pos])) {
                            pos--;
                            if (pos < 0) {
                                pos = 0;
                                break;
                            }
                        }
                        matched = pos + 1;
                        pref = s1.Substring(0, matched);
                    }
                    string su1 = s1.Substring(matched, s1.Length - matched);
                    string su2 = s2.Substring(matched, s2.Length - matched);
                    string result = "";
                    // When one string is the other's prefix, its remainder is blank. The full
                    // strings are then joined, for example "Fp" and "Fp1" give "Fp-Fp1".
                    if (!String.IsNullOrWhiteSpace(su1) && !String.IsNullOrWhiteSpace(su2)) {
                        result = $"{pref}{su1}-{su2}";
                    } else if (!String.IsNullOrWhiteSpace(s1) && !String.IsNullOrWhiteSpace(s2)) {
                        result = $"{s1}-{s2}";
                    } else if (String.IsNullOrWhiteSpace(s1)) {
                        result = s2;
                    } else {
                        result = s1;
                    }

                    return result;
                }
            }
            return $"{s1}-{s2}";
        }

        /// <summary>
        /// A null input gives "". The primary name comes from the input channel, then from the UID
        /// chain, then "?". The input channel's `RefMode` is kept for the default-referent case
        /// below.
        /// </summary>
        public static string DiscoverName(this UID uid, UID ref_uid, InputComposite input, IHardwareResource resource, UIDNameType NameType = UIDNameType.Default) {
            if (input != null) {
                string str1 = null;
                ReferentOperationMode rmode_ = ReferentOperationMode.UNDEFINED;
                if (input != null) {
                    InputCompositeChannel icc = input.GetChannel(uid);
                    if (icc != null) {
                        str1 = icc.Name;
                        rmode_ = icc.RefMode;
                    }
                }
                if (String.IsNullOrWhiteSpace(str1)) {
                    str1 = DiscoverName(uid, resource, NameType);
                }
                if (String.IsNullOrWhiteSpace(str1)) {
                    str1 = "?";
                }
                // Only `EEG_SBN` and `EEG_R` channels with a defined referent get a second name
                // part. Every other channel returns the primary name alone.
                UTID type = UIDDefaultsEx.GetType(uid); // TO SING OR NOT TO SING 
                if (type == UTID.EEG_SBN || type == UTID.EEG_R) {
                    UTID ref_type = UIDDefaultsEx.GetType(ref_uid);
                    if (ref_uid != UID.UNDEFINED) {
                        string str2 = null;
                        // `ROW_OD1` and `ROW_OD2` take their name from the commutation electrodes;
                        // the empty mask is not used on this single-UID path.
                        if (ref_uid == UID.ROW_OD1 || ref_uid == UID.ROW_OD2) {
                            str2 = DiscoverReferentName(ref_uid, input, "", false);
                        } else if (ref_uid == default(UID)) {
                            if (rmode_ == ReferentOperationMode.REF) {
                                InputCompositeChannel icc2 = input.GetChannel(UID.OPTIC_MODULE);
                                if (icc2 != null) {
                                    str2 = icc2.Name;
                                }
                            }
                            if (String.IsNullOrWhiteSpace(str2)) {
                                str2 = DiscoverName(ref_uid, resource, NameType);
                            }
                        } else {
                            // Only an emitter referent is looked up among the input channels.
                            // Other referents go straight to the UID chain.
                            if (input != null && UIDDefaultsEx.IsEmitter(ref_uid)) {
                                InputCompositeChannel icc3 = input.GetChannel(ref_uid);
                                if (icc3 != null) {
                                    str2 = icc3.Name;
                                }
                            }
                            if (String.IsNullOrWhiteSpace(str2)) {
                                str2 = DiscoverName(ref_uid, resource, NameType);
                            }
                        }
                        // Two `EEG_R` channels, or two complex UIDs, are merged by prefix.
                        // Otherwise, a referent name is appended after a dash unless it is empty
                        // or just "-".
                        bool singing = false;
                        // SING IN CASE OF:
                        if (type == UTID.EEG_R && ref_type == UTID.EEG_R) {
                            singing = true;
                        } else if (uid.IsComplex() && ref_uid.IsComplex()) {
                            // NOW ALLOWED DUET ECG-ECG, EMG-EMG
                            singing = true;
                        }

                        if (singing) {
                            return CombineOverlapped(str1, str2);
                        } else if (!singing && !String.IsNullOrEmpty(str2) && str2 != "-") {
                            return $"{str1}-{str2}";
                        }
                    }
                }
                return str1;
            }
            return "";
        }

        /// <summary>
        /// A null channel gives null, whereas a null input in the overload it calls gives "".
        /// </summary>
        public static string DiscoverName(this ViewCompositeChannel channel, InputComposite input, IHardwareResource resource = null, UIDNameType NameType = default(UIDNameType)) {
            if (channel != null) {
                return DiscoverName(channel.UID, channel.REF_UID, input, resource, NameType);
            }
            return null;
        }

        /// <summary>
        /// Single-UID form: passing `UNDEFINED` as the second UID selects the one-electrode path.
        /// </summary>
        public static string DiscoverReferentName(UID uid, InputComposite Input, string MaskStr, bool AddDescriptionEnabled) {
            return DiscoverReferentName(uid, UID.UNDEFINED, Input, MaskStr, AddDescriptionEnabled);
        }

        /// <summary>
        /// Takes the electrodes and `BioMode` from the input's commutation; when either the input
        /// or its commutation is missing, the default-name fallback at the end is used. With a
        /// second UID, both electrodes must be found. Their names fill `MaskStr`: for example
        /// "{0}/{1}" with "Fp1" and "Fp2" gives "Fp1/Fp2". `AddDescriptionEnabled` appends the
        /// logical and physical UID text.
        /// </summary>
        public static string DiscoverReferentName(UID uid1, UID uid2, InputComposite Input, string MaskStr, bool AddDescriptionEnabled) {
            System.Collections.Generic.List<Electrode> electrodes = null;
            int BioMode = 0;
            if (Input != null && Input.Commutation != null) {
                electrodes = Input.Commutation.Electrodes;
                BioMode = Input.Commutation.BioMode;
            }
            UTID type = UIDDefaultsEx.GetType(uid1);
            string str1 = null;
            string lRef = null;
            string pRef = null;

            bool isInvalid = electrodes == null;
            // For `EEG_R` UIDs when the `BIO_POLARIZED` bit is set in `BioMode`, a BION UID gets
            // "-" and any other gets "+". For example, "C3" becomes "C3+".
            CheckBIOPolarized check_polarize = new CheckBIOPolarized((UID uid, string name) => {
                if (UIDDefaultsEx.GetType(uid) == UTID.EEG_R && (BioMode & (int)BIOMode.BIO_POLARIZED) > 0) {
                    if (uid.IsBION()) {
                        return $"{name}-";
                    }
                    return $"{name}+";
                }
                return name;
            });

            if (!isInvalid) {
                if (uid2 != UID.UNDEFINED) {
                    Electrode eA = Electrode.GetElectrodeInstanceForLogical(electrodes, uid1, false);
                    Electrode eB = Electrode.GetElectrodeInstanceForLogical(electrodes, uid2, false);
                    if (eA != null && eB != null) {
                        // With a null resource, the cast name type reaches no lookup. Names
                        // therefore come from the electrode, the input channel or the default
                        // table.
                        string strA = DiscoverName(eA, Input, null, unchecked((UIDNameType)(-1)));
                        if (type == UTID.EEG_R) {
                            strA = check_polarize.Invoke(uid1, strA);
                        }
                        string strB = DiscoverName(eB, Input, null, unchecked((UIDNameType)(-1)));
                        if (type == UTID.EEG_R) {
                            strB = check_polarize.Invoke(uid2, strB);
                        }
                        str1 = String.Format(MaskStr, strA, strB);
                        lRef = eA.LogicalUID.ToString() + "-" + eB.LogicalUID.ToString();
                        // Physical UIDs are reported only when both electrodes are `Valid`.
                        // Otherwise the physical part is just "-".
                        if (eA.State == ElectrodeState.Valid && eB.State == ElectrodeState.Valid) {
                            pRef = eA.PhysicalUID.ToString() + "-" + eB.PhysicalUID.ToString();
                        } else {
                            pRef = "-";
                        }
                    } else {
                        isInvalid = true;
                    }
                } else {
                    // тут могут входить BIOPolarized каналы. мы его бьем!
                    UID uid = uid1;
                    UID uidadjust = uid;
                    // The optical rows are looked up through the `UAV1E` and `UAV2E` electrodes,
                    // and a BION `EEG_R` UID through its twin. The polarity sign still uses the
                    // original UID, so a BION input gets "-".
                    if (uidadjust == UID.ROW_OD1) {
                        uidadjust = UID.UAV1E;
                    } else if (uidadjust == UID.ROW_OD2) {
                        uidadjust = UID.UAV2E;
                    } else if (type == UTID.EEG_R && uid.IsBION()) {
                        uidadjust = uid.GetTwinUID();
                    }
                    Electrode e = Electrode.GetElectrodeInstanceForLogical(electrodes, uidadjust, false);
                    if (e != null) {
                        str1 = DiscoverName(e, Input, null, unchecked((UIDNameType)(-1)));
                        if (type == UTID.EEG_R) {
                            str1 = check_polarize.Invoke(uid, str1);
                        }
                        // For a BION UID, the description shows the twin of the electrode's
                        // logical and physical UIDs, which map back to the BION side.
                        if (uid.IsBION()) {
                            lRef = e.LogicalUID.GetTwinUID().ToString();
                            if (e.State == ElectrodeState.Valid) {
                                pRef = e.PhysicalUID.GetTwinUID().ToString();
                            } else {
                                pRef = "-";
                            }
                        } else {
                            lRef = e.LogicalUID.ToString();
                            if (e.State == ElectrodeState.Valid) {
                                pRef = e.PhysicalUID.ToString();
                            } else {
                                pRef = "-";
                            }
                        }
                    } else {
                        isInvalid = true;
                    }
                }
                if (!isInvalid) {
                    if (AddDescriptionEnabled) {
                        return $"{str1} ({lRef}) [{pRef}]";
                    } else {
                        return str1;
                    }
                }
            }
            // Reached when there is no commutation or no matching electrode. Default names are
            // used, and the logical and physical parts both hold the same UID text.
            if (uid2 != UID.UNDEFINED) {
                str1 = String.Format(MaskStr, UIDDefaultsEx.GetDefaultUIDName(uid1, 0), UIDDefaultsEx.GetDefaultUIDName(uid2, 0));
                lRef = pRef = uid1.ToString() + "-" + uid2.ToString(); // УЖАСНО
            } else {
                UID uid = uid1;
                str1 = UIDDefaultsEx.GetDefaultUIDName(uid, 0);
                lRef = pRef = uid.ToString();
            }

            if (AddDescriptionEnabled) {
                return $"{str1} ({lRef}) [{pRef}]";
            } else {
                return str1;
            }
        }

        /// <summary>
        /// Maps a referent mode to the UIDs whose names describe it. In `CMD` processing mode, the
        /// low 16 bits of the mode carry the UID itself. Pair modes go through the two-UID path
        /// with `MaskStr`. Any other mode returns the enum's text.
        /// </summary>
        public static string DiscoverCustomDetailedReferentName_(ReferentOperationMode refmode, InputComposite Input, string MaskStr, bool AddDescriptionEnabled) {
            if (refmode.ProcessingMode() == ReferentOperationMode.CMD) {
                return DiscoverReferentName((UID)((int)refmode & 0xFFFF), Input, MaskStr, AddDescriptionEnabled);
            } else if (refmode == ReferentOperationMode.COMPLEX_OD1) { // ROW OD1
                return DiscoverReferentName(UID.ROW_OD1, Input, MaskStr, AddDescriptionEnabled);
            } else if (refmode == ReferentOperationMode.COMPLEX_OD2) { // ROW OD2
                return DiscoverReferentName(UID.ROW_OD2, Input, MaskStr, AddDescriptionEnabled);
            } else if (refmode == ReferentOperationMode.DUET_BIEG || refmode == ReferentOperationMode.DUET_NOBIEG) { // ROW BIEG or NOBIEG
                return DiscoverReferentName(UID.UAV1E, UID.UAV2E, Input, MaskStr, AddDescriptionEnabled);
            } else if (refmode == ReferentOperationMode.BION_REF) {
                return DiscoverReferentName(UID.BION_0, UID.BION_1, Input, MaskStr, AddDescriptionEnabled);
            } else if (refmode == ReferentOperationMode.REF) {
                return DiscoverReferentName(UID.OPTIC_MODULE, Input, MaskStr, AddDescriptionEnabled);
            }

            return refmode.ToString();
        }
    }
}
