using System;
using System.Collections.Generic;
using System.Reflection;

namespace Ralvidor.SharedTypes
{
    /// <summary>
    /// Helpers shared by the programs.
    /// </summary>
    public static class SharedData
    {
        /// <summary>
        /// Creates implementations of interfaces from assemblies named at run time: each interface
        /// is registered with the assembly and the full name of the class that implements it.
        /// </summary>
        public class PluginLoader
        {
            private class Registration
            {
                public AssemblyName AssemblyName;
                public string TypeName;
                public object[] Args;
            }

            private readonly Dictionary<Type, Registration> registrations = new Dictionary<Type, Registration>();

            /// <summary>
            /// args are the constructor arguments used when CreateObject is given none.
            /// </summary>
            public void RegisterType<T>(AssemblyName assemblyName, string typeName, object[] args)
            {
                registrations[typeof(T)] = new Registration() { AssemblyName = assemblyName, TypeName = typeName, Args = args };
            }

            /// <summary>
            /// Loads the registered assembly and creates the registered class; throws when T is not
            /// registered or the class cannot be made.
            /// </summary>
            public T CreateObject<T>(object[] args)
            {
                Registration registration;
                if (!registrations.TryGetValue(typeof(T), out registration))
                {
                    throw new InvalidOperationException(typeof(T).FullName + " is not registered.");
                }
                Assembly assembly = Assembly.Load(registration.AssemblyName);
                Type type = assembly.GetType(registration.TypeName, true);
                return (T)Activator.CreateInstance(type, args ?? registration.Args);
            }
        }
    }
}
