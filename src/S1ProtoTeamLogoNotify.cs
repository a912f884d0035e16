using System;
using System.Runtime.InteropServices;

//队伍校徽：图片的 base64 文本（GB2312 字节，末尾补 0），dataLen 为 0 表示恢复默认
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class S1ProtoTeamLogoNotify
{
    public byte teamid;
    public UInt16 dataLen;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8192)]
    public byte[] data;
}
