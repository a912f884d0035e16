/*
 * Packed two-byte notice naming a robot id and a reason code.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class KickOffRobotNotify
{
    public byte robotID;
    public byte reason;
}
