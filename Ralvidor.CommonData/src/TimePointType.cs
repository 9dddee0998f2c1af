/*
 * The types a TimePoint can carry, fixed at zero to three.
 */
namespace Ralvidor.CommonData
{
    public enum TimePointType
    {
        EXCLUDE_FROM_SESSION = 0,
        ORIGIN = 1,
        Start = 2,
        None = 3,
    }
}
