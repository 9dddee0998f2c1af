/*
 * Opens a Bluetooth LE device at a fixed address and lists its GATT services and characteristics
 * to debug output. It then looks up one service and one characteristic by UUID and writes the
 * client characteristic configuration descriptor, so that value changes reach
 * Characteristic_ValueChanged. Run repeats this forever: Launch takes LogFileSemaphore2 and starts
 * LaunchCore on a new thread, and LaunchCore releases the semaphore when it ends, so cycles follow
 * one another. The device and the chosen service stay in static fields until the next cycle
 * disposes them. Run_ follows a separate path through BLEDevice: it connects, reads twice,
 * subscribes and disconnects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using System.Diagnostics;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using System.Text;
using System.Threading;


namespace BTHLEFW
{
   /// <summary>
   /// Carries one characteristic value change to a CharacteristicValueChangedEventHandler; the
   /// constructor copies its four arguments into public fields.
   /// </summary>
   public class CharacteristicValueChangedEventArgs : EventArgs
   {
      public Guid UUID;
      public int Code;
      public byte[] Data; 
      public DateTimeOffset TimeStamp;

      public CharacteristicValueChangedEventArgs(Guid UUID, int Code, byte[] Data, DateTimeOffset TimeStamp)
      {
         this.UUID = UUID;
         this.Code = Code;
         this.Data = Data;
         this.TimeStamp = TimeStamp;
      }
      /// <summary>
      /// Formats only Code and TimeStamp, leaving out UUID and Data; for example, Code 3 gives
      /// "Code 3 Time " followed by the timestamp's default text.
      /// </summary>
      public override string ToString()
      {
         StringBuilder sb = new StringBuilder();
         sb.Append("Code " + Code.ToString());
         sb.Append(" Time " + TimeStamp.ToString());
         return sb.ToString();
      }
   }

   public static class BLEDEV
   {
      /// <summary>
      /// Both fields outlive a cycle of Run. LaunchCore disposes whatever they hold before it
      /// connects again, so a cycle holds at most one device and one kept service.
      /// </summary>
      static BluetoothLEDevice bluetoothLeDevice;
      static GattDeviceService openService;

      public static void Run()
      {
         // Never ends: each pass runs one connect-and-subscribe cycle and then waits five seconds.
         while (true)
         {
            System.Diagnostics.Debug.WriteLine("---------------------------------------------");
            Launch();
            Thread.Sleep(5000);
         }
      }

      public static void Run_()
      {
         // This is the same fixed address that LaunchCore uses.
         ulong BluetoothAddress = 0x086BD70B7B60;
         BLEDeviceDescription deviceDescription = new BLEDeviceDescription(BluetoothAddress);
         BLEDevice device = new BLEDevice(deviceDescription);
         // Combines every listed debug category into one flag value.
         device.DebugLevel = BLEDeviceDebugLevel.Module
            | BLEDeviceDebugLevel.Device
            | BLEDeviceDebugLevel.Services
            
            | BLEDeviceDebugLevel.Characteristics
            | BLEDeviceDebugLevel.Read
            | BLEDeviceDebugLevel.Write
            | BLEDeviceDebugLevel.Subscribe
            | BLEDeviceDebugLevel.Event
            | BLEDeviceDebugLevel.Timing
            | BLEDeviceDebugLevel.Error;

         // CharacteristicsChanged is passed as the handler for value-change events.
         device.Connect(new CharacteristicValueChangedEventHandler(CharacteristicsChanged), 5000, true);

         // Each TransmitOperation gets its index in ops as its ID, so the printed index and the
         // operation's ID agree.
         List<TransmitOperation> ops = new List<TransmitOperation>();
         OperationFlags flags = OperationFlags.InSeparateThread;
         // ShortCharID values are 16-bit short IDs, so the cast to ushort keeps them whole; for
         // example, DeviceInformationVersion 0x2a24 becomes 10788.
         ops.Add(new TransmitOperation(0)); device.Read((ushort)ShortCharID.DeviceInformationVersion, ops[0], flags);
         ops.Add(new TransmitOperation(1)); device.Read((ushort)ShortCharID.DeviceInformationSerialNumber, ops[1], flags);

         Console.WriteLine("****** RESULTS *******************");

         int ii = 0;
         foreach (TransmitOperation op in ops)
         {
            // The getters run left to right. GetByteResult and GetByteResultAsString see the raw
            // bytes, and only then does GetStringResult turn every zero byte in the buffer into a
            // space. Each getter calls WaitForComplete, so the first one waits for a read still in
            // progress.
            Console.WriteLine(ii.ToString() + " READ REASULT [" + ii.ToString() + "] " + op.GetByteResult().ToString() + " " + op.GetByteResultAsString() + " " + op.GetStringResult());
            ii++;
         }


         device.Subscribe("Elratro PPG", 557, OperationFlags.InSeparateThread);

         // Leaves two seconds for subscribed values to arrive before disconnecting.
         Thread.Sleep(2000);

         device.Disconnect(true, OperationFlags.ThreadJoin | OperationFlags.InSeparateThread);
      }

      /// <summary>
      /// Logs the UUID and Code of each change; the data bytes are not printed.
      /// </summary>
      public static void CharacteristicsChanged(Object sender, CharacteristicValueChangedEventArgs Args)
      {
         byte[] buf = Args.Data;

         Debug.WriteLine("!!!!!! received invoked value for " + Args.UUID.ToString() + " CODE= " + Args.Code.ToString());
      }


      static private void Characteristic2_ValueChanged(GattCharacteristic sender, GattValueChangedEventArgs args)
      {
      }

      /// <summary>
      /// Runs LaunchCore on a new thread and joins it. LaunchCore is async void, so Join returns at
      /// its first await; the next cycle waits on LogFileSemaphore2, which LaunchCore releases when
      /// it finishes.
      /// </summary>
      static void Launch()
      {
         // The thread is created before the semaphore is taken but started only after it, so
         // LaunchCore never begins while an earlier LaunchCore still holds the semaphore.
         Thread thread = new Thread(() => { LaunchCore(); });
         LogFileSemaphore2.Wait();
         thread.Start();
         thread.Join();
      }

      /// <summary>
      /// If FromBluetoothAddressAsync throws, the exception is logged and the cycle ends.
      /// </summary>
      private static async void LaunchCore()
      {
         // The outer finally releases LogFileSemaphore2 on every exit, so Launch's next Wait can
         // go on. This includes the early returns after a failed connect, a missing service or a
         // missing characteristic.
         try
         {
         try
         {
            ulong BluetoothAddress = 0x086BD70B7B60;

            Debug.WriteLine("Reconnect");

            // Disposes the previous cycle's service and device before asking for a new device
            // object. openService is set to null at once, so a failure below leaves no reference
            // to a disposed service.
            if (openService != null) openService.Dispose();
            openService = null;
            if (bluetoothLeDevice != null) bluetoothLeDevice.Dispose();
            bluetoothLeDevice = await BluetoothLEDevice.FromBluetoothAddressAsync(BluetoothAddress);

         }
         catch (Exception e)
         {
            System.Diagnostics.Debug.WriteLine(e);
            return;
         }

         // Success only means the call returned. FromBluetoothAddressAsync gives null when no
         // device matches the address, and a null device skips the whole block below.
         Debug.WriteLine("Success");

         // Note: BluetoothLEDevice.GattServices property will return an empty list for unpaired devices. For all uses we recommend using the GetGattServicesAsync method.
         // BT_Code: GetGattServicesAsync returns a list of all the supported services of the device (even if it's not paired to the system).
         // If the services supported by the device are expected to change during BT usage, subscribe to the GattServicesChanged event.

         if (bluetoothLeDevice != null)
         {
            System.Diagnostics.Debug.WriteLine("CONN STATUS " + bluetoothLeDevice.ConnectionStatus);

            // The call is not awaited; Status is polled until the operation finishes, and services
            // are listed only if it completed.
            var result = bluetoothLeDevice.GetGattServicesAsync();
            while (result.Status == AsyncStatus.Started) Thread.Sleep(100);

            System.Diagnostics.Debug.WriteLine("GEt GATT SERVICVES STATUS " + result.Status);

            if (result.Status == AsyncStatus.Completed)
            {
               var services = result.GetResults();

               // Lists every service with its sharing mode and session state. Each one is disposed
               // once its characteristics are listed, because only the service found later by UUID
               // is kept.
               foreach (var service in services.Services)
               {
                  System.Diagnostics.Debug.WriteLine(service.Uuid.ToString() +"   "+service.SharingMode+ "  Status: "+ service.Session.SessionStatus.ToString() +"  Maintain: " +service.Session.MaintainConnection+ "  CanMaintain: "+ service.Session.CanMaintainConnection);

                  // A failure while listing one service's characteristics is logged, and the loop
                  // moves on to the next service.
                  try
                  {
                     // Same non-awaited pattern: Status is polled, and characteristics are listed
                     // only if the operation completed.
                     var chars = service.GetCharacteristicsAsync();
                     while (chars.Status == AsyncStatus.Started) Thread.Sleep(100);
                     System.Diagnostics.Debug.WriteLine(" chars requies result " + chars.Status.ToString());


                     if (chars.Status == AsyncStatus.Completed)
                     {
                        var retchars = chars.GetResults();
                        foreach (var ch in retchars.Characteristics)
                        {
                           System.Diagnostics.Debug.WriteLine("  " + ch.Uuid.ToString() + " " + ch.UserDescription + " " + ch.ProtectionLevel.ToString() );                          
                        }

                     }

                  }
                  catch (Exception e)
                  {
                     System.Diagnostics.Debug.Write(e);
                  }

                  service.Dispose();
               }
            }

            // Obtain service      

            System.Diagnostics.Debug.WriteLine("");
            System.Diagnostics.Debug.WriteLine("Getting SERVICE Direct");
            System.Diagnostics.Debug.WriteLine("");

            GattDeviceService service1 = null;

            // Uncached makes the lookup query the device rather than the system cache. The
            // returned operation is polled like the ones above.
            IAsyncOperation<GattDeviceServicesResult> result2 = bluetoothLeDevice.GetGattServicesForUuidAsync(_guidService, BluetoothCacheMode.Uncached); //"read" service

            System.Diagnostics.Debug.WriteLine("Getting SERVICE Direct. Status " + result2.Status);

            while (result2.Status == AsyncStatus.Started)
            {
               System.Diagnostics.Debug.WriteLine("Getting SERVICE Direct. waiting");
               System.Threading.Thread.Sleep(100);
            }


            if (result2.Status == AsyncStatus.Completed || result2.Status == AsyncStatus.Started)
            {
               var services1 = result2.GetResults();
               if (services1.Services.Count > 0)
               {
                  // Only the first returned service is kept; the loop breaks at once.
                  foreach (var service in services1.Services)
                  {
                     System.Diagnostics.Debug.WriteLine("SERV " + service.Uuid.ToString() + " " + service.Session.SessionStatus);

                     service1 = service;
                     break;
                  }
                  // Services after the first are disposed, and the kept one goes to openService so
                  // that the next cycle disposes it.
                  foreach (var other in services1.Services) if (other != service1) other.Dispose();
                  openService = service1;
               }
               else System.Diagnostics.Debug.WriteLine("No SERVices ");

            }
            if (service1 == null)
            {
               // MessageBox.Show blocks until the box is closed, and the semaphore stays held
               // until then, so the next cycle waits in Launch meanwhile.
               MessageBox.Show("SERV IS NULL");
               return;
            }



            System.Diagnostics.Debug.WriteLine("OPENING");



            // The open operation is not awaited. Its ErrorCode is logged at once, and the code
            // goes on whatever it reports.
            var openres = service1.OpenAsync(GattSharingMode.SharedReadAndWrite);

            System.Diagnostics.Debug.WriteLine("open res "+openres.ErrorCode);

            System.Diagnostics.Debug.WriteLine("");
            System.Diagnostics.Debug.WriteLine("Getting CHARS Direct");
            System.Diagnostics.Debug.WriteLine("");

            GattCharacteristic ch1 = null;


            try
            {
               IAsyncOperation<GattCharacteristicsResult> chars66 = service1.GetCharacteristicsAsync();

               System.Diagnostics.Debug.WriteLine("Getting CHARS Direct. checking res.Status "+chars66.Status);

               // This loop polls every two seconds, slower than the earlier loops.
               while (chars66.Status == AsyncStatus.Started)
               {
                  System.Diagnostics.Debug.WriteLine("Getting CHARS Direct. waiting");
                  Thread.Sleep(2000);
               }

         
            if (chars66.Status == AsyncStatus.Completed || chars66.Status == AsyncStatus.Started)
            {
               var retchars = chars66.GetResults();
               System.Diagnostics.Debug.WriteLine("listing of " + retchars.Characteristics.Count);
               foreach (var ch in retchars.Characteristics)
               {
                  System.Diagnostics.Debug.WriteLine(ch.Uuid.ToString() );
                  // If several characteristics share this UUID, the last one listed is kept.
                  if (ch.Uuid == ppgchars)
                  {
                     ch1 = ch;
                  }

               }

               System.Diagnostics.Debug.WriteLine("listing out");

            }
            }
            catch (Exception e)
            {
               System.Diagnostics.Debug.WriteLine(e.ToString());
            }

            // No matching characteristic ends the cycle here.
            if (ch1 == null)
               return;

            GattCommunicationStatus status = GattCommunicationStatus.Unreachable;
            GattClientCharacteristicConfigurationDescriptorValue cccdValue = GattClientCharacteristicConfigurationDescriptorValue.None;
            // Indicate is preferred when both Indicate and Notify are offered. With neither, None
            // is written, which turns value updates off.
            if (ch1.CharacteristicProperties.HasFlag(GattCharacteristicProperties.Indicate))
            {
               cccdValue = GattClientCharacteristicConfigurationDescriptorValue.Indicate;
            }
            else if (ch1.CharacteristicProperties.HasFlag(GattCharacteristicProperties.Notify))
            {
               cccdValue = GattClientCharacteristicConfigurationDescriptorValue.Notify;
            }

            // BT_Code: Must write the CCCD in order for server to send indications.
            status = await ch1.WriteClientCharacteristicConfigurationDescriptorAsync(cccdValue);

            Debug.WriteLine("WriteClientCharacteristicConfigurationDescriptorAsync. Status " + status.ToString());

            // The handler is attached only after the descriptor write succeeds.
            if (status == GattCommunicationStatus.Success)
            {
               ch1.ValueChanged += Characteristic_ValueChanged;
               Debug.WriteLine("Subscribe complete!!!!!!!!!!!!!!!!");
               ch1.ProtectionLevel = GattProtectionLevel.Plain;

            }
         }
         }
         finally
         {
            LogFileSemaphore2.Release();
         }
      }

      /// <summary>
      /// Bluetooth SIG 16-bit characteristic IDs. The underlying type is UInt32, but every value
      /// fits in a ushort, which is how Run_ passes them.
      /// </summary>
      public enum ShortCharID : UInt32
      {
         // short value of well defined characteristic UUIDs
         Unknown = 0,
         GenericAccess1 = 0x2a00,
         GenericAccess2 = 0x2a01,
         GenericAttribute1 = 0x2a05,
         DeviceInformationSystemID = 0x2a23,
         DeviceInformationVersion = 0x2a24,
         DeviceInformationSerialNumber = 0x2a25,
         DeviceInformationFirmwareRevision = 0x2a26,
         DeviceInformationHardwareRevision = 0x2a27,
         DeviceInformationSoftwareRevision = 0x2a28,
         DeviceInformationManufacturer = 0x2a29,
         DeviceInformationSertification = 0x2a2a,
         PLX_Continuous_Oximetry = 0x2a5f,
         PLX_Continuous_Features = 0x2a60,
         Battery1 = 0x2a19,
         HeartRate1 = 0x2a37,
      }


      /// <summary>
      /// LaunchCore looks this service up directly and then searches its characteristics for
      /// ppgchars.
      /// </summary>
      static Guid _guidService = new Guid("{46a970e0-0d5f-11e2-8b5e-0002a5d5c51b}");  // Elratro service


      /// <summary>
      /// LaunchCore writes this characteristic's CCCD, and Characteristic_ValueChanged logs its
      /// changes.
      /// </summary>
      private static Guid ppgchars = new Guid("{ec0a883a-4d24-11e7-b114-b2f933d5fe66}");// PPG characteristic

      /// <summary>
      /// Each notification awaits LogFileSemaphore, so concurrent notifications write their log
      /// lines one at a time; the received value is not read.
      /// </summary>
      private static async void Characteristic_ValueChanged(GattCharacteristic sender, GattValueChangedEventArgs args)
      {

         await LogFileSemaphore.WaitAsync();
         try
         {
            System.Diagnostics.Debug.WriteLine("Value changed");
         }
         finally
         {
            LogFileSemaphore.Release();
         }
      }

      static SemaphoreSlim LogFileSemaphore = new SemaphoreSlim(1, 1);

      /// <summary>
      /// Starts at one, so the first Launch passes at once and each later Launch waits for the
      /// previous LaunchCore's release.
      /// </summary>
      static SemaphoreSlim LogFileSemaphore2 = new SemaphoreSlim(1, 1);

   }


}
