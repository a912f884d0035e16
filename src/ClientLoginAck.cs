using System.Runtime.InteropServices;

//登录回包：result 为 1 表示成功
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientLoginAck
{
    public byte result;
}
