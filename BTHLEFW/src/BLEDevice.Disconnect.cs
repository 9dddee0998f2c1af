/*
 * Teardown runs either inline or on a new thread, which is joined only when ThreadJoin is set. It
 * releases subscriptions, services and the WinRT device in that order.
 */
using System.Diagnostics;
using System.Threading;

namespace BTHLEFW
{
    public partial class BLEDevice
    {
        //--------------------------------------------------
        /// <summary>
        /// Ends the connection: optionally every subscription first, then the service list and
        /// the device; the change handler is dropped and ErrorState becomes NotConnected.
        /// </summary>
        public void Disconnect(bool Unsubscribe, OperationFlags Flags)
        {
            if ((DebugLevel & BLEDeviceDebugLevel.Functions) > 0) Debug.WriteLine("BLEDevice.Disconnect()");
            if (Flags.InSeparateThread())
            {
                Thread thread = new Thread(() =>
                {
                    _disconnect(Unsubscribe);
                });
                thread.Start();
                if (Flags.ThreadJoin()) thread.Join();
            }
            else
            {
                _disconnect(Unsubscribe);
            }
        } //Disconnect()

        //--------------------------------------------------
        void _disconnect(bool Unsubscribe)
        {
            // None runs each unsubscribe on this thread, but each one is async, so its descriptor
            // write may still be pending when the services are disposed next.
            if (Unsubscribe) UnsubscribeAll(OperationFlags.None);
            DestroyServiceList();
            if (_bledevice != null)
            {
                _bledevice.ConnectionStatusChanged -= OnConnectionStatusChanged;
                _bledevice.Dispose();
                // With the field null, Online reports false.
                _bledevice = null;
            }
            // Nulling the event drops every handler that Connect added, including duplicates from
            // repeated connects.
            characteristicChanged = null;
            _errorState = BLEErrorState.NotConnected;
            if ((DebugLevel & BLEDeviceDebugLevel.DeviceOperationSuccess) > 0) Debug.WriteLine("BLEDevice.Disconnect() Success");
        }
    }
}
