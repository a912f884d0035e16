/*
 * Packed RFID sync: two fixed two-element arrays of one-byte area flags, base then outpost, four
 * bytes in all.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RFIDSync
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public RFIDAreaData[] baseArea;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public RFIDAreaData[] outpostArea;
}
