/*
 * Loads each of the three plug-in assemblies by name, creates its one exported IDynamicModule,
 * plugs it into a PluginRun host and queries a few verbs. It then reads the assembly's module and
 * association attributes and compares them across the plug-ins.
 */
using System;
using System.Linq;
using System.Reflection;
using Nostrum.XDynamicModule;
using Xunit;

namespace Program.Tests.Plugins
{
  [Collection("Registry")]
  public class PluginLoadingTests
  {
    // The records program (011 WindowsFormsModule, not built yet) creates every exported
    // IDynamicModule of a plugin.*.dll, plugs it, and registers one soft type per
    // ModuleAssociationAttribute of "ExaminationType" with the module's information. This walks
    // the three plug-ins the same way through the contracts.
    [Fact]
    public void EachPluginOffersAModuleAndTheSoftTypeTheHostRegisters()
    {
      // The order of these names fixes the order of the results compared below.
      var softTypes = new[] { "Plugin.Synapse.Win", "Plugin.WinEEG.Win", "Plugin.EEGStudio.Win" }.Select(name =>
      {
        Assembly assembly = Assembly.Load(name);
        // Single fails unless exactly one exported type implements IDynamicModule.
        Type type = assembly.GetExportedTypes().Single(t => t.GetInterfaces().Contains(typeof(IDynamicModule)));
        var module = (IDynamicModule)Activator.CreateInstance(type);
        using (var run = new PluginRun("unused.exe"))
        {
          try
          {
            Assert.True(module.Plug(run));
            Assert.IsAssignableFrom<ModuleInformation>(module.DoVerb(VerboseCommand.GeneratePlugInInfo));
            Assert.False((bool)module.DoVerb(VerboseCommand.IsDataSourceBusy, null));
            Assert.NotEmpty((System.Collections.Generic.IEnumerable<string>)module.DoVerb(VerboseCommand.EnumPluginInfo));
          }
          finally
          {
            PluginRun.Shutdown(module);
          }
        }
        Assert.NotEqual(Guid.Empty, assembly.GetCustomAttributes(typeof(DynamicModuleAttribute), true).OfType<DynamicModuleAttribute>().Single().OID);
        // Exactly one association per assembly must have the type ExaminationType, and that
        // association is what the lambda returns.
        return assembly.GetCustomAttributes(typeof(ModuleAssociationAttribute), true).OfType<ModuleAssociationAttribute>().Single(a => a.AssociationType == "ExaminationType");
      }).ToList();

      Assert.Equal(new[] { "EEG Synapse", "WinEEG", "EEG Studio" }, softTypes.Select(a => a.Association));
      Assert.Equal(new[] { ".mef", ".eeg", ".garlara" }, softTypes.Select(a => a.FileExtension));
      // Every plug-in's association needs its own OID.
      Assert.Equal(3, softTypes.Select(a => a.OID).Distinct().Count());
      // The third association, EEG Studio's, includes the Registration method flag.
      Assert.True(softTypes[2].ExaminationMethods.HasFlag(ExaminationMethodId.Registration));
    }
  }
}
