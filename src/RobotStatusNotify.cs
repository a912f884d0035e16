/*
 * One-byte-packed message of ten byte fields: a robot user id, then nine state flags covering
 * connection, join, survival, relive, module, battery, wifi and id conflict.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RobotStatusNotify
{
    public byte robotUserId;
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
