using System.Runtime.InteropServices;

/// <summary>
/// 图传心跳：18 组 [通道号 1..18（0xFF 为空），UInt16 数值]
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class VideoHeartBeat
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 54)]
    public byte[] heart_beat_data;
}
