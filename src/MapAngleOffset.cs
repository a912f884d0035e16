/*
 * Packed record carrying one float yaw offset.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class MapAngleOffset
{
    public float yawOffset;
}
