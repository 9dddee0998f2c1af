// The version WPF's PresentationFramework carries, which the programs' references name.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]
