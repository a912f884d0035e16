using System;
using System.Runtime.InteropServices;

/// <summary>
/// A5 串口帧头，5 字节，最后一字节为 CRC8
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class FrameHeader
{
    public byte sof;
    public UInt16 datalen;
    public byte seq;
    public byte crc8;
}
