/*
 * Packed two-byte request naming the robot and the revival type.
 */
using System.Runtime.InteropServices;

//复活请求：type 0 免费，1 金币
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class BuyRevivalTypeReq
{
    public byte robotId;
    public byte type;
}
