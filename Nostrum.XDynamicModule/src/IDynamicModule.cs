using System;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// A plug-in loaded by the host: plugged with the host's exchange, asked through verbs and told
    /// to run commands on examinations.
    /// </summary>
    public interface IDynamicModule
    {
        bool Plug(IModuleExchange exchange);

        void Unplug();

        void Shutdown();

        object DoVerb(VerboseCommand command, params object[] arguments);

        void Execute(ExecuteCommand command, Guid examinationContext, string fileName, params object[] arguments);
    }
}
