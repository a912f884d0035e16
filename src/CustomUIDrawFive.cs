/*
 * Five CustomUIRawData records back to back; each marshals as 15 bytes, 75 in all.
 */
using System.Runtime.InteropServices;

//绘制 5 个自定义图形
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CustomUIDrawFive
{
    public CustomUIRawData uiRawData1;
    public CustomUIRawData uiRawData2;
    public CustomUIRawData uiRawData3;
    public CustomUIRawData uiRawData4;
    public CustomUIRawData uiRawData5;
}
