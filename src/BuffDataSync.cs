/*
 * Packed buff change message: a role, an operation code from BuffData, the buff's fields, and a
 * fixed 128-byte parameter block marshalled inline.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class BuffDataSync
{
    public Int32 role_uid;
    public byte operation;
    public Int32 buff_uid;
    public Int32 buff_tid;
    public Int32 buff_level;
    public byte buff_visible;
    public float buff_max_time;
    public float buff_left_time;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] msg_params;
}
