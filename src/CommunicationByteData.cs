/*
 * A fixed 128-byte payload block, marshalled inline in the packed layout.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CommunicationByteData
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] data;
}
