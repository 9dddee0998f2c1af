namespace BTHLEFW
{
    /// <summary>
    /// Names of the services the Bluetooth SIG defines, by their 16-bit ids; Utilities.GetServiceName
    /// parses a service's short id into this enum.
    /// </summary>
    public enum GattNativeServiceUuid_ : ushort
    {
        None = 0,
        GenericAccess = 0x1800,
        GenericAttribute = 0x1801,
        ImmediateAlert = 0x1802,
        LinkLoss = 0x1803,
        TxPower = 0x1804,
        CurrentTime = 0x1805,
        Glucose = 0x1808,
        HealthThermometer = 0x1809,
        DeviceInformation = 0x180A,
        HeartRate = 0x180D,
        Battery = 0x180F,
        BloodPressure = 0x1810,
        PulseOximeter = 0x1822,
    }
}
