/*
 * Four packed bytes: a client id, then three power-state bytes in field order.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class S2C_设备上电状态_Notify
{
    public byte clientid;
    public byte 底盘通电状态;
    public byte 发射机构通电状态;
    public byte 云台通电状态;
}
