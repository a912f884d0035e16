/*
 * Seven CustomUIRawData records in order, 7 × 15 = 105 packed bytes when marshalled.
 */
using System.Runtime.InteropServices;

//绘制 7 个自定义图形
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CustomUIDrawSeven
{
    public CustomUIRawData uiRawData1;
    public CustomUIRawData uiRawData2;
    public CustomUIRawData uiRawData3;
    public CustomUIRawData uiRawData4;
    public CustomUIRawData uiRawData5;
    public CustomUIRawData uiRawData6;
    public CustomUIRawData uiRawData7;
}
