/*
 * Packed message: a client id byte followed by exactly three inline 性能体系_数据 records.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class S2C_性能体系_Notify_数据
{
    public byte clientid;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public 性能体系_数据[] data;
}
