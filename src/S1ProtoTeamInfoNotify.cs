/*
 * Message carrying an opaque fixed 2048-byte payload, marshaled inline by value.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class S1ProtoTeamInfoNotify
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
    public byte[] data;
}
