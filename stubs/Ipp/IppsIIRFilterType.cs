// Stand-in for Intel IPP: the kind of IIR filter its generator designs.
namespace Ralvidor.Ipp
{
    public enum IppsIIRFilterType
    {
        ippButterworth = 0,
    }
}
