// Stand-in for Intel IPP: the status codes its calls return.
namespace Ralvidor.Ipp
{
    public enum IppStatus
    {
        ippStsNoErr = 0,
        NoError = ippStsNoErr,
        ippStsBadArgErr = -5,
        ippStsSizeErr = -6,
        ippStsNullPtrErr = -8,
        ippStsFftOrderErr = -15,
        ippStsContextMatchErr = -17,
    }
}
