/*
 * Two visit kinds; `Initial` has underlying value 0, `Secondary` 1.
 */
namespace TaldaNor.Module.DC
{
    public enum VisitType { Initial, Secondary }
}
