/*
 * Per-robot sync record packed with no padding: an Int32 hp, 18 floats (position, compass, shooter
 * speed, heat and frequency, power and three custom values), an Int32 mask, a float, eleven Int32
 * counters and three level bytes, 131 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RobotSyncData
{
    public Int32 curhp;
    public float x;
    public float y;
    public float z;
    public float compass;
    public float curSmallSpeed1;
    public float curSmallHeatEnergy1;
    public float curBigSpeed;
    public float curBigHeatEnergy;
    public float curSmallFreq1;
    public float curBigFreq;
    public float curSmallSpeed2;
    public float curSmallHeatEnergy2;
    public float curSmallFreq2;
    public float curPower;
    public float cachePower;
    public float coustomData1;
    public float coustomData2;
    public float coustomData3;
    public Int32 mask;
    public float curExp;
    public Int32 rtsDmgData;
    public Int32 byAttackTotal;
    public Int32 murderId;
    public Int32 warningCredit;
    public Int32 bigBulletsShootCnt;
    public Int32 smallShootNum1;
    public Int32 smallShootNum2;
    public Int32 bigLeftBulletCnt;
    public Int32 smallLeftBulletsNum1;
    public Int32 smallLeftBulletsNum2;
    public Int32 current_performance_point;
    /// <summary>
    /// With Pack = 1 the three level bytes sit directly after the last Int32, at offsets 128 to
    /// 130.
    /// </summary>
    public byte hpLevel;
    public byte chassisPowerLevel;
    public byte shootSpeedLevel;
}
