using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using GuardantAccessService;
using Xunit;
using Service = GuardantAccessService.GuardantAccessService;

namespace Program.Tests.GuardantAccessService
{
  // Under Mono net.pipe clients fail, so the calls go to the service classes directly.
  public class GuardantAccessServiceTests
  {
    // The job: EEGStudio starts the service with its pipe base address and its own process id;
    // the service opens both hosts and ends when that parent ends.
    [Fact]
    public void OpensItsHostsAndEndsWhenItsParentEnds()
    {
      Process parent = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false });
      var psi = new ProcessStartInfo(typeof(GuardantAccessServiceHost).Assembly.Location,
        "net.pipe://localhost/EEG9Studio/GuardantAccessService/" + Guid.NewGuid() + " " + parent.Id)
        { UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true };
      if (Type.GetType("Mono.Runtime") != null)
      {
        psi.Arguments = "\"" + psi.FileName + "\" " + psi.Arguments;
        psi.FileName = "mono";
        // Now and then Mono's shutdown aborts on the WCF listener's threads; no gdb dump then, so that it ends at once.
        psi.EnvironmentVariables["MONO_DEBUG"] = "no-gdb-backtrace";
      }
      var output = new StringBuilder();
      ManualResetEvent ready = new ManualResetEvent(false), terminating = new ManualResetEvent(false);
      Process host = new Process { StartInfo = psi };
      host.OutputDataReceived += (s, e) =>
      {
        lock (output) output.AppendLine(e.Data);
        if (e.Data == "The services is ready.") ready.Set();
        if (e.Data == "Terminating.") terminating.Set();
      };
      host.Start();
      host.BeginOutputReadLine();
      try
      {
        Assert.True(ready.WaitOne(30000), output.ToString());
        Assert.False(host.HasExited);
        parent.Kill();
        Assert.True(terminating.WaitOne(30000), output.ToString());
        Assert.True(host.WaitForExit(30000), output.ToString());
      }
      finally
      {
        if (!parent.HasExited) parent.Kill();
        if (!host.HasExited) host.Kill();
      }
    }

    [Fact]
    public void TerminateLetsTheHostEnd()
    {
      var control = new HostControlService();
      ((IHostControl)control).Terminate();
      Assert.True(control.Terminate.WaitOne(0));
    }

    // The dongle stand-in never finds a key.
    [Fact]
    public void FindsNoKey()
    {
      Assert.Empty(((IGuardantAccess)new Service()).GetAvailableKeys());
    }

    [Fact]
    public void DecryptRefusesEmptyInputAndAnUnknownKey()
    {
      IGuardantAccess service = new Service();
      byte[] data = { 1, 2, 3, 4 }, iv = { 5, 6, 7, 8 }, result;
      Assert.False(service.Decrypt(1, 0, new byte[0], iv, out result));
      Assert.Empty(result);
      Assert.False(service.Decrypt(1, 0, data, null, out result));
      Assert.Empty(result);
      Assert.False(service.Decrypt(0x12345678, 0, data, iv, out result));
      Assert.Empty(result);
    }
  }
}
