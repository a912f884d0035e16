using System.Runtime.InteropServices;

//设置性能类型的回包
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class S2C_性能体系_Ack_设置性能类型
{
}
