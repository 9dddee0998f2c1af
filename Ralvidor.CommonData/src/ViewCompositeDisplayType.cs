/*
 * A view's composite display type, with the single value HDN (0).
 */
namespace Ralvidor.CommonData
{
    public enum ViewCompositeDisplayType
    {
        HDN = 0,
    }
}
