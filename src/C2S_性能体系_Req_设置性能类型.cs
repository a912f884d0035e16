/*
 * Packed request: a client id, two fixed 32-byte inline strings for the performance and target
 * types, and a secondary-weapon flag byte.
 */
using System.Runtime.InteropServices;

//设置底盘或发射机构的性能类型：文字为 GB2312 的 Base64
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class C2S_性能体系_Req_设置性能类型
{
    public byte clientid;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string 性能类型;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string 目标类型;
    public byte 是否设置副武器;
}
