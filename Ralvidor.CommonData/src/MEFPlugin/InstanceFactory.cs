using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ralvidor.CommonData.MEFPlugin
{
    /// <summary>
    /// Makes plug-in objects: a contract type is registered with the class that a plug-in
    /// assembly file brings for it, and instances of that class are made on request.
    /// </summary>
    public static class InstanceFactory
    {
        private static readonly Dictionary<Type, Type> registered = new Dictionary<Type, Type>();

        /// <summary>
        /// Loads the assembly and registers its first public class implementing T. With CheckVersion
        /// the assembly must have been built against contracts of RequiredVersion (major.minor);
        /// with Replace a class registered before for T gives way, else it stays. False when the
        /// assembly holds no such class or fails the check.
        /// </summary>
        public static bool RegisterType<T>(string AssemblyFile, Version RequiredVersion, bool CheckVersion, bool Replace)
        {
            lock (registered)
            {
                if (!Replace && registered.ContainsKey(typeof(T))) return true;

                Assembly assembly = Assembly.LoadFrom(AssemblyFile);
                if (CheckVersion && RequiredVersion != null)
                {
                    string contracts = typeof(T).Assembly.GetName().Name;
                    AssemblyName reference = assembly.GetReferencedAssemblies().FirstOrDefault(a => a.Name == contracts);
                    if (reference != null && (reference.Version.Major != RequiredVersion.Major || reference.Version.Minor != RequiredVersion.Minor))
                        return false;
                }

                Type type = assembly.GetExportedTypes().FirstOrDefault(t => t.IsClass && !t.IsAbstract && typeof(T).IsAssignableFrom(t));
                if (type == null) return false;
                registered[typeof(T)] = type;
                return true;
            }
        }

        /// <summary>A new object of the class registered for T, made with the given constructor arguments; default(T) when none is registered.</summary>
        public static T CreateInstance<T>(object[] Args)
        {
            Type type;
            lock (registered)
            {
                if (!registered.TryGetValue(typeof(T), out type)) return default(T);
            }
            return (T)Activator.CreateInstance(type, Args);
        }
    }
}
