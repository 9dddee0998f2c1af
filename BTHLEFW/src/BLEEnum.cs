using System;
using System.Linq;


namespace BTHLEFW
{
    /// <summary>
    /// Read = 0 is also the value of an unset AccessMode field; the rest count up to Unsubscribe =
    /// 3.
    /// </summary>
    public enum AccessMode
    {
        Read = 0,
        Write,
        Subscribe,
        Unsubscribe,
    }

    /// <summary>
    /// None = 0 is the value of an unset field, so an unset mode reads as None.
    /// </summary>
    public enum BLEScanMode
    {
        None = 0,
        DeviceWatcher = 1,
        AdvertismentWatcher = 2
    };

    // Error Code enumeration

    public enum BLEErrorState : uint
    {
        // no error
        OK = 0,
        // device is not connected (connect operation needed or not yet started)
        NotConnected = 1,
        // Asynchronous task in progress
        AsyncOperationInProgress = 2,
        // Wait operation has timeout, no answer was received
        WaitOperationTimeOut = 3,

        //Discovery failed
        DiscoveryGeneralFail = 0x10, // = 16
        //Discovery failed, because no radio found
        DiscoveryNoRadio = 0x20,     // = 32
        // discovery fail, because resource is in use
        DiscoveryResourceInUse = 0x30, //  = 48
        //Discovery Failed, device not connected
        DiscoveryDeviceNotConnected = 0x40,  // =  64
        //Discovery failed because it's disabled by group policy
        DiscoveryDisabledByPolicy = 0x50,  // = 80
        //Discovery failed, not supported
        DiscoveryNotSupported = 0x60,  // = 96
        //Discovery no Device found
        DiscoveryNothingFound = 0x70, // = 112
        // Discovery INPROGRESS
        DiscoveryInProgress = 0x80,
        // NoWatcher
        DiscoveryNoWatcher =0x90,

        // Connect INPROGRESS
        ConnectInProgress = 0x100,
        //Connect failed, because device creation fail
        ConnectDeviceCreateFail = 0x200, // = 512
        //Connect failed, because there is no device description with this name
        ConnectDescriptionFail = 0x300, // = 768
        // Sonnect. Exception
        ConnectException = 0x400,
        // Connect failled, because unknown
        ConnectUnknownFail = 0x500,






        //Services retrieve any result
        ServicesNoResults = 0x10000, //  65536
        //Services retrieve timeout
        ServicesRetrieveTimeout = 0x20000,   // = 131072
        //No services returned from device
        ServicesNull = 0x30000, // = 196608
        //Services none
        ServicesNone = 0x40000, // = 262144
        //Services retrieve some protocol error
        ServicesProtocolFail = 0x50000, // = 327680
        //Services retrieve access denied
        ServicesAccessDenied = 0x60000, //= 393216
        //Device unreachable retrieving servoces
        ServicesUnreachable = 0x70000,  // = 458752
        //Operation was cancelled
        ServicesOperationCancelled = 0x80000, // = 524288
        // Services retrieve operation error
        ServicesOperationError = 0x90000, // = 589824
        /// <summary>
        /// Error codes are single values, not bit flags. Each operation owns its own range:
        /// discovery 0x10–0x90, connect 0x100–0x500, services 0x10000–0xA0000, chars
        /// 0x100000–0x900000, read 0x1000000–0x9000000, write 0x11000000–0x19000000. Combining
        /// codes with | gives a different code: DiscoveryGeneralFail (0x10) | DiscoveryNoRadio
        /// (0x20) = 0x30, which is DiscoveryResourceInUse. Unknown (0xFFFFFFFF) is the largest
        /// uint, and ScanStart sets it before a scan begins.
        /// </summary>
        ServicesDeviceDisappear = 0xA0000, // = 655360







       //Retrieve chars no results
       CharsNoResults  = 0x100000, //1048576
       // Retrieve chars timeout
       CharsRetrieveTimeout = 0x200000, // = 2097152
       //Retrieve chars null operation
       CharsNull = 0x300000, // = 3145728
       //Retrieve chars none
       CharsNone = 0x400000, //= 4194304
       //Retrieve chars protocol fail
       CharsProtocolFail = 0x500000, // = 5242880
       //Retrieve chars denied
       CharsAccessDenied = 0x600000, // = 6291456
       //Retrieve chars unreachable
       CharsUnreachable = 0x700000,  // = 7340032
       // Retrieve chars cancelled
       CharsOperationCancelled = 0x800000, // = 8388608
       //Retrieve chars operation error
       CharsOperationError = 0x900000, // = 9437184







        //READ operation null
        ReadOperationNull = 0x1000000, // =   16777216
        //READ CHARS NULL
        ReadCharsNull = 0x2000000, // = 33554432
        //READ RESULT NULL
        ReadResultNull = 0x3000000, // = 50331648
        //READ VALUE NULL
        ReadValueNull = 0x4000000, // = 67108864
        //READ BUFFER NULL
        ReadBufferNull = 0x5000000,  // = 83886080
        //READ PROTOCOL
        ReadProtocolError = 0x6000000,// = 100663296
        //READ UNREACHABLE
        ReadUnreachable  = 0x7000000,// = 117440512
        //READ ACCESS DENIED
        ReadAccessDenied = 0x8000000,// = 134217728
        //READ UNKNOWN
        ReadUnknownError = 0x9000000,// = 150994944








        //WRITE operation null
        WriteOperationNull = 0x11000000,// = 285212672
        //WRITE CHARS NULL
        WriteCharsNull = 0x12000000,// = 301989888
        //WRITE RESULT NULL
        WriteResultNull = 0x13000000,// = 318767104
        //WRITE BUFFER NULL
        WriteBufferNull = 0x14000000,//  = 335544320
        //WRITE  Exception
        WriteException = 0x15000000,//= 352321536
        //WRITE PROTOCOL
        WriteProtocolError = 0x16000000,// = 369098752
        //WRITE UNREACHABLE
        WriteUnreachable = 0x17000000,//= 385875968
        //WRITE ACCESS DENIED
        WriteAccessDenied = 0x18000000, //= 402653184
        //WRITE UNKNOWN ERROR
        WriteUnknownError = 0x19000000,// = 419430400










        // operation null
        SubscribeOperationNull= 0x21000000, // = 553648128
        // chars are null
        SubscribeCharsNull = 0x22000000,//  = 570425344
        /// <summary>
        /// Subscribe codes step by 0x1000000 (16777216) through the 0x21000000–0x29000000 band,
        /// below the unsubscribe band at 0x31000000.
        /// </summary>
        SubscribeProtocolError = 0x23000000, //= 587202560
        SubscribeUnreachable = 0x24000000,  // = 603979776
        SubscribeAccessDenied = 0x25000000, //= 620756992
        SubscribeUnknownError = 0x26000000,   //  = 637534208
        SubscribeException = 0x27000000, // = 654311424
        SubscribeCodeExists = 0x28000000,// = 671088640
        SubscribeCharsExists = 0x29000000,// = 687865856




        /// <summary>
        /// The first seven unsubscribe codes follow the subscribe order slot for slot, so
        /// subtracting 0x10000000 gives the matching subscribe code. For example,
        /// UnsubscribeUnreachable 0x34000000 − 0x10000000 = 0x24000000, which is
        /// SubscribeUnreachable. The eighth slot differs: CharsNotExists here against CodeExists
        /// there.
        /// </summary>
        UnsubscribeOperationNull = 0x31000000, // = 822083584
        UnsubscribeCharsNull = 0x32000000, // = 838860800
        UnsubscribeProtocolError = 0x33000000, // = 855638016
        UnsubscribeUnreachable = 0x34000000, // = 872415232
        UnsubscribeAccessDenied = 0x35000000,// = 889192448
        UnsubscribeUnknownError = 0x36000000,// = 905969664
        UnsubscribeException = 0x37000000, // = 922746880
        UnsubscribeCharsNotExists = 0x38000000,// = 939524096






        // Unknown
        Unknown = 0xFFFFFFFF,
    }
}
