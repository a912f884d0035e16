/*
 * Packed 14-byte per-silo status: two bytes, a float, a UInt16, two bytes and a float.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct SiloDevStatus
{
    public byte online;
    public byte door_status;
    public float silo_cooldown;
    public UInt16 speed;
    public byte missileCount;
    public byte opened_time_count;
    public float countdown_time;
}
