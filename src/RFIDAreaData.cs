/*
 * Packed one-byte struct holding an enable flag.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RFIDAreaData
{
    public byte enable;
}
