// Stand-in for Intel IPP: the speed/accuracy hint of its calls (the managed code has one way).
namespace Ralvidor.Ipp
{
    public enum IppHintAlgorithm
    {
        Default = 0,
        Fast = 1,
        Medium = Default,
        Accurate = 2,
    }
}
