/*
 * The same nine status bytes as RobotStatusNotify, in the same order, without its leading robot
 * user id byte.
 */
using System.Runtime.InteropServices;

//首次同步中每个机器人的状态
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RobotStatusSync
{
    public byte connState;
    public byte joinState;
    public byte survivalState;
    public byte isCanReliveByClient;
    public byte deathSubState;
    public byte moduleOnline;
    public byte batteryLow;
    public byte wifiWeak;
    public byte idConflict;
}
