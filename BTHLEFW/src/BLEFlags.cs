using System;
using System.Linq;


namespace BTHLEFW
{
    /// <summary>
    /// Handler signature for characteristic value changes. The enums below are bit flags:
    /// OperationFlags combine with |, so InSeparateThread | ThreadJoin = 3. Verbose is 0x000F, so
    /// Success (0x0010) must be added separately.
    /// </summary>
    public delegate void CharacteristicValueChangedEventHandler(object sender, CharacteristicValueChangedEventArgs e);

    /// <summary>
    /// Flags for operation that can be called. Not all of them are active for all operations.
    /// </summary>
    public enum OperationFlags
    {
        // No flags are enabled
        None = 0,
        //Operation will be run in separate thread (recommended)
        InSeparateThread = 1,
        // Operation will have a thread Join() command applied after operation
        ThreadJoin = 2,
        // Write command will have result enabled
        WriteResultEnabled = 4,
        // Write command will ask for response from device (not for all devices)
        WriteResponseEnabled = 8,
        WriteWithResult = WriteResultEnabled,
        WriteWithResponse = WriteResponseEnabled,
    };


    /// <summary>
    /// Flags for printing log while scanning very helpful
    /// </summary>
    public enum BLEDeviceDebugLevel
    {
        //Disable debug mode
        None = 0,
        // Print Functions Calls
        FunctionCalls = 0x0001,
        // Print Errors
        Errors = 0x0002,
        // Print Operation Change
        Stages = 0x0004,
        // Print all windows ble device events
        Event = 0x0008,
        // print SUCCESS and positive results
        Success = 0x0010,
        // print everything except success results
        Verbose = Event|Stages|Errors|FunctionCalls,
        Functions = FunctionCalls,
        Async = Stages,
        Error = Errors,
        DeviceOperationSuccess = Success,
        // Print the steps of one area of the device
        Module = 0x0020,
        Device = 0x0040,
        Services = 0x0080,
        Characteristics = 0x0100,
        Read = 0x0200,
        Write = 0x0400,
        Subscribe = 0x0800,
        // Print operation times
        Timing = 0x1000,
    }
}
