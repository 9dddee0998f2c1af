/*
 * Creates internal types by name, reads their fields and calls their methods through reflection,
 * passing on the real exception a call throws.
 */
using System;
using System.Reflection;
using Ralvidor.Converters.EDF;

namespace Program.Tests.Converters
{
  // The format readers are internal classes of Ralvidor.Converters; the tests reach them by name.
  static class Internals
  {
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static object New(string type, params object[] args)
    {
      try
      {
        // The type is looked up in the assembly that holds EDFplusHeader; an unknown name throws,
        // and non-public constructors can be reached.
        return Activator.CreateInstance(typeof(EDFplusHeader).Assembly.GetType(type, true), Any, null, args, null);
      }
      catch (TargetInvocationException e)
      {
        // The inner exception is rethrown so that Assert.Throws sees the exception the constructor
        // threw.
        throw e.InnerException;
      }
    }

    public static object Get(object o, string name)
    {
      // Only fields are searched; a name with no such field yields null and fails at GetValue.
      return o.GetType().GetField(name, Any).GetValue(o);
    }

    public static object Call(object o, string name, params object[] args)
    {
      try
      {
        return o.GetType().GetMethod(name, Any).Invoke(o, args);
      }
      catch (TargetInvocationException e)
      {
        throw e.InnerException;
      }
    }
  }
}
