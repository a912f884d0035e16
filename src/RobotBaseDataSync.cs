/*
 * Packed base-attribute sync for one robot. Its fourteen fields have the same order and types as
 * RobotData's base-attribute block.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RobotBaseDataSync
{
    public Int32 fixHp;
    public float fixSmallHeatEnergy;
    public float fixSmallHeatEnergy2;
    public float fixBigHeatEnergy;
    public float fixSmallSpeed;
    public float fixSmallSpeed2;
    public float fixBigSpeed;
    public float fixPower;
    public float fixPowerBufferRecoverable;
    public float fixPowerBufferUnrecoverable;
    public byte level;
    public float fixExpUpgradeNeed;
    public float curRebornCD;
    public float expOffer;
}
