/*
 * Wraps exactly two inline SiloDevStatus records, 28 bytes in total.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SiloDevStatusSyncData
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public SiloDevStatus[] silotDevStatus;
}
