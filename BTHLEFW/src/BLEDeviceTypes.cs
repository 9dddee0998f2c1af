/*
 * Holds the data types and helpers that the Bluetooth LE code shares: bit tests for
 * OperationFlags, descriptions of a scanned device, a service and a characteristic, and
 * TransmitOperation for one operation's bytes and status. An operation's ErrorState moves from
 * AsyncOperationInProgress to OK or an error. The Get...Result methods wait on that state and then
 * return the bytes as a byte, formatted text or a string. Utilities turns SIG-defined UUIDs into
 * their 16-bit short form and name, copies a WinRT IBuffer into a byte array, and picks a CCCD
 * value from a characteristic's properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Text;
using System.Threading;

using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Storage.Streams;

namespace BTHLEFW
{

   public static class OperationFlagsExtentions
   {
      /// <summary>
      /// True when the InSeparateThread bit is set, whatever other bits are present.
      /// </summary>
      public static bool InSeparateThread(this OperationFlags flags)
      {
         return (flags & OperationFlags.InSeparateThread) != 0;
      }
      public static bool ThreadJoin(this OperationFlags flags)
      {
         return (flags & OperationFlags.ThreadJoin) != 0;
      }
   }


   /// <summary>
   /// All three properties have private setters and are set only in the constructor. If Name is
   /// null, ToString starts with a space.
   /// </summary>
   public class BLEDeviceDescription
   {
      public UInt64 Address { get; private set; }
      public string Name { get; private set; }
      public int SignalStrength { get; private set; }
      public BLEDeviceDescription(UInt64 address, string name = null, int signalStrength = 0)
      {
         this.Address = address;
         this.Name = name;
         this.SignalStrength = signalStrength;
      }

      public override string ToString()
      {
         return Name + " " + Address.ToString() + " " + SignalStrength.ToString();
      }
   }

   /// <summary>
   /// The UUID is passed in separately and is not read from Characteristic.
   /// </summary>
   public class CharsDescription
   {
      public string Name { get; private set; }
      public Guid UUID { get; private set; }
      public GattCharacteristic Characteristic { get; private set; }
      public CharsDescription(Guid UUID, string Name, GattCharacteristic Characteristic)
      {
         this.UUID = UUID;
         this.Name = Name;
         this.Characteristic = Characteristic;


      }
      public override string ToString()
      {
         return Name + " " + UUID.ToString();
      }

   }


   public class ServiceDescription
   {
      public string Name { get; private set; }
      public Guid UUID { get; private set; }

      public GattDeviceService Service { get; private set; }

      public List<CharsDescription> CharsList = null;




      /// <summary>
      /// UUID is read from Service, so Service must not be null here.
      /// </summary>
      public ServiceDescription(string Name, GattDeviceService Service)
      {
         this.Name = Name;
         this.UUID = Service.Uuid;
         this.Service = Service;
      }


      /// <summary>
      /// Disposes the service and sets it to null, so a second call does nothing; UUID keeps its
      /// value afterwards.
      /// </summary>
      public void DisposeService()
      {
         if (Service != null)
         {
            Debug.WriteLine("DISPOSE SERViCE  " + Name);
            Service.Dispose();
            Service = null;

         }


      }


      public override string ToString()
      {
         return Name + " " + UUID.ToString();
      }

   }



   public class TransmitOperation
   {
      /// <summary>
      /// Holds the operation's result bytes; GetStringResult changes them in place.
      /// </summary>
      public byte[] ByteBuffer;
      private const int TimeOut = 5000;
      public int ID = 0;  // indentifcator of operation, set by creator!!!

      public TransmitOperation()
      {

      }
      public TransmitOperation(int ID)
      {
         this.ID = ID;
      }
      /// <summary>
      /// Volatile so that WaitForComplete's polling thread sees changes made on another thread.
      /// </summary>
      public volatile BLEErrorState ErrorState = BLEErrorState.OK; // status of this operation

      public bool IsComplete
      {
         get
         {
            // True for every state except AsyncOperationInProgress, errors included; Success is
            // what tells OK apart.
            return                (ErrorState == BLEErrorState.OK) || (ErrorState != BLEErrorState.AsyncOperationInProgress);
         }

      }
      public bool Success
      {
         get
         {
            return (ErrorState == BLEErrorState.OK);

         }

      }


      public void SetInProgress()
      {
         ErrorState = BLEErrorState.AsyncOperationInProgress;

      }

      public void SetReady()
      {
         ErrorState = BLEErrorState.OK;

      }
      /// <summary>
      /// Waits only while in progress. A new thread polls every 5 ms and, after 5000 ms, sets
      /// WaitOperationTimeOut, and the caller blocks on Join meanwhile. It returns true in every
      /// case, so a time-out shows through ErrorState: GetStringResult then returns the ID followed
      /// by (#operation error#).
      /// </summary>
      public bool WaitForComplete()
      {
         if (ErrorState == BLEErrorState.AsyncOperationInProgress)
         {
            Thread thread = new Thread(() => {
               Stopwatch sw = new Stopwatch();

               sw.Restart();
               while (!IsComplete)
               {
                  if (sw.ElapsedMilliseconds > TimeOut)
                  {
                     ErrorState = BLEErrorState.WaitOperationTimeOut;
                     break;
                  }
                  System.Threading.Thread.Sleep(5);
               }

            }); thread.Start(); thread.Join();
         }


         return true;
      }

      public string GetStringResult()
      {

         if (WaitForComplete())
         {
            if (ByteBuffer != null)
            {

               if (ByteBuffer.Length > 0)
               {
                  if (this.ErrorState == BLEErrorState.OK)
                  {
                     // Zero bytes become spaces so that Trim removes zero padding; for example,
                     // bytes 31 2E 30 00 give "1.0".
                     for (int i = 0; i < ByteBuffer.Length; i++)
                     {
                        if (ByteBuffer[i] == 0x00) ByteBuffer[i] = 0x20;
                     }



                     string Value = System.Text.Encoding.UTF8.GetString(ByteBuffer, 0, ByteBuffer.Length);
                     Value = Value.Trim();

                     return Value;
                  }
                  else
                     return ID.ToString() + " (#operation error#)";
               }
               else
                  return ID.ToString() + " (#buffer empty#)";
            }
            else
               return ID.ToString() + " (#buffer null#)";
         }
         else

            return ID.ToString() + " (#time out#)";
      }

      public byte[] GetByteBufferResult()
      {

         if (WaitForComplete())
         {
            return ByteBuffer;
         }
         else
            return null;
      }

      /// <summary>
      /// Returns the first byte, or 0 for a null or empty buffer, so 0 can mean either a zero byte
      /// or no data.
      /// </summary>
      public byte GetByteResult()
      {
         if (WaitForComplete())
         {
            if (ByteBuffer != null && ByteBuffer.Length > 0)
               return ByteBuffer[0];
         }
         return 0;
      }

      /// <summary>
      /// Each byte is written in decimal, hex and as a char, with ", " after every entry including
      /// the last; for example, 65 gives 65 [0x41] 'A', . Null means there was no data.
      /// </summary>
      public string GetByteResultAsString()
      {
         if (WaitForComplete())
         {
            if (ByteBuffer != null && ByteBuffer.Length > 0)
            {
               StringBuilder sb = new StringBuilder();

               foreach (byte b in ByteBuffer)
               {
                  sb.AppendFormat("{0} [0x{1}] '{2}', ", b, b.ToString("X2"), (char)b);
               }
               return sb.ToString();

            }
         }
         return null;
      }
      public override string ToString()
      {
         return ID.ToString() + " " + ErrorState.ToString();
      }
   }

   public static class Utilities
   {
      public static string GetServiceName(GattDeviceService service)
      {
         // if an SIG defined UUID was discovered, use it
         //   otherwise return null;
         if (IsSigDefinedUuid(service.Uuid))
         {
            GattNativeServiceUuid_ nativeServiceUuid;
            if (Enum.TryParse<GattNativeServiceUuid_>(ConvertUuidToShortId(service.Uuid).ToString(), out nativeServiceUuid))
            {
               return nativeServiceUuid.ToString();
            }
         }
         return null;
      }

      /// <summary>
      /// The first UUID field is stored little-endian, so zeroing bytes 0 and 1 clears its low 16
      /// bits; the rest must then equal the Bluetooth base UUID. For example,
      /// 0000180d-0000-1000-8000-00805f9b34fb matches, but a UUID whose first field has nonzero
      /// upper 16 bits does not.
      /// </summary>
      private static bool IsSigDefinedUuid(Guid uuid)
      {
         Guid sigDefinedMask = new Guid("00000000-0000-1000-8000-00805F9B34FB");
         byte[] bytes = uuid.ToByteArray();
         bytes[0] = 0x00;
         bytes[1] = 0x00;
         Guid uuidMasked = new Guid(bytes);
         return (uuidMasked == sigDefinedMask);
      }

      /// <summary>
      /// Reads those same two bytes back as a little-endian ushort, so 0000180d-… gives 0x180d. It
      /// does not check whether the UUID is SIG-defined.
      /// </summary>
      public static ushort ConvertUuidToShortId(Guid uuid)
      {
         // Get the short Uuid
         byte[] uuidAsByteArray = uuid.ToByteArray();
         ushort retval = (ushort)((uuidAsByteArray[0] << 0) | (uuidAsByteArray[1] << 8));
         return retval;
      }

      /// <summary>
      /// Copies the whole buffer into a new array of its Length; the DataReader is disposed
      /// afterwards.
      /// </summary>
      public static byte[] ReadBufferToBytes(Windows.Storage.Streams.IBuffer buffer)
      {
         uint bufferLength = buffer.Length;
         byte[] newBytes = new byte[bufferLength];

         using (DataReader dataReader = Windows.Storage.Streams.DataReader.FromBuffer(buffer))
         {
            dataReader.ReadBytes(newBytes);
         }
         return newBytes;
      }

      
      /// <summary>
      /// Indicate wins over Notify; every other case, WriteWithoutResponse included, gives None.
      /// </summary>
      public static GattClientCharacteristicConfigurationDescriptorValue GetGattClientCharacteristicConfigurationDescriptorValue(GattCharacteristic characteristic)
      {
         GattClientCharacteristicConfigurationDescriptorValue cccdValue = GattClientCharacteristicConfigurationDescriptorValue.None;
         if (characteristic.CharacteristicProperties.HasFlag(GattCharacteristicProperties.Indicate))
         {
            cccdValue = GattClientCharacteristicConfigurationDescriptorValue.Indicate;
         }
         else if (characteristic.CharacteristicProperties.HasFlag(GattCharacteristicProperties.Notify))
         {
            cccdValue = GattClientCharacteristicConfigurationDescriptorValue.Notify;
         }
         else if (characteristic.CharacteristicProperties.HasFlag(GattCharacteristicProperties.WriteWithoutResponse))
         {
            cccdValue = GattClientCharacteristicConfigurationDescriptorValue.None;
         }

         return cccdValue;
      }


   }
}
