/*
 * Packed three floats and a mask byte, 13 bytes in all.
 */
using System.Runtime.InteropServices;

//客户端自定义数据
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientCustomData
{
    public float data1;
    public float data2;
    public float data3;
    public byte mask;
}
