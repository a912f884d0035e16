/*
 * One 15-byte shape record, then 30 inline text bytes, 45 bytes in total.
 */
using System.Runtime.InteropServices;

//绘制字符图形：图形与其 ASCII 文字
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CustomUIDrawText
{
    public CustomUIRawData uiRawData1;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
    public byte[] text;
}
