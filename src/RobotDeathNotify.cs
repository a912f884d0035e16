/*
 * Packed one-byte-aligned death message of six fields, 7 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RobotDeathNotify
{
    public byte robotid_death;
    public byte robotid_killer;
    public UInt16 deathReason;
    public byte bFirstBlood;
    public byte kill_count;
}
