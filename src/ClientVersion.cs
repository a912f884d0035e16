/*
 * Four 32-bit version numbers, marshalled inline as 16 bytes.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientVersion
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public Int32[] version;
}
