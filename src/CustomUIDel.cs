using System.Runtime.InteropServices;

//删除自定义图形：0 空操作，1 删除图层，2 删除全部
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CustomUIDel
{
    public byte operate_type;
    public byte layer;
}
