/*
 * Packed message whose only field is a single robot id byte.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RobotResurgenceNotify
{
    public byte robotId;
}
