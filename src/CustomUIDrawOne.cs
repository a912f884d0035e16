/*
 * One CustomUIRawData record, 15 packed bytes when marshalled.
 */
using System.Runtime.InteropServices;

//绘制 1 个自定义图形
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CustomUIDrawOne
{
    public CustomUIRawData uiRawData1;
}
