using System;
using System.Runtime.InteropServices;

//跑马灯消息：teamid 255 发给双方；msg_params 为 GB2312 逗号分隔参数的 Base64，以 0 补齐
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ShowMessage
{
    public byte teamid;
    public UInt16 msg_enum;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] msg_params;
}
