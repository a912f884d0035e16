/*
 * Packed battle info: four flag bytes, then remaining revival buys and their price as 32-bit ints,
 * in the same order as RobotData's battle block.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RobotBattleInfo
{
    public byte battleState;
    public byte canRemoteHeal;
    public byte canRemoteExchangeSmallBullet;
    public byte canRemoteExchangeBigBullet;
    public Int32 remaindBuyRevivalCount;
    public Int32 buyRevivalPrice;
}
