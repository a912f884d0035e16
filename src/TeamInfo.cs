/*
 * Packed 44-byte wire record of eleven 4-byte fields: signed and unsigned ints plus one float.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TeamInfo
{
    public Int32 TotalHurt;
    public UInt32 CurrentHP;
    public Int32 BigBulletAvailableNum;
    public Int32 SmallBulletAvailableNum;
    public UInt32 血包数量;
    public float 中心增益点能量;
    public Int32 金币数量;
    public Int32 SmallBulletCanBuyNum;
    public Int32 BigBulletCanBuyNum;
    public Int32 SmallBulletQuotaNum;
    public Int32 BigBulletQuotaNum;
}
