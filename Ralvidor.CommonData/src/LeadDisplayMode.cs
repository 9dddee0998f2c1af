/*
 * Names how a lead is displayed; Invisible, being zero, is the enum's default value.
 */
namespace Ralvidor.CommonData
{
    public enum LeadDisplayMode
    {
        Invisible = 0,
    }
}
