/*
 * Helper routines that translate between the session model and the numeric codes, indices and
 * strings of the exported EEG format, and back where the format is read. Channel helpers count,
 * filter, cap and trim the active view's channels and the session input before export. Lookup
 * switches map resource versions, referents, channel identifiers and filter frequencies to format
 * indices, each with a fixed fallback when nothing matches. Two static tables hold shared
 * read-only state: a sixteen-entry color palette used by ColorToIndex and IndexToColor, and an
 * offset table used by GetAverageIndex. Check and RaiseException let callers chain validation
 * steps without throwing.
 */
namespace Ralvidor.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    using Ralvidor.CommonData;
    using Ralvidor.Converters.WinEEG;
    using Ralvidor.Essentials;
    using Ralvidor.ObsaNor;

    /// <summary>
    /// Helper methods shared by the export and import services.
    /// </summary>
    internal static class ExportImportService
    {
        #region Fields

        /// <summary>
        /// Palette searched by ColorToIndex and indexed by IndexToColor; entries hold no alpha
        /// byte, so each is compared against a color packed as blue &lt;&lt; 16 | green &lt;&lt; 8
        /// | red. The position of an entry is the index written to and read from the file.
        /// </summary>
        private static uint[] standardcolors = new uint[]
        {
            0u, 128u, 32768u, 32896u, 8388608u, 8388736u, 8421376u, 12632256u,
            8421504u, 255u, 65280u, 65535u, 16711680u, 16711935u, 16776960u, 16777215u
        };

        /// <summary>
        /// Read by GetAverageIndex at position (uid - 128), so the table covers identifiers 128
        /// through 161. The -1 entries mark identifiers in that range that get no average index,
        /// which is the same result as an identifier outside the range.
        /// </summary>
        private static int[] UIDAVerageIndex = new int[]
        {
            0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 23, 22, -1, -1, -1,
            19, 20, 21, 24, 25, 26, 27, 28, 29, 30
        };

        #endregion

        #region Channels

        /// <summary>
        /// Gets the count of displayed channels of the given types, the event channel excluded.
        /// </summary>
        internal static int GetExportableChannelCount(Ralvidor.ObsaNor.Session session, UTID TypesMask)
        {
            // A channel counts only if it is displayed, is not the event channel, and its type
            // shares at least one bit with TypesMask, so a mask combining several type flags
            // counts channels of any of those types.
            int count = 0;
            foreach (ViewCompositeChannel channel in session.ActiveView.Channels)
            {
                if (channel.DisplayType != LeadDisplayType.LeadDisplayUnused &&
                    channel.UID != UID.Event &&
                    (UIDDefaultsEx.GetType(channel.UID) & TypesMask) != 0)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Limits the channels by the list of allowed channels and by the channel count limit.
        /// </summary>
        internal static List<T> LimitChannels<T>(this List<T> channels, List<UID> LimitList, bool CheckLimitsEnabled, bool DIFF_AA_Present, int ChannelCountLimit, out int realCount)
            where T : CompositeChannel
        {
            // The deferred query is materialized only once, by Count and ToList at the end, after
            // both the filter and the cap are applied.
            IEnumerable<T> result = null;
            if (LimitList != null && CheckLimitsEnabled)
            {
                // DiffAA passes the allow-list even when absent from LimitList, which is why the
                // count cap below is widened by one when DIFF_AA_Present is set.
                result = channels.Where(ch => LimitList.Contains(ch.UID) || ch.UID == UID.DiffAA);
            }
            else
            {
                result = channels;
            }

            // A ChannelCountLimit of zero or less means no cap; for example, a limit of 19 with
            // DIFF_AA_Present takes the first 20 filtered channels in their original order.
            if (ChannelCountLimit > 0)
            {
                int limit = ChannelCountLimit;
                if (DIFF_AA_Present)
                {
                    limit++;
                }

                result = result.Take(limit);
            }

            // realCount equals the length of the returned list, since both come from the same
            // query and the same source list.
            realCount = result.Count();
            return result.ToList();
        }

        /// <summary>
        /// Determines whether the session input has an event channel.
        /// </summary>
        internal static bool HasEventChannel(Ralvidor.ObsaNor.Session session, out InputCompositeChannel inputEventChannel)
        {
            // When several input channels carry the event identifier, First returns the earliest
            // one in input order.
            if (session.Input.Channels.Any(channel => channel.UID == UID.Event))
            {
                inputEventChannel = (InputCompositeChannel)session.Input.Channels.First(channel => channel.UID == UID.Event);
                return true;
            }

            // With no event channel, the out value is a new channel that belongs to no session, so
            // callers still receive a usable object while the false result reports its absence.
            inputEventChannel = new InputCompositeChannel(UID.Event);
            return false;
        }

        /// <summary>
        /// Gets the polygraphic and EEG channels of the active view.
        /// </summary>
        internal static List<ViewCompositeChannel> GetPolyAndEegChannel(Ralvidor.ObsaNor.Session session)
        {
            // The type must equal Poly or Eeg exactly, unlike the bitwise mask test in
            // GetExportableChannelCount, and hidden channels are not excluded here.
            return session.ActiveView.Channels.OfType<ViewCompositeChannel>()
                .Where(channel => UIDDefaultsEx.GetType(channel.UID) == UTID.Poly || UIDDefaultsEx.GetType(channel.UID) == UTID.Eeg)
                .Select(channel => channel)
                .ToList();
        }

        /// <summary>
        /// Removes the excess channels, polygraphic ones first.
        /// </summary>
        internal static void RemoveUnnecessaryChannels(int excessChannels, ref List<InputCompositeChannel> emitterChannels, ref List<ViewCompositeChannel> leads)
        {
            // Each pass removes one emitter channel plus the leads tied to it. For example, with
            // excessChannels 2 and emitters Fp1, Cz, Poly1, Poly2, the passes remove Poly2 and
            // then Poly1; only once no polygraphic channel is left are EEG channels taken from the
            // end.
            for (int i = 0; i < excessChannels; i++)
            {
                InputCompositeChannel toRemove;
                if (emitterChannels.Any(channel => UIDDefaultsEx.GetType(channel.UID) == UTID.Poly))
                {
                    toRemove = emitterChannels.Last(channel => UIDDefaultsEx.GetType(channel.UID) == UTID.Poly);
                }
                else
                {
                    // Ref, AA, A1 and A2 are never chosen here, so the referent inputs that leads
                    // are built against stay in place while other EEG channels are removed.
                    toRemove = emitterChannels.Last(channel =>
                        channel.UID != UID.Ref &&
                        channel.UID != UID.AA &&
                        channel.UID != UID.A1 &&
                        channel.UID != UID.A2);
                }

                // The identity check with ReferenceEquals confirms that the chosen object is the
                // instance in this list, so Remove below drops exactly that entry even if another
                // channel compares equal.
                if (toRemove != null && emitterChannels.Any(channel => ReferenceEquals(channel, toRemove)))
                {
                    // A lead depends on the removed input whether it uses it as its active channel
                    // or as its referent, so both kinds of lead are dropped to keep no lead
                    // pointing at a missing input.
                    if (leads.Any(channel => channel.UID == toRemove.UID || channel.REF_UID == toRemove.UID))
                    {
                        leads.RemoveAll(channel => channel.UID == toRemove.UID || channel.REF_UID == toRemove.UID);
                    }

                    // The lists are changed in place; the ref modifiers don't replace either list
                    // object.
                    emitterChannels.Remove(toRemove);
                }
            }
        }

        #endregion

        #region Common

        /// <summary>
        /// Invokes the action and ignores any exception.
        /// </summary>
        internal static void RaiseException(Action exception)
        {
            // Callers use this for best-effort steps whose failure must not stop the surrounding
            // export or import.
            try
            {
                exception();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets the start date of the record at the given tick.
        /// </summary>
        internal static DateTime GetStartDate(Ralvidor.ObsaNor.Session session, long StartTick)
        {
            // For a record that has a depository, the probe covering StartTick supplies the
            // wall-clock anchor. The result is the probe's absolute time plus the ticks elapsed
            // since the probe's collapsed offset, so pauses between probes are not counted as
            // recording time.
            if (session.Depository != null)
            {
                Ralvidor.ObsaNor.Depository.Occurrence probe = session.Depository.GetCurrentProbeForCollapsed(StartTick, true);
                if (probe != null)
                {
                    // For example, a probe at collapsed offset 1000 and StartTick 1500 adds
                    // TicksToSeconds(500) to that probe's absolute time.
                    return probe.AbsoluteDateTime.AddSeconds(session.Parameters.TicksToSeconds(StartTick - probe.CollapsedOffset));
                }
            }

            // Without a depository or a matching probe, the date is computed from the session
            // start as if the recording were continuous from tick zero.
            return session.Info.GetStartDateTime().AddSeconds(session.Parameters.TicksToSeconds(StartTick));
        }

        /// <summary>
        /// Gets the count of the ERP tests within the given ticks.
        /// </summary>
        internal static int GetERPOccurencesCount(Ralvidor.ObsaNor.Session session, long StartTick, long EndTick)
        {
            // The count is of distinct test names, so three occurrences of one test plus one of
            // another give 2. The range is half-open: an occurrence at EndTick is excluded and one
            // at StartTick is included. Occurrences whose caption is swallowed are left out.
            return session.Depository.Occurrences
                .OfType<Ralvidor.ObsaNor.Depository.ERPTestOccurrence>()
                .Where(occ => !occ.CaptionSwallowed && occ.CollapsedOffset >= StartTick && occ.CollapsedOffset < EndTick)
                .GroupBy(x => x.Name)
                .Count();
        }

        /// <summary>
        /// Checks the condition and sets the error code when it is met.
        /// </summary>
        internal static bool Check(Func<bool> condition, EEG9ErrorCode errorCode, ref EEG9ErrorCode error)
        {
            // The result is inverted against the condition: true means the check passed and error
            // keeps its earlier value; false means the condition held and error now carries
            // errorCode. This lets callers chain checks with && so the first failure stops the
            // chain and its code is kept.
            if (condition())
            {
                error = errorCode;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the manufacturer information of the recording hardware.
        /// </summary>
        internal static bool GetManufacturerInfo(Ralvidor.ObsaNor.Session session, ref string info)
        {
            // Without recent hardware information, info is left as the caller passed it and false
            // is returned.
            HardwareInformation hardware = session.GetMainRecentHardwareInformation();
            if (hardware != null)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(GetManufacturerVersion(hardware.Name));
                string serialNumber;
                // The version is appended only when positive and the serial only when non-empty.
                // For example, a name "Alpha%Unit 7", version 3 and serial "A12" give "Unit_7 V:3
                // SN:A12".
                if (hardware.Resource_Version > 0)
                {
                    string version = hardware.Resource_Version.ToString();
                    builder.AppendFormat(" V:{0}", version);
                }

                serialNumber = hardware.Resource_SerialNumber;
                if (!string.IsNullOrEmpty(serialNumber))
                {
                    builder.AppendFormat(" SN:{0}", serialNumber);
                }

                info = builder.ToString();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Keeps the text after the last percent sign, or the whole name if there is none, and
        /// replaces spaces with underscores so the result forms one space-free token ahead of the "
        /// V:" and " SN:" fields.
        /// </summary>
        private static string GetManufacturerVersion(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }

            string result = name;
            int index = result.LastIndexOf("%");
            if (index != -1)
            {
                result = result.Substring(index + 1);
            }

            result = result.Replace(' ', '_');
            return result;
        }

        #endregion

        #region Referent

        /// <summary>
        /// Converts the referent operation mode into the input referent.
        /// </summary>
        internal static InputReferent? ConvertReferent(ReferentOperationMode referent)
        {
            // A null result means the mode has no input referent in the format. The two paths
            // differ only in that Bipolar also shows a message box, so this must run where UI is
            // available.
            switch (referent)
            {
                case ReferentOperationMode.A1:
                    return InputReferent.MONT_INPUT_REF_A1;
                case ReferentOperationMode.A2:
                    return InputReferent.MONT_INPUT_REF_A2;
                case ReferentOperationMode.Bipolar:
                    MessageBox.Show("Referent operation mode is not supported.");
                    return null;
                case ReferentOperationMode.Cz:
                    return InputReferent.MONT_INPUT_REF_Cz;
                case ReferentOperationMode.AA:
                // Weighted average collapses to plain average, so converting back with the other
                // overload gives AA, not AAWeighted.
                case ReferentOperationMode.AAWeighted:
                    return InputReferent.MONT_INPUT_REF_AA;
                case ReferentOperationMode.Ref:
                    return InputReferent.MONT_INPUT_REF_Ref;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Converts the input referent into the referent operation mode.
        /// </summary>
        internal static ReferentOperationMode ConvertReferent(InputReferent referent)
        {
            // The reverse mapping: any referent not listed, including ones the forward overload
            // never produces, becomes Unknown, not an exception.
            switch (referent)
            {
                case InputReferent.MONT_INPUT_REF_AA:
                    return ReferentOperationMode.AA;
                case InputReferent.MONT_INPUT_REF_A1:
                    return ReferentOperationMode.A1;
                case InputReferent.MONT_INPUT_REF_A2:
                    return ReferentOperationMode.A2;
                case InputReferent.MONT_INPUT_REF_Ref:
                    return ReferentOperationMode.Ref;
                case InputReferent.MONT_INPUT_REF_Cz:
                    return ReferentOperationMode.Cz;
                default:
                    return ReferentOperationMode.Unknown;
            }
        }

        #endregion

        #region Versions

        /// <summary>
        /// Gets the EEG resource version by the resource version of the device.
        /// </summary>
        internal static EEGResourceVersion GetEEGResourceVersion(int EEG9ResourceVersion)
        {
            // Several device resource numbers share one EEG resource version. Numbers not listed,
            // such as 42, 43 or any value above 100, fall back to EEG_VERSION_MIT_DC_33.
            switch (EEG9ResourceVersion)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 10:
                case 11:
                case 19:
                case 20:
                    return EEGResourceVersion.EEG_VERSION_MIT201_NB;
                case 4:
                case 5:
                case 12:
                case 13:
                    return EEGResourceVersion.EEG_VERSION_MIT201_WB;
                case 8:
                case 9:
                case 15:
                case 17:
                case 18:
                case 23:
                case 25:
                    return EEGResourceVersion.EEG_VERSION_MIT201_WB_M;
                case 6:
                case 7:
                case 14:
                case 16:
                case 21:
                case 22:
                case 24:
                    return EEGResourceVersion.EEG_VERSION_MIT201_NB_M;
                case 33:
                    return EEGResourceVersion.EEG_VERSION_MIT_DC;
                case 27:
                case 28:
                case 31:
                    return EEGResourceVersion.EEG_VERSION_MIT201_WB_PSR;
                case 26:
                case 29:
                case 30:
                case 32:
                    return EEGResourceVersion.EEG_VERSION_MIT201_NB_PSR;
                case 34:
                case 35:
                    return EEGResourceVersion.EEG_VERSION_MIT_DC_28_4;
                case 37:
                    return EEGResourceVersion.EEG_VERSION_MIT_AC10_32;
                case 38:
                    return EEGResourceVersion.EEG_VERSION_MIT_DC_33;
                case 39:
                    return EEGResourceVersion.EEG_VERSION_MIT_AC10_33;
                case 40:
                case 41:
                    return EEGResourceVersion.EEG_VERSION_MIT_DC_24_8;
                case 36:
                    return EEGResourceVersion.EEG_VERSION_EEG_MONITOR;
                case 44:
                case 45:
                case 46:
                case 47:
                case 48:
                case 49:
                    return EEGResourceVersion.EEG_VERSION_NIADC;
                case 50:
                case 52:
                case 53:
                case 54:
                case 60:
                case 62:
                    return EEGResourceVersion.EEG_VERSION_MIT201M_WB;
                case 51:
                case 61:
                    return EEGResourceVersion.EEG_VERSION_MIT201M_NB;
                case 65:
                case 67:
                    return EEGResourceVersion.EEG_VERSION_MIT201M3_WB;
                case 66:
                    return EEGResourceVersion.EEG_VERSION_MIT201M3_NB;
                case 71:
                case 73:
                    return EEGResourceVersion.EEG_VERSION_202L_71_2;
                case 70:
                case 72:
                    return EEGResourceVersion.EEG_VERSION_202L_70;
                case 74:
                    return EEGResourceVersion.EEG_VERSION_202L_74;
                case 92:
                case 93:
                case 100:
                    return EEGResourceVersion.EEG_VERSION_SMART_92;
                case 80:
                case 84:
                case 85:
                case 94:
                case 95:
                    return EEGResourceVersion.EEG_VERSION_201BT_94_95;
                case 96:
                    return EEGResourceVersion.EEG_VERSION_SMART_96;
                case 98:
                    return EEGResourceVersion.EEG_VERSION_SMART_64_WAVEG;
                default:
                    return EEGResourceVersion.EEG_VERSION_MIT_DC_33;
            }
        }

        /// <summary>
        /// Gets the device resource version by the EEG resource version.
        /// </summary>
        internal static int GetEEGStudioVersion(int resourceVersion)
        {
            // Works in the opposite direction to GetEEGResourceVersion, returning one
            // representative resource number per version. Because many numbers share a version, a
            // round trip is not the identity; for example, 25 gives EEG_VERSION_MIT201_WB_M, which
            // gives back 8.
            if (!Enum.IsDefined(typeof(EEGResourceVersion), resourceVersion))
            {
                // Values outside the enum get 38, the same number returned for
                // EEG_VERSION_MIT_DC_33 and for the default case, so unknown input behaves like
                // that version.
                return 38;
            }

            switch ((EEGResourceVersion)resourceVersion)
            {
                case EEGResourceVersion.EEG_VERSION_MIT201_NB:
                    return 0;
                case EEGResourceVersion.EEG_VERSION_MIT201_WB:
                    return 4;
                case EEGResourceVersion.EEG_VERSION_MIT201_WB_M:
                    return 8;
                case EEGResourceVersion.EEG_VERSION_MIT201_NB_M:
                    return 6;
                case EEGResourceVersion.EEG_VERSION_MIT_DC:
                    return 33;
                case EEGResourceVersion.EEG_VERSION_MIT201_WB_PSR:
                    return 28;
                case EEGResourceVersion.EEG_VERSION_MIT201_NB_PSR:
                    return 26;
                case EEGResourceVersion.EEG_VERSION_MIT_DC_28_4:
                    return 34;
                case EEGResourceVersion.EEG_VERSION_MIT_AC10_32:
                    return 37;
                case EEGResourceVersion.EEG_VERSION_MIT_DC_33:
                    return 38;
                case EEGResourceVersion.EEG_VERSION_MIT_AC10_33:
                    return 39;
                case EEGResourceVersion.EEG_VERSION_MIT_DC_24_8:
                    return 40;
                case EEGResourceVersion.EEG_VERSION_EEG_MONITOR:
                    return 36;
                case EEGResourceVersion.EEG_VERSION_NIADC:
                    return 44;
                case EEGResourceVersion.EEG_VERSION_MIT201M_WB:
                    return 50;
                case EEGResourceVersion.EEG_VERSION_MIT201M_NB:
                    return 51;
                case EEGResourceVersion.EEG_VERSION_MIT201M3_WB:
                    return 65;
                case EEGResourceVersion.EEG_VERSION_MIT201M3_NB:
                    return 66;
                case EEGResourceVersion.EEG_VERSION_202L_71_2:
                    return 71;
                case EEGResourceVersion.EEG_VERSION_202L_70:
                    return 72;
                case EEGResourceVersion.EEG_VERSION_202L_74:
                    return 74;
                case EEGResourceVersion.EEG_VERSION_SMART_92:
                    return 92;
                case EEGResourceVersion.EEG_VERSION_201BT_94_95:
                    return 94;
                case EEGResourceVersion.EEG_VERSION_SMART_96:
                    return 96;
                // Two versions collapse onto 98, so the reverse lookup through
                // GetEEGResourceVersion yields EEG_VERSION_SMART_64_WAVEG for both.
                case EEGResourceVersion.EEG_VERSION_SMART_64_MSCAP:
                case EEGResourceVersion.EEG_VERSION_SMART_64_WAVEG:
                    return 98;
                default:
                    return 38;
            }
        }

        /// <summary>
        /// Gets the channel code of the EEG file by the channel identifier.
        /// </summary>
        internal static short GetEEGRUID(UID EEG9UID, int ResourceVersion, ReferentOperationMode refMode)
        {
            // Resource number 98 uses the WinEEG transformer's code table and skips the
            // family-dependent table below.
            if (ResourceVersion == 98)
            {
                return WinEEG.Transformer.GetHigerCodeIndex(EEG9UID);
            }

            // The family matters only in the FT7, FC3, FCz, FC4, Poly1, Poly2 and Poly3 cases
            // below, where family 3 (the default, for any number not listed) or families 1 and 5
            // change the code.
            int deviceFamily = 0;
            switch (ResourceVersion)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                case 32:
                case 36:
                case 44:
                case 45:
                case 46:
                case 47:
                case 48:
                case 49:
                    deviceFamily = 1;
                    break;
                case 33:
                case 34:
                case 35:
                case 37:
                case 50:
                case 51:
                case 52:
                case 53:
                case 54:
                    deviceFamily = 2;
                    break;
                case 40:
                case 41:
                    deviceFamily = 4;
                    break;
                case 78:
                case 79:
                case 92:
                    deviceFamily = 5;
                    break;
                default:
                    deviceFamily = 3;
                    break;
            }

            // Several identifiers share a code: F9/FT9, F10/FT10 and T9/T10 are paired, and
            // EarA1/A1 and EarA2/A2 map to 36 and 37, so reading a file back cannot tell them
            // apart.
            switch (EEG9UID)
            {
                case UID.Fp1:
                    return 0;
                case UID.Fp2:
                    return 1;
                case UID.F7:
                    return 2;
                case UID.F3:
                    return 3;
                case UID.Fz:
                    return 4;
                case UID.F4:
                    return 5;
                case UID.F8:
                    return 6;
                case UID.T3:
                    return 7;
                case UID.C3:
                    return 8;
                case UID.Cz:
                    return 9;
                case UID.C4:
                    return 10;
                case UID.T4:
                    return 11;
                case UID.T5:
                    return 12;
                case UID.P3:
                    return 13;
                case UID.Pz:
                    return 14;
                case UID.P4:
                    return 15;
                case UID.T6:
                    return 16;
                case UID.O1:
                    return 17;
                case UID.O2:
                    return 18;
                case UID.F9:
                    return 19;
                case UID.FT9:
                    return 19;
                case UID.F10:
                    return 20;
                case UID.FT10:
                    return 20;
                case UID.T9:
                    return 21;
                case UID.T10:
                    return 21;
                case UID.Fpz:
                    return 22;
                case UID.Oz:
                    return 23;
                case UID.FT7:
                    // In family 3 these four leads take codes 24 through 27; in the other families
                    // they take 26 through 29. For example, FC4 on resource number 60 gives 27,
                    // and on resource number 33 gives 29.
                    return deviceFamily == 3 ? (short)24 : (short)26;
                case UID.FC3:
                    return deviceFamily == 3 ? (short)25 : (short)27;
                case UID.FCz:
                    return deviceFamily == 3 ? (short)26 : (short)28;
                case UID.FC4:
                    return deviceFamily == 3 ? (short)27 : (short)29;
                case UID.FT8:
                    return 28;
                case UID.TP7:
                    return 29;
                case UID.CP3:
                    return 30;
                case UID.Ref:
                    return 31;
                case UID.Ecg:
                    return 32;
                case UID.Emg:
                    return 33;
                case UID.Eog1:
                    return 34;
                case UID.Eog2:
                    return 35;
                case UID.EarA1:
                    return 36;
                case UID.EarA2:
                    return 37;
                case UID.A1:
                    return 36;
                case UID.A2:
                    return 37;
                case UID.AA:
                    return 38;
                case UID.Resp:
                    return 39;
                case UID.Poly2:
                    // The order of the first three polygraphic codes changes by family. In family
                    // 1, Poly2, Poly3 and Poly1 take 40, 41 and 42. In family 5, Poly1 keeps 42
                    // while Poly2 and Poly3 take 41 and 42. In the other families, Poly1, Poly2
                    // and Poly3 take 40, 41 and 42.
                    if (deviceFamily == 1)
                    {
                        return 40;
                    }

                    return 41;
                case UID.Poly1:
                    if (deviceFamily == 1 || deviceFamily == 5)
                    {
                        return 42;
                    }

                    return 40;
                case UID.Poly3:
                    if (deviceFamily == 1)
                    {
                        return 41;
                    }

                    return 42;
                case UID.Poly4:
                    return 43;
                case UID.Poly5:
                    return 44;
                case UID.Poly6:
                    return 45;
                case UID.Poly7:
                    return 46;
                case UID.Poly8:
                    return 47;
                case UID.Event:
                    return 81;
                case UID.PhotoStimulus:
                    return 78;
                case UID.SoundStimulus:
                    return 79;
                case UID.AF3:
                    return 120;
                case UID.AF4:
                    return 121;
                case UID.F5:
                    return 122;
                case UID.F6:
                    return 123;
                case UID.F1:
                    return 124;
                case UID.F2:
                    return 125;
                case UID.FC5:
                    return 126;
                case UID.FC6:
                    return 127;
                case UID.FC1:
                    return 128;
                case UID.FC2:
                    return 129;
                case UID.C5:
                    return 130;
                case UID.C6:
                    return 131;
                case UID.C1:
                    return 132;
                case UID.C2:
                    return 133;
                case UID.CP5:
                    return 134;
                case UID.DiffAA:
                    return 135;
                case UID.CP6:
                    return 136;
                default:
                    // Complex identifiers are numbered from 700 and are shifted into the range
                    // starting at 256; for example, identifier 703 gives 259. Any other identifier
                    // without a case falls back to 32, the same code as Ecg.
                    if (UIDExtentions.IsComplex(EEG9UID))
                    {
                        return (short)(256 + (short)((int)EEG9UID - 700));
                    }

                    return 32;
            }
        }

        #endregion

        #region Filters

        /// <summary>
        /// Gets the view index of the high pass filter.
        /// </summary>
        internal static int GetEEGHighPassFilterViewIndex(double FilterFrequency)
        {
            // Frequencies are matched by exact double equality, so a value such as 0.0160001 is
            // not matched and gets the default index 4, the same index as 0.16.
            int index = 4;
            // A 2 Hz setting shares index 3 with 0.053 Hz.
            if (FilterFrequency == 2d)
            {
                index = 3;
            }
            else if (FilterFrequency == 0d)
            {
                index = 0;
            }
            else if (FilterFrequency == 0.016)
            {
                index = 1;
            }
            else if (FilterFrequency == 0.032)
            {
                index = 2;
            }
            else if (FilterFrequency == 0.053)
            {
                index = 3;
            }
            else if (FilterFrequency == 0.16)
            {
                index = 4;
            }
            else if (FilterFrequency == 0.53)
            {
                index = 5;
            }
            else if (FilterFrequency == 1.6)
            {
                index = 6;
            }
            else if (FilterFrequency == 5.3)
            {
                index = 7;
            }
            else if (FilterFrequency == 0.045)
            {
                index = 8;
            }

            return index;
        }

        /// <summary>
        /// Gets the view index of the low pass filter.
        /// </summary>
        internal static int GetEEGLowPassFilterViewIndex(double FilterFrequency)
        {
            // Unmatched frequencies get index 0, the same as 15 Hz. Zero, which here means no low
            // pass limit, shares index 4 with 150 Hz.
            int index = 0;
            if (FilterFrequency == 15d)
            {
                index = 0;
            }
            else if (FilterFrequency == 30d)
            {
                index = 1;
            }
            else if (FilterFrequency == 50d)
            {
                index = 2;
            }
            else if (FilterFrequency == 70d)
            {
                index = 3;
            }
            else if (FilterFrequency == 150d || FilterFrequency == 0d)
            {
                index = 4;
            }
            else if (FilterFrequency == 0.5)
            {
                index = 5;
            }
            else if (FilterFrequency == 1.5)
            {
                index = 6;
            }

            return index;
        }

        /// <summary>
        /// Gets the input index of the high pass filter.
        /// </summary>
        internal static int GetEEGHighPassFilterInputIndex(double FilterFrequency)
        {
            // Unmatched frequencies fall back to index 0, the same as 0.3 Hz, and zero maps to 3.
            int index = 0;
            if (FilterFrequency == 0.3)
            {
                index = 0;
            }
            else if (FilterFrequency == 0.5)
            {
                index = 1;
            }
            else if (FilterFrequency == 1d)
            {
                index = 2;
            }
            else if (FilterFrequency == 0d)
            {
                index = 3;
            }

            return index;
        }

        /// <summary>
        /// Gets the input index of the low pass filter.
        /// </summary>
        internal static int GetEEGLowPassFilterInputIndex(double FilterFrequency)
        {
            // Only 35, 70 and 150 Hz are recognized; any other value, zero included, gives index
            // 0, the same as 35 Hz.
            int index = 0;
            if (FilterFrequency == 35d)
            {
                index = 0;
            }
            else if (FilterFrequency == 70d)
            {
                index = 1;
            }
            else if (FilterFrequency == 150d)
            {
                index = 2;
            }

            return index;
        }

        /// <summary>
        /// Gets the index of the rejector filter.
        /// </summary>
        internal static short GetRejectorFilterEEGIndex(SoftFilter EEG9Rejector)
        {
            // Indices 1 to 3 are 50 Hz and 4 to 6 are 60 Hz, each with a delta of 5, 10 or 15; any
            // other pair gives 0.
            short index = 0;
            if (EEG9Rejector.Freq == 50d && EEG9Rejector.Delta == 5d)
            {
                index = 1;
            }
            else if (EEG9Rejector.Freq == 50d && EEG9Rejector.Delta == 10d)
            {
                index = 2;
            }
            else if (EEG9Rejector.Freq == 50d && EEG9Rejector.Delta == 15d)
            {
                index = 3;
            }
            else if (EEG9Rejector.Freq == 60d && EEG9Rejector.Delta == 5d)
            {
                index = 4;
            }
            else if (EEG9Rejector.Freq == 60d && EEG9Rejector.Delta == 10d)
            {
                index = 5;
            }
            else if (EEG9Rejector.Freq == 60d && EEG9Rejector.Delta == 15d)
            {
                index = 6;
            }

            // Any bit set in the second byte of Flags moves the index up by six. For example, Freq
            // 60 and Delta 10 with flag value 0x0100 give 5 + 6 = 11.
            if (((int)EEG9Rejector.Flags & 0xFF00) > 0)
            {
                index += 6;
            }

            return index;
        }

        #endregion

        #region Channel flags and colors

        /// <summary>
        /// Gets the flag of the input channel.
        /// </summary>
        internal static short GetInputChannelFlag(UID ChannelUID)
        {
            // Types without a flag, and service channels other than events, return -1, so callers
            // must treat a negative value as having no input flag.
            switch (UIDDefaultsEx.GetType(ChannelUID))
            {
                case UTID.Eeg:
                    // These EEG-typed electrodes are flagged as referents (2), the same as
                    // channels whose type is Referent.
                    if (ChannelUID == UID.EarA1 || ChannelUID == UID.EarA2 || ChannelUID == UID.Ref)
                    {
                        return 2;
                    }

                    return 0;
                case UTID.Poly:
                    return 1;
                case UTID.Referent:
                    return 2;
                case UTID.Service:
                    if (UIDDefaultsEx.IsEvent(ChannelUID))
                    {
                        return 4;
                    }

                    return -1;
                case UTID.Auxiliary:
                    return 5;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Snaps one color channel to 0, 128 or 255: below 64 goes to 0, 64 to 192 inclusive goes
        /// to 128, and above 192 goes to 255.
        /// </summary>
        private static byte AlignColor(byte c)
        {
            if (c < 64)
            {
                return 0;
            }

            if (c >= 64 && c <= 192)
            {
                return 128;
            }

            return 255;
        }

        /// <summary>
        /// Converts the color into the index of the standard palette.
        /// </summary>
        internal static byte ColorToIndex(uint color)
        {
            // Any color that is not fully opaque maps to index 0 without being matched against the
            // palette.
            if ((color & 0xFF000000u) != 0xFF000000u)
            {
                return 0;
            }

            uint red, green, blue;
            GraphicUtility.SplitColor(color, out red, out green, out blue);
            red = AlignColor((byte)red);
            green = AlignColor((byte)green);
            blue = AlignColor((byte)blue);
            // Repacks with blue in the high byte and red in the low byte, the layout of the
            // palette entries. For example, red 10, green 100 and blue 10 align to 0, 128 and 0,
            // giving 32768, which matches entry 2.
            uint aligned = blue << 16 | green << 8 | red;
            // An aligned color that matches no entry, such as red 200, green 30 and blue 100
            // giving 8388863, falls back to index 0.
            int index = 0;
            for (int i = 0; i < standardcolors.Length; i++)
            {
                if (aligned == standardcolors[i])
                {
                    index = i;
                    break;
                }
            }

            return (byte)index;
        }

        /// <summary>
        /// Converts the index of the standard palette into the color.
        /// </summary>
        internal static uint IndexToColor(int index)
        {
            // The result is always fully opaque; an out-of-range index gives opaque 0, which is
            // the same value as palette entry 0.
            if (index >= 0 && index < standardcolors.Length)
            {
                return standardcolors[index] | 0xFF000000u;
            }

            return 0xFF000000u;
        }

        #endregion

        #region Montage

        /// <summary>
        /// Checks whether the montage has a single referent and unique channels.
        /// </summary>
        internal static bool CheckLoretaMontage(AdvancedViewComposite view)
        {
            // Only distinct referents of type Referent are counted, so leads referred to a
            // non-referent channel are ignored here. For example, a montage with leads against A1
            // and against A2 has two distinct referents and fails, while one where every referent
            // lead uses AA passes.
            if (DistinctBy(view.Channels.OfType<ViewCompositeChannel>(), x => x.REF_UID)
                .Where(x => UIDDefaultsEx.GetType(x.REF_UID) == UTID.Referent)
                .Count() != 1)
            {
                return false;
            }

            // The second rule requires no channel identifier to appear twice, measured against the
            // total channel count.
            return DistinctBy(view.Channels, x => x.UID).Count() == view.Channels.Count;
        }

        /// <summary>
        /// Gets the average index of the channel.
        /// </summary>
        public static int GetAverageIndex(UID uid)
        {
            // For example, an identifier with value 147 gives position 19 and returns 23; a value
            // of 127 or 162 falls outside the table and gives -1.
            int index = (int)uid - 128;
            if (index >= 0 && index < UIDAVerageIndex.Length)
            {
                return UIDAVerageIndex[index];
            }

            return -1;
        }

        #endregion

        #region Extensions

        /// <summary>
        /// Keeps the first element of each key group in order of first appearance, because GroupBy
        /// keeps the source order of keys and of elements within each group.
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            return source.GroupBy(keySelector).Select(i => i.First());
        }

        /// <summary>
        /// The source is enumerated twice, once to count and once to skip, so it must yield the
        /// same sequence each time. If N is at least the count, every element is returned; N of
        /// zero or less returns nothing.
        /// </summary>
        public static IEnumerable<T> TakeLast<T>(this IEnumerable<T> source, int N)
        {
            return source.Skip(Math.Max(0, source.Count() - N));
        }

        #endregion
    }
}
