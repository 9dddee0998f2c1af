/*
 * Names the two edges of an interval: Start (0) and Stop (1).
 */
namespace Ralvidor.CommonData
{
    public enum IntervalEdge
    {
        Start = 0,
        Stop = 1,
    }
}
