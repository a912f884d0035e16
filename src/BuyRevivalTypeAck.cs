/*
 * Packed three-byte reply: the robot, the revival type and a result code.
 */
using System.Runtime.InteropServices;

//复活回包：result 1 成功，其他为失败码
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class BuyRevivalTypeAck
{
    public byte robotId;
    public byte type;
    public byte result;
}
