/*
 * Packs one custom shape into 15 bytes: three name bytes, then three 32-bit words whose bit fields
 * the properties read and write. Each property maps to a start bit and a width within one word,
 * counted from bit 0, and goes through the shared Get and Set helpers.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// 自定义图形：3 字节图形名，后接三个 32 位字，各字段按位存放；
/// 浮点数、整数图形的数值占整个 innerData3
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CustomUIRawData
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[] graphic_name;
    public UInt32 innerData1;   //operate_type:3 graphic_type:3 layer:4 color:4 start_angle:9 end_angle:9
    public UInt32 innerData2;   //width:10 start_x:11 start_y:11
    public UInt32 innerData3;   //radius:10 end_x:11 end_y:11

    /// <summary>
    /// Setters change this struct value; a copy taken from a field or array must be written back
    /// for the change to stay.
    /// </summary>
    public uint operate_type { get { return Get(innerData1, 0, 3); } set { Set(ref innerData1, value, 0, 3); } }
    public uint graphic_type { get { return Get(innerData1, 3, 3); } set { Set(ref innerData1, value, 3, 3); } }
    public uint layer { get { return Get(innerData1, 6, 4); } set { Set(ref innerData1, value, 6, 4); } }
    public uint color { get { return Get(innerData1, 10, 4); } set { Set(ref innerData1, value, 10, 4); } }
    public uint start_angle { get { return Get(innerData1, 14, 9); } set { Set(ref innerData1, value, 14, 9); } }
    public uint end_angle { get { return Get(innerData1, 23, 9); } set { Set(ref innerData1, value, 23, 9); } }
    public uint width { get { return Get(innerData2, 0, 10); } set { Set(ref innerData2, value, 0, 10); } }
    public uint start_x { get { return Get(innerData2, 10, 11); } set { Set(ref innerData2, value, 10, 11); } }
    public uint start_y { get { return Get(innerData2, 21, 11); } set { Set(ref innerData2, value, 21, 11); } }
    public uint radius { get { return Get(innerData3, 0, 10); } set { Set(ref innerData3, value, 0, 10); } }
    public uint end_x { get { return Get(innerData3, 10, 11); } set { Set(ref innerData3, value, 10, 11); } }
    public uint end_y { get { return Get(innerData3, 21, 11); } set { Set(ref innerData3, value, 21, 11); } }

    /// <summary>
    /// Shifts the field down to bit 0 and masks it to its width; e.g. layer (start 6, 4 bits) of
    /// innerData1 = 0x3C0 gives (0x3C0 &gt;&gt; 6) &amp; 0xF = 15.
    /// </summary>
    static uint Get(uint data, int start, int bits)
    {
        return (data >> start) & ((1u << bits) - 1);
    }

    static void Set(ref uint data, uint value, int start, int bits)
    {
        // The mask covers only the field's bits, so bits of value above the width are dropped;
        // e.g. setting width (10 bits) to 1025 stores 1. Widths must stay below 32, since 1u << 32
        // is 1 in C#.
        uint mask = ((1u << bits) - 1) << start;
        data = (data & ~mask) | ((value << start) & mask);
    }
}
