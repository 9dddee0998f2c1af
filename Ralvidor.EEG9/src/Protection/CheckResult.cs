/*
 * Lists the possible outcomes of a protection check, with NONE as the default value 0.
 */
namespace Ralvidor.EEG9.Protection
{
    public enum CheckResult : int
    {
        NONE,
        IMPOSSIBLE,
        SUCCESS,
        DEADLINE_OVERRUN,
        SERVICE_ACCESS_ERROR,
        EXCEPTION_THROWED,
        WRONG_PARAM,
        WRONG_USER_ID,
        WRONG_SERVICE_ANSWER
    }
}
