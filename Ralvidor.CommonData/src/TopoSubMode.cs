namespace Ralvidor.CommonData
{
    /// <summary>
    /// The name the correlation maps use for their layouts (GlobalSubViewMode).
    /// </summary>
    public static class TopoSubMode
    {
        public const GlobalSubViewMode SensorCount = GlobalSubViewMode.SensorCount;
    }
}
