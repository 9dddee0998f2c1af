namespace Ralvidor.CommonData
{
    /// <summary>
    /// Whether a formula rule rewards a rise or a fall of its band.
    /// </summary>
    public enum FormulaItemRole
    {
        RoleUp = 0,
        RoleDown = 1,
        Positive = 2,
        Negative = 3,
        Main = 4,
    }
}
