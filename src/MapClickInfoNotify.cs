using System.Runtime.InteropServices;

//地图点击标记（空中机器人或队友发出），isSendAll 为 0 时只发给 robotid 中的机器人
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class MapClickInfoNotify
{
    public byte teamid;
    public byte type;
    public byte isSendAll;
    /// <summary>
    /// Always six ids on the wire; they are read only when isSendAll is 0.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public byte[] robotid;
    public float map_x;
    public float map_y;
    public byte mode;   //MarkMapMode
    public byte ascii;  //mode 为 5 时显示的字符
}
