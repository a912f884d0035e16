/*
 * Packed struct whose single string marshals inline into a fixed 32-character buffer.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct 性能体系_数据
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string 性能类型;
}
