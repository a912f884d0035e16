/*
 * Packed RFID notice: s0id and flag bytes, then the same type, area and six data bytes that
 * RFIDData holds.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RFIDNotify
{
    public byte s0id;
    public byte flag;
    public byte type;
    public byte area;
    public byte data0;
    public byte data1;
    public byte data2;
    public byte data3;
    public byte data4;
    public byte data5;
}
