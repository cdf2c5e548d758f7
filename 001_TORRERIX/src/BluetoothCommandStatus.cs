namespace TORRERIX
{
    /// <summary>
    /// Command codes that the tester's replies carry at byte 2.
    /// </summary>
    public enum BluetoothCommandStatus : byte
    {
        CONNECTION_MCU = 0x01,
        RETURNTESTDATA = 0x10,
        RETURNSTATUS = 0x16,
        CONNECTION_APP = 0xF1
    }
}
