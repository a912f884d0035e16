/*
 * Packed first-sync record: battle data, then a fixed array of 22 robot statuses, then a float
 * court yaw offset.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class FirstSync
{
    public BattleFirstData battleFirstData;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
    public RobotStatusSync[] robotstatus;
    public float courtYawOffset;
}
