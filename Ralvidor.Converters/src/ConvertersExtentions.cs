/*
 * Turns device bit arrays into a referent operation mode and into lists of electrode UIDs, and
 * tests flag masks on the channel processing mode. The decoders read UIDs using the resource's
 * version and resolve electrodes through the profile's electrode list, passing null when there is
 * no profile. Neither decoder keeps any state between calls.
 */
namespace Ralvidor.Converters
{
    using CommonData;
    using Essentials;
    using Hardware;
    using ObsaNor;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class ReferentProcessingModeExtentions
    {
        /// <summary>
        /// True when any bit of the mask is set, not only when all of them are.
        /// </summary>
        public static bool BuildAAMode(this ReferentChannelProcessingMode mode)
        {
            return (mode & ReferentChannelProcessingMode.BuildAA_Mask) != 0;
        }

        public static bool BuildAAFromA1A2Mode(this ReferentChannelProcessingMode mode)
        {
            return (mode & ReferentChannelProcessingMode.BuildAAFromA1A2_Mask) != 0;
        }
    }

    public static class ElectrodeUtilities
    {
        public static ReferentOperationMode DecodeReferentOperationMode(Essentials.Smart.ReferentBitArray refBitArray, Resource_MultiChannel resource, int DeviceIndex, CommutationProfile profile)
        {
            List<UID> uids = null;
            return DecodeReferentOperationMode(refBitArray, resource, DeviceIndex, profile, out uids);
        }

        /// <summary>
        /// Holter resources map the array's UIDs to a mode directly. Other resources rebuild a bit
        /// array from each supported mode's physical UIDs and take the first one equal to the
        /// input. On null input, or when no mode matches, the result is NoReferentOperation with an
        /// empty UIDList.
        /// </summary>
        public static ReferentOperationMode DecodeReferentOperationMode(Essentials.Smart.ReferentBitArray refBitArray, Resource_MultiChannel resource, int DeviceIndex, CommutationProfile profile, out List<UID> UIDList)
        {
            UIDList = new List<UID>();

            // This default is returned whenever no later step assigns a mode.
            ReferentOperationMode mode = unchecked((ReferentOperationMode)ClinicalOModes.NoReferentOperation);

            if (refBitArray == null) return mode;

            bool validateSignals = true;
            bool isHolter = false;

            List<ReferentOperationMode> referentOperationModes = resource.GetSupportedReferentOperationModeListEx(validateSignals, out isHolter);

            if (isHolter)
            {
                List<UID> inputReferentUIDs = refBitArray.GetUIDS(resource.Version);

                mode = ReferentForge.GetReferentOperationModeForUIDList(inputReferentUIDs, referentOperationModes, DeviceIndex, profile == null ? null : profile.Electrodes);

                UIDList = inputReferentUIDs;
            }
            else
            {
                if (referentOperationModes != null)
                {
                    foreach (var rm in referentOperationModes)
                    {
                        List<UID> uids = ReferentForge.GetPhysicalUIDListForReferentOperationMode(rm, profile == null ? null : profile.Electrodes, 0);
                        Essentials.Smart.ReferentBitArray referentBitArray = null;

                        if (uids != null)
                        {
                            referentBitArray = new Essentials.Smart.ReferentBitArray(uids.ToArray(), resource.Version);

                            // The break makes the first matching mode in the supported list win,
                            // so list order decides between modes that match.
                            if (referentBitArray.Valid && refBitArray.TheSameAs(referentBitArray))
                            {
                                mode = rm;
                                UIDList = uids;
                                break;

                            }
                        }
                    }
                }
            }

            return mode;
        }

        /// <summary>
        /// Returns null for null input and an empty list when nothing qualifies. Invert is called
        /// on the caller's own instance before any UIDs are read from it.
        /// </summary>
        public static List<UID> DecodeElectrodeShorts(Essentials.Smart.ShortsBitArray sBitArray, Resource_MultiChannel resource, int DeviceIndex, CommutationProfile profile)
        {
            if (sBitArray == null) return null;

            sBitArray.Invert();

            List<UID> electrodePhysicals = sBitArray.GetUIDS(resource.Version);
            List<UID> electrodeLogicals = new List<UID>();

            if (electrodePhysicals != null)
            {
                foreach (var phisicalUID in electrodePhysicals)
                {
                    Electrode el = Electrode.GetElectrodeInstanceForPhysical(profile == null ? null : profile.Electrodes, phisicalUID, DeviceIndex, false);

                    // Only enabled electrodes whose physical UID is not 999 contribute their
                    // logical UID.
                    if (el != null && (int)el.PhysicalUID != 999 && el.State == ElectrodeState.ENABLED)
                    {
                        if (electrodeLogicals == null) electrodeLogicals = new List<UID>();

                        electrodeLogicals.Add(el.LogicalUID);
                    }
                }
            }

            return electrodeLogicals;
        }
    }
}
