/*
 * A uint flag set whose one defined flag, Mandatory, is 1.
 */
namespace Ralvidor.Processing
{
    public enum LigatureRuleFlags : uint
    {
        None,
        Mandatory = 1
    }
}
