/*
 * Packed one-byte message whose only field is a team id.
 */
using System.Runtime.InteropServices;

//中心增益点为一方添加血包
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class S2C_中心增益点_Notify_添加血包
{
    public byte teamid;
}
