/*
 * Names the stages of scanning protected features, numbered from 0.
 */
namespace Ralvidor.EEG9.Protection
{
    internal enum FeaturesScanSteps : int
    {
        WAIT_FOR_ACCESS,
        SEARCH_KEYS,
        CHECK_BY_KEY,
        CHECK_BY_ACTIVATION_CODE,
        UPDATE_STARTED,
        UPDATE_COMPLETED
    }
}
