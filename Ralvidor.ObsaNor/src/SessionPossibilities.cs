/*
 * Answers whether features and occurrence types may be shown, edited or detected in a session,
 * using three feature flag masks that default to InteractiveFeature.All. Type queries map a global
 * occurrence type to one feature flag through IsGlobalTypeConforms and then reject the MTR type
 * through IsOccurenceTypeDisplayable. Occurrence queries treat null as false and judge an
 * occurrence whose service mode is set by the MeasureLabels flag alone, ignoring its global type.
 * The masks are set only at construction.
 */
using Ralvidor.ObsaNor.Depository;
using System.Linq;

namespace Ralvidor.ObsaNor
{
    public class SessionPossibilities
    {
        /// <summary>
        /// With All in every mask, the parameterless constructor permits every feature and every
        /// occurrence type except MTR.
        /// </summary>
        InteractiveFeature VisuableFeatures = InteractiveFeature.All;
        InteractiveFeature EditableFeatures = InteractiveFeature.All;
        InteractiveFeature DetectableFeatures = InteractiveFeature.All;

        public SessionPossibilities()
        {
            

        }
        /// <summary>
        /// Parameters come in the order visible, detectable, editable, which differs from the field
        /// order, so callers must pass the masks in that sequence.
        /// </summary>
        public SessionPossibilities(InteractiveFeature VisuableFeatures, InteractiveFeature DetectableFeatures, InteractiveFeature EditableFeatures)
        { 
            this.VisuableFeatures = VisuableFeatures;
            this.DetectableFeatures = DetectableFeatures;
            this.EditableFeatures = EditableFeatures;
        }
         /// <summary>
         /// Only a mask exactly equal to All bypasses the checks; any other mask, even one with
         /// every named flag set, goes through the per-type tests, where a type with no matching
         /// case and without the hypnogram labels bit is rejected.
         /// </summary>
         bool IsGlobalTypeConforms(InteractiveFeature FeatureSet, CommonData.GlobalOccurrenceType OccType)
        {
            if
                (
                     FeatureSet == InteractiveFeature.All
                )
                return true;
            switch (OccType)
            {
                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_INFO:
                    {
                        if ((FeatureSet & InteractiveFeature.Info) != 0)
                            return true;
                        return false;
                    }
                // Labels, blinks and measure labels all depend on the Labels flag, not on
                // MeasureLabels, which only the service-mode branch of the occurrence queries
                // uses.
                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_LABELS:
                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_BLINKS:
                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_MEASURELABELS:
                    {
                        if ((FeatureSet & InteractiveFeature.Labels) != 0)
                            return true;
                        return false;
                    }

                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_ARTEFACTS:
                    {
                        if ((FeatureSet & InteractiveFeature.Artifacts) != 0)
                            return true;
                        return false;
                    }
                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_SPIKES:
                    {

                        if ((FeatureSet & InteractiveFeature.Spikes) != 0)
                            return true;
                        return false;
                    }
                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_PROBE:
                    {
                        if ((FeatureSet & InteractiveFeature.Probes) != 0)
                            return true;
                        return false;
                    }
                    
                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_MARKERS:
                    {
                        if ((FeatureSet & InteractiveFeature.Markers) != 0)
                            return true;
                        return false;
                    }
                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_FILTER_ZONE:
                    {
                        if ((FeatureSet & InteractiveFeature.FilterZone) != 0)
                            return true;
                        return false;
                    }

                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_EPOCH:
                    {
                        if ((FeatureSet & InteractiveFeature.Epoches) != 0)
                            return true;
                        return false;
                        
                    }

                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_ERRORS:
                    {
                        if ((FeatureSet & InteractiveFeature.Errors) != 0)
                            return true;
                        return false;
                        
                    }

                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_MEDIA:
                    {
                        if ((FeatureSet & InteractiveFeature.Media) != 0)
                            return true;
                        return false;
                        
                    }
                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_EVENT:
                    {
                        if ((FeatureSet & InteractiveFeature.ExtEvents) != 0)
                            return true;
                        return false;

                    }
                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_HRV_PEAKS:
                    {
                        if ((FeatureSet & InteractiveFeature.HRVPeaks) != 0)
                            return true;
                        return false;

                    }

                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_HYPNOGRAM_STAGES:
                    {
                        if ((FeatureSet & InteractiveFeature.SleepStages) != 0)
                            return true;
                        return false;

                    }

                case CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_TR_MARKER:
                    {
                        if ((FeatureSet & InteractiveFeature.AmpTracking) != 0)
                            return true;
                        return false;

                    }
            }
            // Reached only when no case matched; here the type is treated as a bit set, so any
            // unmatched value carrying the hypnogram labels bit follows the Labels flag.
            if ((OccType & CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_HYPNOGRAM_LABELS) != 0)
            {
                if ((FeatureSet & InteractiveFeature.Labels) != 0)
                    return true;
                return false;
            }
            return false;
        }
        /// <summary>
        /// True if any bit of Feature is enabled, so a combined argument passes when one of its
        /// flags is set, and an empty Feature always gives false.
        /// </summary>
        public bool IsFeatureVisible(InteractiveFeature Feature)
        {
            return ((VisuableFeatures & Feature) != 0);
        }

        public bool IsFeatureDetectable(InteractiveFeature Feature)
        {
            return ((DetectableFeatures & Feature) != 0);
        }

        public bool IsFeatureEditable(InteractiveFeature Feature)
        {
            return ((EditableFeatures & Feature) != 0);
        }


        /// <summary>
        /// Only the MTR type is refused; because the visible, editable and detectable checks also
        /// require this method, MTR is rejected even under an All mask.
        /// </summary>
        public bool IsOccurenceTypeDisplayable(CommonData.GlobalOccurrenceType OccType)
        {
            if (OccType == CommonData.GlobalOccurrenceType.OCCURRENCE_GLOBAL_TYPE_MTR)
                return false;
            return true;
        }
        public bool IsOccurenceTypeVisible(CommonData.GlobalOccurrenceType OccType)
        {
            return IsGlobalTypeConforms(VisuableFeatures, OccType) && IsOccurenceTypeDisplayable(OccType);
        }
        public bool IsOccurenceTypeEditable(CommonData.GlobalOccurrenceType OccType)
        {
            return IsGlobalTypeConforms(EditableFeatures, OccType) && IsOccurenceTypeDisplayable(OccType);
        }
        public bool IsOccurenceTypeDetectable(CommonData.GlobalOccurrenceType OccType)
        {
            return IsGlobalTypeConforms(DetectableFeatures, OccType) && IsOccurenceTypeDisplayable(OccType);
        }
        /// <summary>
        /// An occurrence with a service mode set skips both the type mapping and the MTR rejection.
        /// </summary>
        public bool IsOccurenceDetectable(Occurrence Occ)
        {
            if (Occ == null)
                return false;
            if (Occ.ServiceMode != CommonData.ServiceOccurrenceMode.SERVICE_OCCURRENCE_MODE_UNKNOWN)
            {
                return (DetectableFeatures & InteractiveFeature.MeasureLabels) != 0;
            }
            return IsOccurenceTypeDetectable(Occ.GlobalType);
        }
        /// <summary>
        /// Mirrors IsOccurenceDetectable but checks against the editable mask.
        /// </summary>
        public bool IsOccurenceEditable(Occurrence Occ)
        {
            if (Occ == null)
                return false;
            if (Occ.ServiceMode != CommonData.ServiceOccurrenceMode.SERVICE_OCCURRENCE_MODE_UNKNOWN)
            {
                return (EditableFeatures & InteractiveFeature.MeasureLabels) != 0;
            }
            return IsOccurenceTypeEditable(Occ.GlobalType);
        }
    }
}
