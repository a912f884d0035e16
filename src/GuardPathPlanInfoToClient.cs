/*
 * Packed sentry patrol route: a start point, then 49 signed x and 49 signed y offsets, then an
 * intention byte.
 */
using System;
using System.Runtime.InteropServices;

//哨兵巡逻路线：起点（分米，场地 280x150）与其后各点的累加偏移
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class GuardPathPlanInfoToClient
{
    public UInt16 start_pos_x;
    public UInt16 start_pos_y;
    /// <summary>
    /// Each offset is an sbyte, so one step moves between -128 and 127 units.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 49)]
    public sbyte[] offset_x;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 49)]
    public sbyte[] offset_y;
    public byte intention;   //0 急停 1 防守点1 2 防守点2 3 弱位点
}
