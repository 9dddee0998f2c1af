/*
 * Collects cleanup handlers in one shared stack and runs them all when the current application
 * domain unloads or the process exits. AddHandler and the unload callback take the same lock, so
 * registering and running handlers never overlap. Handlers run in reverse order of registration,
 * because a Stack enumerates from its top.
 */
namespace CrtImplementationDetails
{
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Security;

internal class ModuleUninitializer : Stack
{
  [SecurityCritical, PrePrepareMethod]
  private void SingletonDomainUnload(object source, EventArgs arguments)
  {
    lock (@lock)
    {
      foreach (EventHandler handler in this)
      {
        handler.Invoke(source, arguments);
      }
    }
  }

  [SecuritySafeCritical]
  internal void AddHandler(EventHandler handler)
  {
    lock (@lock)
    {
      // Prepares the delegate ahead of time so it can be called from the unload path.
      RuntimeHelpers.PrepareDelegate(handler);
      base.Push(handler);
    }
  }

  [SecurityCritical]
  static ModuleUninitializer()
  {
    @lock = new object();
    _ModuleUninitializer = new ModuleUninitializer();
  }

  [SecuritySafeCritical]
  private ModuleUninitializer()
  {
    EventHandler handler = new EventHandler(SingletonDomainUnload);
    AppDomain.CurrentDomain.DomainUnload += handler;
    AppDomain.CurrentDomain.ProcessExit += handler;
  }

  private static object @lock;
  internal static ModuleUninitializer _ModuleUninitializer;
}
}
