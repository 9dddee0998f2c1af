namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// Settings handed to IDynamicModuleManager.Startup; the host passes none.
    /// </summary>
    public class ModuleManagerConfigData
    {
    }
}
