/*
 * Packed 21-byte buff entry: three 32-bit ints, a visibility byte, then maximum and remaining time
 * as floats.
 */
using System;
using System.Runtime.InteropServices;

//重连时同步的 buff
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReLoginBuff
{
    public Int32 buff_uid;
    public Int32 buff_tid;
    public Int32 buff_level;
    public byte buff_visible;
    public float buff_max_time;
    public float buff_left_time;
}
