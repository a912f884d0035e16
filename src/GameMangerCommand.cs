/*
 * Packed command: a length byte followed by a fixed 128-byte buffer.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class GameMangerCommand
{
    public byte len;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] cmd;
}
