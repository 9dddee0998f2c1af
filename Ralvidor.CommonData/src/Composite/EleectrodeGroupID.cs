namespace Ralvidor.CommonData.Composite
{
    /// <summary>
    /// Group IDs a lead or electrode carries besides the groups' own; 0 is no group.
    /// </summary>
    public static class EleectrodeGroupID
    {
        public const int None = 0;
    }
}
