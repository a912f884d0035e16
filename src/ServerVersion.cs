/*
 * Packed message holding one fixed 32-byte inline version field.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerVersion
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] version;
}
