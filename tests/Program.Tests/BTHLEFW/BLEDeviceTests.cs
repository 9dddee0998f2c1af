using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using BTHLEFW;
using Windows.Devices.Enumeration;
using Xunit;

namespace Program.Tests.BTHLEFW
{
  // The device is the stand-in oximeter of stubs/Windows.
  public class BLEDeviceTests
  {
    const OperationFlags Sync = OperationFlags.InSeparateThread | OperationFlags.ThreadJoin;
    static readonly Guid PPG = new Guid("ec0a883a-4d24-11e7-b114-b2f933d5fe66");

    static void WaitFor(Func<bool> condition)
    {
      var sw = Stopwatch.StartNew();
      // Returns without an error once 3000 ms have passed. Callers assert on the condition
      // afterwards.
      while (!condition() && sw.ElapsedMilliseconds < 3000)
        Thread.Sleep(10);
    }

    static BLEDeviceDescription Scan()
    {
      var discovery = new BLEDiscovery(BLEScanMode.DeviceWatcher);
      Assert.True(discovery.ScanStart());
      WaitFor(() => discovery.GetDetectedDevices().Count > 0);
      Assert.True(discovery.ScanStop());
      Assert.Equal(BLEErrorState.OK, discovery.ErrorState);
      return discovery.GetDetectedDevices().Single();
    }

    // The advertisement mode has no watcher: it scans nothing.
    [Fact]
    public void AdvertisementModeDoesNotScan()
    {
      var discovery = new BLEDiscovery(BLEScanMode.AdvertismentWatcher);
      Assert.False(discovery.ScanStart());
      Assert.False(discovery.ScanStop());
      discovery.ScanDispose();
      Assert.Equal(BLEErrorState.DiscoveryNoWatcher, discovery.ErrorState);
    }

    // Two devices of one name, or with none, are each listed; a device reported again is not.
    [Fact]
    public void ScanListsEachDeviceOnceByNameAndAddress()
    {
      var discovery = new BLEDiscovery(BLEScanMode.DeviceWatcher);
      Assert.True(discovery.ScanStart());
      WaitFor(() => discovery.GetDetectedDevices().Count > 0);
      // This reaches a private field named watcher and its private DeviceWatcher_Added method by
      // name. Renaming either one breaks this test at run time.
      object watcher = typeof(BLEDiscovery).GetField("watcher", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(discovery);
      MethodInfo added = watcher.GetType().GetMethod("DeviceWatcher_Added", BindingFlags.NonPublic | BindingFlags.Instance);
      // DeviceInformation must have exactly one non-public instance constructor. Below, it is
      // invoked with the address, the name and a property bag holding the address.
      ConstructorInfo info = typeof(DeviceInformation).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance).Single();
      // Reports the oximeter's name again at a new address ending in 61, two nameless devices at
      // 01 and 02, and 02 a second time, each with a null sender.
      foreach (var device in new[] { Tuple.Create("Elratro Oximeter", "08:6b:d7:0b:7b:61"), Tuple.Create("", "00:00:00:00:00:01"), Tuple.Create("", "00:00:00:00:00:02"), Tuple.Create("", "00:00:00:00:00:02") })
        added.Invoke(watcher, new object[] { null, info.Invoke(new object[] { device.Item2, device.Item1, new Dictionary<string, object> { { "System.Devices.Aep.DeviceAddress", device.Item2 } } }) });
      Assert.True(discovery.ScanStop());
      // The list keeps the order in which devices were found: first the scanned oximeter, then
      // 0x086BD70B7B61 parsed from the text address, then 1 and 2. The repeated 02 adds nothing.
      Assert.Equal(new ulong[] { 0x086BD70B7B60, 0x086BD70B7B61, 1, 2 }, discovery.GetDetectedDevices().Select(d => d.Address));
    }

    [Fact]
    public void ScansConnectsReadsWritesAndSubscribes()
    {
      BLEDeviceDescription found = Scan();
      Assert.Equal("Elratro Oximeter", found.Name);
      Assert.Equal(0x086BD70B7B60UL, found.Address);
      Assert.Equal(-58, found.SignalStrength);

      var device = new BLEDevice(found);
      var changes = new List<CharacteristicValueChangedEventArgs>();
      // Changes may arrive while the test reads the list, so the list is locked in the handler and
      // at every read.
      Assert.True(device.Connect((s, e) => { lock (changes) changes.Add(e); }));
      Assert.True(device.Online);

      // A read into an array has filled it when it returns, each time the value is polled.
      for (int i = 0; i < 20; i++)
      {
        var data = new byte[6];
        device.Read(new Guid("00002a25-0000-1000-8000-00805f9b34fb"), data, Sync);
        Assert.Equal("000001", System.Text.Encoding.ASCII.GetString(data));
      }
      var serial = new TransmitOperation(1);
      // The cast selects the short-id overload, which must reach the same characteristic as the
      // full GUID above.
      device.Read((ushort)0x2A25, serial, Sync);
      Assert.Equal("000001", serial.GetStringResult());

      var write = new TransmitOperation(2) { ByteBuffer = new byte[] { 5 } };
      device.Write("Elratro Control", write, Sync | OperationFlags.WriteWithResponse | OperationFlags.WriteWithResult);
      Assert.True(write.WaitForComplete() && write.Success);
      var control = new TransmitOperation(3);
      device.Read("Elratro Control", control, Sync);
      // Reading the control characteristic back gives the byte just written.
      Assert.Equal(5, control.GetByteResult());

      // The PPG characteristic can be read and subscribed, not written.
      var refused = new TransmitOperation(4) { ByteBuffer = new byte[] { 1 } };
      device.Write(PPG, refused, Sync | OperationFlags.WriteWithResponse | OperationFlags.WriteWithResult);
      refused.WaitForComplete();
      Assert.Equal(BLEErrorState.WriteProtocolError, refused.ErrorState);

      device.Subscribe("Elratro PPG", 557, Sync);
      WaitFor(() => { lock (changes) return changes.Count >= 2; });
      lock (changes)
      {
        Assert.True(changes.Count >= 2);
        // Every notification carries the code passed to Subscribe, 557.
        Assert.All(changes, c => Assert.Equal(557, c.Code));
        Assert.Equal(PPG, changes[0].UUID);
        Assert.Equal(8, changes[0].Data.Length);
      }
      device.Unsubscribe(PPG, Sync);
      // The first 200 ms lets notifications already in flight arrive. After that, the count must
      // stay the same through a further 200 ms.
      Thread.Sleep(200);
      int count;
      lock (changes) count = changes.Count;
      Thread.Sleep(200);
      lock (changes) Assert.Equal(count, changes.Count);

      device.Disconnect(true, Sync);
      Assert.False(device.Online);
      // After a disconnect, ErrorState reads NotConnected.
      Assert.Equal(BLEErrorState.NotConnected, device.ErrorState);
    }

    // BLEDEV's harness disconnects while its unsubscribes are still on their way.
    [Fact]
    public void ASubscriptionAfterAnotherConnectionsDisconnectIsNotified()
    {
      // Three runs give the overlap between Run_'s disconnect and this subscription more chances
      // to occur. On failure, the message names the run and its count.
      for (int run = 0; run < 3; run++)
      {
        BLEDEV.Run_();
        // The description is built from the address alone, with no scan.
        var device = new BLEDevice(new BLEDeviceDescription(0x086BD70B7B60));
        int changes = 0;
        // The handler increments the counter while WaitFor reads it, so the increment is
        // interlocked.
        Assert.True(device.Connect((s, e) => Interlocked.Increment(ref changes)));
        device.Subscribe(PPG, 557, Sync);
        WaitFor(() => changes >= 2);
        device.Disconnect(true, Sync);
        Assert.True(changes >= 2, "run " + run + ": " + changes + " notifications");
      }
    }

    [Fact]
    public void ConnectFailsForADeviceOutOfRange()
    {
      var device = new BLEDevice(new BLEDeviceDescription(0x112233445566));
      Assert.False(device.Connect(null, 1000));
      Assert.Equal(BLEErrorState.ConnectDeviceCreateFail, device.ErrorState);
      // A BLEDevice made without a description cannot connect either.
      Assert.False(new BLEDevice().Connect(null));
    }
  }
}
