/*
 * One-byte packed message whose only field holds the new state.
 */
using System.Runtime.InteropServices;

//中心增益点状态：1 激活
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class S2C_中心增益点_Notify_状态切换
{
    public byte state;
}
