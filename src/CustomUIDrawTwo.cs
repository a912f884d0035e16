/*
 * Two CustomUIRawData records, 30 packed bytes when marshalled.
 */
using System.Runtime.InteropServices;

//绘制 2 个自定义图形
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CustomUIDrawTwo
{
    public CustomUIRawData uiRawData1;
    public CustomUIRawData uiRawData2;
}
