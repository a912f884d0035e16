/*
 * Packed record: a role id followed by a fixed array of 32 buff entries.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ReLoginDataSync
{
    public Int32 role_uid;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public ReLoginBuff[] buffs;
}
